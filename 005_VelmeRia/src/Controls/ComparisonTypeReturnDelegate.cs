/*
 * Signature for a parameterless method reporting which UserComparer comparison type to apply.
 */
using System.Windows;
using System.Windows.Controls;
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Users;

namespace VelmeRia.Controls
{
    public delegate FrogExtractorLibrary.Data.UserComparer.ComparisonType ComparisonTypeReturnDelegate();
}
