/*
 * Stand-in for the Windows Task Scheduler as the project reaches it (Microsoft.Win32.TaskScheduler): each
 * registered task is a file "<name>.task" in the folder "Tasks" beside the executable, of Key=Value lines
 * (Description, Program, Arguments, WorkingDirectory, Triggers = start times, LastRun, Pid). Task.Run starts
 * the program detached (a .exe through mono off Windows, with MONO_IOMAP=all unless the environment sets it)
 * and records the run time and process id; State is Running while that process lives. Triggers are kept and
 * give NextRunTime, but nothing fires them: a task runs only through Run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// Only two states here; the library's TaskState also has Unknown, Disabled and Queued, which
    /// this stub never reports.
    /// </summary>
    public enum TaskState { Ready, Running }
    public enum TaskRunLevel { LUA, Highest }

    public class TaskService : IDisposable
    {
        internal static string Dir => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tasks");
        public TaskFolder RootFolder { get; } = new TaskFolder();
        public TaskDefinition NewTask() => new TaskDefinition();
        /// <summary>The task of that name, or null.</summary>
        public Task FindTask(string name, bool searchAllFolders = true) => File.Exists(Task.FileOf(name)) ? new Task(name) : null;
        public void Dispose() { }
    }

    public class TaskFolder
    {
        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            var action = definition.Actions.FirstOrDefault() ?? throw new ArgumentException("The task has no action.");
            Directory.CreateDirectory(TaskService.Dir);
            // Only the description, the first action and the trigger start times are stored;
            // Settings (ExecutionTimeLimit), Principal (RunLevel) and any further actions are
            // dropped here, whereas the library registers them with the task.
            new Task(path).Write(new Dictionary<string, string>
            {
                ["Description"] = definition.RegistrationInfo.Description,
                ["Program"] = action.Path,
                ["Arguments"] = action.Arguments,
                ["WorkingDirectory"] = action.WorkingDirectory,
                ["Triggers"] = string.Join(",", definition.Triggers.Select(t => t.StartBoundary.ToString("o")))
            });
            return new Task(path);
        }

        public void DeleteTask(string name, bool exceptionOnNotExists = true)
        {
            if (File.Exists(Task.FileOf(name))) File.Delete(Task.FileOf(name));
            else if (exceptionOnNotExists) throw new FileNotFoundException("The task does not exist: " + name);
        }
    }

    public class Task : IDisposable
    {
        internal static string FileOf(string name) => Path.Combine(TaskService.Dir, name + ".task");
        internal Task(string name) { Name = name; }

        public string Name { get; }

        Dictionary<string, string> Read() => File.ReadAllLines(FileOf(Name)).Where(l => l.Contains('='))
            .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));

        internal void Write(Dictionary<string, string> values) => File.WriteAllLines(FileOf(Name), values.Select(v => v.Key + "=" + v.Value));

        static DateTime Time(string value) => DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

        /// <summary>The earliest trigger start still ahead, else DateTime.MinValue.</summary>
        public DateTime NextRunTime => Read()["Triggers"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Time)
            .Where(t => t > DateTime.Now).DefaultIfEmpty(DateTime.MinValue).Min();

        /// <summary>When Run last started the task; 30 Nov 1999 (the scheduler's "never") if it never ran.</summary>
        public DateTime LastRunTime => Read().TryGetValue("LastRun", out var run) ? Time(run) : new DateTime(1999, 11, 30);

        public TaskState State
        {
            get
            {
                if (!Read().TryGetValue("Pid", out var pid)) return TaskState.Ready;
                try { using (var process = Process.GetProcessById(int.Parse(pid))) return process.HasExited ? TaskState.Ready : TaskState.Running; }
                catch (ArgumentException) { return TaskState.Ready; }
            }
        }

        /// <summary>
        /// Unlike the library, whose Run has the scheduler service start the task and returns a
        /// RunningTask, this starts the program directly as the current user, ignores the run level
        /// and returns nothing.
        /// </summary>
        public void Run()
        {
            var values = Read();
            string program = values["Program"], arguments = values["Arguments"];
            var start = new ProcessStartInfo(program, arguments) { UseShellExecute = false };
            if (Path.DirectorySeparatorChar == '/')
            {
                program = program.Replace('\\', '/');
                start.FileName = program;
                if (program.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                {
                    start.FileName = "mono";
                    start.Arguments = "\"" + program + "\" " + arguments;
                    if (string.IsNullOrEmpty(start.EnvironmentVariables["MONO_IOMAP"])) start.EnvironmentVariables["MONO_IOMAP"] = "all";
                }
            }
            start.WorkingDirectory = string.IsNullOrEmpty(values["WorkingDirectory"]) ? Path.GetDirectoryName(program) : values["WorkingDirectory"];
            using (var process = Process.Start(start))
            {
                values["LastRun"] = DateTime.Now.ToString("o");
                values["Pid"] = process.Id.ToString();
            }
            Write(values);
        }

        public void Dispose() { }
    }

    public class TaskDefinition
    {
        public RegistrationInfo RegistrationInfo { get; } = new RegistrationInfo();
        public TaskSettings Settings { get; } = new TaskSettings();
        public TaskPrincipal Principal { get; } = new TaskPrincipal();
        public TriggerCollection Triggers { get; } = new TriggerCollection();
        public ActionCollection Actions { get; } = new ActionCollection();
    }

    public class RegistrationInfo { public string Description { get; set; } }
    public class TaskSettings { public TimeSpan ExecutionTimeLimit { get; set; } }
    public class TaskPrincipal { public TaskRunLevel RunLevel { get; set; } }

    public abstract class Trigger { public DateTime StartBoundary { get; set; } }
    public class TimeTrigger : Trigger { }
    public class TriggerCollection : List<Trigger> { }

    public class ExecAction
    {
        public ExecAction(string path, string arguments = null, string workingDirectory = null) { Path = path; Arguments = arguments; WorkingDirectory = workingDirectory; }
        public string Path { get; }
        public string Arguments { get; }
        public string WorkingDirectory { get; }
    }

    public class ActionCollection : List<ExecAction>
    {
        public ExecAction Add(string path, string arguments = null, string workingDirectory = null)
        {
            var action = new ExecAction(path, arguments, workingDirectory);
            Add(action);
            return action;
        }
    }
}
