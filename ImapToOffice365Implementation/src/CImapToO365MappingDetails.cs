/*
 * The mappings of a job as the wizard hands them to the job-info writer.
 */
using System.Collections.Generic;
using CLoud_Interfaces;

namespace ImapToOffice365Implementation
{
    public class CImapToO365MappingDetails : IMappingDetails
    {
        List<IMapping> m_MappingList = new List<IMapping>();

        public void SetMappingList(List<IMapping> mappingList) { m_MappingList = mappingList; }
        public List<IMapping> GetMappingList() { return m_MappingList; }
    }
}
