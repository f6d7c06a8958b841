// Written from its caller (355's FlexViewerDialogDesigner; no part holds it): the viewer's dialog, a Form hosting one
// C1FlexViewer that fills it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// A dialog window showing a document in a <see cref="C1FlexViewer"/>.
    /// </summary>
    [Designer(typeof(C1.Win.FlexViewer.Design.FlexViewerDialogDesigner))]
    public partial class C1FlexViewerDialog : Form
    {
        C1FlexViewer _viewer;

        /// <summary>
        /// Creates the dialog with its viewer docked to fill it.
        /// </summary>
        public C1FlexViewerDialog()
        {
            _viewer = new C1FlexViewer();
            _viewer.Dock = DockStyle.Fill;
            _viewer.Name = "_viewer";
            SuspendLayout();
            Controls.Add(_viewer);
            ClientSize = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
        }

        /// <summary>
        /// Gets the viewer the dialog shows.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1FlexViewer FlexViewer
        {
            get { return _viewer; }
        }

        /// <summary>
        /// Gets or sets the document the dialog's viewer shows.
        /// </summary>
        [DefaultValue(null)]
        public C1.Win.BeldaTor.BeldaTorSource DocumentSource
        {
            get { return _viewer.DocumentSource; }
            set { _viewer.DocumentSource = value; }
        }

        /// <summary>
        /// Shows the about box of the viewer.
        /// </summary>
        public void ShowAboutBox()
        {
            _viewer.ShowAboutBox();
        }
    }
}
