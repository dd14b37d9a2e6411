/*
 * Stand-in for the Windows shell's COM automation (Shell32.Shell.BrowseForFolder and the Folder it returns):
 * the folder picker is WinForms' FolderBrowserDialog, owned by the window of the handle given; the chosen
 * folder comes back as a Folder3 whose Self.Path is its path, or null when the dialog is cancelled.
 * Options and root folder are not used.
 */
using System;
using System.Windows.Forms;

namespace Shell32
{
    public class Shell
    {
        public Folder BrowseForFolder(int Hwnd, string Title, int Options, object RootFolder)
        {
            using (var dialog = new FolderBrowserDialog { Description = Title })
                return dialog.ShowDialog(Control.FromHandle(new IntPtr(Hwnd))) == DialogResult.OK ? new Folder3 { Self = new FolderItem { Path = dialog.SelectedPath } } : null;
        }
    }

    public class Folder { }
    public class Folder3 : Folder { public FolderItem Self { get; internal set; } }
    public class FolderItem { public string Path { get; internal set; } }
}
