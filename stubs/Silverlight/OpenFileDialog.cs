// Stand-in for Silverlight's OpenFileDialog (System.Windows.Controls), which WPF holds as
// Microsoft.Win32.OpenFileDialog with the chosen file as a name rather than a FileInfo: hands on to WPF's.
using System.IO;

namespace System.Windows.Controls
{
    /// <summary>Lets the user pick a file to open.</summary>
    public sealed class OpenFileDialog
    {
        private readonly Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

        /// <summary>The file types offered, as "description|pattern" pairs.</summary>
        public string Filter
        {
            get { return dialog.Filter; }
            set { dialog.Filter = value; }
        }

        /// <summary>Whether more than one file may be chosen.</summary>
        public bool Multiselect
        {
            get { return dialog.Multiselect; }
            set { dialog.Multiselect = value; }
        }

        /// <summary>The chosen file; null before a file is chosen.</summary>
        public FileInfo File
        {
            get { return string.IsNullOrEmpty(dialog.FileName) ? null : new FileInfo(dialog.FileName); }
        }

        /// <summary>Shows the dialog; true when a file was chosen.</summary>
        public bool? ShowDialog()
        {
            return dialog.ShowDialog();
        }
    }
}
