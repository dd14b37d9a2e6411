/*
 * Holds the license details of one module as plain settable properties, with no validation or
 * behaviour of its own. The int properties carry enum values as plain numbers, and the day and
 * size counts are stored as given, never derived here. Properties left unset keep their defaults:
 * null for strings, 0 for numbers and DateTime.MinValue for the two time properties. Nothing here
 * checks them, so that state cannot be told apart from real zero values.
 */
using System;

namespace CCommonClass
{
    /// <summary>
    /// Nothing in this class keeps m_iExpiryDaysRemaining, m_iExpiryDays and
    /// m_uiNumOfDaysForLicense consistent with each other or with the two time properties. Whoever
    /// fills the object must set them together.
    /// </summary>
    public class ModuleWiseLicenseDetails
    {
        /// <summary>
        /// Free-form module name with no format enforced here.
        /// </summary>
        public string m_strModuleName { get; set; }

        /// <summary>
        /// machine guid of current machine
        /// </summary>
        public string m_strMachineGuid { get; set; }

        /// <summary>
        /// string validation key : 4 parts license
        /// </summary>
        public string m_strValidationKey { get; set; }

        /// <summary>
        /// hard disk serial number
        /// </summary>
        public string m_strDiskSerialNumber { get; set; }

        /// <summary>
        /// hard disk model number
        /// </summary>
        public string m_strDiskModelNumber { get; set; }

        /// <summary>
        /// concatination of hard disk capacity and memory unit type like GB, MB etc.
        /// </summary>
        public string m_strSizeWithType { get; set; }

        /// <summary>
        /// capping : like upto 1 TB etc.
        /// </summary>
        public string m_strLicenseCapping { get; set; }

        /// <summary>
        /// licensre ID
        /// </summary>
        public string m_strLicenseID { get; set; }
        /// <summary>
        /// Current Server Name
        /// </summary>
        public string m_strServerName { get; set; }

        /// <summary>
        /// license state enum type
        /// </summary>
        public int m_iLicenseState { get; set; }

        /// <summary>
        /// license version type enum type
        /// </summary>
        public int m_iLicenseVersionType { get; set; }

        /// <summary>
        /// license status enum type
        /// </summary>
        public int m_iLicenseStatus { get; set; }

        /// <summary>
        /// os type:  32 bit/ 64 bit
        /// </summary>
        public int m_iSoftwareVersion { get; set; }

        /// <summary>
        /// number of days for which license is available
        /// </summary>
        public int m_iExpiryDays { get; set; }

        /// <summary>
        /// number of days remaining to expire license
        /// </summary>
        public int m_iExpiryDaysRemaining { get; set; }

        /// <summary>
        /// total backup size exists till now
        /// </summary>
        public int m_iDataSize { get; set; }

        /// <summary>
        /// total no of allowed days for an validation key : like if license is for 1 year : then 365 if leap year then 366
        /// </summary>
        public uint m_uiNumOfDaysForLicense { get; set; }

        /// <summary>
        /// number of users/sites/teams
        /// </summary>
        public int m_iNoOfUsersSitesTeamsGdUsers { get; set; }

        /// <summary>
        /// license was created at : local tine at seller machine
        /// </summary>
        public DateTime m_dtLicenseCreationDateTime { get; set; }

        /// <summary>
        /// from when license will start working
        /// </summary>
        public DateTime m_dtLicenseStartDateTime { get; set; }
    }
}
