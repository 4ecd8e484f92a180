/*
 * Target platforms Frog3, FrogOS and IAmLearning; Frog3 is the default.
 */
namespace FrogExtractorLibrary
{
    public enum EndPoint
    {
        Frog3,
        FrogOS,
        IAmLearning
    }
}
