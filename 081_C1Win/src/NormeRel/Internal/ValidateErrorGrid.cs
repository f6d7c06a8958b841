/*
 * A details-view ListView that lists validation errors, giving each row an icon, the message, and
 * the line and column. Fill replaces every row and stores the ValidateError in each row's Tag;
 * GetCurrentError reads the error back from the first selected row. Double-click, the Enter key
 * and the "Go to error" menu item each raise OnGotoError with that current error, which is null
 * when no row is selected. Copy writes the selected errors to the clipboard as tab-separated
 * lines. The constructor calls InitializeComponent first, because InitContextMenu uses the menu
 * items created there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.NormeRel.Resources;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
    internal class ValidateErrorGrid : ListView
    {
        internal const string WarningImage = "Warning";
        internal const string GenericErrorImage = "GenericError";
        internal const string FatalErrorImage = "FatalError";
        /// <summary>
        /// Built once when the type initializes: {0} is the message, {1} the line and {2} the
        /// column, separated by tabs with resource labels, and each entry ends with CRLF.
        /// </summary>
        private static string ClipboardErrorFormat =
            "{0}\t" + StringResources.sValidateErrorLine + ":{1}\t" + 
            StringResources.sValidateErrorColumn+ ":{2}\r\n";

        private System.ComponentModel.IContainer components;
        private ContextMenuStrip _contextMenuStrip;
        private ToolStripMenuItem _miGotoError;
        private ToolStripMenuItem _miCopy;
        private ToolStripSeparator toolStripSeparator1;

        public ValidateErrorGrid()
        {
            InitializeComponent();
            InitImages();
            InitColumns();
            InitContextMenu();
        }

        #region Implementation
        public void Fill(List<ValidateError> errors)
        {
            // Existing rows are removed first, so each call shows only the list passed in.
            Items.Clear();
            foreach (ValidateError error in errors)
            {
                // A Fatal error gets the FatalErrorImage key, and every other error type gets
                // GenericErrorImage.
                ListViewItem item = Items.Add(error.Message, (error.ErrorType == ValidateErrorType.Fatal) ? FatalErrorImage : GenericErrorImage);
                item.SubItems.Add((error.Line > 0) ? error.Line.ToString() : "");
                item.SubItems.Add((error.Column > 0) ? error.Column.ToString() : "");
                item.Tag = error;
            }
        }

        public ValidateError GetCurrentError()
        {
            if (SelectedItems.Count > 0)
            {
                // Only the first selected row counts, even when several rows are selected.
                return SelectedItems[0].Tag as ValidateError;
            }
            return null;
        }
        
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // Handlers must accept a null Error, because a double-click can happen with no row
            // selected.
            if (OnGotoError!=null)
                OnGotoError(this, new GotoErrorEventArgs(GetCurrentError()));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // When the base class or a KeyDown handler has marked the key handled, no navigation
            // happens.
            if (e.Handled)
                return;

            if ((e.KeyCode == Keys.Return) && OnGotoError!=null)
                OnGotoError(this, new GotoErrorEventArgs(GetCurrentError()));
        }

        protected override void OnResize(EventArgs e)
        {
            // The first column spans the client width minus 10 pixels; for example, a width of 300
            // gives 290.
            Columns[0].Width = ClientSize.Width - 10;
        }

        private void InitImages()
        {
            ImageList list = new ImageList();
            list.ColorDepth = ColorDepth.Depth24Bit;
            ImageList.ImageCollection images = list.Images;
            // These keys match the image keys that Fill assigns to items.
            images.Add(WarningImage, Resources.Resources.warning);
            images.Add(GenericErrorImage, Resources.Resources.error);
            images.Add(FatalErrorImage, Resources.Resources.fatal_error);
            SmallImageList = list;
        }

        private void InitColumns()
        {
            this.Columns.Add(StringResources.sValidateErrorsDescription);   
        }

        private void InitContextMenu()
        {
            // The bold font highlights the same action that double-click and Enter perform.
            _miGotoError.Font = new Font(_miGotoError.Font, FontStyle.Bold);
            _contextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(_contextMenuStrip_ItemClicked);
            _contextMenuStrip.Opening += new CancelEventHandler(_contextMenuStrip_Opening);
        }

        private void CopySelectedItemsToClipboard()
        {
            // The clipboard is cleared even when no text is appended afterwards.
            Clipboard.Clear();
            StringBuilder sb = new StringBuilder();
            foreach (ListViewItem item in SelectedItems)
            {
                ValidateError error = item.Tag as ValidateError;
                if (item != null)
                {
                    // Unlike Fill, zero values print here as numbers, for example "Line:0".
                    sb.Append( String.Format(ClipboardErrorFormat, error.Message, error.Line, error.Column));
                }
            }
            // Clipboard.SetText rejects an empty string, so text is set only when at least one
            // entry was written.
            if (sb.Length > 0)
                Clipboard.SetText(sb.ToString());
        }

        private void _contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // With no selection the menu does not open; Copy's Ctrl+C shortcut can still run
            // with none.
            if (this.SelectedItems.Count == 0)
                e.Cancel = true;
        }

        /// <summary>
        /// Clicks on any other item, such as the separator, are ignored.
        /// </summary>
        private void _contextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == _miGotoError)
            {
                if (OnGotoError != null)
                    OnGotoError(this, new GotoErrorEventArgs(GetCurrentError()));
            }
            else if (e.ClickedItem == _miCopy)
            {
                CopySelectedItemsToClipboard();
            }
        } 
#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._contextMenuStrip = new ContextMenuStrip(this.components);
            this._miGotoError = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this._miCopy = new ToolStripMenuItem();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            this._contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this._miGotoError,
                this.toolStripSeparator1,
                this._miCopy});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new Size(164, 54);
            this._miGotoError.Name = "_miGotoError";
            this._miGotoError.Size = new Size(209, 22);
            this._miGotoError.Text = "&Go to error";
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(160, 6);
            this._miCopy.Image = Resources.Resources.copy;
            this._miCopy.Name = "_miCopy";
            this._miCopy.ShortcutKeys = Keys.Control | Keys.C;
            this._miCopy.Size = new Size(163, 22);
            this._miCopy.Text = "&Copy";
            this.BorderStyle = BorderStyle.None;
            this.ContextMenuStrip = this._contextMenuStrip;
            this.FullRowSelect = true;
            this.GridLines = true;
            this.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.ShowItemToolTips = true;
            this.View = View.Details;
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Raised with a GotoErrorEventArgs whose Error can be null.
        /// </summary>
        public event GotoErrorEventHandler OnGotoError;
    }

    /// <summary>
    /// Carries the error to navigate to from the grid to OnGotoError handlers; the value is fixed
    /// at construction.
    /// </summary>
    internal class GotoErrorEventArgs : EventArgs
    {
        private ValidateError _error;

        #region Ctors
        public GotoErrorEventArgs(ValidateError error)
        {
            _error = error;
        }
        #endregion
        #region Public Members
        public ValidateError Error
        {
            get { return _error; }
        } 
        #endregion
    }
}
