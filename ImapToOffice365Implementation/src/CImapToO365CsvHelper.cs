/*
 * Moves source-to-destination mailbox mappings between CMappingDetail lists and CSV files through
 * CsvHelper. CImapToO365CsvHeaderHelper is the row shape, and its Name attributes fix the eight
 * column headers. DownloadSampleCsv writes only the header row. ExportCsv converts mappings with
 * CreateExportList and writes them, while ImportCsv reads a file, checks its header and converts
 * rows back with ShowImportedMappingDetails. Each method picks a folder or file through a Windows
 * Forms dialog, and exceptions are logged and reported only through the ref error string.
 */
using CCommonClass;
using CLoud_Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;

namespace ImapToOffice365Implementation
{
    public class CImapToO365CsvHelper : ISourceCsvHelper
    {
        /// <summary>
        /// Shows a folder picker and, on OK with a non-blank path, creates a new timestamped file
        /// that holds only the header row. Users can then fill in rows under the exact headers that
        /// ImportCsv expects. Cancelling does nothing and leaves StrErrorMessage untouched.
        /// </summary>
        public void DownloadSampleCsv(string m_strMessageTitle, ref string StrErrorMessage)
        {
            try
            {
                using (var saveFileDialog = new FolderBrowserDialog())
                {
                    DialogResult result = saveFileDialog.ShowDialog();
                    if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(saveFileDialog.SelectedPath))
                    {
                        string sFileName = saveFileDialog.SelectedPath;
                        // The yyyy_MM_dd_HH_mm_ss stamp keeps names unique only to the second. A
                        // second save into the same folder within that second targets the same
                        // name, and because the writer does not append, it replaces that file.
                        string filename = "ImapToO365Csv_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss").ToString() + ".csv";
                        // Combine path + filename
                        string fullPath = Path.Combine(sFileName, filename);
                        var m_ImapToO365CsvHeaderHelpers = new CImapToO365CsvHeaderHelper();

                        // Create CSV file
                        using (var writer = new StreamWriter(fullPath, false, new UTF8Encoding(false)))
                        {
                            // The writer uses UTF-8 without a byte-order mark, and the invariant
                            // culture keeps formatting independent of the machine's locale.
                            var config = new CsvHelper.Configuration.CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture);

                            using (var csv = new CsvHelper.CsvWriter(writer, config, false))
                            {
                                config.Delimiter = ",";
                                // Only the header is written. If such a file is imported,
                                // ImportCsv accepts it, finds no data rows and returns an empty
                                // list.
                                csv.WriteHeader<CImapToO365CsvHeaderHelper>();
                            }
                        }

                        // This line is reached only after both using blocks close without
                        // throwing, so the message is shown only when the file was written and
                        // closed.
                        System.Windows.Forms.MessageBox.Show("Sample CSV downloaded successfully.\r\n" + fullPath, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                StrErrorMessage = ex.Message;
                CCommonClass.CLogger CLogger = CCommonClass.CLogger.GetInstance();
                CLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", StrErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Writes one header row and then one row per mapping, in list order, to a new timestamped
        /// file in the chosen folder. As with the sample, a cancelled dialog writes nothing.
        /// </summary>
        public void ExportCsv(string m_strMessageTitle, List<CLoud_Interfaces.CMappingDetail> mappingDetailList, ref string StrErrorMessage)
        {
            try
            {
                using (var saveFileDialog = new FolderBrowserDialog())
                {
                    DialogResult result = saveFileDialog.ShowDialog();
                    if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(saveFileDialog.SelectedPath))
                    {
                        // Get filename
                        string sFileName = saveFileDialog.SelectedPath;

                        // Get filename without path
                        string filename = "Exported_ImaptoO365_Csv_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss").ToString() + ".csv";

                        // Combine path + filename
                        string fullPath = Path.Combine(sFileName, filename);
                        var m_ImapToO365CsvHeaderHelpers = new List<CImapToO365CsvHeaderHelper>();
                        // CreateExportList logs errors and then rethrows them. A null or
                        // failing list therefore produces no file, and the error is reported
                        // through StrErrorMessage.
                        CreateExportList(m_ImapToO365CsvHeaderHelpers, mappingDetailList);

                        // Create CSV file
                        using (var writer = new StreamWriter(fullPath, false, new UTF8Encoding(false)))
                        {
                            var config = new CsvHelper.Configuration.CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture);
                            using (var csv = new CsvHelper.CsvWriter(writer, config, false))
                            {
                                config.Delimiter = ",";
                                // The header is written and its row ended explicitly, then
                                // WriteRecords appends the data rows. For two mappings the file
                                // has three lines.
                                csv.WriteHeader<CImapToO365CsvHeaderHelper>();
                                csv.NextRecord();
                                csv.WriteRecords(m_ImapToO365CsvHeaderHelpers);
                            }
                        }

                        System.Windows.Forms.MessageBox.Show("CSV exported successfully.\r\n" + fullPath, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                StrErrorMessage = ex.Message;
                CCommonClass.CLogger CLogger = CCommonClass.CLogger.GetInstance();
                CLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", StrErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Copies each mapping's eight source and destination values into a row appended to the
        /// caller's list, keeping the caller's order. Null values stay null and come out as empty
        /// fields. A null mappingDetailList throws in the foreach, which is logged here and then
        /// rethrown to the caller.
        /// </summary>
        private void CreateExportList(List<CImapToO365CsvHeaderHelper> m_ImapToO365CsvHeaderHelpers, List<CMappingDetail> mappingDetailList)
        {
            try
            {
                foreach (CMappingDetail item in mappingDetailList)
                {

                    CImapToO365CsvHeaderHelper m_ImapToO365CsvHeaderHelper = new CImapToO365CsvHeaderHelper()
                    {
                        HostName = item.SourceHostName?.ToString(),
                        Port = item.SourcePort?.ToString(),
                        Password = item.SourcePassword?.ToString(),
                        UserEmail = item.SourceUserEmail?.ToString(),
                        UserMailId = item.DestinationUserEmail?.ToString(),
                        TenantId = item.DestinationTenantId?.ToString(),
                        ClientId = item.DestinationClientId?.ToString(),
                        ClientSecretValue = item.DestinationClientSecretValue?.ToString()
                    };
                    m_ImapToO365CsvHeaderHelpers.Add(m_ImapToO365CsvHeaderHelper);
                }

            }
            catch (Exception ex)
            {
                var ErrorMsg = ex.Message;
                CCommonClass.CLogger CLogger = CCommonClass.CLogger.GetInstance();
                CLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ErrorMsg, ex.StackTrace, DateTime.Now));
                throw;
            }
        }

        /// <summary>
        /// Returns the mappings read from a chosen CSV file. The list is empty when the dialog is
        /// cancelled, the file is rejected or reading fails. Rejections show a message box but
        /// leave StrErrorMessage unchanged, so to the caller they look the same as a cancel: an
        /// empty list and no message.
        /// </summary>
        public List<CMappingDetail> ImportCsv(string m_strMessageTitle, ref string StrErrorMessage)
        {
            var MappingDetailList = new List<CMappingDetail>();

            try
            {
                // Matches the eight Name-attributed properties of CImapToO365CsvHeaderHelper. A
                // file with seven or nine columns is rejected before any names are compared.
                const int headercount = 8;

                // FilterIndex 2 preselects the csv entry. Because "All files" can still be chosen,
                // the extension is checked again after the dialog closes.
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Title = m_strMessageTitle,
                    InitialDirectory = "",
                    Filter = @"All files|*.*|csv(*.csv);|*.csv",
                    FilterIndex = 2,
                    RestoreDirectory = true,
                    DefaultExt = "csv"
                };

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (openFileDialog.FileNames.Count() > 0)
                    {
                        // Lowercasing lets ".CSV" pass as well. Path.GetExtension returns an empty
                        // string for a file without an extension, so such a file is rejected.
                        if (Path.GetExtension(openFileDialog.FileName).ToLower() != ".csv")
                        {
                            MessageBox.Show("Only (.csv) extension is accepted.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return MappingDetailList;
                        }

                        List<CImapToO365CsvHeaderHelper> m_mappingDetails;
                        using (var reader = new StreamReader(openFileDialog.FileName, new UTF8Encoding(false)))
                        {
                            // Null callbacks stop CsvHelper from throwing on short rows, unmatched
                            // headers or stray quotes. DetectDelimiter lets files that use other
                            // separators load. PrepareHeaderForMatch trims and lowercases header
                            // names, so properties map to columns regardless of case or
                            // surrounding spaces.
                            var config = new CsvHelper.Configuration.CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
                            {
                                MissingFieldFound = null,
                                DetectDelimiter = true,
                                HeaderValidated = null,
                                BadDataFound = null,
                                PrepareHeaderForMatch = (args) => args.Header.Trim().ToLower()
                            };

                            using (var csv = new CsvHelper.CsvReader(reader, config, false))
                            {
                                // Read loads the first row, and ReadHeader then takes that row as
                                // the header. An empty file fails at Read.
                                if (!csv.Read())
                                {
                                    MessageBox.Show("Error in reading Csv file.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    return MappingDetailList;
                                }
                                if (!csv.ReadHeader())
                                {
                                    MessageBox.Show("Error in reading csv file headers.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    return MappingDetailList;
                                }
                                var sHeaderRecords = csv.HeaderRecord;

                                if (sHeaderRecords.Count() != headercount)
                                {
                                    MessageBox.Show("CSV format is not valid.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return MappingDetailList;
                                }

                                try
                                {
                                    // This check is case-sensitive and only trims spaces, so it is
                                    // stricter than the record mapping above. Since exactly eight
                                    // headers were found, containing all eight expected names
                                    // means the two sets are equal, and a duplicated column fails
                                    // here.
                                    List<string> foundHeaders = csv.HeaderRecord.Select(h => h.Trim()).ToList();
                                    List<string> expectedMapHeaders = typeof(CImapToO365CsvHeaderHelper).GetProperties().SelectMany(p =>
                                   p.GetCustomAttributes(typeof(NameAttribute), false).Cast<NameAttribute>().Select(a => a.Names.First().Trim())).ToList();
                                    // For example, a header spelled "source password" passes the
                                    // count check but fails here, because "Source Password" is
                                    // missing from the found list.
                                    bool areHeadersValid = !expectedMapHeaders.Except(foundHeaders).Any();
                                    if (!areHeadersValid)
                                    {
                                        MessageBox.Show("CSV headers is  invalid.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return MappingDetailList;

                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure while comparing is only logged. Reading then
                                    // continues to GetRecords with a header that was never
                                    // validated.
                                    StrErrorMessage = ex.Message;
                                    CCommonClass.CLogger CLogger = CCommonClass.CLogger.GetInstance();
                                    CLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", StrErrorMessage, ex.StackTrace, DateTime.Now));
                                }

                                // GetRecords is lazy, so ToList reads every row while the reader
                                // is still open. Enumerating after the using blocks close would
                                // fail.
                                m_mappingDetails = csv.GetRecords<CImapToO365CsvHeaderHelper>().ToList();
                            }
                        } // end using StreamReader

                        // A header-only file gives zero rows, for example one made by
                        // DownloadSampleCsv, so the returned list stays empty.
                        if (m_mappingDetails.Count > 0)
                        {
                            ShowImportedMappingDetails(m_strMessageTitle, MappingDetailList, m_mappingDetails);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StrErrorMessage = ex.Message;
                CCommonClass.CLogger CLogger = CCommonClass.CLogger.GetInstance();
                CLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", StrErrorMessage, ex.StackTrace, DateTime.Now));
            }
            return MappingDetailList;
        }

        /// <summary>
        /// Converts each parsed row into a CMappingDetail and adds it to the caller's list in file
        /// order, which fills ImportCsv's return value in place. If a row throws, the rows already
        /// added remain and the error is only logged.
        /// </summary>
        private void ShowImportedMappingDetails(string m_strMessageTitle, List<CMappingDetail> MappingDetailList, List<CImapToO365CsvHeaderHelper> m_mappingDetails)
        {
            try
            {
                int nCount = 0;
                string strMessage = string.Empty;
                //*** Loop in all mappings in csv file

                foreach (CImapToO365CsvHeaderHelper item in m_mappingDetails)
                {
                    CMappingDetail mapping = new CMappingDetail()
                    {
                        SourceHostName = item.HostName?.ToString(),
                        SourceUserEmail = item.UserEmail?.ToString(),
                        SourcePassword = item.Password?.ToString(),
                        SourcePort = item.Port?.ToString(),
                        DestinationUserEmail = item.UserMailId?.ToString(),
                        DestinationTenantId = item.TenantId?.ToString(),
                        DestinationClientId = item.ClientId?.ToString(),
                        DestinationClientSecretValue = item.ClientSecretValue?.ToString(),
                    };
                    MappingDetailList.Add(mapping);
                }
            }
            catch (Exception ex)
            {
                string StrErrorMessage = ex.Message;
                CCommonClass.CLogger CLogger = CCommonClass.CLogger.GetInstance();
                CLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", StrErrorMessage, ex.StackTrace, DateTime.Now));

            }
        }

    }

    /// <summary>
    /// Defines one CSV row. Each Name attribute is the exact header text that the sample and export
    /// write and that ImportCsv requires. Renaming one breaks the import of files made with the old
    /// text, and adding a property also requires changing headercount.
    /// </summary>
    public class CImapToO365CsvHeaderHelper
    {
        [Name("Source Server Name / IP")]
        public string HostName { get; set; }
        [Name("Source UserEmail / Login Id")]
        public string UserEmail { get; set; }
        [Name("Source Password")]
        public string Password { get; set; }
        [Name("Source Port Number")]
        public string Port { get; set; }
        [Name("Destination User Principal Name")]
        public string UserMailId { get; set; }
        [Name("Destination Tenant Id")]
        public string TenantId { get; set; }
        [Name("Destination Client Id")]
        public string ClientId { get; set; }
        [Name("Destination Client Secret Value")]
        public string ClientSecretValue { get; set; }
    }
}
