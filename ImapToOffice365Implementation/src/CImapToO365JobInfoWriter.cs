/*
 * Saves an IMAP job (IMAP to Office 365; IMAP to IMAP through CImapToImapJobInfoWriter) as the
 * job-info XML that CImapToO365Jobfactory reads back. Root JIx: Jtx (job type), Tmx (temp module),
 * Stx, Dtx, Mpx (one Mx a mapping: Sox = source name, login and FDLx folders; Dcx = destination
 * credential; dox = destination mailbox), fix (filter: the MSG/EML writer's element names plus
 * BEfx/BDfx for the empty and deleted folder filters) and JsIx (schedule). Texts are encrypted
 * with CAESEncryption, flags and counts are plain. Dcx keeps the four credential values under the
 * names of the Office 365 ones, which the engine reads through the same getters: tix = host name
 * (tenant id), cix = port (client id), csx = password (secret), uex = user.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using CCommonClass;
using CLoud_Interfaces;
using ReadWriteXml;

namespace ImapToOffice365Implementation
{
    public class CImapToO365JobInfoWriter : IJobInfoWriter
    {
        static XElement X(string strName, string strValue) => new XElement(strName, CAESEncryption.EncryptString(strValue));

        public void writeXml(CjobInformationDetails informationDetails, CProjectJobId projectJobId)
        {
            try
            {
                XElement MpxElement = new XElement("Mpx", informationDetails.mappingDetails.GetMappingList().Select(mapping =>
                {
                    ISourceObject source = mapping.GetSourceObject();
                    ISourceCredtional sourceCred = source.GetSourceCredtional();
                    IDestinationCredtionals destCred = mapping.GetDestinationObject().GetDestinationCredtional();
                    return new XElement("Mx",
                        new XElement("Sox", X("nmx", source.GetName()), X("hnx", sourceCred.GetHostName()), X("uex", sourceCred.GetUserEmail()),
                            X("pwx", sourceCred.GetPassword()), X("ptx", sourceCred.GetPort()),
                            source.GetFolderInfo().Select(folder => new XElement("FDLx", X("FIx", folder.getFolderId()), X("FNx", folder.getFolderName()),
                                X("FPx", folder.getFolderPath()), new XElement("FCx", folder.getFolderItemCount())))),
                        new XElement("Dcx", X("tix", destCred.GetHostName()), X("cix", destCred.GetPort()), X("csx", destCred.GetPassword()), X("uex", destCred.GetUserEmail())),
                        new XElement("dox", X("uex", mapping.GetDestinationObject().GetUserEmailId()), X("dtx", mapping.GetDestinationObject().GetDestinationType())));
                }));

                ISourceFilter filter = informationDetails.sourceFilter;
                XElement FixElement = new XElement("fix",
                    new XElement("Dfx", filter.GetDateModificationCheck()),
                    X("Dsdx", filter.GetStartDate().ToString("o")),
                    X("Dedx", filter.GetEndDate().ToString("o")),
                    X("Sotox", filter.GetTimeOut().ToString()),
                    new XElement("BSfwhx", filter.GetFullHirerachySeparateCheck()),
                    X("Sfnwhx", filter.GetFullHirerachySepratefolder()),
                    new XElement("BSfwohx", filter.GetWithoutFullHirerachySeparateCheck()),
                    X("Sfnwohx", filter.GetWithoutFullHirerachySepratefolder()),
                    new XElement("BSfamx", filter.GetIsAllMailSeprateFolderCheck()),
                    X("Sfalmx", filter.GetIsAllMailSeprateFolderName()),
                    new XElement("BSix", filter.GetSkipIncrementalCheck()),
                    new XElement("BEfx", filter.GetEmptyFolder()),
                    new XElement("BDfx", filter.GetDeletedFolder()));

                CJobScheduleInfo schedule = informationDetails.jobScheduleInfo;
                XElement JsIxElement = new XElement("JsIx", X("Dlsx", schedule.DeleteStatus), X("Cdx", schedule.CreationDate), X("Jsx", schedule.JobSummary));

                new XDocument(new XElement("JIx", X("Jtx", informationDetails.jobType.ToString()), X("Tmx", informationDetails.TempModuleName),
                    X("Stx", informationDetails.SourceType), X("Dtx", informationDetails.DestinationType), MpxElement, FixElement, JsIxElement))
                    .Save(CPathHandle.GetJobInfoPath(projectJobId.m_strProjectId, projectJobId.m_strJobId));
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }
    }
}
