/*
 * One source data file of a mapping: its path, the id that keys its duplicate store and counts
 * against the licence, the icon of its tree node and the folders listed (and selected) from it.
 */
using System.Collections.Generic;

namespace PstToOffice365Implementation
{
    public class CSource
    {
        public string SourcePath { get; set; }

        public string SourcePstId { get; set; }

        public int IImageIndex { get; set; }

        public List<CfolderDetails> Folders { get; set; } = new List<CfolderDetails>();
    }
}
