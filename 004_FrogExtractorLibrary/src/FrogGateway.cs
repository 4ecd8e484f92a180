using FrogExtractorLibrary.Settings;
using System;

namespace FrogExtractorLibrary
{
    /// <summary>
    /// Checks made against a school's learning platform outside an extract.
    /// </summary>
    public class FrogGateway
    {
        static FrogGateway instance = null;

        FrogGateway()
        {
        }

        public static FrogGateway Instance()
        {
            if (FrogGateway.instance == null)
            {
                FrogGateway.instance = new FrogGateway();
            }

            return FrogGateway.instance;
        }

        /// <summary>
        /// True when the platform has parental engagement enabled for the school. Every school read
        /// asks this, so a school with no platform server set, or whose platform cannot be reached
        /// or refuses the request, counts as not enabled instead of failing the read.
        /// </summary>
        public bool ValidateParentalEngagement(School school)
        {
            if (school.ApiServer == null)
            {
                return false;
            }

            try
            {
                LanroMex.Fdp.Request.Requests.ParentalEngagement.Validate request = new LanroMex.Fdp.Request.Requests.ParentalEngagement.Validate();
                request.Data.SchoolGuid = school.Guid;
                LanroMex.Fdp.Response.Responses.ParentalEngagement response = school.ApiServer.MakeRequest(request);

                return response.Status.Code == 0 && response.Data.Enabled == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
