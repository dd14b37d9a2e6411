/*
 * One project's entry: its name, identifying guid and deletion status, each kept as a string.
 */
using System.Xml.Serialization;

namespace ReadWriteXml
{
    public class CProjectDetail
    {
        #region POJO

        public string ProjectName { get; set; }

        public string ProjectGuid { get; set; }

        public string DeleteStatus { get; set; }

        #endregion
    }
}
