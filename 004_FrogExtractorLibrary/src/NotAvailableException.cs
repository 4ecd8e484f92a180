using System;

namespace FrogExtractorLibrary
{
    /// <summary>
    /// Thrown when the management system or the end point does not provide the data asked for.
    /// </summary>
    public class NotAvailableException : Exception
    {
        public NotAvailableException() : base("Not available for this school.")
        {
        }
    }
}
