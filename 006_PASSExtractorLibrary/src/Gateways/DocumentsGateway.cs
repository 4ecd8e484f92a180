using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Extractor;
using FrogExtractorLibrary.Gateways;
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary.Gateways.Documents;

namespace PASSExtractorLibrary.Gateways
{
    public class DocumentsGateway : FrogExtractorLibrary.Gateways.DocumentsGateway
    {
        Controller controller;
        private static DocumentsGateway instance;

        private DocumentsGateway(Controller controller)
            : base()
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the controller passed on the first call is kept; later arguments are ignored.
        /// </summary>
        public static DocumentsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new DocumentsGateway(controller);
            }

            return instance;
        }

        public override FrogExtractorLibrary.Gateways.Documents.CategoriesGateway Categories()
        {
            return PASSExtractorLibrary.Gateways.Documents.CategoriesGateway.Instance(this.controller);
        }

        /// <summary>
        /// Reports that no documents are provided, either in general or per student.
        /// </summary>
        protected override bool _Has()
        {
            return false;
        }

        protected override bool _HasByStudents()
        {
            return false;
        }
    }
}
