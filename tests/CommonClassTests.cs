/*
 * Tests of the shared licence validator, the string encodings, the storage-size parser and the two
 * loggers; each builds its object directly, calls it as the program would, and asserts on the
 * returned values or on the log files written under the test binary's folder.
 */
using CCommonClass;
using ProjectAttributes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class CommonClassTests
    {
        /// <summary>
        /// Licence details for one module with an empty size text; in these tests version 1 with
        /// status 0 is a running trial, version 2 an ended demo, and version 3 is full with status
        /// 3 or expired with status 4.
        /// </summary>
        static ModuleWiseLicenseDetails Details(string module, int version, int status = 0)
        {
            return new ModuleWiseLicenseDetails { m_strModuleName = module, m_iSoftwareVersion = version, m_iLicenseStatus = status, m_strSizeWithType = "" };
        }

        [Fact]
        public void LicenceChecksFollowVersionAndStatus()
        {
            var attr = CProjectAttribute.GetObject();
            string err = "";
            var trial = new CLicenseValidator(Details(attr.GetZoho_GmailModuleName(), 1), attr.GetZoho_GmailModuleGuid());
            Assert.True(trial.CheckForExpiry(ref err));
            Assert.True(trial.CheckForDemo(ref err));
            Assert.False(trial.CheckForFullValid(ref err));

            var full = new CLicenseValidator(Details(attr.GetZoho_GmailModuleName(), 3, 3), "{6C0E3C52-0000-4000-8000-000000000001}");
            Assert.True(full.CheckForExpiry(ref err));
            Assert.True(full.CheckForFullValid(ref err));
            Assert.False(full.CheckForDemo(ref err));

            // Cleared before the failing cases; the demo case below still expects its own message
            // at the start of err although err then holds the expired one, so a failing check has
            // to replace err rather than add to it.
            err = "";
            var expired = new CLicenseValidator(Details(attr.GetZoho_GmailModuleName(), 3, 4), "{6C0E3C52-0000-4000-8000-000000000002}");
            Assert.False(expired.CheckForExpiry(ref err));
            Assert.StartsWith("License expired", err);

            var demoOver = new CLicenseValidator(Details(attr.GetZoho_GmailModuleName(), 2), "{6C0E3C52-0000-4000-8000-000000000003}");
            Assert.False(demoOver.CheckForExpiry(ref err));
            Assert.StartsWith("Demo version expired", err);
        }

        [Fact]
        public void TrialAllowsOneMemberAndRefusesASecond()
        {
            var attr = CProjectAttribute.GetObject();
            string err = "";
            var trial = new CLicenseValidator(Details(attr.GetWebmail_Office365ModuleName(), 1), attr.GetWebmail_Office365ModuleGuid());
            // Reuses a member already consumed under this trial, so a rerun adds the same one;
            // with none recorded (null or empty) a fixed address is used.
            string known = trial.GetConsumedMembers()?.FirstOrDefault() ?? "first@standin.example";
            Assert.True(trial.AddMembers(new List<string> { known }, ref err), err);
            // Adding the same member twice still succeeds, so a repeat does not count against the
            // one-member limit.
            Assert.True(trial.AddMembers(new List<string> { known }, ref err), err);
            Assert.False(trial.AddMembers(new List<string> { "second@standin.example" }, ref err));
            Assert.Equal("Your license limit exceeded", err);
            Assert.Equal(0, trial.GetRemainingMemberCount());
        }

        [Fact]
        public void EncodingsRoundTripAndPassEmptyInput()
        {
            var info = new ReadWriteLicenseInfo();
            string text = "tenant-ä/секрет";
            Assert.NotEqual(text, info.Encrypt(text, true));
            Assert.Equal(text, info.Decrypt(info.Encrypt(text, true), true));
            Assert.Equal(text, info.DecryptString(info.EncryptString(text)));
            Assert.Equal(text, CAESEncryption.DecryptString(CAESEncryption.EncryptString(text)));
            Assert.Null(info.Encrypt(null, true));
            Assert.Equal("", info.Decrypt("", true));
            Assert.Equal("", CAESEncryption.DecryptString("not encoded"));
            Assert.Equal(0, CStorageConverter.ConvertStorageToByte(""));
            // Empty text gives 0; "2 GB" uses binary units, 2 << 30 = 2,147,483,648 bytes.
            Assert.Equal(2L << 30, CStorageConverter.ConvertStorageToByte("2 GB"));
        }

        [Fact]
        public void LoggersWriteBesideTheProgram()
        {
            // A fresh guid as marker, so log files from earlier runs cannot match the search.
            string marker = Guid.NewGuid().ToString();
            CLogger.GetInstance().WriteErrorLog(marker);
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "ErrorLog");
            Assert.Contains(Directory.GetFiles(dir), f => File.ReadAllText(f).Contains(marker));

            string project = Guid.NewGuid().ToString();
            new CMigrationLogs(project, "job", "1", "Inbox:Mail").WriteMigrationLogs(marker);
            string logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting", "ProjectData", "Project_" + project);
            Assert.Contains(Directory.GetFiles(logs, "*.txt", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains(marker));
        }
    }
}
