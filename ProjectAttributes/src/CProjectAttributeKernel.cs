/*
 * Supplies the constants for the edition that CProjectAttribute.GetObject returns, which makes it
 * the active edition for callers that use that factory. GetKernelObject creates a single instance
 * on demand and reuses it. The instance has no state, so every getter returns the same constant on
 * each call. Its module names match the other editions, but its module identifiers, licence
 * folder, request file and licence index are its own.
 */
using System;
using System.Linq.Expressions;

namespace ProjectAttributes
{
    public class CProjectAttributeKernel : CProjectAttribute
    {
        /// <summary>
        /// Null until GetKernelObject first runs; after that it always refers to the same object.
        /// </summary>
        private static CProjectAttributeKernel m_thisObject;
        /// <summary>
        /// Private, so GetKernelObject is the only way to obtain an instance.
        /// </summary>
        private CProjectAttributeKernel()
        {
        }
        /// <summary>
        /// Builds an instance only when none exists. The first call creates it, and all later
        /// calls, including those made through CProjectAttribute.GetObject, return it.
        /// </summary>
        public static CProjectAttributeKernel GetKernelObject() 
        {
            if (m_thisObject == null)
            {
                m_thisObject = new CProjectAttributeKernel();
            }
            return m_thisObject;
        }
        /// <summary>
        /// The heading, executable name, message title, project title and wizard title all return
        /// identical text, so keep them in step when renaming.
        /// </summary>
        public override string GetAboutHeading()
        {
            return "Kernel Email Migrator";
        }

        public override string GetPst_OFfice365ModuleName()
        {
            return "PST/OST to Office 365";
        }

        /// <summary>
        /// The module identifiers differ from those of the same modules in the other editions, so
        /// they must not be copied across when adding an edition.
        /// </summary>
        public override string GetPst_OFfice365ModuleGuid()
        {
            return "{8B63D751-1929-4056-A5CC-EE1AD75098E5}";
        }

        /// <summary>
        /// Named without Module, matching the declaration on CProjectAttribute.
        /// </summary>
        public override string GetMsg_Office365Guid()
        {
            return "{C433F858-7CD8-43AD-8D6B-C55482CF8129}";
        }

        public override string GetMsg_Office365ModuleName()
        {
            return "MSG/EML to Office 365";
        }

        public override string GetImap_Office365ModuleGuid()
        {
            return "{A5D2A3B4-4765-47B6-AE32-3AFC31B85013}";
        }
 

        public override string GetImap_Office365ModuleName()
        {
            return "IMAP to Office 365";
        }

        public override string GetExeName()
        {
            return "Kernel Email Migrator";
        }

        public override string GetMessageTitle()
        {
            return "Kernel Email Migrator";
        }

        public override string GetProjectTitle()
        {
            return "Kernel Email Migrator";
        }
        /// <summary>
        /// The buy, help and home page links carry the same three tracking query parameters and
        /// differ only in the campaign value. The other editions' links carry no query string.
        /// </summary>
        public override string GetBuyLink()
        {
            return "https://www.vendor.example/email-migrator/buy-online.html?utm_source=imaptooffice365&utm_medium=webpage&utm_campaign=imaptoffice365pro-buy";
        }
        /// <summary>
        /// A bare host name with no scheme, unlike the other links.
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
        /// The same demo licence identifier that CProjectAttributeKernelPro returns.
        /// </summary>
        public override string GetDemoLicenseId()
        {
            return "{67A3154F-20D9-4403-930D-2B869478C273}";
        }
        public override string GetHelpLink()
        {
            return "https://www.vendor.example/email-migrator/how-to-use.html?utm_source=imaptooffice365&utm_medium=webpage&utm_campaign=imaptoffice365pro-howto";
        }
        public override string GetHomePageLink()
        {
            return "https://www.vendor.example/email-migrator/?utm_source=imaptooffice365&utm_medium=webpage&utm_campaign=imaptoffice365pro";
        }


        /// <summary>
        /// The first EnumProject member, with underlying value 0.
        /// </summary>
        public override EnumProject GetIconIndex()
        {
            return EnumProject.KernelEmailMigrator;
        }

		
        /// <summary>
        /// A file name only, with no folder.
        /// </summary>
        public override string GetRequestFileName()
        {
            return "KernelEmailMigratorActivationRequest.req";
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
        /// GetFolderPath returns the 32-bit system folder without a trailing separator, hence the
        /// backslash before this edition's own folder name.
        /// </summary>
        public override   string GetUsedLicenseFolderPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.SystemX86) + "\\KEM1024";
        }


        public override string GetWizardTitle()
        {
            return "Kernel Email Migrator";
        }

        /// <summary>
        /// The same pair as the Pro edition; the wizard edition uses 69 as the first value instead.
        /// </summary>
        public override Tuple<int,int> GetPanalLocation()
        {
            return new Tuple<int, int>(27,66);
        }

        public override string GetImap_ImapModuleName()
        {
            return "IMAP to IMAP";
        }

        public override string GetImap_ImapModuleGuid()
        {
            return "{B14427E7-D2A3-48DC-B13B-F06F746A114E}";
        }

        /// <summary>
        /// 4 here, against 5 for the wizard edition and 6 for the Pro edition.
        /// </summary>
        public override int GetLicenseIndex()
        {
            return 4;
        }

        /// <summary>
        /// The six module names that follow are identical in all three editions.
        /// </summary>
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
        /// Each of these identifiers differs from its counterpart in the other two editions.
        /// </summary>
        public override string GetGmail_ZohoModuleGuid()
        {
            return "{0285DAF0-8FE2-49B1-8CF6-FE246B59C23F}";
        }

        public override string GetZoho_GmailModuleGuid()
        {
            return "{D15166DE-9FEE-4D91-B3BC-0D54C4C03A86}";
        }

        public override string GetZoho_Office365ModuleGuid()
        {
            return "{028E8FC5-A22E-4E3F-9219-4A15D8626873}";
        }

        public override string GetGmail_Office365ModuleGuid()
        {
            return "{71C31BCA-CB5B-4EE5-93B5-771B4FDCE2B2}";
        }

        public override string GetWebmail_Office365ModuleGuid()
        {
            return "{14866F9B-8C69-4BF4-91C0-7F8003FA728B}";
        }
        public override string GetGoddady_Office365ModuleGuid()
        {
            return "{A2D6527A-9DDC-4A5A-A8B7-84EC682CFA7F}";
        }
    }
}
