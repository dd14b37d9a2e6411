/*
 * Reads back a job that CImapToO365JobInfoWriter saved (element names at the top of that file):
 * its mappings with their folders and credentials, its filter and its schedule. Every getter
 * reloads the file; a missing file or a read failure returns null with the message in strErrMsg.
 * CImapToImapJobfactory builds its own module's objects through the virtual members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CCommonClass;
using CLoud_Interfaces;
using ReadWriteXml;

namespace ImapToOffice365Implementation
{
    /// <summary>
    /// Holds no parsed state. Each public getter reopens the job file, so edits made on disk
    /// between calls are seen.
    /// </summary>
    public class CImapToO365Jobfactory : IJobFactory
    {
        /// <summary>
        /// Identifies which job file LoadJobInfo opens. It is set once in the constructor and read
        /// on every load.
        /// </summary>
        CProjectJobId m_cProjectJobId;

        public CImapToO365Jobfactory(CProjectJobId cProjectJobId)
        {
            m_cProjectJobId = cProjectJobId;
        }

        /// <summary>
        /// The subclass overrides these members to change the module key and which concrete objects
        /// are created. The parsing below stays shared. The destination credential reuses the
        /// source credential type.
        /// </summary>
        protected virtual string ModuleName => "IMAP_TO_OFFICE365";
        protected virtual ISourceFilter NewSourceFilter() => new CImapToO365Filter();
        protected virtual ISourceObject NewSourceObject() => new CImaptoO365SourceObject();
        protected virtual CImapToO365SourceCredtional NewSourceCredtional() => new CImapToO365SourceCredtional();
        protected virtual CImapToO365SourceCredtional NewDestinationCredtional() => new CImapToO365SourceCredtional();

        /// <summary>
        /// Reads one child element's text and decrypts it, undoing the EncryptString calls in the
        /// writer.
        /// </summary>
        static string D(XElement element, string strName) => CAESEncryption.DecryptString(element.Element(strName)?.Value);

        /// <summary>
        /// Returns null and sets strErrMsg when the file is absent. A file that exists but is
        /// malformed throws from XDocument.Load, which each caller's catch handles.
        /// </summary>
        XElement LoadJobInfo(ref string strErrMsg)
        {
            string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
            if (File.Exists(strJobInfoPath))
                return XDocument.Load(strJobInfoPath).Root;
            strErrMsg = "Job information file not found: " + strJobInfoPath;
            return null;
        }

        /// <summary>
        /// The module key the job list maps to its display name.
        /// </summary>
        public string GetJobModuleName()
        {
            return ModuleName;
        }

        public CJobScheduleInfo GetJobScheduleInfo(ref string strErrMsg)
        {
            try
            {
                XElement xeSchedule = LoadJobInfo(ref strErrMsg)?.Element("JsIx");
                if (xeSchedule != null)
                    return new CJobScheduleInfo { DeleteStatus = D(xeSchedule, "Dlsx"), CreationDate = D(xeSchedule, "Cdx"), JobSummary = D(xeSchedule, "Jsx") };
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
            }
            return null;
        }

        public ISourceFilter GetSourceFilter(ref string strErrMsg)
        {
            try
            {
                XElement xeFilter = LoadJobInfo(ref strErrMsg)?.Element("fix");
                if (xeFilter != null)
                {
                    ISourceFilter filter = NewSourceFilter();
                    // The writer stores bool flags as plain element content, which XElement writes
                    // as "true" or "false". Comparing against "true" therefore restores them. A
                    // missing element throws here, and the whole filter comes back null.
                    filter.SetDateModificationCheck(xeFilter.Element("Dfx").Value == "true");
                    // The dates were written with the "o" format. RoundtripKind keeps their
                    // DateTimeKind, so a UTC value comes back as UTC rather than being shifted to
                    // local time.
                    filter.SetStartDate(DateTime.Parse(D(xeFilter, "Dsdx"), null, System.Globalization.DateTimeStyles.RoundtripKind));
                    filter.SetEndDate(DateTime.Parse(D(xeFilter, "Dedx"), null, System.Globalization.DateTimeStyles.RoundtripKind));
                    // A null string from a missing element converts to 0. Non-numeric text throws,
                    // and the method then returns null.
                    filter.SetTimeOut(Convert.ToInt32(D(xeFilter, "Sotox")));
                    filter.SetwithfolderSeparateCheckCheck(xeFilter.Element("BSfwhx").Value == "true");
                    filter.SetFullHirerachySepratefolder(D(xeFilter, "Sfnwhx"));
                    filter.SetwithoutfolderSeparateCheckCheck(xeFilter.Element("BSfwohx").Value == "true");
                    filter.SetWithoutFullHirerachySepratefolder(D(xeFilter, "Sfnwohx"));
                    filter.SetIsAllMailSeprateFolderCheck(xeFilter.Element("BSfamx").Value == "true");
                    filter.GetIsAllMailSeprateFolderName(D(xeFilter, "Sfalmx"));
                    filter.SetSkipIncrementalCheck(xeFilter.Element("BSix").Value == "true");
                    filter.SetEmptyFolder(xeFilter.Element("BEfx").Value == "true");
                    filter.SetDeletdFolder(xeFilter.Element("BDfx").Value == "true");
                    // The filter is returned only when every field parsed. Any exception discards
                    // the partly filled object.
                    return filter;
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// One mapping an Mx element; every folder read back is selected.
        /// </summary>
        public List<IMapping> GetMappings(ref string strErrMsg)
        {
            try
            {
                XElement xeMappings = LoadJobInfo(ref strErrMsg)?.Element("Mpx");
                // Both the outer and inner ToList calls force the lazy Select inside this try. A
                // corrupt mapping therefore fails the whole call here instead of later in the
                // caller.
                if (xeMappings != null)
                    return xeMappings.Elements("Mx").Select(xeMapping =>
                    {
                        XElement xeSource = xeMapping.Element("Sox"), xeCred = xeMapping.Element("Dcx"), xeDest = xeMapping.Element("dox");
                        CImapToO365SourceCredtional sourceCred = NewSourceCredtional();
                        sourceCred.SetHostName(D(xeSource, "hnx"));
                        sourceCred.SetUserEmail(D(xeSource, "uex"));
                        sourceCred.SetPassword(D(xeSource, "pwx"));
                        // The port is kept as decrypted text and is never converted to a number
                        // here.
                        sourceCred.SetPort(D(xeSource, "ptx"));
                        ISourceObject source = NewSourceObject();
                        source.SetName(D(xeSource, "nmx"));
                        source.SetSourceCredtional(sourceCred);
                        source.SetFolderInfo(xeSource.Elements("FDLx").Select(xeFolder =>
                        {
                            IFolderInfo folder = new CfolderInfo();
                            folder.setFolderId(D(xeFolder, "FIx"));
                            folder.setFolderName(D(xeFolder, "FNx"));
                            folder.setFolderPath(D(xeFolder, "FPx"));
                            // The count is stored unencrypted, so it is read without D. A missing
                            // FCx throws and fails the whole mapping list.
                            folder.setFolderItemCount(Convert.ToInt32(xeFolder.Element("FCx").Value));
                            // Only the selected folders were saved, so every folder read back is
                            // marked selected again.
                            folder.setselected(true);
                            return folder;
                        }).ToList());

                        CImapToO365SourceCredtional destCred = NewDestinationCredtional();
                        // The elements were named for Office 365 fields, but the writer stored
                        // IMAP values in them. tix holds the host name, cix the port, csx the
                        // password and uex the user.
                        destCred.SetHostName(D(xeCred, "tix"));
                        destCred.SetPort(D(xeCred, "cix"));
                        destCred.SetPassword(D(xeCred, "csx"));
                        destCred.SetUserEmail(D(xeCred, "uex"));
                        IDestinationObject destination = new CImapToO365DestinationObject();
                        destination.setUserEmailId(D(xeDest, "uex"));
                        destination.SetDestinationType(D(xeDest, "dtx"));
                        destination.SetDestinationCredtional(destCred);
                        return (IMapping)new CSourceDestinationMapping(source, destination);
                    }).ToList();
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
            }
            // Reached when the file or the Mpx element is missing, or when parsing threw.
            // strErrMsg then holds the reason, if one was set.
            return null;
        }
    }
}
