/*
 * Turns one job's settings into an XML document and saves it to the job-info path for the given
 * project and job. writeXml casts the general job details to this module's concrete types: the
 * mapping details, folder or file sources, credentials, destination mailbox and filter. It builds
 * one child element per settings group under a root JIx element. Most values pass through one of
 * two encryption helpers, while the boolean flags and the download types are written as plain
 * text. The mapping details, credentials, destination object and source filter must all be set,
 * and be of these concrete types, before the call.
 */
using CLoud_Interfaces;
using CCommonClass;
using ReadWriteXml;
using System;
using System.Linq;
using System.Xml.Linq;

namespace MsgToOffice365Implementation
{
    public class CMsgToOfficeJobInfoWriter : IJobInfoWriter
    {
        public void writeXml(CjobInformationDetails informationDetails, CProjectJobId projectJobId)
        {
            ReadWriteLicenseInfo rwlicenseinfo = new ReadWriteLicenseInfo();
            try
            {
                // Job, source and destination types go through ReadWriteLicenseInfo.Encrypt, while
                // paths, mailbox identities and filter values below go through
                // CAESEncryption.EncryptString, so the helper used differs element by element.
                // The job type is the name the backend dispatches on and the job list keeps as
                // the cloud service; the wizard's jobType (CModules.Msg) has no member of that name.
                XElement JtxElement = new XElement("Jtx", rwlicenseinfo.Encrypt("MSGEML_To_OFFICE365", true));
                XElement StxElement = new XElement("Stx", rwlicenseinfo.Encrypt(informationDetails.SourceType, true));
                XElement DtxElement = new XElement("Dtx", rwlicenseinfo.Encrypt(informationDetails.DestinationType, true));

                CMsgToOffice365MappingDetails mappingDetails = (CMsgToOffice365MappingDetails)informationDetails.mappingDetails;

                // Stays null when SourceType is neither "Folder" nor "File"; LINQ to XML ignores
                // null content, so the root then has no Sox child at all.
                XElement SoxElement = null;

                if (informationDetails.SourceType == "Folder")
                {
                    // Each source folder becomes an FDLx entry holding its encrypted path and its
                    // download type; every item in the source list must be a CSource_FolderObject
                    // or the cast throws.
                    SoxElement = new XElement("Sox",
                    from rootObject in mappingDetails.GetsourceObjectList()
                    select new XElement("FDLx",new XElement("FPx", (CAESEncryption.EncryptString(((CSource_FolderObject)rootObject).GetPath()))),
                                               new XElement("FMTx", (((CSource_FolderObject)rootObject).GetDownloadType()))));
                }
                else if(informationDetails.SourceType == "File")
                {
                    // File sources get FMTx written from the download type the file object holds,
                    // as folder sources do.
                    SoxElement = new XElement("Sox",
                    from rootObject in mappingDetails.GetsourceObjectList()
                    select new XElement("FDLx", new XElement("FPx", (CAESEncryption.EncryptString(((CSource_FileObject)rootObject).GetPath()))),
                                               new XElement("FMTx",((CSource_FileObject)rootObject).GetDownloadType())));
                }

                // Client id, secret and tenant id are all read from one credentials object, which
                // must be a CDestination_CredtionalObject.
                XElement DcxElement = new XElement("Dcx",
                    new XElement("cix", rwlicenseinfo.Encrypt(((CDestination_CredtionalObject)mappingDetails.GetDestinationCredtionals()).GetClientId(), true)),
                    new XElement("csx", rwlicenseinfo.Encrypt(((CDestination_CredtionalObject)mappingDetails.GetDestinationCredtionals()).GetClientSecret(), true)),
                    new XElement("tix", rwlicenseinfo.Encrypt(((CDestination_CredtionalObject)mappingDetails.GetDestinationCredtionals()).GetTenantId(), true)));

                // User name, e-mail and id come from the destination object, which must be a
                // CDestination_Office365Object.
                XElement DoxElement = new XElement("dox",
                                     new XElement("unx", (CAESEncryption.EncryptString(((CDestination_Office365Object)mappingDetails.GetDestinationObject()).GetUserName()))),
                                     new XElement("uex", (CAESEncryption.EncryptString(((CDestination_Office365Object)mappingDetails.GetDestinationObject()).GetUserEmailId()))),
                                     new XElement("uid", (CAESEncryption.EncryptString(((CDestination_Office365Object)mappingDetails.GetDestinationObject()).GetUserId()))));

                // Dates and the timeout are turned into text with ToString, in the current
                // culture's format, before encryption; each separate-folder flag is written next
                // to its folder name, which is null when never set.
                XElement FixElement = new XElement("fix",
                    new XElement("Dfx", ((CSource_FilterObject)informationDetails.sourceFilter).GetDateModificationCheck()),
                    new XElement("Dsdx", CAESEncryption.EncryptString(((CSource_FilterObject)informationDetails.sourceFilter).GetStartDate().ToString())),
                    new XElement("Dedx", CAESEncryption.EncryptString(((CSource_FilterObject)informationDetails.sourceFilter).GetEndDate().ToString())),
                    new XElement("Sotox", CAESEncryption.EncryptString(((CSource_FilterObject)informationDetails.sourceFilter).GetTimeOut().ToString())),

                    new XElement("BSfwhx", ((CSource_FilterObject)informationDetails.sourceFilter).GetFullHirerachySeparateCheck()),
                    new XElement("Sfnwhx", CAESEncryption.EncryptString(((CSource_FilterObject)informationDetails.sourceFilter).GetFullHirerachySepratefolder()?.ToString())),

                    new XElement("BSfwohx", ((CSource_FilterObject)informationDetails.sourceFilter).GetWithoutFullHirerachySeparateCheck()),
                    new XElement("Sfnwohx", CAESEncryption.EncryptString(((CSource_FilterObject)informationDetails.sourceFilter).GetWithoutFullHirerachySepratefolder()?.ToString())),

                    new XElement("BSfamx", ((CSource_FilterObject)informationDetails.sourceFilter).GetIsAllMailSeprateFolderCheck()),
                    new XElement("Sfalmx", CAESEncryption.EncryptString(((CSource_FilterObject)informationDetails.sourceFilter).GetIsAllMailSeprateFolderName()?.ToString())),

                    new XElement("BSix", ((CSource_FilterObject)informationDetails.sourceFilter).GetSkipIncrementalCheck())
                    );

                XElement JsIxElement = new XElement("JsIx", new XElement("Dlsx", rwlicenseinfo.Encrypt(informationDetails.jobScheduleInfo.DeleteStatus, true)),
                                                          new XElement("Cdx", rwlicenseinfo.Encrypt(informationDetails.jobScheduleInfo.CreationDate, true)),
                                                          new XElement("Jsx", rwlicenseinfo.Encrypt(informationDetails.jobScheduleInfo.JobSummary, true)));

                // Children appear under JIx in this order: Jtx, Stx, Dtx, Sox, Dcx, dox, fix,
                // JsIx.
                XDocument XmlDoc = new XDocument(
                    new XElement("JIx", JtxElement, StxElement, DtxElement, SoxElement, DcxElement, DoxElement, FixElement, JsIxElement));

                // The path comes from CPathHandle for this project and job id, and XDocument.Save
                // replaces any file already there.
                string jobInfoFilePath = CPathHandle.GetJobInfoPath(projectJobId.m_strProjectId, projectJobId.m_strJobId);
                XmlDoc.Save(jobInfoFilePath);
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                throw;
            }
        }
    }
}
