// Written from its callers (443's RtfFilter copies Paged and OpenXmlDocument to and from it; RtfExportProvider and
// DocxExportProvider name it as their options dialog): the options of the RTF and DOCX export.
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BeldaTor.Export
{
    public class RtfOptionsForm : ExportOptionsFormBase
    {
        readonly CheckBox _paged = new CheckBox { Text = "Keep the pages (each page's objects at their places)", AutoSize = true, Checked = true };
        readonly CheckBox _openXml = new CheckBox { Text = "Office Open XML document (DOCX)", AutoSize = true };

        public RtfOptionsForm()
        {
            Text = "RTF Export Options";
            ClientSize = new Size(380, 120);
            _paged.Location = new Point(10, 10);
            _openXml.Location = new Point(10, 36);
            Controls.Add(_paged);
            Controls.Add(_openXml);
        }

        /// <summary>Whether the pages are kept, else the content flows as paragraphs and tables.</summary>
        public bool Paged { get { return _paged.Checked; } set { _paged.Checked = value; } }

        /// <summary>Whether a DOCX file is written, else RTF.</summary>
        public bool OpenXmlDocument { get { return _openXml.Checked; } set { _openXml.Checked = value; } }
    }
}
