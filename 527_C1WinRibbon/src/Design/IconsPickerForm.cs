/*
 * A modal picker hosts an IconPicker and exposes its choice through SelectedC1Icon. OK closes the
 * form only when the chosen icon's size does not clash with the icons already in the given list.
 * On a clash, an error box lists each icon's key and size and the form stays open. Cancel closes
 * it through the button's DialogResult.
 */
using System;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;
using C1.Win.Ribbon.Localization;
using C1.Win.Ribbon.Design.Forms.InnerControls;

namespace C1.Win.Ribbon.Design
{
    internal class IconsPickerForm : Form
    {
        private IconPicker _picker;
        private C1Icon _defaultIcon;
        private readonly System.Collections.Generic.IEnumerable<IconViewModel> _icons;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Button btnCancel;
        private Button btnOk;

        internal IconsPickerForm(Form ownerForm, System.Collections.Generic.IEnumerable<IconViewModel> icons, Size defaultSize, C1Icon defaultIcon, IServiceProvider provider)
        {
            OwnerForm = ownerForm;
            _icons = icons;
            _defaultIcon = defaultIcon;
            TopMost = true;
            InitializeComponent();
            _picker = new IconPicker(defaultSize, defaultIcon, provider) { Dock = DockStyle.Fill };
            tableLayoutPanel1.Controls.Add(_picker, 0, 0);
            Text = DesignStrings.MiscStrings.SelectImage;
            btnOk.Text = DesignStrings.MiscStrings.Ok;
            btnCancel.Text = DesignStrings.MiscStrings.Cancel;
        }
        internal Form OwnerForm { get; }
        internal C1Icon SelectedC1Icon => _picker.SelectedC1Icon;

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (SelectedC1Icon == null) return;
            // With no default icon, any listed icon of the same size is a clash. When replacing
            // defaultIcon, keeping its size is allowed, but a new size clashes if another icon
            // already has it. Example: with 16x16 as default and 32x32 also listed, picking 32x32
            // is refused, while 16x16 or 24x24 is accepted.
            bool containNullOrSize = (_defaultIcon == null && _icons.Any(x => x.C1Icon.Size == SelectedC1Icon.Size));
            bool contain2Size = (_defaultIcon != null && SelectedC1Icon != null && _defaultIcon.Size != SelectedC1Icon.Size 
                && _icons.Where(x => !x.C1Icon.Equals(_defaultIcon)).Any(x => x.C1Icon.Size == SelectedC1Icon.Size));
            if (containNullOrSize || contain2Size)
            {
                var iconsText = _icons.Select(x => " - " + x.Key + " (" + x.Size + ")").ToArray();

                MessageBox.Show(DesignStrings.MiscStrings.IconSetContainsThisSize + Environment.NewLine + String.Join(Environment.NewLine, iconsText), 
                    "IconSet", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // btnOk has no DialogResult of its own, so OK is set here, only after the checks pass.
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new Size(799, 400);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 363);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(793, 34);
            this.panel1.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(709, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Location = new Point(628, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // IconsPickerForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(799, 400);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Location = new Point(200, 200);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IconsPickerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Select an icon from a preset";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
