/*
 * Contract for producing one text piece of a generated username.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Settings;

namespace VelmeRia.Classes
{
    public interface IUsernameGeneratorElement
    {
        string GenerateElement();
    }
}
