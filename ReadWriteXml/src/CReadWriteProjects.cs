/*
 * The project list (ProjectInfo.xml, with the most recently created project in
 * RecentProjectInfo.xml) and each project's job list (ProjectJob.xml). Removal is soft: the entry
 * stays with DeleteStatus "Deleted", and readers show only entries whose DeleteStatus is "", which
 * a new entry saved with a null DeleteStatus gets.
 */
using System.Collections.Generic;
using System.Linq;

namespace ReadWriteXml
{
    public class CReadWriteProjectInfo
    {
        public List<CProjectDetail> ReadProjectInfo()
        {
            return CXmlFile.Load(CPathHandle.GetProjectInfoPath(), new List<CProjectDetail>());
        }

        public void WriteProjectInfo(CProjectDetail project)
        {
            project.DeleteStatus = project.DeleteStatus ?? "";
            CXmlFile.Update<List<CProjectDetail>>(CPathHandle.GetProjectInfoPath(), l =>
            {
                l.RemoveAll(p => p.ProjectGuid == project.ProjectGuid);
                l.Add(project);
                return true;
            });
            CXmlFile.Save(CPathHandle.GetRecentProjectInfoPath(), project);
        }

        /// <summary>
        /// The guid of the most recently created project still shown, or "".
        /// </summary>
        public string GetRecentProject()
        {
            var live = ReadProjectInfo().Where(p => p.DeleteStatus == "").ToList();
            var recent = CXmlFile.Load<CProjectDetail>(CPathHandle.GetRecentProjectInfoPath(), null);
            if (recent != null && live.Any(p => p.ProjectGuid == recent.ProjectGuid)) return recent.ProjectGuid;
            return live.LastOrDefault()?.ProjectGuid ?? "";
        }

        public void RemoveProject(string strProjectGuid)
        {
            CXmlFile.Update<List<CProjectDetail>>(CPathHandle.GetProjectInfoPath(), l =>
            {
                l.Where(p => p.ProjectGuid == strProjectGuid).ToList().ForEach(p => p.DeleteStatus = "Deleted");
                return true;
            });
        }
    }

    public class CReadWriteProjectJobs
    {
        public List<CJobDetail> ReadProjectJob(string strProjectGuid)
        {
            return CXmlFile.Load(CPathHandle.GetProjectJobPath(strProjectGuid), new List<CJobDetail>());
        }

        public void WriteProjectJob(string strProjectGuid, CJobDetail job)
        {
            job.DeleteStatus = job.DeleteStatus ?? "";
            CXmlFile.Update<List<CJobDetail>>(CPathHandle.GetProjectJobPath(strProjectGuid), l =>
            {
                l.RemoveAll(j => j.JobGuid == job.JobGuid);
                l.Add(job);
                return true;
            });
        }

        public void RemoveJob(string strProjectGuid, string strJobGuid)
        {
            CXmlFile.Update<List<CJobDetail>>(CPathHandle.GetProjectJobPath(strProjectGuid), l =>
            {
                l.Where(j => j.JobGuid == strJobGuid).ToList().ForEach(j => j.DeleteStatus = "Deleted");
                return true;
            });
        }
    }
}
