/*
 * Declares the contract every product edition fulfils and chooses which edition the program runs
 * as. EnumProject has one member per edition. Each subclass is a lazily created single instance
 * that overrides every abstract getter with fixed values. GetObject is the factory the rest of the
 * program calls, and it always returns the CProjectAttributeKernel instance.
 */
using System;
using System.Linq.Expressions;

namespace ProjectAttributes
{
    /// <summary>
    /// The members have no explicit values, so they are numbered 0, 1 and 2 in declaration order.
    /// Inserting or reordering members changes the value each edition's GetIconIndex returns.
    /// </summary>
    public enum EnumProject
    {
        KernelEmailMigrator,
        JalratiaMailboxMigration,
        KernelImportPstToOffice365Pro,

    }
    /// <summary>
    /// Every edition must override each abstract member declared here, or the build fails.
    /// </summary>
    public abstract class CProjectAttribute
    {
        public abstract string GetProjectTitle();
        public abstract string GetMessageTitle();
        public abstract string GetMsg_Office365ModuleName();
        public abstract string GetExeName();
        public abstract string GetWizardTitle();
        public abstract string GetHomePageLink();
        public abstract string GetBuyLink();
        public abstract string GetHelpLink();
        public abstract string GetCompanyWebsiteLink();
        public abstract string GetSalesEmail();
        public abstract string GetSupportEmail();
        public abstract string GetAboutHeading();
        public abstract string GetCopyRight();
        public abstract EnumProject GetIconIndex();
        public abstract string GetImap_ImapModuleName();
        public abstract string GetImap_ImapModuleGuid();
        public abstract string GetMsg_Office365Guid();
        public abstract string GetRequestFileName();
        /// <summary>
        /// Hard-wired to CProjectAttributeKernel, so changing the active edition means changing
        /// this call. Repeated calls return the same instance.
        /// </summary>
        public   static CProjectAttribute GetObject()
        {
            return  CProjectAttributeKernel.GetKernelObject();
        }
        public abstract string GetUsedLicenseFolderPath();
        public abstract string GetDemoLicenseId();
        public abstract string GetPst_OFfice365ModuleName();
        public abstract string GetPst_OFfice365ModuleGuid();
        public abstract string GetImap_Office365ModuleGuid();
        public abstract string GetImap_Office365ModuleName();

        public abstract int GetLicenseIndex();

        /// <summary>
        /// The first value differs between editions (27 or 69), while the second is always 66.
        /// </summary>
        public abstract Tuple<int,int> GetPanalLocation();

        public abstract string GetGmail_ZohoModuleName();
        public abstract string GetZoho_GmailModuleName();
        public abstract string GetZoho_Office365ModuleName();
        public abstract string GetGmail_Office365ModuleName();
        public abstract string GetWebmail_Office365ModuleName();
        public abstract string GetGoddady_Office365ModuleName();

        public abstract string GetGmail_ZohoModuleGuid();
        public abstract string GetZoho_GmailModuleGuid();
        public abstract string GetZoho_Office365ModuleGuid();
        public abstract string GetGmail_Office365ModuleGuid();
        public abstract string GetWebmail_Office365ModuleGuid();
        public abstract string GetGoddady_Office365ModuleGuid();
    }
}
