/*
 * Keeps one XML summary file per source PST and destination user for a job session, listing every
 * migrated folder with its counts, status and remark. WriteMigrationSummaryDetail appends a folder
 * entry and creates the file on first use. ReadMigrationSummaryDetail loads all entries into a
 * caller's list, and UpdateMigrationSummaryDetail overwrites chosen fields of one entry in place.
 * Each takes a named mutex keyed on the job guid before touching the file, so threads and
 * processes on the same job handle these files one at a time; errors are logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Data.SQLite;
using CCommonClass;
namespace ReadWriteXml
{
    public class CReadWriteMigrationSummaryDetail
    {
        /// <summary>
        /// Characters that ReplaceInvalidChar turns into underscores, besides control codes 0–31.
        /// Path separators are included, so it suits bare file names, not full paths.
        /// </summary>
        private char[] m_InvalidCharacters = new char[] { ':', '/', '\\', '*', '>', '<', '?', '|', '"', '\n', '\r', '\t' };
        /// <summary>
        /// Handle for the call in progress; every public method reopens or creates it before
        /// waiting.
        /// </summary>
        Mutex m_MutexForMigrationSummaryFile;

        /// <summary>
        /// Adds one Migratedfolder entry. Nothing checks for an entry with the same SourceFolderId,
        /// so writing the same folder twice leaves two entries, and UpdateMigrationSummaryDetail
        /// changes only the first.
        /// </summary>
        public void WriteMigrationSummaryDetail(string strProjectGuid, string strJobGuid, int sessionId, CMigratingFolderDetail migrationDetailobj)
        {
            bool flag = false;
            try
            {
                // The mutex name is shared machine-wide by everything working on this job: it is
                // opened if it exists, otherwise created without initial ownership. new Mutex also
                // opens an existing mutex of that name, so a creation race still ends on one
                // mutex.
                if (!Mutex.TryOpenExisting("MutexForMigrationSummaryFile_" + strJobGuid, out m_MutexForMigrationSummaryFile))
                {
                    m_MutexForMigrationSummaryFile = new Mutex(false, "MutexForMigrationSummaryFile_" + strJobGuid);
                }
                // Blocks with no timeout. flag records success so the finally block releases only
                // a mutex this call owns.
                try { flag = m_MutexForMigrationSummaryFile.WaitOne(); }
                catch (AbandonedMutexException) { flag = true; }
                string strName = Path.GetFileNameWithoutExtension(migrationDetailobj.SourcePstPath);
                // Example: SourcePstPath C:\pst\archive.pst and destinationUser user|1 give
                // archive_user|1, which is sanitised to archive_user_1 and saved as
                // archive_user_1.xml. Read and Update must be given that same name, extension
                // included.
                strName = strName + "_" + migrationDetailobj.destinationUser;
                ReplaceInvalidChar(ref strName);
                string strSummaryDetailFilePath = Path.Combine(CPathHandle.GetMigratedSummaryDetailPath(strProjectGuid, strJobGuid, sessionId.ToString()), strName + ".xml");
                ClongFolderFilePathHandle objLongPathHandle = new ClongFolderFilePathHandle();
                // The path is passed by ref, so the existence check and the save below use
                // whatever fileLongPath leaves in it.
                objLongPathHandle.fileLongPath(ref strSummaryDetailFilePath,strProjectGuid,
                                                strJobGuid, sessionId.ToString());
                if (!File.Exists(strSummaryDetailFilePath))
                {
                    // A new file gets the structure MigrationSummaryDetail, MigratedfolderList,
                    // Migratedfolder that the read and update methods navigate.
                    XElement element = new XElement("Migratedfolder",
                               new XElement("SelectedPstPath", migrationDetailobj.SourcePstPath), new XElement("SourceFolder", migrationDetailobj.SourceFolder),
                               new XElement("SourceFolderId", migrationDetailobj.SourceFolderId), new XElement("DestinationPath", migrationDetailobj.destinationFolder),
                               new XElement("Name", migrationDetailobj.Name), new XElement("Type", migrationDetailobj.Type), new XElement("TotalItems", migrationDetailobj.TotalItems),
                               new XElement("ProcessedItems", migrationDetailobj.ProcessedItems), new XElement("Status", migrationDetailobj.status),
                               new XElement("Remark", migrationDetailobj.Remark), new XElement("FilteredItems", migrationDetailobj.FilteredItems));

                    XDocument doc = new XDocument(new XElement("MigrationSummaryDetail", new XElement("MigratedfolderList", element)));
                    doc.Save(strSummaryDetailFilePath);
                }
                else
                {
                    using (FileStream fs = new FileStream(strSummaryDetailFilePath, FileMode.Open, FileAccess.ReadWrite))
                    {
                        XDocument check = XDocument.Load(fs);
                        // Children are ordered slightly differently than in a new file; the other
                        // methods look elements up by name, so the order does not affect them.
                        XElement element = new XElement("Migratedfolder",
                               new XElement("SelectedPstPath", migrationDetailobj.SourcePstPath), new XElement("SourceFolder", migrationDetailobj.SourceFolder),
                               new XElement("SourceFolderId", migrationDetailobj.SourceFolderId), new XElement("DestinationPath", migrationDetailobj.destinationFolder),
                               new XElement("Name", migrationDetailobj.Name), new XElement("Type", migrationDetailobj.Type), new XElement("TotalItems", migrationDetailobj.TotalItems),
                               new XElement("ProcessedItems", migrationDetailobj.ProcessedItems), new XElement("Status", migrationDetailobj.status),
                               new XElement("FilteredItems", migrationDetailobj.FilteredItems), new XElement("Remark", migrationDetailobj.Remark));

                        // A root without MigratedfolderList gets one, so the entry always lands
                        // where the readers look.
                        if (check.Root.Element("MigratedfolderList") == null)
                        {
                            XElement xl = new XElement("MigratedfolderList", null);
                            check.Root.Add(xl);
                        }
                        check.Root.Element("MigratedfolderList").Add(element);
                        // Load left the stream at its end. Rewinding and truncating make the saved
                        // document replace the old bytes, rather than being appended after them or
                        // leaving a tail of longer old content.
                        fs.Seek(0, SeekOrigin.Begin);
                        fs.SetLength(0);
                        check.Save(fs);
                    }
                }
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strerror += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                if (flag)
                {
                    m_MutexForMigrationSummaryFile.ReleaseMutex();
                }
                if (m_MutexForMigrationSummaryFile != null)
                {
                    m_MutexForMigrationSummaryFile.Dispose();
                }
            }
        }

        /// <summary>
        /// Appends one CMigratingFolderDetail per Migratedfolder entry to migrationSummaryobj,
        /// without clearing the list first. A missing file adds nothing. SourceFolderId, Type and
        /// destinationUser are not read back and stay null.
        /// </summary>
        public void ReadMigrationSummaryDetail(List<CMigratingFolderDetail> migrationSummaryobj, string strProjectGuid, string strJobGuid, int sessionId, string strfileName)
        {
            bool flag = false;
            try
            {
                if (!Mutex.TryOpenExisting("MutexForMigrationSummaryFile_" + strJobGuid, out m_MutexForMigrationSummaryFile))
                {
                    m_MutexForMigrationSummaryFile = new Mutex(false, "MutexForMigrationSummaryFile_" + strJobGuid);
                }
                try { flag = m_MutexForMigrationSummaryFile.WaitOne(); }
                catch (AbandonedMutexException) { flag = true; }
                string strFilePath = CPathHandle.GetMigratedSummaryDetailPath(strProjectGuid, strJobGuid, sessionId.ToString());
                // Sanitising here matches Write, so a name built from the same PST and user
                // resolves to the same file.
                ReplaceInvalidChar(ref strfileName);
                string strSummaryDetailFilePath = Path.Combine(strFilePath, strfileName);
                ClongFolderFilePathHandle objLongPathHandle = new ClongFolderFilePathHandle();
                objLongPathHandle.fileLongPath(ref strSummaryDetailFilePath, strProjectGuid,
                                                strJobGuid, sessionId.ToString());
                if (File.Exists(strSummaryDetailFilePath))
                {
                    using (FileStream fs = new FileStream(strSummaryDetailFilePath, FileMode.Open, FileAccess.Read))
                    {
                        var xmlProfile = XDocument.Load(fs);

                        // A missing MigratedfolderList or child element throws, the error is
                        // logged, and entries added before that remain in the caller's list.
                        List<XElement> entries = xmlProfile.Root.Element("MigratedfolderList").Elements().ToList();
                        foreach (var entry in entries)
                        {
                            CMigratingFolderDetail obj = new CMigratingFolderDetail()
                            {
                                SourcePstPath = entry.Element("SelectedPstPath").Value,
                                SourceFolder = entry.Element("SourceFolder").Value,
                                destinationFolder = entry.Element("DestinationPath").Value,
                                Name = entry.Element("Name").Value,
                                TotalItems = entry.Element("TotalItems").Value,
                                ProcessedItems = entry.Element("ProcessedItems").Value,
                                status = entry.Element("Status").Value,
                                Remark = entry.Element("Remark").Value,
                                FilteredItems = entry.Element("FilteredItems").Value
                            };
                            migrationSummaryobj.Add(obj);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strerror += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                if (flag)
                {
                    m_MutexForMigrationSummaryFile.ReleaseMutex();
                }
                if (m_MutexForMigrationSummaryFile != null)
                {
                    m_MutexForMigrationSummaryFile.Dispose();
                }
            }
        }

        /// <summary>
        /// Finds the first entry whose SourceFolderId and SourceFolder both match
        /// migratingFolderDetailobj and overwrites only the fields that are non-empty in it.
        /// SourcePstPath and Type are never changed here, and a missing file is left alone.
        /// </summary>
        public void UpdateMigrationSummaryDetail(string strProjectGuid, string strJobGuid, int sessionId, CMigratingFolderDetail migratingFolderDetailobj, string strfileName)
        {
            bool flag = false;
            try
            {
                if (!Mutex.TryOpenExisting("MutexForMigrationSummaryFile_" + strJobGuid, out m_MutexForMigrationSummaryFile))
                {
                    m_MutexForMigrationSummaryFile = new Mutex(false, "MutexForMigrationSummaryFile_" + strJobGuid);
                }
                try { flag = m_MutexForMigrationSummaryFile.WaitOne(); }
                catch (AbandonedMutexException) { flag = true; }
                string strFilePath = CPathHandle.GetMigratedSummaryDetailPath(strProjectGuid, strJobGuid, sessionId.ToString());
                ReplaceInvalidChar(ref strfileName);
                string strSummaryDetailFilePath = Path.Combine(strFilePath, strfileName);
                ClongFolderFilePathHandle objLongPathHandle = new ClongFolderFilePathHandle();
                objLongPathHandle.fileLongPath(ref strSummaryDetailFilePath, strProjectGuid,
                                                strJobGuid, sessionId.ToString());
                if (File.Exists(strSummaryDetailFilePath))
                {
                    using (FileStream fs = new FileStream(strSummaryDetailFilePath, FileMode.Open, FileAccess.ReadWrite))
                    {
                        var xmlProfile = XDocument.Load(fs);

                        List<XElement> entries = xmlProfile.Root.Element("MigratedfolderList").Elements().ToList();
                        foreach (var entry in entries)
                        {
                            CMigratingFolderDetail obj = new CMigratingFolderDetail();
                            obj.SourceFolderId = entry.Element("SourceFolderId").Value;
                            obj.SourceFolder = entry.Element("SourceFolder").Value;
                            if ((obj.SourceFolderId == migratingFolderDetailobj.SourceFolderId) && (obj.SourceFolder == migratingFolderDetailobj.SourceFolder))
                            {
                                // A null or empty field keeps the stored value. For example,
                                // passing only status Completed changes just the Status element.
                                if (!string.IsNullOrEmpty(migratingFolderDetailobj.Remark))
                                    entry.Element("Remark").Value = migratingFolderDetailobj.Remark.ToString();
                                if (!string.IsNullOrEmpty(migratingFolderDetailobj.status))
                                    entry.Element("Status").Value = migratingFolderDetailobj.status.ToString();
                                if (!string.IsNullOrEmpty(migratingFolderDetailobj.ProcessedItems))
                                    entry.Element("ProcessedItems").Value = migratingFolderDetailobj.ProcessedItems.ToString();
                                if (!string.IsNullOrEmpty(migratingFolderDetailobj.Name))
                                    entry.Element("Name").Value = migratingFolderDetailobj.Name.ToString();
                                if (!string.IsNullOrEmpty(migratingFolderDetailobj.destinationFolder))
                                    entry.Element("DestinationPath").Value = migratingFolderDetailobj.destinationFolder.ToString();
                                if (!string.IsNullOrEmpty(migratingFolderDetailobj.FilteredItems))
                                    entry.Element("FilteredItems").Value = migratingFolderDetailobj.FilteredItems.ToString();
                                if (!string.IsNullOrEmpty(migratingFolderDetailobj.TotalItems))
                                    entry.Element("TotalItems").Value = migratingFolderDetailobj.TotalItems.ToString();
                                // Stopping at the first match leaves later duplicate entries for
                                // the same folder unchanged.
                                break;
                            }
                        }
                        // The file is rewritten even when no entry matched, with the same rewind
                        // and truncate as in Write.
                        fs.Seek(0, SeekOrigin.Begin);
                        fs.SetLength(0);
                        xmlProfile.Save(fs);
                    }
                }
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strerror += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                if (flag)
                {
                    m_MutexForMigrationSummaryFile.ReleaseMutex();
                }
                if (m_MutexForMigrationSummaryFile != null)
                {
                    m_MutexForMigrationSummaryFile.Dispose();
                }
            }
        }
        #region Functionality

        /// <summary>
        /// To replace invalid char with underscore to avoid creation of folder failure
        /// </summary>
        /// <param name="strFileName"></param>
        public void ReplaceInvalidChar(ref string strFileName)
        {
            try
            {
                // Replaces each listed character, then every control code 0–31, with an
                // underscore, writing back through the ref parameter; a:b?c becomes a_b_c. A null
                // name throws, is caught, and stays null.
                foreach (char invalidCharacter in m_InvalidCharacters)
                {
                    strFileName = strFileName.Replace(invalidCharacter, '_');
                }

                // for control characters
                for (int i = 0; i < 32; i++)
                {
                    // Tab, line feed and carriage return were already replaced by the loop above.
                    strFileName = strFileName.Replace((char)i, '_');
                }
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
            }
        }
        #endregion
        #region close db
        #endregion


    }
}
