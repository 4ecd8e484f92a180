using System;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls
{
    /// <summary>
    /// Shows an exception's type, message and stack trace, inner exceptions included.
    /// </summary>
    public class ExceptionBox : Window
    {
        public ExceptionBox(Exception ex)
        {
            Title = ex.GetType().Name + ": " + ex.Message;
            Width = 640;
            Height = 400;
            Content = new TextBox
            {
                Text = ex.ToString(),
                IsReadOnly = true,
                TextWrapping = TextWrapping.Wrap,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
        }
    }
}
