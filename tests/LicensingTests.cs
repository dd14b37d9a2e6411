/*
 * Licensing (every module trial, activation refused, request file written) and the Graph token
 * request of GraphTokenGenrator against the Office 365 stand-in (start stubs/o365/start.sh first).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CCommonClass;
using GraphTokenGenrator;
using LicensingInterface;
using ProjectAttributes;
using ReadWriteXml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Uses one fixed tenant, client and secret for the Graph token tests, and the module names
    /// from project attributes for the licence tests.
    /// </summary>
    public class LicensingTests
    {
        const string TenantId = "5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850", ClientId = "b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42",
            Secret = "StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8";

        /// <summary>
        /// Order matters: the licence read-back test compares the read module names to this list in
        /// sequence.
        /// </summary>
        static List<string> Modules()
        {
            CProjectAttribute pa = CProjectAttribute.GetObject();
            return new List<string> { pa.GetPst_OFfice365ModuleName(), pa.GetMsg_Office365ModuleName(), pa.GetImap_Office365ModuleName(), pa.GetImap_ImapModuleName() };
        }

        [Fact]
        public void GraphTokenForRegisteredAppOnly()
        {
            string err = "";
            var cred = new CCredtionalInfo { TenantId = TenantId, ClientId = ClientId, ClientSecret = Secret };
            // err carries the failure text and doubles as the assertion message.
            Assert.True(new CCreateConnection().GenrateGraphToken(cred, ref err), err);
            Assert.False(string.IsNullOrEmpty(cred.AccessToken));
            Assert.True(cred.ExpireTime > DateTime.Now);

            var wrong = new CCredtionalInfo { TenantId = TenantId, ClientId = ClientId, ClientSecret = "wrong secret" };
            // err is reused from the successful call, so NotEmpty checks the text this refused
            // call left in it.
            Assert.False(new CCreateConnection().GenrateGraphToken(wrong, ref err));
            Assert.Null(wrong.AccessToken);
            Assert.NotEmpty(err);

            bool valid = false;
            // The result comes back through ref valid; reusing the variable means the second call
            // must set it true itself.
            new CValidateCredtionals().ValidateCredtionals(TenantId, ClientId, "wrong secret", ref err, ref valid);
            Assert.False(valid);
            new CValidateCredtionals().ValidateCredtionals(TenantId, ClientId, Secret, ref err, ref valid);
            Assert.True(valid);
        }

        [Fact]
        public void LicenceReadsBackTrialForEachModule()
        {
            // Writes a trial licence for the four modules, then reads it back from the licence
            // path.
            new CRecoveryFixLicensing().WriteLicenseXML(Modules(), "t", 4);
            string err = "";
            List<ModuleWiseLicenseDetails> read = new ReadWriteLicenseInfo().ReadLicenseInfoFromXMLFile(CPathHandle.GetLicensePath(), ref err);
            // The licence file is deleted before the asserts, so a failing check does not leave it
            // behind.
            File.Delete(CPathHandle.GetLicensePath());
            Assert.Equal(Modules(), read.Select(x => x.m_strModuleName));
            // Every module must read back as version 1 with between 0 and TrialDays days left.
            Assert.All(read, x => { Assert.Equal(1, x.m_iSoftwareVersion); Assert.InRange(x.m_iExpiryDaysRemaining, 0, CObveZaLicensing.TrialDays); });
        }

        [Fact]
        public void ActivationRefusedAndRequestFileWritten()
        {
            IObveZaLicensing lic = new CObveZaLicensing();
            string msg = "";
            // Activation is refused for the same arguments the trial was written with.
            Assert.False(lic.ActivateLicense("t", 4, ref msg));

            // A fresh file name in the temp folder, deleted again after reading.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".req");
            Assert.True(lic.CreateLicenseActivationRequestFile(Modules(), "t", path, 4, ref msg), msg);
            string text = File.ReadAllText(path);
            File.Delete(path);
            // The request text must name every module and the machine it was made on.
            Assert.All(Modules(), m => Assert.Contains(m, text));
            Assert.Contains(Environment.MachineName, text);
        }
    }
}
