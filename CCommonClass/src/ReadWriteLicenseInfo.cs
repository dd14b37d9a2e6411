/*
 * Reads the licence file that the licensing component writes (a serialized list of
 * ModuleWiseLicenseDetails, one entry a module), and encodes the settings values that the job files
 * and saved credentials keep. CAESEncryption does the encoding: AES with a key derived from a fixed
 * phrase, Base64 on the wire. Null or empty text passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace CCommonClass
{
    public class ReadWriteLicenseInfo
    {
        public List<ModuleWiseLicenseDetails> ReadLicenseInfoFromXMLFile(string strLicensePath, ref string strError)
        {
            try
            {
                using (FileStream stream = File.OpenRead(strLicensePath))
                {
                    return (List<ModuleWiseLicenseDetails>)new XmlSerializer(typeof(List<ModuleWiseLicenseDetails>)).Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                strError = ex.Message;
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return new List<ModuleWiseLicenseDetails>();
            }
        }

        public string Encrypt(string strText, bool bUseHashing)
        {
            return CAESEncryption.EncryptString(strText);
        }

        public string Decrypt(string strText, bool bUseHashing)
        {
            return CAESEncryption.DecryptString(strText);
        }

        public string EncryptString(string strText)
        {
            return CAESEncryption.EncryptString(strText);
        }

        public string DecryptString(string strText)
        {
            return CAESEncryption.DecryptString(strText);
        }
    }

    public static class CAESEncryption
    {
        private static readonly byte[] m_key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("CCommonClass.Settings"));

        public static string EncryptString(string strText)
        {
            if (string.IsNullOrEmpty(strText))
                return strText;
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_key;
                byte[] plain = Encoding.UTF8.GetBytes(strText);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// Text that is not in the encoded form is logged and comes back empty.
        /// </summary>
        public static string DecryptString(string strText)
        {
            if (string.IsNullOrEmpty(strText))
                return strText;
            try
            {
                byte[] data = Convert.FromBase64String(strText);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = m_key;
                    aes.IV = data.Take(16).ToArray();
                    return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return string.Empty;
            }
        }
    }

    public static class CStorageConverter
    {
        /// <summary>
        /// "10 GB" or "10GB" gives 10 * 1024^3; a plain number is bytes; empty or unreadable text is 0.
        /// </summary>
        public static long ConvertStorageToByte(string strSizeWithType)
        {
            if (string.IsNullOrWhiteSpace(strSizeWithType))
                return 0;
            string strSize = strSizeWithType.Trim().ToUpper();
            string[] units = { "TB", "GB", "MB", "KB", "B" };
            long lMultiplier = 1;
            for (int i = 0; i < units.Length; i++)
            {
                if (strSize.EndsWith(units[i]))
                {
                    lMultiplier = 1L << (10 * (units.Length - 1 - i));
                    strSize = strSize.Substring(0, strSize.Length - units[i].Length).Trim();
                    break;
                }
            }
            double dSize;
            return double.TryParse(strSize, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dSize) ? (long)(dSize * lMultiplier) : 0;
        }
    }
}
