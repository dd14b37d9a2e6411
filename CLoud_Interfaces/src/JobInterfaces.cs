/*
 * The job side shared by the wizards, job factories and job list: a mapping of one source to one
 * destination (CSourceDestinationMapping, made by the wizards and the job factories), a job's
 * mapping details, the details a wizard hands to its job-info writer (CjobInformationDetails),
 * the factory that reads a saved job back, and the wizard texts of a module.
 */
using System.Collections.Generic;
using CCommonClass;

namespace CLoud_Interfaces
{
    public interface IMapping
    {
        ISourceObject GetSourceObject();
        IDestinationObject GetDestinationObject();
    }

    public class CSourceDestinationMapping : IMapping
    {
        ISourceObject m_SourceObject;
        IDestinationObject m_DestinationObject;

        public CSourceDestinationMapping(ISourceObject sourceObject, IDestinationObject destinationObject)
        {
            m_SourceObject = sourceObject;
            m_DestinationObject = destinationObject;
        }

        public ISourceObject GetSourceObject() { return m_SourceObject; }
        public IDestinationObject GetDestinationObject() { return m_DestinationObject; }
    }

    public interface IMappingDetails
    {
        void SetMappingList(List<IMapping> mappingList);
        List<IMapping> GetMappingList();
    }

    public class CjobInformationDetails
    {
        public CModules jobType { get; set; }
        public string TempModuleName { get; set; }
        public string SourceType { get; set; }
        public string DestinationType { get; set; }
        public ISourceFilter sourceFilter { get; set; }
        public IMappingDetails mappingDetails { get; set; }
        public CJobScheduleInfo jobScheduleInfo { get; set; }
    }

    public interface IJobInfoWriter
    {
        void writeXml(CjobInformationDetails informationDetails, CProjectJobId projectJobId);
    }

    public interface IJobFactory
    {
        string GetJobModuleName();
        CJobScheduleInfo GetJobScheduleInfo(ref string strErrMsg);
    }

    public interface IModuleHelper
    {
        string GetSourceModuleText();
        int GetSourceModuleImageIndex();
        string GetDestinationModuleText();
        int GetDestinationModuleImageIndex();
    }
}
