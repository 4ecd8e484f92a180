/*
 * Contract for username-builder controls, each exposing its generator element through a read-only
 * property.
 */
using VelmeRia.Classes;
using FrogExtractorLibrary.Settings;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls.UsernameBuilders
{
    public interface IUsernameGeneratorControl
    {
        // Our current generator element
        IUsernameGeneratorElement Generator { get; }
    }
}
