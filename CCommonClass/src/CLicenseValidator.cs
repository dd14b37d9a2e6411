/*
 * Enforces one migration module's licence limits and records what has been used. The constructor
 * picks a per-module member file name and any demo limits. It then makes sure a registry key under
 * HKEY_CLASSES_ROOT\CLSID, named by the given GUID, holds five encrypted values: allowed count,
 * consumed count, storage limit in bytes, consumed bytes and licence ID. AddMembers records new
 * mailbox names in an XML member file and copies the resulting total into that key, while
 * AddStorage and AddMsgOrEmlCount add to the stored counters directly. Two named system mutexes
 * serialise every read or write of the member file and of the registry key across processes. The
 * Check methods only look at the version and status fields of the licence details and touch no
 * stored state.
 */
using Microsoft.Win32;
using ProjectAttributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace CCommonClass
{
    /// <summary>
    /// Every stored counter is reached through m_strGUID and m_MemberFileName, so both are fixed in
    /// the constructor before any public method can read or write.
    /// </summary>
    public class CLicenseValidator : ILicenseValidator
    {   
        /// <summary>
        /// Source of the limits and licence ID written to the registry; for version 1 the
        /// constructor overwrites its licence ID and allowed count before anything is stored.
        /// </summary>
        private ModuleWiseLicenseDetails m_moduleWiseLicenseDetails;
        /// <summary>
        /// Base name, without the .xml extension, of the member file in m_sysWOW6432FolderPath; it
        /// is a module tag with each character shifted by two.
        /// </summary>
        private String m_MemberFileName;
        private String m_sysWOW6432FolderPath;
        /// <summary>
        /// A named mutex is system-wide, so every process that opens one with this name waits on
        /// the same lock around the member file.
        /// </summary>
        private System.Threading.Mutex m_mutexForMemberFile = null;
        /// <summary>
        /// Same kind of named, system-wide lock, guarding each read-modify-write of the licence
        /// registry key.
        /// </summary>
        private System.Threading.Mutex m_mutexForRegistry = null;
        CProjectAttribute m_projectAttribute;
        /// <summary>
        /// Name of the subkey under HKEY_CLASSES_ROOT\CLSID that holds this licence's five
        /// encrypted values.
        /// </summary>
        String m_strGUID = "";


        /// <summary>
        /// Order matters here: the member file name and any demo limits must be settled before
        /// CheckAndCreateLicenseRegistry runs at the end, because that call seeds the registry from
        /// these fields and may delete the member file.
        /// </summary>
        public CLicenseValidator(ModuleWiseLicenseDetails moduleWiseLicenseDetails, String strGuid)
        {
            m_projectAttribute = CProjectAttribute.GetObject();
            m_strGUID = strGuid;
            m_mutexForMemberFile = new System.Threading.Mutex(false, "KCOFCM_Member");
            m_mutexForRegistry = new System.Threading.Mutex(false, "KCOFCM_Registry");
            m_moduleWiseLicenseDetails = moduleWiseLicenseDetails;
            
            // Each module name maps to its own member file, so modules keep separate member lists.
            // The first two modules use the plain character shift; the rest also replace
            // characters that are not valid in a file name.
            if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetPst_OFfice365ModuleName())
            {
                m_MemberFileName = "PstOfce365";
                EncryptFileName(ref m_MemberFileName);
            }
            else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetMsg_Office365ModuleName())
            {
                m_MemberFileName = "MsgOfce365";
                EncryptFileName(ref m_MemberFileName);
            }
            else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetImap_Office365ModuleName())
            {
                m_MemberFileName = "ImapOfce365";
                EncryptFileNameNew(ref m_MemberFileName);
            }
            else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetImap_ImapModuleName())
            {
                m_MemberFileName = "ImapToImap";
                EncryptFileNameNew(ref m_MemberFileName);
            }
            else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetGmail_Office365ModuleName())
            {
                m_MemberFileName = "GmailtoOfc365";
                EncryptFileNameNew(ref m_MemberFileName);
            }

            else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetZoho_Office365ModuleName())
            {
                m_MemberFileName = "ZohotoOfc365";
                EncryptFileNameNew(ref m_MemberFileName);
            }
            
            else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetWebmail_Office365ModuleName())
            {
                m_MemberFileName = "WebmailtoOfc365";
                EncryptFileNameNew(ref m_MemberFileName);
            }
           
            else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetGoddady_Office365ModuleName())
            {
                m_MemberFileName = "GodaddytoOfc365";
                EncryptFileNameNew(ref m_MemberFileName);
            }
            
            else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetGmail_ZohoModuleName())
            {
                m_MemberFileName = "GmailtoZoho";
                EncryptFileNameNew(ref m_MemberFileName);
            }
           
            else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetZoho_GmailModuleName())
            {
                m_MemberFileName = "ZohotoGmail";
                EncryptFileNameNew(ref m_MemberFileName);
            }

            // Version 1 is the case the Check methods report as the demo version; its licence ID
            // is swapped for the demo ID and its allowance is fixed below.
            if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == 1)
            {
                m_moduleWiseLicenseDetails.m_strLicenseID = CProjectAttribute.GetObject().GetDemoLicenseId();
                              
                if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetMsg_Office365ModuleName())
                {
                    // The MSG module's demo allows 50 and clears the size string; every other
                    // listed module gets an allowance of 1 and keeps its size string.
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 50;
                    m_moduleWiseLicenseDetails.m_strSizeWithType = "";
                }
                else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetPst_OFfice365ModuleName())
                {
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 1;
                }
               
                else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetImap_Office365ModuleName())
                {
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 1;
                }
                else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetImap_ImapModuleName())
                {
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 1;
                }
                else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetZoho_Office365ModuleName())
                {
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 1;
                }
                else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetGmail_Office365ModuleName())
                {
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 1;
                }
                else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetWebmail_Office365ModuleName())
                {
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 1;
                }
                
                else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetGoddady_Office365ModuleName())
                {
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 1;
                }
                else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetGmail_ZohoModuleName())
                {
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 1;
                }
                else if (moduleWiseLicenseDetails.m_strModuleName.Trim() == m_projectAttribute.GetZoho_GmailModuleName())
                {
                    m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = 1;
                }
            }

            // Folder that holds the member file; AddMembers creates it if it is missing.
            m_sysWOW6432FolderPath = CProjectAttribute.GetObject().GetUsedLicenseFolderPath();

            // Runs last, so the registry is written with the final licence ID and the demo limits
            // set above.
            CheckAndCreateLicenseRegistry();
        }

        /// <summary>
        /// Adds two to each character's code, so "ab" becomes "cd". If an exception occurs, strName
        /// keeps its input value, because it is only assigned after the loop finishes, and the
        /// error is logged.
        /// </summary>
        private void EncryptFileName(ref string strName)
        {
            try
            {
                string strEncrypted = string.Empty;
                for (int i = 0; i < strName.Length; i++)
                {
                    char letter = (char)(strName[i] + 2);
                    strEncrypted += letter.ToString();
                }
                strName = strEncrypted;
            }
            catch(Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Applies the same shift of two as EncryptFileName, then replaces with an underscore any
        /// character that cannot appear in a file name. For example, '-' shifts to '/', which then
        /// becomes '_'.
        /// </summary>
        private void EncryptFileNameNew(ref string strName)
        {
            try
            {
                string strEncrypted = string.Empty;
                for (int i = 0; i < strName.Length; i++)
                {
                    char letter = (char)(strName[i] + 2);
                    strEncrypted += letter.ToString();
                }

                //Replace invalid characters
                strEncrypted = (System.IO.Path.GetInvalidFileNameChars().Aggregate(strEncrypted, (current, c) => current.Replace(c.ToString(), "_")));
                
                strName = strEncrypted;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        #region license checks

        /// <summary>
        /// Returns true for version 1 without touching rstrErr, and for version 3 only when the
        /// status is 3. Status 4 gives the expiry message and any other status a purchase message.
        /// Any version other than 1 or 3 gives the demo-expired message.
        /// </summary>
        public bool CheckForExpiry(ref string rstrErr)
        {
            try
            {
                if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == 1)
                {
                    return true;
                }

                if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == 3)
                {
                    if (m_moduleWiseLicenseDetails.m_iLicenseStatus == 3)
                    {
                        return true;
                    }

                    if (m_moduleWiseLicenseDetails.m_iLicenseStatus == 4)
                    {
                        rstrErr = "License expired. Please purchase License to perform this operation.";
                        return false;
                    }

                    rstrErr = "Please purchase License to perform this operation.";
                    return false;
                }

                rstrErr = "Demo version expired. Please purchase license to perform this process.";
                return false;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Works like CheckForExpiry except that version 1 fails with the demo-version message, so
        /// only version 3 with status 3 passes.
        /// </summary>
        public bool CheckForFullValid(ref string rstrErr)
        {
            try
            {
                if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == 1)
                {
                    rstrErr = "You are using demo version. Please purchase License to perform this operation.";
                    return false;
                }

                if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == 3)
                {
                    if (m_moduleWiseLicenseDetails.m_iLicenseStatus == 3)
                    {
                        return true;
                    }

                    if (m_moduleWiseLicenseDetails.m_iLicenseStatus == 4)
                    {
                        rstrErr = "License expired. Please purchase License to perform this operation.";
                        return false;
                    }

                    rstrErr = "Please purchase License to perform this operation.";
                    return false;
                }

                rstrErr = "Demo version expired. Please purchase license to perform this process.";
                return false;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns true only for version 1, and then also fills rstrErr with a purchase message for
        /// the caller to show; every other version returns false and leaves rstrErr untouched.
        /// </summary>
        public bool CheckForDemo(ref string rstrErr)
        {
            try
            {
                if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == 1)
                {
                    rstrErr = "Please purchase License to perform this operation.";
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;
                return false;
            }
        }

        #endregion

        #region add new member
        /// <summary>
        /// validate and add members and license infos
        /// </summary>
        /// <param name="lstrMembers"></param>
        /// <param name="rstrErr"></param>
        /// <returns></returns>
        public bool AddMembers(List<string> lstrMembers, ref string rstrErr)
        {
            // Steps run in order: create the folder, re-check the registry key, update the member
            // file to get the new total, then write that total to the registry. Re-checking the
            // key means a licence change since construction clears the old member list first. If
            // the file step fails, the method returns before the registry is touched.
            try
            {
                // check the folder
                if (!System.IO.Directory.Exists(m_sysWOW6432FolderPath))
                {
                    // The member file is written into this folder, so it must exist before
                    // XmlWriter tries to create the file.
                    System.IO.Directory.CreateDirectory(m_sysWOW6432FolderPath);
                }

                // check the registry and file name
                CheckAndCreateLicenseRegistry();

                // create or edit to xml file
                int consumedMember = 0;
                // consumedMember receives how many names the file holds after the update; it
                // reaches the registry only if this step succeeds.
                if(!CreateAndUpdateMemberListFile(lstrMembers, ref consumedMember, ref rstrErr))
                    return false;


                // create or edit license registry or file
                if(!CreateAndUpdateLicenseDetails(consumedMember, ref rstrErr))
                    return false;

                return true;
            }

            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;

                // This thread may not hold the registry mutex at this point; the empty catch
                // absorbs the exception ReleaseMutex throws in that case.
                try
                {
                    (m_mutexForRegistry as System.Threading.Mutex).ReleaseMutex();
                }
                catch
                { }
                return false;
            }
        }

       
        #endregion
        
        #region add License Info in registry


        /// <summary>
        /// Public so callers can re-sync. When the key exists and its stored licence ID equals the
        /// current one, nothing is written, so repeated calls with the same licence keep the
        /// consumed counts.
        /// </summary>
        public void CheckAndCreateLicenseRegistry()
        {
            try
            {
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();

                //check for registry existance
                m_mutexForRegistry.WaitOne();
                // The lock is taken before the key is opened, so checking for the key and writing
                // it happen as one step across processes.
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                // CLSID stands in every Windows registry; elsewhere (Mono's) it is made here, the
                // first key written.
                RegistryKey parentKeyCLsID = baseKey.CreateSubKey("CLSID");

                RegistryKey licenseRegistry = parentKeyCLsID.OpenSubKey(m_strGUID, true);
                if (licenseRegistry != null)
                {
                    // Value5 holds the licence ID the counters belong to; if it is missing,
                    // GetValue returns null and ToString throws, which lands in the catch and
                    // leaves everything unchanged.
                    String value5 =  (licenseRegistry.GetValue("Value5")).ToString();
                    String strLicenseId = obj.Decrypt(value5, true);

                    //If other license installed then delete previous regsitry entries
                    if (!(strLicenseId == m_moduleWiseLicenseDetails.m_strLicenseID))
                    {
                        {
                            // A different licence ID means the old member list no longer applies,
                            // so its file is deleted and both consumed counters are reset to zero
                            // below.
                            if (System.IO.File.Exists(System.IO.Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")))
                            {
                                System.IO.File.Delete(System.IO.Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml"));
                            }
                        }

                        // Same layout as a new key: Value1 is the allowed count, Value2 the
                        // consumed count, Value3 the storage limit converted to bytes, Value4 the
                        // consumed bytes and Value5 the licence ID, each stored encrypted.
                        licenseRegistry.SetValue("Value1", obj.Encrypt(m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers.ToString(), true), RegistryValueKind.String);
                        licenseRegistry.SetValue("Value2", obj.Encrypt("0", true), RegistryValueKind.String);
                        licenseRegistry.SetValue("Value3", obj.Encrypt(CStorageConverter.ConvertStorageToByte(m_moduleWiseLicenseDetails.m_strSizeWithType).ToString(), true), RegistryValueKind.String);
                        licenseRegistry.SetValue("Value4", obj.Encrypt("0", true), RegistryValueKind.String);
                        licenseRegistry.SetValue("Value5", obj.Encrypt(m_moduleWiseLicenseDetails.m_strLicenseID, true), RegistryValueKind.String);
                    }
                }
                else
                {
                    // First run for this GUID: the key is created with the full limits and zero
                    // consumption.
                    RegistryKey newlicenseRegistry = parentKeyCLsID.CreateSubKey(m_strGUID);
                    newlicenseRegistry.SetValue("Value1", obj.Encrypt(m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers.ToString(), true), RegistryValueKind.String);
                    newlicenseRegistry.SetValue("Value2", obj.Encrypt("0", true), RegistryValueKind.String);
                    newlicenseRegistry.SetValue("Value3", obj.Encrypt(CStorageConverter.ConvertStorageToByte(m_moduleWiseLicenseDetails.m_strSizeWithType).ToString(), true), RegistryValueKind.String);
                    newlicenseRegistry.SetValue("Value4", obj.Encrypt("0", true), RegistryValueKind.String);
                    newlicenseRegistry.SetValue("Value5", obj.Encrypt(m_moduleWiseLicenseDetails.m_strLicenseID, true), RegistryValueKind.String);
                }

                // Reached only on success; the catch below releases the mutex on the failure path.
                m_mutexForRegistry.ReleaseMutex();
            }
            catch(Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

                try
                {
                    (m_mutexForRegistry as System.Threading.Mutex).ReleaseMutex();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// nCount starts at the allowed count and is reduced by the members already in the file and
        /// by each new one; a negative result means the selection would exceed the licence.
        /// Example: allowed 5, the file holds 3, and the selection has 2 new names and 1 known
        /// name. That gives 5 - 3 - 2 = 0, so nConsumedMembers becomes 5 - 0 = 5.
        /// </summary>
        private bool CreateAndUpdateMemberListFile(List<string> lstrMembers, ref int nConsumedMembers ,ref string rstrErr)
        {
            try
            {
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();
                int nCount = m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers;
                List<String> lstrAddNewMembers = new List<string>();

                // With no file yet, a file with an empty Members root is written, and every
                // selected name counts as new, repeats included.
                if (!System.IO.File.Exists(System.IO.Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")))
                {

                    m_mutexForMemberFile.WaitOne();

                    {
                        using (XmlWriter writer = XmlWriter.Create(System.IO.Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")))
                        {
                            writer.WriteStartDocument();
                            writer.WriteStartElement("Members");
                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                        }
                    }

                    m_mutexForMemberFile.ReleaseMutex();
                                        
                    lstrAddNewMembers = lstrMembers;
                    // Each selected entry lowers the allowance by one with no lookup, because an
                    // empty file has no members to match against.
                    nCount -= lstrMembers.Count;
                }
                else
                {
                    m_mutexForMemberFile.WaitOne();
                    // The file is read while the lock is held, and the lock is released before the
                    // stored names are decrypted.
                    XDocument doc = XDocument.Load(System.IO.Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml"), LoadOptions.None);

                    List<XElement> xeMemberList = doc.Descendants("Members").Elements().ToList();
                    m_mutexForMemberFile.ReleaseMutex();

                    // Stored names are decrypted into a set so each selected name can be looked up
                    // in constant time.
                    HashSet<string> memberHashSet = new HashSet<string>();

                    foreach (XElement element in xeMemberList)
                    {
                        var strMemberName = (string)element;
                        memberHashSet.Add(obj.Decrypt(strMemberName, true));
                    }

                    lstrAddNewMembers = new List<string>();
                    // Existing members are taken off the allowance before any new one is counted.
                    nCount -= xeMemberList.Count;
                    nCount = CheckMembersInFile(lstrMembers, lstrAddNewMembers, nCount, memberHashSet);
                }

                // When the limit is exceeded nothing is written, so the file and the registry stay
                // as they were.
                if(nCount < 0)
                {
                    rstrErr = "Your license limit exceeded";
                    return false;
                }

                // Allowed minus what is left equals the number of members the file will hold once
                // the additions below are saved.
                nConsumedMembers = m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers - nCount;

                m_mutexForMemberFile.WaitOne();

                // The file is loaded again here because the new-file branch never loaded it into
                // doc.
                XDocument docLoad = XDocument.Load(System.IO.Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml"), LoadOptions.None);

                foreach (string member in lstrAddNewMembers)
                {
                    // Each new name is stored encrypted as a Member child of the first Members
                    // element.
                    docLoad.Descendants("Members").ElementAt(0).Add(new XElement("Member", (obj.Encrypt(member,true))));
                }

                docLoad.Save(System.IO.Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml"));

                m_mutexForMemberFile.ReleaseMutex();

                return true;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;

                // The member-file mutex may not be held when the exception was raised; the empty
                // catch absorbs the release failure.
                try
                {
                    (m_mutexForMemberFile as System.Threading.Mutex).ReleaseMutex();
                }
                catch
                { }
                return false;
            }
        }

        /// <summary>
        /// Writes the allowed count again and sets Value2 to the member total from the file,
        /// replacing the old consumed value instead of adding to it.
        /// </summary>
        private bool CreateAndUpdateLicenseDetails(int nConsumedMembers, ref string rstrErr)
        {
            try
            {
                //Get read write obj for encryption
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();

                m_mutexForRegistry.WaitOne();
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey parentKeyCLsID = baseKey.OpenSubKey("CLSID", true);
                
                // OpenSubKey returns null when the key is absent, so SetValue then throws and the
                // method returns false with the message in rstrErr.
                RegistryKey licenseRegistry = parentKeyCLsID.OpenSubKey(m_strGUID, true);
                licenseRegistry.SetValue("Value1", obj.Encrypt(m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers.ToString(), true), RegistryValueKind.String);
                licenseRegistry.SetValue("Value2", obj.Encrypt(nConsumedMembers.ToString(), true), RegistryValueKind.String);
                m_mutexForRegistry.ReleaseMutex();
                return true;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;

                try
                {
                    (m_mutexForRegistry as System.Threading.Mutex).ReleaseMutex();
                }
                catch 
                {}
                return false;
            }
        }

        #endregion

        #region Member file Operations
        
        /// <summary>
        /// Adds each selected name that is not in hashSet to lstrAddNewMembers and lowers nCount by
        /// one for it. It returns -1 as soon as the count drops below zero: with nCount 1 and two
        /// new names, the second name yields -1. The set is not updated as names are added, so a
        /// new name listed twice is added and counted twice. An exception also yields -1, which the
        /// caller reports as an exceeded limit.
        /// </summary>
        private int CheckMembersInFile(List<string> lstrSelectedMembers, List<string> lstrAddNewMembers, int nCount, HashSet<string> hashSet)
        {
            try
            {
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();

                foreach (string member in lstrSelectedMembers)
                {

                    if (!hashSet.Contains(member))
                    {
                        lstrAddNewMembers.Add(member);
                        nCount--;
                    }

                    if (nCount < 0)
                    {
                        return -1;
                    }
                }

                return nCount;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

                return -1;
            }
        }

        #endregion

        #region check and Add Storage

        /// <summary>
        /// Only tests whether lFileSize more bytes would still fit, and records nothing, so callers
        /// pair it with AddStorage. Example: a limit of 1000 with 600 consumed accepts 400 but
        /// rejects 401.
        /// </summary>
        public bool CheckStorageLeft(long lFileSize)
        {
            try
            {
                //Get read write obj for encryption
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();

                m_mutexForRegistry.WaitOne();
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey parentKeyCLsID = baseKey.OpenSubKey("CLSID", true);
                
                RegistryKey licenseRegistry = parentKeyCLsID.OpenSubKey(m_strGUID, true);

                string strCurrentStorage = licenseRegistry.GetValue("Value3").ToString();
                string strStorageConsumed = licenseRegistry.GetValue("Value4").ToString();
                // The lock is released before decryption because only the raw strings are needed
                // from the registry.
                m_mutexForRegistry.ReleaseMutex();

                long nCurrentStorage = Convert.ToInt64(obj.Decrypt(strCurrentStorage,true));
                long nStorageConsumed = Convert.ToInt64(obj.Decrypt(strStorageConsumed, true));

                return nCurrentStorage >= nStorageConsumed + lFileSize;
            }
            catch (Exception ex)
            {
                try
                {
                    (m_mutexForRegistry as System.Threading.Mutex).ReleaseMutex();
                }
                catch
                { }

                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        /// <summary>
        /// Adds lFileSize to the consumed bytes in Value4 without comparing against the limit in
        /// Value3; that comparison is CheckStorageLeft's job.
        /// </summary>
        public bool AddStorage(long lFileSize)
        {
            try
            {
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();

                m_mutexForRegistry.WaitOne();
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey parentKeyCLsID = baseKey.OpenSubKey("CLSID", true);
                
                RegistryKey licenseRegistry = parentKeyCLsID.OpenSubKey(m_strGUID, true);

                string strStorageConsumed = licenseRegistry.GetValue("Value4").ToString();

                // The read, the addition and the write all happen under the registry mutex, so
                // concurrent processes cannot lose each other's additions.
                long nStorageConsumed = Convert.ToInt64(obj.Decrypt(strStorageConsumed, true)) + lFileSize;

                licenseRegistry.SetValue("Value4", obj.Encrypt(nStorageConsumed.ToString(), true), RegistryValueKind.String);

                m_mutexForRegistry.ReleaseMutex();

                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    (m_mutexForRegistry as System.Threading.Mutex).ReleaseMutex();
                }
                catch
                { }

                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Returns Value1 minus Value2 from the registry. Any read or parse failure returns 0,
        /// which looks the same as having no members left.
        /// </summary>
        public int GetRemainingMemberCount()
        {
            try
            {
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();

                m_mutexForRegistry.WaitOne();
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey parentKeyCLsID = baseKey.OpenSubKey("CLSID", true);
                
                RegistryKey licenseRegistry = parentKeyCLsID.OpenSubKey(m_strGUID, true);
                string strNoOfPcAllowed = licenseRegistry.GetValue("Value1").ToString();
                string strNoOfPcConsumed = licenseRegistry.GetValue("Value2").ToString();
                m_mutexForRegistry.ReleaseMutex();
                int nNoOfPcAllowed = Convert.ToInt32(obj.Decrypt(strNoOfPcAllowed, true));
                int nNoOfPcConsumed = Convert.ToInt32(obj.Decrypt(strNoOfPcConsumed, true));

                return nNoOfPcAllowed - nNoOfPcConsumed;
            }
            catch (Exception ex)
            {
                try
                {
                    (m_mutexForRegistry as System.Threading.Mutex).ReleaseMutex();
                }
                catch
                { }

                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return 0;
            }
        }

        /// <summary>
        /// Returns the storage limit in Value3 minus the consumed bytes in Value4, or 0 if any read
        /// or parse fails.
        /// </summary>
        public long GetRemaingingStorageSize()
        {
            try
            {
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();

                m_mutexForRegistry.WaitOne();
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey parentKeyCLsID = baseKey.OpenSubKey("CLSID", true);
                
                RegistryKey licenseRegistry = parentKeyCLsID.OpenSubKey(m_strGUID, true);
                string strCurrentStorage = licenseRegistry.GetValue("Value3").ToString();
                string strStorageConsumed = licenseRegistry.GetValue("Value4").ToString();

                m_mutexForRegistry.ReleaseMutex();

                long nCurrentStorage = Convert.ToInt64(obj.Decrypt(strCurrentStorage, true));
                long nStorageConsumed = Convert.ToInt64(obj.Decrypt(strStorageConsumed, true));

                return nCurrentStorage - nStorageConsumed;
            }
            catch (Exception ex)
            {
                try
                {
                    (m_mutexForRegistry as System.Threading.Mutex).ReleaseMutex();
                }
                catch
                { }

                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return 0;
            }
        }

        /// <summary>
        /// Returns the decrypted member names in file order, or an empty list when the file does
        /// not exist or cannot be read.
        /// </summary>
        public List<string> GetConsumedMembers()
        {
            try
            {
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();
                List<string> lstrMembers = new List<string>();
                if (System.IO.File.Exists(System.IO.Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")))
                {
                    m_mutexForMemberFile.WaitOne();

                    XDocument doc = XDocument.Load(System.IO.Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml"), LoadOptions.None);
                    
                    List<XElement> xeMemberList = doc.Descendants("Members").Elements().ToList();
                    m_mutexForMemberFile.ReleaseMutex();
                    
                    foreach (XElement element in xeMemberList)
                    {
                        var strMemberName = (string)element;                        
                        lstrMembers.Add(obj.Decrypt(strMemberName, true));
                    }
                }
                return lstrMembers;
            }
            catch (Exception ex)
            {
                try
                {
                    (m_mutexForMemberFile as System.Threading.Mutex).ReleaseMutex();
                }
                catch
                { }

                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return new List<string>();
            }
        }

        //Add msg and eml count in registry independently
        public bool AddMsgOrEmlCount(long msgOremlCount ,ref string strErrMsg)
        {            
            // Treats Value1 and Value2 as an item allowance and an item count, and raises the
            // count by msgOremlCount only if the total stays within the allowance. Example:
            // allowed 50 with 45 consumed accepts 5, giving a new total of 50, and rejects 6 with
            // the limit message.
            try
            {
                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();

                m_mutexForRegistry.WaitOne();
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey parentKeyCLsID = baseKey.OpenSubKey("CLSID", true);
                
                RegistryKey licenseRegistry = parentKeyCLsID.OpenSubKey(m_strGUID, true);
                string strNoOfPcAllowed = licenseRegistry.GetValue("Value1").ToString();
                string strNoOfPcConsumed = licenseRegistry.GetValue("Value2").ToString();

                long nNoOfPcAllowed = Convert.ToInt64(obj.Decrypt(strNoOfPcAllowed, true));
                long nNoOfPcConsumed = Convert.ToInt64(obj.Decrypt(strNoOfPcConsumed, true));

                if (!(nNoOfPcAllowed < nNoOfPcConsumed + msgOremlCount))
                {
                    // Value2 is read again under the same lock just before writing, and the new
                    // sum is stored encrypted.
                    baseKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                    parentKeyCLsID = baseKey.OpenSubKey("CLSID", true);

                    licenseRegistry = parentKeyCLsID.OpenSubKey(m_strGUID, true);

                    strNoOfPcConsumed = licenseRegistry.GetValue("Value2").ToString();
                    nNoOfPcConsumed = Convert.ToInt64(obj.Decrypt(strNoOfPcConsumed, true)) + msgOremlCount;

                    licenseRegistry.SetValue("Value2", obj.Encrypt(nNoOfPcConsumed.ToString(), true), RegistryValueKind.String);

                    return true;
                }
                else
                {
                    strErrMsg = "Your license limit exceeded";
                }
            }
            catch
            { }
            finally
            {
                // The finally releases the registry mutex on every path, including the early
                // return of true. Any exception is absorbed by the empty catch above, so the
                // method returns false with strErrMsg unchanged.
                m_mutexForRegistry.ReleaseMutex();
            }

            return false;
        }
    }
}
