/*
 * Delegate type for a parameterless call that returns an ICollection.
 */
using System.Collections;

namespace FrogExtractorLibrary.Diagnostics
{
    public delegate ICollection ExtractedDataRetriever();
}
