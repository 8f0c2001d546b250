/*
 * Wraps the framework's folder browser: each ShowDialog call builds a new dialog from
 * InitialDirectory and Title, then copies its final path into SelectedPath before disposing it.
 */
using System.Windows.Forms;

namespace NoMansSaveEditor.Core
{
    /// <summary>
    /// Asks the user for a folder through the framework's folder browser.
    /// </summary>
    public class SelectFolderDialog
    {
        public string InitialDirectory { get; set; }
        public string Title { get; set; }
        public string SelectedPath { get; private set; }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory })
            {
                var result = dialog.ShowDialog(owner);
                // Copied whatever the result, including a cancel, so callers should check the
                // returned DialogResult before using SelectedPath.
                SelectedPath = dialog.SelectedPath;
                return result;
            }
        }
    }
}
