namespace FrogExtractorLibrary.Exporters.V3
{
    /// <summary>
    /// Exporter for IAmLearning: one file per section, as the V3 extractor writes them.
    /// </summary>
    public class ExporterGateway : V2.ExporterGateway
    {
        private static ExporterGateway instance;

        protected ExporterGateway(Controller controller) : base(controller)
        {
        }

        public static new ExporterGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new ExporterGateway(controller);
            }

            return instance;
        }

        public override bool ExportAsMultipleFiles()
        {
            return false;
        }
    }
}
