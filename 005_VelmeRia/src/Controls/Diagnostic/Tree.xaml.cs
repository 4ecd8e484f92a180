/*
 * Diagnostics tab that shows the backend's advanced tests as a tree. Initialising binds the tree
 * view to the test list, switching to the UI thread when called from elsewhere.
 */
namespace VelmeRia.Controls.Diagnostic
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using FrogExtractorLibrary.Diagnostics;
    using System.Windows.Threading;
    using System.Windows.Media.Animation;

    public partial class Tree : DiagnosticsTab
    {
        public Tree()
        {
            this.InitializeComponent();
        }

        protected override void _Initialise()
        {
            base._Initialise();

            // The tree is bound to the root list that BaseTests returns.
            this.SetItemsSource(this.Backend.TestsAdvanced.BaseTests());
        }

        /// <summary>
        /// Binding must happen on the tree view's thread, so a call from another thread is
        /// re-invoked through the dispatcher with the same list.
        /// </summary>
        private void SetItemsSource(List<TestComponent> collection)
        {
            if (this.Dispatcher.CheckAccess())
            {
                this.treeView_tests.ItemsSource = collection;
                this.treeView_tests.Items.Refresh();
            }
            else 
            {
                this.Dispatcher.Invoke(new Action(() => { this.SetItemsSource(collection); }));
            }
        }
    }
}
