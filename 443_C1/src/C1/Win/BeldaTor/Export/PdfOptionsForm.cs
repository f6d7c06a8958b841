// Written from its callers (PdfExportProvider.OptionsFormClass; PdfFilter's CopyPropertiesToOptionsForm and
// CopyPropertiesFromOptionsForm set and read each property below): the options dialog of the PDF export, the
// document's conformance, compression, outlines and fonts, and its security (encryption, passwords, permissions).
// No part holds it (016's PdfOptionsForm is C1PrintDocument's, on another base).
using System.Drawing;
using System.Windows.Forms;
using C1.TorveRex;

namespace C1.Win.BeldaTor.Export
{
    public class PdfOptionsForm : ExportOptionsFormBase
    {
        readonly CheckBox _pdfA = new CheckBox { Text = "PDF/A compatible", AutoSize = true };
        readonly CheckBox _compression = new CheckBox { Text = "Use compression", AutoSize = true };
        readonly CheckBox _outlines = new CheckBox { Text = "Use outlines", AutoSize = true };
        readonly CheckBox _embedFonts = new CheckBox { Text = "Embed fonts", AutoSize = true };
        readonly ComboBox _encryption = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        readonly TextBox _ownerPassword = new TextBox { UseSystemPasswordChar = true, Width = 150 };
        readonly TextBox _userPassword = new TextBox { UseSystemPasswordChar = true, Width = 150 };
        readonly CheckBox _allowCopy = new CheckBox { Text = "Allow copying content", AutoSize = true };
        readonly CheckBox _allowAnnots = new CheckBox { Text = "Allow editing annotations", AutoSize = true };
        readonly CheckBox _allowPrint = new CheckBox { Text = "Allow printing", AutoSize = true };
        readonly CheckBox _allowEdit = new CheckBox { Text = "Allow editing content", AutoSize = true };

        public PdfOptionsForm()
        {
            Text = "PDF Export Options";
            ClientSize = new Size(380, 390);
            foreach (PdfEncryptionType t in System.Enum.GetValues(typeof(PdfEncryptionType)))
                _encryption.Items.Add(t);
            _encryption.SelectedItem = PdfEncryptionType.Standard128;
            int y = 10;
            foreach (Control c in new Control[] { _pdfA, _compression, _outlines, _embedFonts })
            {
                c.Location = new Point(10, y);
                Controls.Add(c);
                y += 26;
            }
            AddLabeled("Encryption:", _encryption, ref y);
            AddLabeled("Owner password:", _ownerPassword, ref y);
            AddLabeled("User password:", _userPassword, ref y);
            foreach (Control c in new Control[] { _allowCopy, _allowAnnots, _allowPrint, _allowEdit })
            {
                c.Location = new Point(10, y);
                Controls.Add(c);
                y += 26;
            }
        }

        void AddLabeled(string label, Control control, ref int y)
        {
            Controls.Add(new Label { Text = label, Location = new Point(10, y + 3), AutoSize = true });
            control.Location = new Point(140, y);
            Controls.Add(control);
            y += 28;
        }

        public bool PdfACompatible { get { return _pdfA.Checked; } set { _pdfA.Checked = value; } }
        public bool UseCompression { get { return _compression.Checked; } set { _compression.Checked = value; } }
        public bool UseOutlines { get { return _outlines.Checked; } set { _outlines.Checked = value; } }
        public bool EmbedFonts { get { return _embedFonts.Checked; } set { _embedFonts.Checked = value; } }

        public PdfEncryptionType EncryptionType
        {
            get { return (PdfEncryptionType)_encryption.SelectedItem; }
            set { _encryption.SelectedItem = value; }
        }

        public string SecurityOwnerPassword { get { return _ownerPassword.Text; } set { _ownerPassword.Text = value; } }
        public string SecurityUserPassword { get { return _userPassword.Text; } set { _userPassword.Text = value; } }
        public bool SecurityAllowCopyContent { get { return _allowCopy.Checked; } set { _allowCopy.Checked = value; } }
        public bool SecurityAllowEditAnnotations { get { return _allowAnnots.Checked; } set { _allowAnnots.Checked = value; } }
        public bool SecurityAllowPrint { get { return _allowPrint.Checked; } set { _allowPrint.Checked = value; } }
        public bool SecurityAllowEditContent { get { return _allowEdit.Checked; } set { _allowEdit.Checked = value; } }
    }
}
