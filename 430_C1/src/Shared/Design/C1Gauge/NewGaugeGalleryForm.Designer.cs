using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Shared.Design.C1Gauge
{
	internal partial class NewGaugeGalleryForm
	{
        private IContainer components = null;
        private Button _okButton;
        private Button _cancelButton;
        private TabControl _tabs;
        private TabPage _tabPage1;
        private TabPage _tabPage2;
        private Label _captionLabel;
        private Button _resetButton;
        private Button _pathButton;
        private Panel _panel1;
        private Panel _gaugePanel1;
        private ListBox _listBox1;
        private Label _label2;
        private Label _label5;
        private Panel _gaugePanel2;
        private Panel _panel2;
        private Label _label7;
        private ListBox _listBox2;
        private Label _label10;
        private Label _pathLabel;
        private ComboBox _groupComboBox;
        private Label _hintLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._okButton = new Button();
            this._cancelButton = new Button();
            this._pathLabel = new Label();
            this._resetButton = new Button();
            this._pathButton = new Button();
            this._tabs = new TabControl();
            this._tabPage1 = new TabPage();
            this._gaugePanel1 = new Panel();
            this._panel1 = new Panel();
            this._label5 = new Label();
            this._listBox1 = new ListBox();
            this._label2 = new Label();
            this._tabPage2 = new TabPage();
            this._gaugePanel2 = new Panel();
            this._panel2 = new Panel();
            this._listBox2 = new ListBox();
            this._label10 = new Label();
            this._label7 = new Label();
            this._groupComboBox = new ComboBox();
            this._captionLabel = new Label();
            this._hintLabel = new Label();
            this._tabs.SuspendLayout();
            this._tabPage1.SuspendLayout();
            this._panel1.SuspendLayout();
            this._tabPage2.SuspendLayout();
            this._panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _okButton
            // 
            this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._okButton.Location = new Point(360, 306);
            this._okButton.Name = "okButton";
            this._okButton.Size = new Size(80, 23);
            this._okButton.TabIndex = 6;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new EventHandler(this.OKButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new Point(446, 306);
            this._cancelButton.Name = "cancelButton";
            this._cancelButton.Size = new Size(78, 23);
            this._cancelButton.TabIndex = 7;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _pathLabel
            // 
            this._pathLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._pathLabel.AutoEllipsis = true;
            this._pathLabel.ForeColor = SystemColors.Window;
            this._pathLabel.Location = new Point(8, 288);
            this._pathLabel.Name = "pathLabel";
            this._pathLabel.Size = new Size(346, 15);
            this._pathLabel.TabIndex = 3;
            this._pathLabel.Text = "The Built-in Gallery";
            // 
            // _resetButton
            // 
            this._resetButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this._resetButton.Location = new Point(232, 306);
            this._resetButton.Name = "resetButton";
            this._resetButton.Size = new Size(100, 23);
            this._resetButton.TabIndex = 5;
            this._resetButton.Text = "Built-in Gallery";
            this._resetButton.UseVisualStyleBackColor = true;
            this._resetButton.Click += new EventHandler(this.ResetButton_Click);
            // 
            // _pathButton
            // 
            this._pathButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this._pathButton.Location = new Point(8, 306);
            this._pathButton.Name = "pathButton";
            this._pathButton.Size = new Size(218, 23);
            this._pathButton.TabIndex = 4;
            this._pathButton.Text = "Change path to the templates folder...";
            this._pathButton.UseVisualStyleBackColor = true;
            this._pathButton.Click += new EventHandler(this.PathButton_Click);
            // 
            // _tabs
            // 
            this._tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._tabs.Controls.Add(this._tabPage1);
            this._tabs.Controls.Add(this._tabPage2);
            this._tabs.Location = new Point(8, 10);
            this._tabs.Name = "tabs";
            this._tabs.SelectedIndex = 0;
            this._tabs.Size = new Size(516, 270);
            this._tabs.SizeMode = TabSizeMode.Fixed;
            this._tabs.TabIndex = 2;
            // 
            // _tabPage1
            // 
            this._tabPage1.BackColor = Color.LightSteelBlue;
            this._tabPage1.Controls.Add(this._gaugePanel1);
            this._tabPage1.Controls.Add(this._panel1);
            this._tabPage1.Location = new Point(4, 22);
            this._tabPage1.Name = "tabPage1";
            this._tabPage1.Size = new Size(508, 244);
            this._tabPage1.TabIndex = 0;
            this._tabPage1.Text = "Radial Gauges";
            this._tabPage1.UseVisualStyleBackColor = true;
            // 
            // _gaugePanel1
            // 
            this._gaugePanel1.BackColor = SystemColors.Window;
            this._gaugePanel1.BorderStyle = BorderStyle.FixedSingle;
            this._gaugePanel1.Dock = DockStyle.Fill;
            this._gaugePanel1.Location = new Point(247, 0);
            this._gaugePanel1.MinimumSize = new Size(160, 2);
            this._gaugePanel1.Name = "gaugePanel1";
            this._gaugePanel1.Size = new Size(261, 244);
            this._gaugePanel1.TabIndex = 2;
            // 
            // _panel1
            // 
            this._panel1.BackColor = Color.FromArgb(188, 199, 216);
            this._panel1.Controls.Add(this._label5);
            this._panel1.Controls.Add(this._listBox1);
            this._panel1.Controls.Add(this._label2);
            this._panel1.Dock = DockStyle.Left;
            this._panel1.Location = new Point(0, 0);
            this._panel1.Name = "panel1";
            this._panel1.Size = new Size(247, 244);
            this._panel1.TabIndex = 0;
            // 
            // _label5
            // 
            this._label5.BackColor = SystemColors.Window;
            this._label5.Dock = DockStyle.Right;
            this._label5.Location = new Point(244, 0);
            this._label5.Name = "label5";
            this._label5.Size = new Size(3, 244);
            this._label5.TabIndex = 7;
            // 
            // _listBox1
            // 
            this._listBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._listBox1.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this._listBox1.FormattingEnabled = true;
            this._listBox1.IntegralHeight = false;
            this._listBox1.ItemHeight = 16;
            this._listBox1.Location = new Point(5, 27);
            this._listBox1.Name = "listBox1";
            this._listBox1.ScrollAlwaysVisible = true;
            this._listBox1.Size = new Size(234, 212);
            this._listBox1.Sorted = true;
            this._listBox1.TabIndex = 1;
            this._listBox1.MouseDoubleClick += new MouseEventHandler(this.ItemInList_MouseDoubleClick);
            this._listBox1.SelectedIndexChanged += new EventHandler(this.ShowRadialGaugeImage);
            // 
            // _label2
            // 
            this._label2.AutoSize = true;
            this._label2.Location = new Point(5, 8);
            this._label2.Name = "label2";
            this._label2.Size = new Size(138, 13);
            this._label2.TabIndex = 0;
            this._label2.Text = "Select an item from the list:";
            // 
            // _tabPage2
            // 
            this._tabPage2.BackColor = Color.LightSteelBlue;
            this._tabPage2.Controls.Add(this._gaugePanel2);
            this._tabPage2.Controls.Add(this._panel2);
            this._tabPage2.Location = new Point(4, 22);
            this._tabPage2.Name = "tabPage2";
            this._tabPage2.Size = new Size(508, 244);
            this._tabPage2.TabIndex = 1;
            this._tabPage2.Text = "Linear Gauges";
            this._tabPage2.UseVisualStyleBackColor = true;
            // 
            // _gaugePanel2
            // 
            this._gaugePanel2.BackColor = SystemColors.Window;
            this._gaugePanel2.BorderStyle = BorderStyle.FixedSingle;
            this._gaugePanel2.Dock = DockStyle.Fill;
            this._gaugePanel2.Location = new Point(247, 0);
            this._gaugePanel2.Name = "gaugePanel2";
            this._gaugePanel2.Size = new Size(261, 244);
            this._gaugePanel2.TabIndex = 1;
            // 
            // _panel2
            // 
            this._panel2.Controls.Add(this._listBox2);
            this._panel2.Controls.Add(this._label10);
            this._panel2.Controls.Add(this._label7);
            this._panel2.Dock = DockStyle.Left;
            this._panel2.Location = new Point(0, 0);
            this._panel2.Name = "panel2";
            this._panel2.Size = new Size(247, 244);
            this._panel2.TabIndex = 0;
            // 
            // _listBox2
            // 
            this._listBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._listBox2.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this._listBox2.FormattingEnabled = true;
            this._listBox2.IntegralHeight = false;
            this._listBox2.ItemHeight = 16;
            this._listBox2.Location = new Point(5, 27);
            this._listBox2.Name = "listBox2";
            this._listBox2.ScrollAlwaysVisible = true;
            this._listBox2.Size = new Size(234, 212);
            this._listBox2.Sorted = true;
            this._listBox2.TabIndex = 1;
            this._listBox2.MouseDoubleClick += new MouseEventHandler(this.ItemInList_MouseDoubleClick);
            this._listBox2.SelectedIndexChanged += new EventHandler(this.ShowLinearGaugeImage);
            // 
            // _label10
            // 
            this._label10.AutoSize = true;
            this._label10.Location = new Point(5, 8);
            this._label10.Name = "label10";
            this._label10.Size = new Size(138, 13);
            this._label10.TabIndex = 0;
            this._label10.Text = "Select an item from the list:";
            // 
            // _label7
            // 
            this._label7.BackColor = SystemColors.Window;
            this._label7.Dock = DockStyle.Right;
            this._label7.Location = new Point(244, 0);
            this._label7.Name = "label7";
            this._label7.Size = new Size(3, 244);
            this._label7.TabIndex = 1;
            // 
            // _groupComboBox
            // 
            this._groupComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._groupComboBox.FormattingEnabled = true;
            this._groupComboBox.Location = new Point(330, 5);
            this._groupComboBox.MaxDropDownItems = 12;
            this._groupComboBox.Name = "groupComboBox";
            this._groupComboBox.Size = new Size(194, 21);
            this._groupComboBox.TabIndex = 1;
            this._groupComboBox.SelectedIndexChanged += new EventHandler(this.UpdateDataFromFile);
            // 
            // _captionLabel
            // 
            this._captionLabel.ForeColor = SystemColors.Window;
            this._captionLabel.Location = new Point(265, 9);
            this._captionLabel.Name = "captionLabel";
            this._captionLabel.Size = new Size(62, 15);
            this._captionLabel.TabIndex = 0;
            this._captionLabel.Text = "Item Group";
            this._captionLabel.TextAlign = ContentAlignment.TopCenter;
            // 
            // _hintLabel
            // 
            this._hintLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._hintLabel.ForeColor = SystemColors.Window;
            this._hintLabel.Location = new Point(354, 288);
            this._hintLabel.Name = "hintLabel";
            this._hintLabel.Size = new Size(176, 15);
            this._hintLabel.TabIndex = 10;
            this._hintLabel.Text = "*groups are subfolders";
            this._hintLabel.TextAlign = ContentAlignment.TopCenter;
            // 
            // NewGaugeGalleryForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(53, 72, 105);
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(532, 338);
            this.Controls.Add(this._groupComboBox);
            this.Controls.Add(this._captionLabel);
            this.Controls.Add(this._tabs);
            this.Controls.Add(this._pathLabel);
            this.Controls.Add(this._resetButton);
            this.Controls.Add(this._pathButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._hintLabel);
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(529, 360);
            this.Name = "NewGaugeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New Gauge Gallery";
            this.Shown += new EventHandler(this.NewGauge_Shown);
            this.FormClosed += new FormClosedEventHandler(this.NewGauge_FormClosed);
            this._tabs.ResumeLayout(false);
            this._tabPage1.ResumeLayout(false);
            this._panel1.ResumeLayout(false);
            this._panel1.PerformLayout();
            this._tabPage2.ResumeLayout(false);
            this._panel2.ResumeLayout(false);
            this._panel2.PerformLayout();
            this.ResumeLayout(false);
        }
	}
}
