/*
 * Holds one migrated folder's summary row, with every value kept as a string so it maps straight
 * to and from the XML element text.
 */
namespace ReadWriteXml
{
    public class CMigratingFolderDetail
    {
        public string SourcePstPath { get; set; }
        public string SourceFolder { get; set; }
        public string SourceFolderId { get; set; }
        public string destinationFolder { get; set; }
        public string destinationUser { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string status { get; set; }
        public string TotalItems { get; set; }
        public string ProcessedItems { get; set; }
        public string FilteredItems { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// StartDateTime and EndDateTime are neither written nor read by the summary XML methods.
        /// </summary>
        public string StartDateTime { get; set; }
        public string EndDateTime { get; set; }
    }
}
