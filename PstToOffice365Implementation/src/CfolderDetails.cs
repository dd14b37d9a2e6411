/*
 * Describes one folder of a data file as listed for selection: its backslash-joined display path,
 * entry id, item count, container class and icon index, plus whether the user included it.
 */
using System;

namespace PstToOffice365Implementation
{
    public class CfolderDetails
    {

        /// <summary>
        /// Name of the folder
        /// </summary>
        public string FolderName { get; set; }


        /// <summary>
        /// Entry Id of the folder
        /// </summary>
        public string EntryId { get; set; }

        /// <summary>
        ///  Item count of the folder.
        /// </summary>
        public int itemCount { get; set; }

        /// <summary>
        /// Used to intendify the folder is select or not.
        /// </summary>
        public bool bIncluded { get; set; }

        /// <summary>
        /// Folder Type of the Items.
        /// </summary>
        public string FolderType { get; set; }

        public string FolderDefaultName { get; set; }
        /// <summary>
        /// Set from the folder's container class and path when the folder list is built.
        /// </summary>
        public int iImageIndex { get; set; }

    }
}
