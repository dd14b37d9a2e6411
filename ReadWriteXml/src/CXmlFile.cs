/*
 * Loads and saves the settings files of the stores below with XmlSerializer. A save goes to a
 * temporary file beside the target and then replaces it in one rename, so a reader in another
 * process (the window polls every 2 s while a backend writes) never sees a half-written file.
 * Reads retry while the file is briefly held. Read-modify-write calls run one at a time in a
 * process; across processes the writers of one file take turns (TrackerEXE, then its backend).
 * Errors are logged and swallowed, so callers get the default value or false.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using CCommonClass;

namespace ReadWriteXml
{
    internal static class CXmlFile
    {
        static readonly object s_lock = new object();

        public static T Load<T>(string path, T def)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    if (!File.Exists(path)) return def;
                    using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                        return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
                }
                catch (Exception) when (i < 10) { Thread.Sleep(50); }
                catch (Exception ex) { Log(ex); return def; }
            }
        }

        public static bool Save<T>(string path, T value)
        {
            string tmp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            try
            {
                using (var fs = File.Create(tmp)) new XmlSerializer(typeof(T)).Serialize(fs, value);
                for (int i = 0; ; i++)
                {
                    try
                    {
                        if (File.Exists(path)) File.Replace(tmp, path, null); else File.Move(tmp, path);
                        return true;
                    }
                    catch (IOException) when (i < 10) { Thread.Sleep(50); }
                }
            }
            catch (Exception ex) { Log(ex); return false; }
            finally { try { File.Delete(tmp); } catch (Exception) { } }
        }

        /// <summary>
        /// Loads the file (a new T when missing), lets change edit it, and saves it only when change
        /// answers true; returns whether it was saved. A getter's failure ("" or its fallback
        /// folder) saves nothing.
        /// </summary>
        public static bool Update<T>(string path, Func<T, bool> change) where T : new()
        {
            if (string.IsNullOrEmpty(path) || Directory.Exists(path)) return false;
            lock (s_lock)
            {
                try
                {
                    T value = Load(path, new T());
                    return change(value) && Save(path, value);
                }
                catch (Exception ex) { Log(ex); return false; }
            }
        }

        /// <summary>
        /// Copies every non-empty string property of from onto to: the fields a caller gave.
        /// </summary>
        public static void Merge<T>(T to, T from)
        {
            foreach (var p in typeof(T).GetProperties())
                if (p.PropertyType == typeof(string) && !string.IsNullOrEmpty((string)p.GetValue(from)))
                    p.SetValue(to, p.GetValue(from));
        }

        public static void Log(Exception ex)
        {
            string msg = ex.Message;
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                msg += ex.Message;
            }
            CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", msg, ex.StackTrace, DateTime.Now));
        }
    }
}
