/*
 * Base for username pieces taken from internal data: subclasses decode the selected Value, and
 * GenerateElement trims the result and appends Separator.
 */
namespace VelmeRia.Classes
{
    using System.Collections.Generic;
    using FrogExtractorLibrary.Data;

    public abstract class UsernameGeneratorInternalTypeElement : IUsernameGeneratorElement
    {
        public abstract Dictionary<string, string> Types { get; }

        public string Value { get; set; }

        public int Length { get; set; }

        public string Separator { get; set; }

        public abstract string DecodeValue();

        public string GenerateElement()
        {
            string val = this.DecodeValue() ?? string.Empty;
            // Length caps the piece including its separator. For example, Length 5 with "." keeps
            // four characters, so "Jonathan" becomes "Jona.". A Length of 0 or less means no cap.
            if (this.Length > 0 && val.Length > this.Length - this.Separator.Length)
            {
                val = val.Substring(0, this.Length - this.Separator.Length);
            }
            return val + this.Separator;
        }
    }
}
