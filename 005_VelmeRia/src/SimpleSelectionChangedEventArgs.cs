/*
 * Holds the removed and added items of a selection change as two settable lists, with no other
 * logic.
 */
using System.Collections;

namespace VelmeRia
{
    public class SimpleSelectionChangedEventArgs
    {
        public SimpleSelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            this.RemovedItems = removedItems;
            this.AddedItems = addedItems;
        }

        public IList RemovedItems { get; set; }
        public IList AddedItems { get; set; }
    }
}
