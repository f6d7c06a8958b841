// In no part under C1.FenleVel.Export (016's PdfOptionsForm is the older C1.C1PrintDocument.Export's, over its own
// base; C1.FenleVel.Localization.PdfOptionsForm is the form's strings): the PDF export's options dialog, written from
// 155's PdfExporter, which fills it and reads it back (CopyPropertiesToOptionsForm / CopyPropertiesFromOptionsForm):
// PDF/A, compression, font embedding, form fields, the security (encryption, passwords, permissions) and the viewer
// preferences, edited in 155's PdfViewerPreferencesForm. Over the options forms' base (src/FenleVel/Export/ExportOptionsForms.cs).
using System;
using System.Windows.Forms;
using C1.TorveRex;

namespace C1.FenleVel.Export
{
    /// <summary>The PDF export's options.</summary>
    public class PdfOptionsForm : ExportOptionsFormBase
    {
        private readonly CheckBox _pdfA;
        private readonly CheckBox _compression;
        private readonly CheckBox _embedFonts;
        private readonly CheckBox _formFields;
        private readonly ComboBox _encryption;
        private readonly TextBox _ownerPassword;
        private readonly TextBox _userPassword;
        private readonly CheckBox _allowCopy;
        private readonly CheckBox _allowAnnotations;
        private readonly CheckBox _allowPrint;
        private readonly CheckBox _allowEdit;
        private readonly Button _viewerButton;
        private PdfViewerPreferences _viewerPreferences;

        public PdfOptionsForm()
        {
            _pdfA = AddCheckBox("PDF/A compatible (PDF/A-2b)");
            _compression = AddCheckBox("Compress the file");
            _embedFonts = AddCheckBox("Embed TrueType fonts");
            _formFields = AddCheckBox("Input controls as form fields");
            _encryption = AddEnumChoice("Encryption:", typeof(PdfEncryptionType));
            _ownerPassword = AddLabeled("Owner password:", new TextBox { UseSystemPasswordChar = true });
            _userPassword = AddLabeled("User password:", new TextBox { UseSystemPasswordChar = true });
            _allowCopy = AddCheckBox("Allow copying content");
            _allowAnnotations = AddCheckBox("Allow editing annotations");
            _allowPrint = AddCheckBox("Allow printing");
            _allowEdit = AddCheckBox("Allow editing content");
            _viewerButton = AddOptionRow(new Button { Text = "Viewer preferences...", AutoSize = true });
            _viewerButton.Click += ViewerButton_Click;
        }

        public bool PdfACompatible
        {
            get { return _pdfA.Checked; }
            set { _pdfA.Checked = value; }
        }

        public bool UseCompression
        {
            get { return _compression.Checked; }
            set { _compression.Checked = value; }
        }

        public bool EmbedTrueTypeFonts
        {
            get { return _embedFonts.Checked; }
            set { _embedFonts.Checked = value; }
        }

        public bool FormFields
        {
            get { return _formFields.Checked; }
            set { _formFields.Checked = value; }
        }

        public PdfEncryptionType Encryption
        {
            get { return _encryption.SelectedItem is PdfEncryptionType ? (PdfEncryptionType)_encryption.SelectedItem : PdfEncryptionType.Standard128; }
            set { _encryption.SelectedItem = value; }
        }

        public string SecurityOwnerPassword
        {
            get { return _ownerPassword.Text; }
            set { _ownerPassword.Text = value ?? string.Empty; }
        }

        public string SecurityUserPassword
        {
            get { return _userPassword.Text; }
            set { _userPassword.Text = value ?? string.Empty; }
        }

        public bool SecurityAllowCopyContent
        {
            get { return _allowCopy.Checked; }
            set { _allowCopy.Checked = value; }
        }

        public bool SecurityAllowEditAnnotations
        {
            get { return _allowAnnotations.Checked; }
            set { _allowAnnotations.Checked = value; }
        }

        public bool SecurityAllowPrint
        {
            get { return _allowPrint.Checked; }
            set { _allowPrint.Checked = value; }
        }

        public bool SecurityAllowEditContent
        {
            get { return _allowEdit.Checked; }
            set { _allowEdit.Checked = value; }
        }

        /// <summary>The viewer preferences the dialog edits (null: the exporter's stay).</summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get { return _viewerPreferences; }
            set { _viewerPreferences = value; }
        }

        /// <summary>The viewer preferences form's class (null: PdfViewerPreferencesForm).</summary>
        public Type PdfViewerPreferencesFormClass { get; set; }

        private void ViewerButton_Click(object sender, EventArgs e)
        {
            using (PdfViewerPreferencesForm form = PdfViewerPreferencesForm.CreateForm(PdfViewerPreferencesFormClass, typeof(PdfViewerPreferencesForm)))
            {
                form.SetViewerPreferences(_viewerPreferences ?? new PdfViewerPreferences());
                if (form.ShowDialog(this) == DialogResult.OK)
                    _viewerPreferences = form.BuildViewerPreferences();
            }
        }
    }
}
