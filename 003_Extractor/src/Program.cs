using PASSExtractorLibrary;

namespace Extractor
{
    class Program
    {
        static void Main(string[] args)
        {
            // Command-line arguments are never read; the controller performs the entire run.
            Controller.Instance.RunExtract();
        }
    }
}
