namespace FrogExtractorLibrary.Exporters.V2
{
    /// <summary>
    /// Exporter for FrogOS: sends the several files the V2 extractor writes per section.
    /// </summary>
    public class ExporterGateway : V1.ExporterGateway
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
            return true;
        }
    }
}
