/*
 * Bundles what is saved for one job: names, schedule summary, the selected file-to-mailbox
 * mappings and filters, serialized as JSON.
 */
using System.Collections.Generic;

namespace PstToOffice365Implementation
{
    public class CJobInfoDetail
    {
        public string SourceName { get; set; }
        public string DestinationName { get; set; }
        public CCommonClass.CJobScheduleInfo jobSummary { get; set; }
        public List<CMapping> SelectedPstInfo { get; set; }
        public CFilters Selectedfilter { get; set; }
    }
}
