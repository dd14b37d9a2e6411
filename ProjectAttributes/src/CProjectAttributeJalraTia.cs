/*
 * Supplies the constants for a separately branded wizard edition, with its own site, contact
 * addresses, demo licence identifier and module identifiers. The single instance is built on the
 * first call to GetRecoveryfixObject and reused after that. CProjectAttribute.GetObject does not
 * return it, so this edition is reached through that accessor. Its module display names match the
 * other editions. What sets it apart are the identifiers, the licence folder, the request file,
 * the licence index and the first value of the panel location.
 */
using System;
using System.Linq.Expressions;

namespace ProjectAttributes
{
    public class CProjectAttributeJalraTia : CProjectAttribute
    {
        /// <summary>
        /// Null until GetRecoveryfixObject first runs.
        /// </summary>
        private static CProjectAttributeJalraTia m_thisObject;
        /// <summary>
        /// Private, so instances come only from GetRecoveryfixObject.
        /// </summary>
        private CProjectAttributeJalraTia()
        {
        }
        /// <summary>
        /// Named differently from the other editions' GetKernelObject, so code switching to this
        /// edition must call this name. The first call creates the instance, and later calls return
        /// it.
        /// </summary>
        public static CProjectAttributeJalraTia GetRecoveryfixObject()
        {
            if (m_thisObject == null)
            {
                m_thisObject = new CProjectAttributeJalraTia();
            }
            return m_thisObject;
        }
        /// <summary>
        /// The heading, executable name, message title, project title and wizard title all share
        /// one text here.
        /// </summary>
        public override string GetAboutHeading()
        {
            return "Mailbox Migration Wizard";
        }
        /// <summary>
        /// Unlike CProjectAttributeKernel, this edition's buy, help and home page links carry no
        /// query parameters.
        /// </summary>
        public override string GetBuyLink()
        {
            return "https://www.mailtools.example/mailbox-migration/buy-online.html";
        }
        /// <summary>
        /// A bare host name with no scheme, unlike the other links.
        /// </summary>
        public override string GetCompanyWebsiteLink()
        {
            return "www.mailtools.example";
        }
        public override string GetCopyRight()
        {
            return "Copyright © 2026 Example Software Corp. All rights reserved.";
        }
        /// <summary>
        /// The other two editions share one demo licence identifier; this one differs.
        /// </summary>
        public override string GetDemoLicenseId()
        {
            return "{6C7136E5-1642-4601-9783-FCFA0978EAD2}";
        }
        public override string GetExeName()
        {
            return "Mailbox Migration Wizard";
        }
        /// <summary>
        /// The second EnumProject member, with underlying value 1.
        /// </summary>
        public override EnumProject GetIconIndex()
        {
            return EnumProject.JalratiaMailboxMigration;
        }
        public override string GetMessageTitle()
        {
            return "Mailbox Migration Wizard";
        }
        public override string GetProjectTitle()
        {
            return "Mailbox Migration Wizard";
        }
        /// <summary>
        /// A file name only; the caller chooses its folder.
        /// </summary>
        public override string GetRequestFileName()
        {
            return "JalraTiaMailboxMigrationWizardActivationRequest.req";
        }
        public override string GetSalesEmail()
        {
            return "Sales@mailtools.example";
        }

        public override string GetSupportEmail()
        {
            return "Support@mailtools.example";
        }

        /// <summary>
        /// Uses the same SystemX86 base as the other editions but appends a folder name of its own,
        /// so its records are kept in a different folder.
        /// </summary>
        public override string GetUsedLicenseFolderPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.SystemX86) + "\\EXKEM1024";
        }

        public override string GetWizardTitle()
        {
            return "Mailbox Migration Wizard";
        }

        
        /// <summary>
        /// The first value is 69, where the other two editions use 27; the second value, 66, is
        /// shared.
        /// </summary>
        public override Tuple<int, int> GetPanalLocation()
        {
            return new Tuple<int, int>(69,66);
        }
        /// <summary>
        /// The module display names here match the other editions exactly.
        /// </summary>
        public override string GetMsg_Office365ModuleName()
        {
            return "MSG/EML to Office 365";
        }

        public override string GetImap_ImapModuleName()
        {
            return "IMAP to IMAP";
        }


        public override string GetImap_Office365ModuleName()
        {
            return "IMAP to Office 365";
        }

        public override string GetPst_OFfice365ModuleName()
        {
            return "PST/OST to Office 365";
        }

        /// <summary>
        /// Braced GUID strings unique to this edition, so the same module has a different
        /// identifier than in the other two.
        /// </summary>
        public override string GetImap_ImapModuleGuid()
        {
            return "{1564AA57-E652-4729-A530-57B45CD7C1E1}";
        }

        /// <summary>
        /// Named without Module, matching the declaration on CProjectAttribute.
        /// </summary>
        public override string GetMsg_Office365Guid()
        {
            return "{759F32B5-4291-47EF-8AE1-A0CC12F23E3D}";
        }

        public override string GetPst_OFfice365ModuleGuid()
        {
            return "{0F8DAA39-33A4-4FA3-B4F0-C1765DF6624C}";
        }

        public override string GetImap_Office365ModuleGuid()
        {
            return "{69B271E0-5C26-4793-B611-B8C44DF82B8A}";
        }

        public override string GetHomePageLink()
        {
            return "https://www.mailtools.example/mailbox-migration/";
        }

        public override string GetHelpLink()
        {
            return "https://www.mailtools.example/mailbox-migration/how-to-use.html";
        }


        /// <summary>
        /// 5, between CProjectAttributeKernel's 4 and CProjectAttributeKernelPro's 6.
        /// </summary>
        public override int GetLicenseIndex()
        {
            return 5;
        }

        /// <summary>
        /// These six names are the same in every edition; only the identifiers after them change.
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
            return "{5421B372-8484-4D01-83B8-BA46FCAF004B}";
        }

        public override string GetZoho_GmailModuleGuid()
        {
            return "{3AC85000-34A9-43E3-886E-FEEC3539513D}";
        }

        public override string GetZoho_Office365ModuleGuid()
        {
            return "{99965976-F8A5-47E4-8014-CD41C8E15929}";
        }

        public override string GetGmail_Office365ModuleGuid()
        {
            return "{97F6EE10-D31D-4649-A455-227DCEF4B9C5}";
        }

        public override string GetWebmail_Office365ModuleGuid()
        {
            return "{09F1563A-54CD-439A-9426-AF10AFD2F8B6}";
        }
        public override string GetGoddady_Office365ModuleGuid()
        {
            return "{8504EB72-E20F-4C96-9E23-33FACD21D289}";
        }
    }
}
