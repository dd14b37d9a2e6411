/*
 * Puts folder and file paths into Windows extended-length form. FolderLongPath and fileLongPath
 * take the path by reference and rewrite it in place. FolderLongPath also creates the folder when
 * it is missing: it tries the local prefixed form first and falls back to a UNC form built with
 * GetNetworkPathForLogPath. Every method catches its own exceptions, so a caller only ever sees
 * the path, rewritten or not. It stands here, below ReadWriteXml, so that CCommonClass's
 * migration logs reach it too.
 */
using System;
using System.IO;

namespace ReadWriteXml
{
    /// <summary>
    /// Has no fields, so a fresh instance per call, as CPathHandle creates, behaves like any other.
    /// </summary>
    public class ClongFolderFilePathHandle
    {
        #region Long Folder Handle
        /// <summary>
        /// When the path is 248 characters or longer (the .NET Framework limit for a directory
        /// name), it is rewritten. A path starting with a backslash becomes \\?\UNC\ plus the path
        /// without its first two characters, and any other path gets \\?\ in front. Paths already
        /// in either form are left alone. s keeps the original text so the creation step below can
        /// build its prefix from the unprefixed path.
        /// </summary>
        public void FolderLongPath(ref string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            string s = string.Empty;
            try
            {
                s = strLongPath;
                bool bArg = false;
                bool bNetSpc = false;

                if (strLongPath.Length >= 248 && Path.DirectorySeparatorChar == '\\')
                {
                    bool ispath = IsNetworkPathForLogPathExist(strLongPath, strProjectGuid, strJobGuid, strSessionId.ToString());
                    if (ispath == true)
                    {
                        if (strLongPath.Substring(0, 4) != @"\\?\" && !strLongPath.Contains(@"\\?\UNC\"))
                        {
                            if (bNetSpc == false && bArg == false)
                            {
                                strLongPath = strLongPath.Substring(2);
                                strLongPath = @"\\?\UNC\" + strLongPath;
                                bNetSpc = true;
                            }
                        }
                    }
                    else if (bArg == false)
                    {
                        strLongPath = @"\\?\" + strLongPath;
                        bArg = true;
                    }
                }

                // A missing folder is created as \\?\ plus the original path, whatever its length,
                // and that form is handed back (on Windows; elsewhere the plain path). So a missing C:\App\Setting comes back as
                // \\?\C:\App\Setting, while the same folder on a later call, once it exists, comes
                // back unprefixed.
                if (!Directory.Exists(strLongPath))
                {
                    try
                    {
                        string longPathForCreateDirectory = (Path.DirectorySeparatorChar == '\\' ? @"\\?\" : "") + s;
                        Directory.CreateDirectory(longPathForCreateDirectory);
                        s = longPathForCreateDirectory;
                        strLongPath = s;
                    }
                    catch (Exception ex)
                    {
                        // Reached when creating the local form throws; the path is rebuilt as a
                        // UNC long path, so \\server\share\dir becomes \\?\UNC\server\share\dir.
                        // If this creation also throws, the outer catch leaves strLongPath as it
                        // stood after the length step.
                        s = @"\\?\UNC\" + GetNetworkPathForLogPath(s);
                        Directory.CreateDirectory(s);
                        strLongPath = s;
                        var innerErrorMessage = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
            }
        }

        /// <summary>
        /// The same rewrite for a file path, using 260 characters as the threshold; nothing on disk
        /// is checked or created. For example, a 270-character \\srv\share\...\a.xml becomes
        /// \\?\UNC\srv\share\...\a.xml, and D:\...\a.xml becomes \\?\D:\...\a.xml. Shorter paths,
        /// and paths already starting with \\?\, come back unchanged.
        /// </summary>
        public void fileLongPath(ref string FilePath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                if (FilePath.Length >= 260 && Path.DirectorySeparatorChar == '\\')
                {
                    if (FilePath.Substring(0, 4) != @"\\?\")
                    {
                        if (FilePath.Substring(0, 2) == @"\\")
                        {
                            if (!FilePath.Contains(@"\\?\UNC\"))
                            {
                                string MStr_PathTemp = FilePath.Substring(2);
                                MStr_PathTemp = @"\\?\UNC\" + MStr_PathTemp;
                                FilePath = MStr_PathTemp;
                            }
                        }
                        else
                        {
                            string strPath = @"\\?\" + FilePath;
                            FilePath = strPath;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
            }
        }

        #region IsNetworkPathForLogPathExist
        /// <summary>
        /// Returns true when the path begins with at least one backslash, as UNC and
        /// already-prefixed paths do; the stripped copy is not returned. An empty string makes
        /// Substring throw, and the catch answers false. A string of only backslashes throws once
        /// emptied but still answers true.
        /// </summary>
        public bool IsNetworkPathForLogPathExist(string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            bool ispath = false;
            try
            {
                while (String.Compare(strLongPath.Substring(0, 1), "\\", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    strLongPath = strLongPath.Substring(1);
                    ispath = true;
                }
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
            }
            return ispath;
        }
        #endregion

        #region GetNetworkPathForLogPath
        /// <summary>
        /// Removes every leading backslash, so \\server\share\dir gives server\share\dir, ready to
        /// follow \\?\UNC\. An empty input, or one made only of backslashes, makes Substring throw,
        /// and the catch returns what was left, the empty string.
        /// </summary>
        public string GetNetworkPathForLogPath(string strLongPath)
        {
            string finalPath = strLongPath;
            try
            {
                while (String.Compare(strLongPath.Substring(0, 1), "\\", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    strLongPath = strLongPath.Substring(1);
                }
                finalPath = strLongPath;
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                finalPath = strLongPath;
            }
            return finalPath;
        }
        #endregion
        #endregion
    }
}
