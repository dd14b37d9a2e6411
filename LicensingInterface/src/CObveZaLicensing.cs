/*
 * The program's licensing component, under two names: CObveZaLicensing does the work and
 * CRecoveryFixLicensing is the same class under the other name. No activation key exists for this
 * build, so every module is the trial edition (m_iSoftwareVersion 1) and the demo limits that
 * CLicenseValidator and the engines apply stay in force; no date, file or setting changes that.
 * WriteLicenseXML writes the licence file at CPathHandle.GetLicensePath() that
 * ReadWriteLicenseInfo.ReadLicenseInfoFromXMLFile reads: one entry per module name given. The
 * trial runs TrialDays from the first write (its date is kept beside the licence file); the days
 * remaining only count down for display, and reaching 0 ends nothing. ActivateLicense refuses
 * every activation. CreateLicenseActivationRequestFile writes the modules, title, licence index
 * and machine name to the request file. Messages and the save dialog appear only while a window of
 * the program is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CCommonClass;
using ReadWriteXml;

namespace LicensingInterface
{
    public interface IRecoveryFixLicensing
    {
        void WriteLicenseXML(List<string> lstModules, string strTitle, int nLicenseIndex);
    }

    public interface IObveZaLicensing : IRecoveryFixLicensing
    {
        void ShowLicense(string strTitle);
        bool ActivateLicense(string strTitle, int nLicenseIndex, ref string strMessage);
        bool CreateLicenseActivationRequestFile(List<string> lstModules, string strTitle, string strRequestFileName, int nLicenseIndex, ref string strMessage);
    }

    public class CObveZaLicensing : IObveZaLicensing
    {
        public const int TrialDays = 15;
        private const int TrialVersion = 1;
        /// <summary>
        /// The entries last written, which ShowLicense shows (callers delete the file after reading).
        /// </summary>
        private List<ModuleWiseLicenseDetails> m_lstLicense = new List<ModuleWiseLicenseDetails>();

        public void WriteLicenseXML(List<string> lstModules, string strTitle, int nLicenseIndex)
        {
            try
            {
                string strLicensePath = CPathHandle.GetLicensePath();
                Directory.CreateDirectory(Path.GetDirectoryName(strLicensePath));
                string strStartFile = Path.Combine(Path.GetDirectoryName(strLicensePath), "TrialStart.txt");
                if (!File.Exists(strStartFile))
                    File.WriteAllText(strStartFile, DateTime.Now.ToString("o"));
                DateTime dtStart = DateTime.Parse(File.ReadAllText(strStartFile).Trim(), null, System.Globalization.DateTimeStyles.RoundtripKind);
                int nRemaining = Math.Max(0, Math.Min(TrialDays, TrialDays - (int)(DateTime.Now - dtStart).TotalDays));

                m_lstLicense = lstModules.Select(strModule => new ModuleWiseLicenseDetails
                {
                    m_strModuleName = strModule,
                    m_strServerName = Environment.MachineName,
                    m_iSoftwareVersion = TrialVersion,
                    m_iExpiryDays = TrialDays,
                    m_uiNumOfDaysForLicense = TrialDays,
                    m_iExpiryDaysRemaining = nRemaining,
                    m_dtLicenseCreationDateTime = dtStart,
                    m_dtLicenseStartDateTime = dtStart,
                }).ToList();
                using (FileStream stream = File.Create(strLicensePath))
                {
                    new XmlSerializer(typeof(List<ModuleWiseLicenseDetails>)).Serialize(stream, m_lstLicense);
                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        public void ShowLicense(string strTitle)
        {
            string strText = m_lstLicense.Count == 0 ? "No licence information." : string.Join("\r\n", m_lstLicense.Select(x =>
                x.m_strModuleName + ": Trial edition, " + x.m_iExpiryDaysRemaining + " of " + x.m_iExpiryDays + " days remaining"));
            Show(strText + "\r\n\r\nTrial limits: one mailbox per module (MSG/EML: 50), the first 50 items of each folder"
                + " (PST/OST) or 100 (IMAP).\r\nMachine: " + Environment.MachineName, strTitle);
        }

        public bool ActivateLicense(string strTitle, int nLicenseIndex, ref string strMessage)
        {
            strMessage = "Activation refused: no licence key can be verified by this build, so the software stays in the trial edition.";
            Show(strMessage, strTitle);
            return false;
        }

        /// <summary>
        /// In a running window the user picks where to save (cancel gives "Failed"); otherwise the
        /// file is written at strRequestFileName as given. strMessage gets the path or the error.
        /// </summary>
        public bool CreateLicenseActivationRequestFile(List<string> lstModules, string strTitle, string strRequestFileName, int nLicenseIndex, ref string strMessage)
        {
            try
            {
                string strPath = strRequestFileName;
                if (Application.OpenForms.Count > 0)
                {
                    using (SaveFileDialog dialog = new SaveFileDialog { Title = strTitle, FileName = Path.GetFileName(strRequestFileName), Filter = "Request file (*.req)|*.req|All files|*.*" })
                    {
                        if (dialog.ShowDialog() != DialogResult.OK)
                        {
                            strMessage = "Failed";
                            return false;
                        }
                        strPath = dialog.FileName;
                    }
                }
                List<string> lstLines = new List<string> { "Title: " + strTitle, "LicenseIndex: " + nLicenseIndex, "MachineName: " + Environment.MachineName };
                lstLines.AddRange(lstModules.Select(x => "Module: " + x));
                File.WriteAllLines(strPath, lstLines);
                strMessage = Path.GetFullPath(strPath);
                Show("License activation request file saved:\r\n" + strMessage, strTitle);
                return true;
            }
            catch (Exception ex)
            {
                strMessage = ex.Message;
                return false;
            }
        }

        private static void Show(string strText, string strTitle)
        {
            if (Application.OpenForms.Count > 0)
                MessageBox.Show(strText, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// The same component under the name the IMAP wizard and the backend use.
    /// </summary>
    public class CRecoveryFixLicensing : CObveZaLicensing, IRecoveryFixLicensing
    {
    }
}
