/*
 * Holds timetable day columns and reorders them with the earliest date first. Every child must be
 * a Column, because sorting casts each one. Sorting always runs on the dispatcher thread and is
 * re-invoked synchronously when called from another thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls.Timetable {
    /// <summary>
    /// Logica di interazione per ColumnStackPanel.xaml
    /// </summary>

    public partial class ColumnStackPanel : StackPanel {

        public ColumnStackPanel() {
            InitializeComponent();
        }

        public void SortChildren() {
            if(Dispatcher.CheckAccess()) {
                // Each pass finds the last column in indexes 0..r dated no later than all columns
                // before it, which is the earliest date in that range, and moves it to the end.
                // Example: dates 3,1,2 become 3,2,1, then 3,1,2, then 1,2,3. Columns with equal
                // dates end up in the reverse of their previous order.
                for(int r = Children.Count - 1; r > -1; r--) {
                    Column rColumn = null;
                    //find min
                    for(int min = r; min > -1; min--) {
                        rColumn = (Column)Children[min];
                        bool isEarliest = true;
                        for(int j = min - 1; j > -1; j--) {
                            Column jColumn = (Column)Children[j];
                            if(rColumn.Date > jColumn.Date) {
                                isEarliest = false;
                                break;
                            }
                        }
                        if(isEarliest) {
                            break;
                        }
                    }
                    Children.Remove(rColumn);
                    Children.Add(rColumn);
                }
            }
            else {
                Dispatcher.Invoke(new Action(() => {
                    SortChildren();
                }));
            }
        }

        public void AddChild(Column column) {
            Children.Add(column);
        }

        public void ClearChildren() {
            Children.Clear();
        }

    }

}
