// Written from its callers (HtmlExportProvider.OptionsFormClass; HtmlFilter's CopyPropertiesToOptionsForm and
// CopyPropertiesFromOptionsForm set and read each property below): the options dialog of the HTML export. No part holds
// it (016's HtmlOptionsForm is C1PrintDocument's, on another base).
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BeldaTor.Export
{
    public class HtmlOptionsForm : ExportOptionsFormBase
    {
        readonly CheckBox _paged = new CheckBox { Text = "Paged", AutoSize = true, Location = new Point(10, 10) };
        readonly CheckBox _showNavigator = new CheckBox { Text = "Show navigator", AutoSize = true, Location = new Point(10, 36) };
        readonly CheckBox _singleFile = new CheckBox { Text = "Single file (images embedded)", AutoSize = true, Location = new Point(10, 62) };

        public HtmlOptionsForm()
        {
            Text = "HTML Export Options";
            ClientSize = new Size(300, 140);
            Controls.Add(_paged);
            Controls.Add(_showNavigator);
            Controls.Add(_singleFile);
        }

        public bool Paged { get { return _paged.Checked; } set { _paged.Checked = value; } }

        /// <summary>Whether the user may change <see cref="Paged"/> (only when the source can do both).</summary>
        public bool PagedEnabled { get { return _paged.Enabled; } set { _paged.Enabled = value; } }

        public bool ShowNavigator { get { return _showNavigator.Checked; } set { _showNavigator.Checked = value; } }
        public bool SingleFile { get { return _singleFile.Checked; } set { _singleFile.Checked = value; } }
    }
}
