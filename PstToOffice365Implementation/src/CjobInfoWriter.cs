/*
 * Saves and loads a job's details as encrypted JSON. Saving serializes the object with Newtonsoft
 * and passes the text through EncryptString before writing it. Loading reads the text back through
 * DecryptString before deserializing it. Both directions catch every exception, so a failure
 * leaves no file behind or leaves the ref argument unchanged.
 */
using System;
using System.IO;
using Newtonsoft.Json;
namespace PstToOffice365Implementation
{
    public class CjobInfoWriter
    {
        CCommonClass.CProjectJobId m_projectJobId = null;
        public CjobInfoWriter(CCommonClass.CProjectJobId projectJobId = null)
        {
            m_projectJobId = projectJobId;
        }

        public void WriteJobJson(CJobInfoDetail jobInfoDetail, CCommonClass.CProjectJobId projectJobId)
        {
            try
            {
                string JsonInfoFilePath = ReadWriteXml.CPathHandle.GetJobInfoJsonPath(projectJobId.m_strProjectId, projectJobId.m_strJobId);
                string jsonString = JsonConvert.SerializeObject(jobInfoDetail);
                CCommonClass.ReadWriteLicenseInfo _objReadWriteLicenseInfo = new CCommonClass.ReadWriteLicenseInfo();
                jsonString = _objReadWriteLicenseInfo.EncryptString(jsonString);
                // An existing file is never overwritten, so the first details saved for a given
                // project and job id pair are the ones that stay on disk.
                if (!File.Exists(JsonInfoFilePath))
                    File.WriteAllText(JsonInfoFilePath, jsonString);
            }
            catch (Exception _Exception)
            {
                var Message = _Exception.Message;
            }
        }
        /// <summary>
        /// Takes a full file path instead of the ids that WriteJobJson uses, so callers can read
        /// any saved job file directly.
        /// </summary>
        public void ReadJobJson(ref CJobInfoDetail jobInfoDetail, string FilePath)
        {
            try
            {
                string JsonInfoFilePath = FilePath;
                string readJson = System.IO.File.ReadAllText(JsonInfoFilePath);
                CCommonClass.ReadWriteLicenseInfo _objReadWriteLicenseInfo = new CCommonClass.ReadWriteLicenseInfo();
                readJson = _objReadWriteLicenseInfo.DecryptString(readJson);
                jobInfoDetail = JsonConvert.DeserializeObject<CJobInfoDetail>(readJson);
            }
            catch (Exception _Exception)
            {
                var Message = _Exception.Message;
            }
        }
    }
}
