/*
 * Shared delegate signatures: plain bool and void callbacks, a date reader taking a DatePicker,
 * and event handlers for diagnostics-tab state, modal-dialog hiding and selection changes.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Documents;
using System;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia
{
    /// <summary>
    /// Takes a flag in; BooleanResultDelegate below returns one instead.
    /// </summary>
    public delegate void BooleanParameterDelegate(bool request);
    public delegate bool BooleanResultDelegate();
    public delegate DateTime DateTimePickerDelegate(DatePicker datePicker);
    public delegate void DiagnosticsTabUiStateChangedEventHandler(object sender, DiagnosticsTabUiStateChangedEventArgs e);
    public delegate void ModalDialogHiddenEventHandler(object sender, ModalDialogHiddenEventArgs e);
    public delegate void SimpleSelectionChangedEvent(object sender, SimpleSelectionChangedEventArgs e);
    public delegate void VoidResultDelegate();
}
