/*
 * Describes one edition of the product as a stateless set of constants. Callers get its single
 * shared instance from GetKernelObject and read titles, links, contact addresses, licence
 * settings, and each migration module's display name and identifier through the CProjectAttribute
 * members. CProjectAttribute.GetObject does not return this class, so this edition is reached
 * through its own GetKernelObject.
 */
using System;
using System.Linq.Expressions;

namespace ProjectAttributes
{
    public class CProjectAttributeKernelPro:CProjectAttribute
    {
        /// <summary>
        /// Holds the one shared instance. It stays null until the first GetKernelObject call.
        /// </summary>
        private static CProjectAttributeKernelPro m_thisObject;
        /// <summary>
        /// Private, so code outside the class can get an instance only through GetKernelObject.
        /// </summary>
        private CProjectAttributeKernelPro()
        {
        }
        /// <summary>
        /// The first call creates the instance, and every later call returns that same object.
        /// </summary>
        public static CProjectAttributeKernelPro  GetKernelObject() 
        {
            if (m_thisObject == null)
            {
                m_thisObject = new CProjectAttributeKernelPro();
            }
            return m_thisObject;
        }
        /// <summary>
        /// The about heading, executable name, message title, project title and wizard title all
        /// return the same text here, so renaming the edition means editing each of them.
        /// </summary>
        public override string GetAboutHeading()
        {
            return "Kernel Import PST to Office 365 Pro";
        }

        public override string GetExeName()
        {
            return "Kernel Import PST to Office 365 Pro";
        }

        public override string GetMessageTitle()
        {
            return "Kernel Import PST to Office 365 Pro";
        }

        public override string GetProjectTitle()
        {
            return "Kernel Import PST to Office 365 Pro";
        }
        /// <summary>
        /// The buy and help pages sit under the same site path that the home page link returns.
        /// </summary>
        public override string GetBuyLink()
        {
            return "https://www.vendor.example/import-pst-to-office-365/buy-online.html";
        }
        /// <summary>
        /// Returned as a bare host name with no scheme, unlike the other links.
        /// </summary>
        public override string GetCompanyWebsiteLink()
        {
            return "www.vendor.example";
        }
        public override string GetCopyRight()
        {
            return "Copyright © 2026 Example Software Corp. All rights reserved.";
        }
        /// <summary>
        /// CProjectAttributeKernel returns the same demo licence identifier, while the wizard
        /// edition returns one of its own.
        /// </summary>
        public override string GetDemoLicenseId()
        {
            return "{67A3154F-20D9-4403-930D-2B869478C273}";
        }
        public override string GetHelpLink()
        {
            return "https://www.vendor.example/import-pst-to-office-365/how-to-use.html";
        }
        public override string GetHomePageLink()
        {
            return "https://www.vendor.example/import-pst-to-office-365/";
        }


        /// <summary>
        /// EnumProject declares no explicit values, so this member's underlying value is 2.
        /// </summary>
        public override EnumProject GetIconIndex()
        {
            return EnumProject.KernelImportPstToOffice365Pro;
        }


        /// <summary>
        /// This is a file name with no folder, so the caller decides where the activation request
        /// is written.
        /// </summary>
        public override string GetRequestFileName()
        {
            return "KernelImportPSTtoOffice365ProActivationRequest.req";
        }
        public override string GetSalesEmail()
        {
            return "Sales@vendor.example";
        }

        public override string GetSupportEmail()
        {
            return "Support@vendor.example";
        }

        /// <summary>
        /// SystemX86 resolves to the 32-bit system folder, which is SysWOW64 on 64-bit Windows and
        /// System32 on 32-bit Windows. GetFolderPath returns it without a trailing separator, which
        /// is why the name is joined with a leading backslash. Each edition appends a different
        /// folder name.
        /// </summary>
        public override   string GetUsedLicenseFolderPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.SystemX86) + "\\KIPSTO365";
        }


        public override string GetWizardTitle()
        {
            return "Kernel Import PST to Office 365 Pro";
        }

        /// <summary>
        /// The same pair as CProjectAttributeKernel. Only the wizard edition differs, with 69
        /// instead of 27 as the first value.
        /// </summary>
        public override Tuple<int,int> GetPanalLocation()
        {
            return new Tuple<int, int>(27,66);
        }

        /// <summary>
        /// Each edition returns a different index: 4 for CProjectAttributeKernel, 5 for the wizard
        /// edition and 6 here.
        /// </summary>
        public override int GetLicenseIndex()
        {
            return 6;
        }

        /// <summary>
        /// The module display names match the other two editions word for word; only the module
        /// identifiers differ between editions.
        /// </summary>
        public override string GetPst_OFfice365ModuleName()
        {
            return "PST/OST to Office 365";
        }

        public override string GetMsg_Office365ModuleName()
        {
            return "MSG/EML to Office 365";
        }

        public override string GetImap_Office365ModuleName()
        {
            return "IMAP to Office 365";
        }

        public override string GetImap_ImapModuleName()
        {
            return "IMAP to IMAP";
        }

        public override string GetGmail_ZohoModuleName()
        {
            return "Gmail to Zoho";
        }

        public override string GetZoho_GmailModuleName()
        {
            return "Zoho to Gmail";
        }

        public override string GetZoho_Office365ModuleName()
        {
            return "Zoho to Office 365";
        }

        public override string GetGmail_Office365ModuleName()
        {
            return "Gmail to Office 365";
        }

        public override string GetWebmail_Office365ModuleName()
        {
            return "Webmail to Office 365";
        }
        public override string GetGoddady_Office365ModuleName()
        {
            return "GoDaddy to Office 365";
        }


        /// <summary>
        /// Each module identifier is a braced GUID string, and the same module carries a different
        /// identifier in every edition.
        /// </summary>
        public override string GetGmail_ZohoModuleGuid()
        {
            return "{661E7300-09A6-4C8A-9697-41D50EB108DD}";
        }

        public override string GetZoho_GmailModuleGuid()
        {
            return "{EFB258CD-8B7D-427B-AD46-56E3DC9285AA}";
        }

        public override string GetZoho_Office365ModuleGuid()
        {
            return "{ACB833FF-423E-4DEE-BC06-507818EB8C8C}";
        }

        public override string GetGmail_Office365ModuleGuid()
        {
            return "{C9BB47ED-4CF1-4D11-98F8-65A3346BF528}";
        }

        public override string GetWebmail_Office365ModuleGuid()
        {
            return "{E28E7E31-5AFD-451D-944F-5F3F098444F7}";
        }
        public override string GetGoddady_Office365ModuleGuid()
        {
            return "{699BF08E-D5BF-4DCB-BF72-41FDF394EAE6}";
        }
        public override string GetImap_Office365ModuleGuid()
        {
            return "{93427333-0FB6-4C70-A5CC-423653B7F751}";
        }

        public override string GetPst_OFfice365ModuleGuid()
        {
           return "{46E33D2D-BC59-454E-8909-F12B7E516195}";
        }

        /// <summary>
        /// This name lacks the Module part its siblings carry, because CProjectAttribute declares
        /// it that way and every override must match it.
        /// </summary>
        public override string GetMsg_Office365Guid()
        {
            return "{D0D21941-174D-4581-ACF4-73D0BB6D0F00}";
        }

        public override string GetImap_ImapModuleGuid()
        {
            return "{2931E446-1052-4EBE-9EC3-302F533C09EA}";
        }
    }
}
