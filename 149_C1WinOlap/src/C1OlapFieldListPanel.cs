/*
 * User control made of a header strip, which holds an optional image beside a title label, docked
 * above an olap field list box that fills the rest. Its public properties pass straight through to
 * the title label, the picture box or the inner list box, so callers configure the list through
 * the panel. OnLayout recentres the image and title vertically inside the header after each layout
 * pass.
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
    internal class C1OlapFieldListPanel : UserControl
    {
        /// <summary>
        /// Never assigned in this class, so Dispose skips it while it stays null.
        /// </summary>
        private IContainer components;
        private C1OlapFieldListBox _listBox;
        private Label _lblTitle;
        private Panel _panel;
        private PictureBox _img;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapFieldListPanel"/> class.
        /// </summary>
        public C1OlapFieldListPanel()
        {
            InitializeComponent();
            // Starts the picture box at zero width so an absent image takes no room in the header.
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
            // Text is the header title. The default value Title matches the label's initial text.
            get { return _lblTitle.Text; }
            set { _lblTitle.Text = value; }
        }


        public Image Image
        {
            get { return _img.Image; }
            set { _img.Image = value; }
        }
        /// <summary>
        /// Items, DataSource and the flags below read and write the inner list box directly, and
        /// the panel keeps no copy.
        /// </summary>
        public ListBox.ObjectCollection Items
        {
            get { return _listBox.Items; }
        }
        [Browsable(false)]
        public object DataSource
        {
            get { return _listBox.DataSource; }
            set { _listBox.DataSource = value; }
        }

        [DefaultValue(false)]
        public override bool AllowDrop
        {
            get { return _listBox.AllowDrop; }
            set { _listBox.AllowDrop = value; }
        }
        [DefaultValue(false)]
        public bool AllowDrag
        {
            get { return _listBox.AllowDrag; }
            set { _listBox.AllowDrag = value; }
        }
        [DefaultValue(false)]
        public bool ShowCheckBoxes
        {
            get { return _listBox.ShowCheckBoxes; }
            set { _listBox.ShowCheckBoxes = value; }
        }
        [DefaultValue(false)]
        public bool ShowSubtotals
        {
            get { return _listBox.ShowSubtotals; }
            set { _listBox.ShowSubtotals = value; }
        }
        [Browsable(false)]
        public C1OlapFieldListBox ListBox
        {
            get { return _listBox; }
        }

        /// <summary>
        /// The context menu is stored on the inner list box rather than on the panel.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return _listBox.ContextMenuStrip; }
            set { _listBox.ContextMenuStrip = value; }
        }

        /// <summary>
        /// Raises the Layout event.
        /// </summary>
        /// <param name="e">A LayoutEventArgs that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Centres the image and title vertically in the header. The title sits to the right of
            // the image, or at x 0 when there is none. Example: a header 19 high and a label 17
            // high give y = (19 - 17) / 2 = 1, and a 16 pixel image gives (19 - 16) / 2 = 1 after
            // integer division.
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
        /// Designer code. The list box is added before the header panel so that docking places the
        /// top header first and the Fill list box takes the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            this._lblTitle = new System.Windows.Forms.Label();
            this._panel = new System.Windows.Forms.Panel();
            this._img = new System.Windows.Forms.PictureBox();
            this._listBox = new C1.Win.Olap.C1OlapFieldListBox();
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
            // _listBox
            // 
            this._listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listBox.FormattingEnabled = true;
            this._listBox.IntegralHeight = false;
            this._listBox.ItemHeight = 17;
            this._listBox.Location = new System.Drawing.Point(0, 19);
            this._listBox.Margin = new System.Windows.Forms.Padding(4);
            this._listBox.Name = "_listBox";
            this._listBox.Size = new System.Drawing.Size(193, 171);
            this._listBox.TabIndex = 0;
            // 
            // C1OlapFieldListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._listBox);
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
