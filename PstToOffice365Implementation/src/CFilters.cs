/*
 * Plain settings objects that carry a job's filters: a date range, which item kinds to include, a
 * separate-folder name, an upload time and flags for skipping incremental runs, empty or deleted
 * folders and levels of folder hierarchy. Nothing here checks the values. Unset dates stay
 * DateTime.MinValue and unset numbers stay zero.
 */
using System;
using System.Threading.Tasks;

namespace PstToOffice365Implementation
{
    public class CFilters
    {
        public CDate DateFilter { get; set; }

        public Citems ItemFilter { get; set; }

        public string SeparateFolder { get; set; }

        public int UploadingTime { get; set; }

        public bool SkipIncremental { get; set; }
        public bool ExcludeEmptyFolder { get; set; }
        public bool skipFolderHirerachy { get; set; }
        public bool ExcludeDeletedFolder { get; set; }
        public int skipLevel { get; set; }
        public bool skipFirtstFolderHirerachy { get; set; }
    }

    public class CDate
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }

    public class Citems
    {
        public bool Task { get; set; }

        public bool Calendar { get; set; }

        public bool Contact { get; set; }

        public bool Email { get; set; }
    }
}
