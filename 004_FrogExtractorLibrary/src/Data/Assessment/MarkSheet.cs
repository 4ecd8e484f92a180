/*
 * Groups mark sheet entries under an id and a description. Entries starts as an empty list, and
 * its getter hands out that same list, so callers can add entries in place, while the setter swaps
 * in a whole new list.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data.Assessment
{
    public class MarkSheet
    {
        private String id = String.Empty;
        private String description = String.Empty;
        private List<MarkSheetEntry> entries = new List<MarkSheetEntry>();

        public MarkSheet()
        {
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        public List<MarkSheetEntry> Entries
        {
            get { return entries; }
            set { entries = value; }
        }
    }
}
