/*
 * Reads a saved migration job's settings from its job info XML file and turns them into the
 * objects the migration engine asks for. These are the source filter, the source list, the
 * destination credentials, the destination mailbox, the schedule info, and the source and
 * destination types. Each getter works on its own: it builds the path from the project and job ids
 * given to the constructor, reloads the file and decrypts the elements it needs. It returns null
 * when the file is missing or reading fails. Two decryption routines are used,
 * CAESEncryption.DecryptString and ReadWriteLicenseInfo.Decrypt with true, and each element name
 * below is always read with the same one.
 */
using CCommonClass;
using CLoud_Interfaces;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MsgToOffice365Implementation
{
    public class CMsgToOffice365JobFactory : IJobFactory
    {
        /// <summary>
        /// Project and job ids that locate the job info file. Set once by the constructor and read
        /// by every getter.
        /// </summary>
        CProjectJobId m_cProjectJobId;
        public CMsgToOffice365JobFactory(CProjectJobId cProjectJobId)
        {
            m_cProjectJobId = cProjectJobId;
        }
        public ISourceFilter GetSourceFilter(ref string strErrMsg)
        {
            try
            {
                // The file is loaded afresh on every call, so each getter sees the file as it is
                // at that moment.
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (System.IO.File.Exists(strJobInfoPath))
                {
                    ReadWriteLicenseInfo ObjReadWriteLicenseInfo = new ReadWriteLicenseInfo();

                    ISourceFilter ObjISourceFilter = new CSource_FilterObject();
                    XDocument xDocJobInfo = XDocument.Load(strJobInfoPath);
                    // Filter values sit under the root's "fix" element. A missing "fix" or child
                    // element raises NullReferenceException, and the catch then returns null with
                    // the message in strErrMsg.
                    XElement xeFilter = xDocJobInfo.Root.Element("fix");
                    // Flags are stored as plain text, not encrypted, and compared
                    // case-sensitively. "true" gives true, while "True", "1" or any other value
                    // gives false.
                    ObjISourceFilter.SetDateModificationCheck((xeFilter.Element("Dfx").Value == "true" ? true : false));
                    // Dates and the timeout are decrypted first, then parsed by DateTime.Parse and
                    // Convert.ToInt32 using the current culture. A value that does not parse
                    // throws, and the method returns null.
                    ObjISourceFilter.SetStartDate(DateTime.Parse(CCommonClass.CAESEncryption.DecryptString(xeFilter.Element("Dsdx").Value)));
                    ObjISourceFilter.SetEndDate(DateTime.Parse(CCommonClass.CAESEncryption.DecryptString(xeFilter.Element("Dedx").Value)));
                    ObjISourceFilter.SetTimeOut(Convert.ToInt32(CCommonClass.CAESEncryption.DecryptString(xeFilter.Element("Sotox").Value)));
                    ObjISourceFilter.SetwithfolderSeparateCheckCheck((xeFilter.Element("BSfwhx").Value == "true" ? true : false));
                    // Folder name values are decrypted and passed on as text, with no check.
                    ObjISourceFilter.SetFullHirerachySepratefolder(CCommonClass.CAESEncryption.DecryptString(xeFilter.Element("Sfnwhx").Value?.ToString()));
                    ObjISourceFilter.SetwithoutfolderSeparateCheckCheck((xeFilter.Element("BSfwohx").Value == "true" ? true : false));
                    ObjISourceFilter.SetWithoutFullHirerachySepratefolder(CCommonClass.CAESEncryption.DecryptString(xeFilter.Element("Sfnwohx").Value?.ToString()));
                    ObjISourceFilter.SetIsAllMailSeprateFolderCheck((xeFilter.Element("BSfamx").Value == "true" ? true : false));
                    ObjISourceFilter.GetIsAllMailSeprateFolderName(CCommonClass.CAESEncryption.DecryptString(xeFilter.Element("Sfalmx").Value?.ToString()));
                    ObjISourceFilter.SetSkipIncrementalCheck((xeFilter.Element("BSix").Value == "true" ? true : false));

                    return ObjISourceFilter;
                }
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
                return null;
            }
            // Reached only when the job info file does not exist. strErrMsg is left unchanged in
            // that case.
            return null;
        }

        /// <summary>
        /// Returns a fixed display name and reads no file.
        /// </summary>
        public string GetJobModuleName()
        {
            try
            {
                return "MSG/EML to Office 365";
            }
            catch (Exception Ex)
            {
                string strErrorMessage = Ex.Message;
                Exception ExInner = Ex;
                while (Ex.InnerException != null)
                {
                    strErrorMessage += Ex.InnerException.Message;
                    Ex = Ex.InnerException;
                }
                strErrorMessage = strErrorMessage + "StackTrace" + ExInner.StackTrace;

            }
            return null;
        }

        public List<ISourceObject> GetSourceObjectList(ref string strErroMsg)
        {
            try
            {
                ReadWriteLicenseInfo ObjReadWriteLicenseInfo = new ReadWriteLicenseInfo();

                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (System.IO.File.Exists(strJobInfoPath))
                {
                    List<ISourceObject> ObjIsourceObjectList;
                    XDocument xDocJobInfo = XDocument.Load(strJobInfoPath);
                    // The decrypted "Stx" text decides the kind of source object. Exactly "Folder"
                    // builds CSource_FolderObject entries; any other value, including an empty
                    // one, builds CSource_FileObject entries.
                    string strSelectionType = ObjReadWriteLicenseInfo.Decrypt(xDocJobInfo.Root.Element("Stx").Value, true);
                    if (strSelectionType == "Folder")
                    {

                        ObjIsourceObjectList = new List<ISourceObject>();

                        // Each child of "Sox" becomes one source, in document order. An empty
                        // "Sox" gives an empty list, not null.
                        List<XElement> lstSOURCEPST = xDocJobInfo.Root.Element("Sox").Elements().ToList();
                        foreach (XElement xElement in lstSOURCEPST)
                        {
                            CSource_FolderObject ObjCSource_FolderObject = new CSource_FolderObject();
                            // The path in "FPx" is decrypted with CAESEncryption and stored
                            // without checking that it exists.
                            ObjCSource_FolderObject.SetPath(CCommonClass.CAESEncryption.DecryptString(xElement.Element("FPx").Value?.ToString()));
                            // "FMTx" is plain text: the DownloadType name the writer saved, as the
                            // source page set it (DownloadType_AddWhole for a folder with all below
                            // it). An unknown name falls back to DownloadType_Default.
                            ObjCSource_FolderObject.SetDownloadType(ReadDownloadType(xElement));
                            ObjIsourceObjectList.Add(ObjCSource_FolderObject);
                        }

                        return ObjIsourceObjectList;
                    }
                    else
                    {

                        ObjIsourceObjectList = new List<ISourceObject>();

                        List<XElement> lstSOURCEPST = xDocJobInfo.Root.Element("Sox").Elements().ToList();
                        foreach (XElement xElement in lstSOURCEPST)
                        {
                            CSource_FileObject ObjCSource_FolderObject = new CSource_FileObject();
                            ObjCSource_FolderObject.SetPath(CCommonClass.CAESEncryption.DecryptString(xElement.Element("FPx").Value?.ToString()));
                            ObjCSource_FolderObject.SetDownloadType(ReadDownloadType(xElement));
                            ObjIsourceObjectList.Add(ObjCSource_FolderObject);
                        }

                        return ObjIsourceObjectList;

                    }



                }
            }
            catch (Exception Ex)
            {

                strErroMsg = Ex.Message;
            }
            // Null means either there is no job info file or reading failed. Only a read failure
            // sets strErroMsg.
            return null;
        }

        static DownloadType ReadDownloadType(XElement xElement)
        {
            Enum.TryParse(xElement.Element("FMTx").Value, out DownloadType downloadType);
            return downloadType;
        }

        public IDestinationCredtionals GetDestinationCredtionals(ref string strErroMsg)
        {
            try
            {
                ReadWriteLicenseInfo ObjReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (System.IO.File.Exists(strJobInfoPath))
                {
                    XDocument xDocJobInfo = XDocument.Load(strJobInfoPath);
                    // Credentials sit under "Dcx" and are read with ReadWriteLicenseInfo.Decrypt,
                    // unlike the filter and path values. The object built here is what
                    // CDestination_ConnectionObject.Connect expects.
                    XElement xeDcx = xDocJobInfo.Root.Element("Dcx");
                    CDestination_CredtionalObject destinationCredtionalObject = new CDestination_CredtionalObject();


                    destinationCredtionalObject.SetTenantId(ObjReadWriteLicenseInfo.Decrypt(xeDcx.Element("tix").Value?.ToString(), true));
                    destinationCredtionalObject.SetClientId(ObjReadWriteLicenseInfo.Decrypt(xeDcx.Element("cix").Value?.ToString(),true));
                    destinationCredtionalObject.SetClientSecret(ObjReadWriteLicenseInfo.Decrypt(xeDcx.Element("csx").Value?.ToString(),true));
                    return destinationCredtionalObject;

                }
            }
            catch (Exception Ex)
            {
                strErroMsg = Ex.Message;
            }
            return null;
        }

        public IDestinationObject GetDestinationObject(ref string strErroMsg)
        {
            try
            {
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (System.IO.File.Exists(strJobInfoPath))
                {
                    ReadWriteLicenseInfo ObjReadWriteLicenseInfo = new ReadWriteLicenseInfo();

                    XDocument xDocJobInfo = XDocument.Load(strJobInfoPath);
                    // The destination mailbox sits under "dox". Its name, email and id are
                    // decrypted with CAESEncryption into the same object type the enumerator
                    // builds, and the selection flag stays false.
                    XElement xeDox = xDocJobInfo.Root.Element("dox");
                    CDestination_Office365Object destinationOffice365Object = new CDestination_Office365Object();

                    destinationOffice365Object.SetUserName(CCommonClass.CAESEncryption.DecryptString(xeDox.Element("unx").Value?.ToString()));
                    destinationOffice365Object.setUserEmailId(CCommonClass.CAESEncryption.DecryptString(xeDox.Element("uex").Value?.ToString()));
                    destinationOffice365Object.SetUserid(CCommonClass.CAESEncryption.DecryptString(xeDox.Element("uid").Value?.ToString()));

                    return destinationOffice365Object;

                }
            }
            catch (Exception Ex)
            {
                strErroMsg = Ex.Message;
            }
            return null;
        }

        public CJobScheduleInfo GetJobScheduleInfo(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (System.IO.File.Exists(strJobInfoPath))
                {
                    ReadWriteLicenseInfo ObjReadWriteLicenseInfo = new ReadWriteLicenseInfo();

                    XDocument xDocJobInfo = XDocument.Load(strJobInfoPath);
                    // Schedule fields come from "JsIx". All three are kept as decrypted strings,
                    // so the creation date is not parsed here.
                    XElement xeDox = xDocJobInfo.Root.Element("JsIx");
                    CJobScheduleInfo OjbCJobScheduleInfo = new CJobScheduleInfo()
                    {
                        DeleteStatus = ObjReadWriteLicenseInfo.Decrypt(xeDox.Element("Dlsx").Value?.ToString(), true),
                        CreationDate = ObjReadWriteLicenseInfo.Decrypt(xeDox.Element("Cdx").Value?.ToString(), true),
                        JobSummary = ObjReadWriteLicenseInfo.Decrypt(xeDox.Element("Jsx").Value,true)?.ToString()
                    };

                    return OjbCJobScheduleInfo;
                }
            }
            catch (Exception Ex)
            {
                strErrMsg = Ex.Message;
            }
            return null;
        }

        public string GetSourceType(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (System.IO.File.Exists(strJobInfoPath))
                {
                    ReadWriteLicenseInfo ObjReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                    XDocument xDocJobInfo = XDocument.Load(strJobInfoPath);
                    // Returns the same decrypted "Stx" value that GetSourceObjectList branches on.
                    string strType = ObjReadWriteLicenseInfo.Decrypt(xDocJobInfo.Root.Element("Stx").Value?.ToString(), true);
                    return strType;
                }
            }
            catch (Exception Ex)
            {
                // On failure the message is passed back in strErrMsg, and the caller gets null.
                string strMessage = Ex.Message;
                strErrMsg = strMessage;
            }
            return null;
        }

        public string GetDestinationType(ref string strErrMsg)
        {
            try
            {
                string strJobInfoPath = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
                if (System.IO.File.Exists(strJobInfoPath))
                {
                    ReadWriteLicenseInfo ObjReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                    XDocument xDocJobInfo = XDocument.Load(strJobInfoPath);
                    // The destination type comes from "Dtx" and is read with
                    // ReadWriteLicenseInfo.Decrypt.
                    string strType = ObjReadWriteLicenseInfo.Decrypt(xDocJobInfo.Root.Element("Dtx").Value?.ToString(), true);
                    return strType;
                }
            }
            catch (Exception Ex)
            {
                // As in GetSourceType, a failure returns null with the message in strErrMsg.
                string strMessage = Ex.Message;
                strErrMsg = strMessage;

            }
            return null;
        }

        /// <summary>
        /// Mappings are not read from the job file; calling this throws NotSupportedException.
        /// </summary>
        public List<IMapping> GetMappings(ref string strErrMsg)
        {
            throw new NotSupportedException();
        }
    }
}
