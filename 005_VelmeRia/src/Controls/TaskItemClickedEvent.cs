/*
 * Handler signature for a task item click, using the standard sender-and-EventArgs shape.
 */
using System;
using VelmeRia.Classes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace VelmeRia.Controls
{
    public delegate void TaskItemClickedEvent(object sender, EventArgs e);
}
