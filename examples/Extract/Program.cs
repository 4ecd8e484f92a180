/*
 * Parses the command-line arguments and runs the extraction tool with them.
 */
using FrogExtractorLibrary.CommandLine;

namespace Extract
{
    class Program
    {
        static void Main(string[] args)
        {
            new Tool(Arguments.Parse(args)).Run();
        }
    }
}
