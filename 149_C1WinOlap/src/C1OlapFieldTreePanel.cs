/*
 * Same header-plus-content control as the field list panel, but the content is an olap field tree
 * view. An optional image and title label are docked on top, and the tree fills the rest. Text,
 * Image, DataSource, AllowDrop and the context menu pass through to the label, picture box or
 * tree. OnLayout recentres the image and title vertically in the header.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Olap;

namespace C1.Win.Olap
{
    /// <summary>
    /// Represents a panel that looks like an Outlook's bar.
    /// </summary>
    [ToolboxItem(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class C1OlapFieldTreePanel : UserControl
    {
        private IContainer components;
        private C1OlapFieldTreeView _treeView;
        private Label _lblTitle;
        private Panel _panel;
        private PictureBox _img;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapFieldTreePanel"/> class.
        /// </summary>
        public C1OlapFieldTreePanel()
        {
            InitializeComponent();
            // A zero starting width keeps an empty image slot from taking room in the header.
            _img.Width = 0;
        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        [DefaultValue("Title")]
        public override string Text
        {
            get { return _lblTitle.Text; }
            set { _lblTitle.Text = value; }
        }

        public Image Image
        {
            get { return _img.Image; }
            set { _img.Image = value; }
        }
        /// <summary>
        /// DataSource is an IList handed to the tree view unchanged.
        /// </summary>
        public System.Collections.IList DataSource
        {
            get { return _treeView.DataSource; }
            set { _treeView.DataSource = value; }
        }

        [DefaultValue(false)]
        public override bool AllowDrop
        {
            get { return _treeView.AllowDrop; }
            set { _treeView.AllowDrop = value; }
        }
        [Browsable(false)]
        public C1OlapFieldTreeView TreeView
        {
            get { return _treeView; }
        }

        /// <summary>
        /// The context menu is stored on the tree view, not on the panel.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return _treeView.ContextMenuStrip; }
            set { _treeView.ContextMenuStrip = value; }
        }

        /// <summary>
        /// Raises the Layout event.
        /// </summary>
        /// <param name="e">A LayoutEventArgs that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // The image and title are centred vertically in the header, with the title starting at
            // the image's width, or at 0 when there is no image.
            _img.Location = new Point(0, (_panel.Height - _img.Height) / 2);
            _lblTitle.Location = new Point(_img.Image == null ? 0 : _img.Image.Width,
                (_panel.Height - _lblTitle.Height) / 2);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adding the tree before the header panel lets the top-docked header be laid out first and
        /// the Fill tree take the space that remains.
        /// </summary>
        private void InitializeComponent()
        {
            this._lblTitle = new System.Windows.Forms.Label();
            this._panel = new System.Windows.Forms.Panel();
            this._img = new System.Windows.Forms.PictureBox();
            this._treeView = new C1.Win.Olap.C1OlapFieldTreeView();
            this._panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._img)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblTitle
            // 
            this._lblTitle.AutoSize = true;
            this._lblTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._lblTitle.Location = new System.Drawing.Point(36, 0);
            this._lblTitle.Name = "_lblTitle";
            this._lblTitle.Size = new System.Drawing.Size(35, 17);
            this._lblTitle.TabIndex = 1;
            this._lblTitle.Text = "Title";
            this._lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _panel
            // 
            this._panel.AutoSize = true;
            this._panel.Controls.Add(this._img);
            this._panel.Controls.Add(this._lblTitle);
            this._panel.Dock = System.Windows.Forms.DockStyle.Top;
            this._panel.Location = new System.Drawing.Point(0, 0);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(193, 19);
            this._panel.TabIndex = 2;
            // 
            // _img
            // 
            this._img.Location = new System.Drawing.Point(0, 0);
            this._img.MinimumSize = new System.Drawing.Size(0, 15);
            this._img.Name = "_img";
            this._img.Size = new System.Drawing.Size(16, 16);
            this._img.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._img.TabIndex = 2;
            this._img.TabStop = false;
            // 
            // _treeView
            // 
            this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeView.ItemHeight = 17;
            this._treeView.Location = new System.Drawing.Point(0, 19);
            this._treeView.Margin = new System.Windows.Forms.Padding(4);
            this._treeView.Name = "_treeView";
            this._treeView.Size = new System.Drawing.Size(193, 171);
            this._treeView.TabIndex = 0;
            // 
            // C1OlapFieldTreePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._treeView);
            this.Controls.Add(this._panel);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "C1OlapFieldListPanel";
            this.Size = new System.Drawing.Size(193, 190);
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._img)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
