/*
 * Base for room sources. The subclass supplies the raw list and a support flag, and Extract keys
 * the list by Id. No end point is checked, so availability rests on the subclass flag alone.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class RoomsGateway
    {
        #region Validator methods
        protected abstract bool _Has();
        #endregion
        #region endpoint methods
        protected abstract List<Room> _Extract(School school);
        #endregion

        public bool Has(School school)
        {
            // The school argument is not used, so the answer is the same for every school.
            return _Has();
        }

        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public Dictionary<string, Room> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));
            }
            else
            {
                throw new NotAvailableException();
            }
        }

        private Dictionary<string, Room> AddToDictionary(List<Room> rooms)
        {
            var dict = new Dictionary<string, Room>();

            foreach (var room in rooms)
            {
                // The first room per Id wins and later duplicates are dropped.
                if (!dict.ContainsKey(room.Id))
                {
                    dict.Add(room.Id, room);
                }
            }

            return dict;
        }
    }
}
