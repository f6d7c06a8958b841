// Written from its callers: the print preview dialog, which stands in no part. A form that holds one
// C1PrintPreviewControl (106's C1PrintPreviewControl.generated.cs) filling it. Callers: 378's Util.GetParentPreviewDialog
// (a control's dialog among its parents), 106's C1PrintPreviewDialogDesigner (PrintPreviewControl, Document, the
// control's PreviewPane), 519's C1ExporterBase.PreviewOutputFile (made by name; PreviewPane.FileOpen, Text, Show).
// The form's caption follows the document: a document with a title names the form, else the default caption shows;
// a caption the user set is kept. Licence: as the control, made from another assembly the dialog is validated.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.Localization;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// A print preview dialog: a form holding a <see cref="C1PrintPreviewControl"/>.
    /// </summary>
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    [LicenseProvider(typeof(ProviderInfo))]
    [Designer("C1.Win.FenleVel.Design.C1PrintPreviewDialogDesigner, C1.Win.TalleRen.4.Design")]
    public class C1PrintPreviewDialog : Form
    {
        private C1PrintPreviewControl _previewControl;
        // the caption the dialog last set from the document; the user's own caption differs from it and is kept
        private string _autoCaption;

        /// <summary>
        /// Creates a print preview dialog.
        /// </summary>
        public C1PrintPreviewDialog()
        {
            if (Assembly.GetCallingAssembly().FullName != Assembly.GetExecutingAssembly().FullName)
                ProviderInfo.Validate(typeof(FenleVelPane), this);
            Init();
        }

        // the dialog's form: its preview control filling it, the default caption
        private void Init()
        {
            _previewControl = new C1PrintPreviewControl();
            _previewControl.Dock = DockStyle.Fill;
            _previewControl.Name = "PrintPreviewControl";
            SuspendLayout();
            ClientSize = C1PrintPreviewControl.DefaultControlSize;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(_previewControl);
            ResumeLayout(false);

            _autoCaption = Strings.PreviewDialog.Caption;
            Text = _autoCaption;
            _previewControl.PreviewPane.PropertyChanged += PreviewPane_PropertyChanged;
        }

        /// <summary>
        /// Gets the preview control the dialog holds.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1PrintPreviewControl PrintPreviewControl
        {
            get { return _previewControl; }
        }

        /// <summary>
        /// Gets the preview pane of the dialog's preview control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FenleVelPane PreviewPane
        {
            get { return _previewControl.PreviewPane; }
        }

        /// <summary>
        /// Gets or sets the document shown by the preview.
        /// </summary>
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Document
        {
            get { return _previewControl.Document; }
            set { _previewControl.Document = value; }
        }

        private void PreviewPane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Document" || e.PropertyName == "CurrentVisitedDocument")
                UpdateCaption();
        }

        // A titled document names the form; an untitled one (or none) gives the default caption. A caption set by
        // the user (one the dialog did not set) stays.
        private void UpdateCaption()
        {
            if (Text != _autoCaption)
                return;
            VisitedDocument visited = PreviewPane.CurrentVisitedDocument;
            string caption = visited != null && !visited.HasAutoDocumentCaption
                ? visited.GetFullDocumentCaption()
                : Strings.PreviewDialog.Caption;
            _autoCaption = caption;
            Text = caption;
        }

        /// <summary>
        /// Releases the dialog and its preview control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _previewControl != null)
                _previewControl.PreviewPane.PropertyChanged -= PreviewPane_PropertyChanged;
            base.Dispose(disposing);
        }
    }

    public static partial class Strings
    {
        /// <summary>
        /// The print preview dialog's texts.
        /// </summary>
        public static class PreviewDialog
        {
            /// <summary>The dialog's caption while its document has no title.</summary>
            public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Print Preview"); } }
        }
    }
}
