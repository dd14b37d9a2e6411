/*
 * The Task Scheduler stand-in (stubs/TaskScheduler): a task registered as the wizards do is found, run with its
 * arguments (Running while its program lives), shows its trigger and last run, and is deleted.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32.TaskScheduler;
using Xunit;

namespace Tests
{
    public class TaskSchedulerStubTests
    {
        [Fact]
        public void RegisteredTaskRunsAndIsDeleted()
        {
            string name = Guid.NewGuid().ToString(), dir = Path.Combine(Path.GetTempPath(), name);
            Directory.CreateDirectory(dir);
            DateTime start = DateTime.Now.AddDays(1);
            using (var ts = new TaskService())
            {
                TaskDefinition td = ts.NewTask();
                td.Triggers.Add(new TimeTrigger { StartBoundary = start });
                td.Principal.RunLevel = TaskRunLevel.Highest;
                td.Actions.Add("/bin/sh", "-c \"sleep 1; echo $0 > ran.txt\" P1,J1,0", dir);
                ts.RootFolder.RegisterTaskDefinition(name, td);

                Task task = ts.FindTask(name, true);
                Assert.Equal(start, task.NextRunTime);
                Assert.Equal(new DateTime(1999, 11, 30), task.LastRunTime);
                Assert.Equal(TaskState.Ready, task.State);
                task.Run();
                Assert.Equal(TaskState.Running, ts.FindTask(name, false).State);
                Assert.True((DateTime.Now - task.LastRunTime).TotalSeconds < 5);
                for (int i = 0; i < 100 && task.State == TaskState.Running; i++) Thread.Sleep(100);
                Assert.Equal(TaskState.Ready, task.State);
                Assert.Equal("P1,J1,0", File.ReadAllText(Path.Combine(dir, "ran.txt")).Trim());

                ts.RootFolder.DeleteTask(name, true);
                Assert.Null(ts.FindTask(name, true));
                Assert.ThrowsAny<Exception>(() => ts.RootFolder.DeleteTask(name, true));
                ts.RootFolder.DeleteTask(name, false);
            }
        }
    }
}
