/*
 * IMAP to IMAP's names for the classes it shares with IMAP to Office 365 (ImapToOffice365Implementation):
 * the same source side, filter, mapping details, job-info writer and progress writer. What differs:
 * the destination is an IMAP login (CImapToImapDestinationCredtionals, tested by
 * CImapToImapDestinationConnection), the module helper's destination text, and the objects and
 * module key the job factory reads back.
 */
using CLoud_Interfaces;
using ImapToOffice365Implementation;

namespace ImapToImapImplementation
{
    public class CImapToImapModuleHelper : CImapToO365ModuleHelper
    {
        public CImapToImapModuleHelper()
        {
            DestinationModuleText = "Use the 'Connect' button to add single/multiple IMAP\r\nMailbox(es) as destination";
        }
    }

    public class CImapToImapFilter : CImapToO365Filter { }

    public class CImapToImapSourceEnumeration : CImapToO365SourceEnumeration { }

    public class CImapToImapJobInfoWriter : CImapToO365JobInfoWriter { }

    public class CImaptoImapMappingDetails : CImapToO365MappingDetails { }

    public class CImapToImapSourceConnection : CImapToO365SourceConnection { }

    public class CImapToImapSourceCredtional : CImapToO365SourceCredtional { }

    public class CImaptoImapSourceObject : CImaptoO365SourceObject { }

    public class CImapToImapDestinationCredtionals : CImapToO365SourceCredtional { }

    /// <summary>
    /// Tests the destination login the way the source one is tested; the credential must be one of
    /// this module's (they are source credentials too).
    /// </summary>
    public class CImapToImapDestinationConnection : CImapToO365SourceConnection, IDestinationConnection
    {
        public bool Connect(IDestinationCredtionals destinationCredtionals, ref string strErrMessage, int nTimeOut = 10)
        {
            return Connect((ISourceCredtional)destinationCredtionals, ref strErrMessage, nTimeOut);
        }
    }

    public class CImapToImapReadWriteMigrationDetail : CImapToO365ReadWriteMigrationDetail
    {
        public CImapToImapReadWriteMigrationDetail(string strProjectId, string strJobID, string StrSessionId) : base(strProjectId, strJobID, StrSessionId) { }
    }

    public class CImapToImapJobfactory : CImapToO365Jobfactory
    {
        public CImapToImapJobfactory(CCommonClass.CProjectJobId cProjectJobId) : base(cProjectJobId) { }

        protected override string ModuleName => "IMAP_TO_IMAP";
        protected override ISourceFilter NewSourceFilter() => new CImapToImapFilter();
        protected override ISourceObject NewSourceObject() => new CImaptoImapSourceObject();
        protected override CImapToO365SourceCredtional NewSourceCredtional() => new CImapToImapSourceCredtional();
        protected override CImapToO365SourceCredtional NewDestinationCredtional() => new CImapToImapDestinationCredtionals();
    }
}
