/*
 * A modal dialog edits a ValueItems object. SetObjectValues copies its presentation style,
 * behavior flags, visible combo item count, default index and value list into the controls, and
 * GetObjectValues writes them back; the OK button carries DialogResult.OK. ValueListCtl hosts an
 * editable grid with value and display-value columns. It keeps _images, a list indexed by grid
 * row, so a row's display value can be a picture instead of text. Grid event handlers keep that
 * list aligned as rows are added, deleted, reloaded or given an image, and they draw stored images
 * while blanking the cell text.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Collections;

namespace C1.Win.C1TrueDBGrid.Design.UIEditors
{
	/// <summary>
	/// Dialog for editing the value items of a grid column.
	/// </summary>
	internal class ValueItemsForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components; 
        private GroupBox groupBox1;
        private RadioButton rbNormal;
        private RadioButton rbRadio;
        private RadioButton rbCheckBox;
        private RadioButton rbSortedCombo;
        private RadioButton rbCombo;
        private GroupBox groupBox2;
        private CheckBox chkAnnotate;
        private CheckBox chkTranslate;
        private CheckBox chkValidate;
        private CheckBox chkCycle;
        private NumericUpDown txtComboItems;
        private Label label2;
        private Label label1;
        private NumericUpDown txtItemIndex;
        private ValueListCtl valueListCtl1;
        private Button button1;
        private Button button2;

		public ValueItemsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent so the controls it localizes already exist.
			C1.Util.Localization.C1Localizer.LocalizeForm(this, components);

            this.txtItemIndex.Minimum = -1;
            // Lifts the default maximum of 100 so that any int value can be shown.
            this.txtItemIndex.Maximum = int.MaxValue;
            this.txtComboItems.Maximum = int.MaxValue;
		}
        public ValueListCtl ValueListControl
        {
            get
            {
                return (valueListCtl1);
            }
        }
        /// <summary>
        /// Order matters: the rows are loaded before txtItemIndex is set, because its ValueChanged
        /// handler clamps against the row count. Setting the index first would clamp it against the
        /// rows left over from before.
        /// </summary>
        public void SetObjectValues(ValueItems vi)
        {
            // A Presentation value not listed here leaves the current radio selection unchanged.
            switch (vi.Presentation)
            {
                case PresentationEnum.CheckBox:
                    rbCheckBox.Checked = true;
                    break;
                case PresentationEnum.ComboBox:
                    rbCombo.Checked = true;
                    break;
                case PresentationEnum.Normal:
                    rbNormal.Checked = true;
                    break;
                case PresentationEnum.RadioButton:
                    rbRadio.Checked = true;
                    break;
                case PresentationEnum.SortedComboBox:
                    rbSortedCombo.Checked = true;
                    break;
            }
            chkAnnotate.Checked = vi.AnnotatePicture;
            chkCycle.Checked = vi.CycleOnClick;
            chkTranslate.Checked = vi.Translate;
            chkValidate.Checked = vi.Validate;

            this.valueListCtl1.Translate = vi.Translate;
            // NumericUpDown throws when the value lies outside Minimum..Maximum. Maximum is raised
            // to the int range in the constructor.
            txtComboItems.Value = vi.MaxComboItems;
            this.valueListCtl1.SetVItems(vi.Values);
            this.txtItemIndex.Value = vi.DefaultItem;
        }
        /// <summary>
        /// The radio buttons share one group box, so at most one test matches; if none is checked,
        /// Presentation keeps its old value.
        /// </summary>
        public void GetObjectValues(ValueItems vi)
        {
            if (rbCheckBox.Checked) vi.Presentation = PresentationEnum.CheckBox;
            if (rbCombo.Checked) vi.Presentation = PresentationEnum.ComboBox;
            if (rbNormal.Checked) vi.Presentation = PresentationEnum.Normal;
            if (rbRadio.Checked) vi.Presentation = PresentationEnum.RadioButton;
            if (rbSortedCombo.Checked) vi.Presentation = PresentationEnum.SortedComboBox;

            vi.AnnotatePicture = chkAnnotate.Checked;
            vi.CycleOnClick = chkCycle.Checked;
            vi.Translate = chkTranslate.Checked;
            vi.Validate = chkValidate.Checked;

            // The cast cannot overflow, since the constructor caps Maximum at int.MaxValue.
            vi.MaxComboItems = (int)txtComboItems.Value;
            this.valueListCtl1.GetVItems(vi.Values);
            vi.DefaultItem = (int)txtItemIndex.Value;
        }

		#region Private methods
        /// <summary>
        /// Shows the display-value column only while translation is on.
        /// </summary>
        private void chkTranslate_CheckedChanged(object sender, System.EventArgs e)
        {
            valueListCtl1.Translate = chkTranslate.Checked;
        }
        private void ValueItemForm_Load(object sender, System.EventArgs e)
        {
            this.AcceptButton = this.button1;
        }

		#endregion

        /// <summary>
        /// Clamps the index to the last row. With 3 rows, typing 7 sets 2, which raises this event
        /// again and then stops. With no rows, count - 1 is -1, the minimum.
        /// </summary>
        private void txtItemIndex_ValueChanged(object sender, EventArgs e)
        {
            int idx = (int)txtItemIndex.Value;
            int count = this.valueListCtl1.VitemCount;
            if (idx > count - 1)
                txtItemIndex.Value = count - 1;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbNormal = new System.Windows.Forms.RadioButton();
            this.rbRadio = new System.Windows.Forms.RadioButton();
            this.rbCheckBox = new System.Windows.Forms.RadioButton();
            this.rbSortedCombo = new System.Windows.Forms.RadioButton();
            this.rbCombo = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkAnnotate = new System.Windows.Forms.CheckBox();
            this.chkTranslate = new System.Windows.Forms.CheckBox();
            this.chkValidate = new System.Windows.Forms.CheckBox();
            this.chkCycle = new System.Windows.Forms.CheckBox();
            this.txtComboItems = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtItemIndex = new System.Windows.Forms.NumericUpDown();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.valueListCtl1 = new C1.Win.C1TrueDBGrid.Design.UIEditors.ValueListCtl();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtComboItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemIndex)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbNormal);
            this.groupBox1.Controls.Add(this.rbRadio);
            this.groupBox1.Controls.Add(this.rbCheckBox);
            this.groupBox1.Controls.Add(this.rbSortedCombo);
            this.groupBox1.Controls.Add(this.rbCombo);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(261, 120);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Presentation";
            // 
            // rbNormal
            // 
            this.rbNormal.Location = new System.Drawing.Point(24, 16);
            this.rbNormal.Name = "rbNormal";
            this.rbNormal.Size = new System.Drawing.Size(104, 24);
            this.rbNormal.TabIndex = 1;
            this.rbNormal.Text = "Normal";
            // 
            // rbRadio
            // 
            this.rbRadio.Location = new System.Drawing.Point(150, 46);
            this.rbRadio.Name = "rbRadio";
            this.rbRadio.Size = new System.Drawing.Size(104, 24);
            this.rbRadio.TabIndex = 5;
            this.rbRadio.Text = "RadioButton";
            // 
            // rbCheckBox
            // 
            this.rbCheckBox.Location = new System.Drawing.Point(150, 11);
            this.rbCheckBox.Name = "rbCheckBox";
            this.rbCheckBox.Size = new System.Drawing.Size(104, 32);
            this.rbCheckBox.TabIndex = 4;
            this.rbCheckBox.Text = "CheckBox";
            // 
            // rbSortedCombo
            // 
            this.rbSortedCombo.Location = new System.Drawing.Point(24, 76);
            this.rbSortedCombo.Name = "rbSortedCombo";
            this.rbSortedCombo.Size = new System.Drawing.Size(159, 24);
            this.rbSortedCombo.TabIndex = 3;
            this.rbSortedCombo.Text = "Sorted ComboBox";
            // 
            // rbCombo
            // 
            this.rbCombo.Location = new System.Drawing.Point(24, 46);
            this.rbCombo.Name = "rbCombo";
            this.rbCombo.Size = new System.Drawing.Size(88, 24);
            this.rbCombo.TabIndex = 2;
            this.rbCombo.Text = "ComboBox";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkAnnotate);
            this.groupBox2.Controls.Add(this.chkTranslate);
            this.groupBox2.Controls.Add(this.chkValidate);
            this.groupBox2.Controls.Add(this.chkCycle);
            this.groupBox2.Location = new System.Drawing.Point(286, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(267, 120);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Behavior";
            // 
            // chkAnnotate
            // 
            this.chkAnnotate.AutoSize = true;
            this.chkAnnotate.Location = new System.Drawing.Point(6, 20);
            this.chkAnnotate.Name = "chkAnnotate";
            this.chkAnnotate.Size = new System.Drawing.Size(107, 17);
            this.chkAnnotate.TabIndex = 6;
            this.chkAnnotate.Text = "Annotate Picture";
            // 
            // chkTranslate
            // 
            this.chkTranslate.Location = new System.Drawing.Point(6, 43);
            this.chkTranslate.Name = "chkTranslate";
            this.chkTranslate.Size = new System.Drawing.Size(120, 32);
            this.chkTranslate.TabIndex = 7;
            this.chkTranslate.Text = "Translate";
            this.chkTranslate.CheckedChanged += new System.EventHandler(this.chkTranslate_CheckedChanged);
            // 
            // chkValidate
            // 
            this.chkValidate.Location = new System.Drawing.Point(6, 77);
            this.chkValidate.Name = "chkValidate";
            this.chkValidate.Size = new System.Drawing.Size(104, 24);
            this.chkValidate.TabIndex = 8;
            this.chkValidate.Text = "Validate";
            // 
            // chkCycle
            // 
            this.chkCycle.AutoSize = true;
            this.chkCycle.Location = new System.Drawing.Point(133, 20);
            this.chkCycle.Name = "chkCycle";
            this.chkCycle.Size = new System.Drawing.Size(89, 17);
            this.chkCycle.TabIndex = 9;
            this.chkCycle.Text = "Cycle on click";
            // 
            // txtComboItems
            // 
            this.txtComboItems.Location = new System.Drawing.Point(154, 156);
            this.txtComboItems.Name = "txtComboItems";
            this.txtComboItems.Size = new System.Drawing.Size(119, 21);
            this.txtComboItems.TabIndex = 10;
            this.txtComboItems.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtComboItems.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(9, 158);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(147, 24);
            this.label2.TabIndex = 14;
            this.label2.Text = "Visible combobox items";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(283, 158);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 24);
            this.label1.TabIndex = 13;
            this.label1.Text = "Default Item index";
            // 
            // txtItemIndex
            // 
            this.txtItemIndex.Location = new System.Drawing.Point(411, 156);
            this.txtItemIndex.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.txtItemIndex.Name = "txtItemIndex";
            this.txtItemIndex.Size = new System.Drawing.Size(142, 21);
            this.txtItemIndex.TabIndex = 11;
            this.txtItemIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtItemIndex.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.txtItemIndex.ValueChanged += new System.EventHandler(this.txtItemIndex_ValueChanged);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(388, 389);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(469, 389);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 16;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // valueListCtl1
            // 
            this.valueListCtl1.Location = new System.Drawing.Point(12, 213);
            this.valueListCtl1.Name = "valueListCtl1";
            this.valueListCtl1.Size = new System.Drawing.Size(541, 164);
            this.valueListCtl1.TabIndex = 12;
            this.valueListCtl1.Translate = false;
            // 
            // ValueItemsForm
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(565, 424);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.valueListCtl1);
            this.Controls.Add(this.txtComboItems);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtItemIndex);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ValueItemsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ValueItems Editor";
            this.Load += new System.EventHandler(this.ValueItemForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtComboItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtItemIndex)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
	#region ValueListCtl
	/// <summary>
	/// Grid control listing the value items.
	/// </summary>
	internal class ValueListCtl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components; 
		private C1.Win.C1TrueDBGrid.C1TrueDBGrid c1TrueDBGrid1;
        private ValueItemCollection _values = new ValueItemCollection();
        /// <summary>
        /// Entry i holds the image for grid row i, or null when that row's display value is text.
        /// </summary>
        private ArrayList _images = new ArrayList();
		public ValueListCtl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Column 0 holds the value and column 1 the display value; the captions below depend
            // on that order.
            c1TrueDBGrid1.SetDataBinding();
			c1TrueDBGrid1.Caption = C1.Util.Localization.C1Localizer.GetString("ValueItem Collection");
			c1TrueDBGrid1.Columns[0].Caption = C1.Util.Localization.C1Localizer.GetString("Value");
			c1TrueDBGrid1.Columns[1].Caption = C1.Util.Localization.C1Localizer.GetString("Display Value");
		}
		/// <summary>
		/// Clears every row and image, then rebuilds both lists in step. AddRow receives the value
		/// followed by ';' and the display column is filled separately. For example, value "A" with
		/// display "Alpha" gives row 0 holding "A" and "Alpha". An Image display value is stored in
		/// _images[i] instead, and the cell stays empty.
		/// </summary>
		public void SetVItems(ValueItemCollection other)
		{
            c1TrueDBGrid1.SuspendBinding();
			// Rows.Count - 1 is the index of the last row, so Delete(0, n) removes all of them.
			int  n = c1TrueDBGrid1.FocusedSplit.Rows.Count -1;
            c1TrueDBGrid1.Delete(0, n);
			_values.Clear();
            _images.Clear();
            n = other.Count;
			for(int i = 0; i < n;i++)
			{
				ValueItem vitem = (ValueItem)other[i];
                _images.Add(null);
				_values.Add(new ValueItem(vitem.Value, vitem.DisplayValue));
                c1TrueDBGrid1.AddRow(vitem.Value + ";");
                if (vitem.DisplayValue is Image)
                {
                    _images[i] = vitem.DisplayValue;
                }
                else
                {
                    c1TrueDBGrid1[i, 1] = vitem.DisplayValue;
                }
			}
            c1TrueDBGrid1.ResumeBinding();
		}
		/// <summary>
		/// Reads as many rows as VitemCount reports. An image at the same index replaces the cell
		/// text, and a DBNull display cell becomes an empty string.
		/// </summary>
		public void GetVItems(ValueItemCollection other)
		{
            int n = c1TrueDBGrid1.FocusedSplit.Rows.Count - 1;
			other.Clear();
			for(int i = 0; i < n;i++)
			{
				object obj = c1TrueDBGrid1[i, 1];
				if (obj == Convert.DBNull) obj = String.Empty;
				if (i < _images.Count && _images[i] != null)
				{
					obj = _images[i];
				}
				other.Add(new ValueItem((string)c1TrueDBGrid1[i, 0], 
					obj));
			}
		}
        /// <summary>
        /// Counts rows the same way GetVItems loops, so the default-index clamp matches the rows
        /// that get saved.
        /// </summary>
        public int VitemCount
        {
            get
            {
                return this.c1TrueDBGrid1.FocusedSplit.Rows.Count - 1;
            }
        }
        public bool Translate
        {
            get
            {
                return false;
            }
            // Shows or hides display column 1.
            set
            {
                if (value) c1TrueDBGrid1.FocusedSplit.DisplayColumns[1].Visible = true;
                else c1TrueDBGrid1.FocusedSplit.DisplayColumns[1].Visible = false;
            }
        }
        public void Commit()
        {
            c1TrueDBGrid1.UpdateData();
        }
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueListCtl));
            this.c1TrueDBGrid1 = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            ((System.ComponentModel.ISupportInitialize)(this.c1TrueDBGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1TrueDBGrid1
            // 
            this.c1TrueDBGrid1.AllowAddNew = true;
            this.c1TrueDBGrid1.AllowDelete = true;
            this.c1TrueDBGrid1.Caption = "ValueItem Collection";
            this.c1TrueDBGrid1.CaptionHeight = 22;
            this.c1TrueDBGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1TrueDBGrid1.ExtendRightColumn = true;
            this.c1TrueDBGrid1.Images.Add(((System.Drawing.Image)(resources.GetObject("c1TrueDBGrid1.Images"))));
            this.c1TrueDBGrid1.Location = new System.Drawing.Point(0, 0);
            this.c1TrueDBGrid1.Name = "c1TrueDBGrid1";
            this.c1TrueDBGrid1.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.c1TrueDBGrid1.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.c1TrueDBGrid1.PreviewInfo.ZoomFactor = 75;
            this.c1TrueDBGrid1.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("c1TrueDBGrid1.PrintInfo.PageSettings")));
            this.c1TrueDBGrid1.Size = new System.Drawing.Size(343, 231);
            this.c1TrueDBGrid1.SpringMode = true;
            this.c1TrueDBGrid1.TabIndex = 1;
            this.c1TrueDBGrid1.Text = "c1TrueDBGrid1";
            this.c1TrueDBGrid1.FormatText += new C1.Win.C1TrueDBGrid.FormatTextEventHandler(this.c1TrueDBGrid1_FormatText);
            this.c1TrueDBGrid1.ButtonClick += new C1.Win.C1TrueDBGrid.ColEventHandler(this.c1TrueDBGrid1_ButtonClick);
            this.c1TrueDBGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.c1TrueDBGrid1_KeyDown);
            this.c1TrueDBGrid1.AfterDelete += new System.EventHandler(this.c1TrueDBGrid1_AfterDelete);
            this.c1TrueDBGrid1.FetchSellaRex += new C1.Win.C1TrueDBGrid.FetchSellaRexEventHandler(this.c1TrueDBGrid1_FetchSellaRex);
            this.c1TrueDBGrid1.RowColChange += new C1.Win.C1TrueDBGrid.RowColChangeEventHandler(this.c1TrueDBGrid1_RowColChange);
            this.c1TrueDBGrid1.PropBag = resources.GetString("c1TrueDBGrid1.PropBag");
            // 
            // ValueListCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.c1TrueDBGrid1);
            this.Name = "ValueListCtl";
            this.Size = new System.Drawing.Size(343, 231);
            ((System.ComponentModel.ISupportInitialize)(this.c1TrueDBGrid1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Private methods

        /// <summary>
        /// Loads the chosen file as a Bitmap. If the current row is still the add-new row, it is
        /// committed first, so the image is appended as that new row's entry. Otherwise the image
        /// replaces the entry at the current row. RefreshRow then redraws the row through
        /// FetchSellaRex and FormatText.
        /// </summary>
        private void c1TrueDBGrid1_ButtonClick(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Image Files (*.gif;*.jpg;*.jpeg;*.bmp;*.wmf;*.png)|*.gif;*.jpg;*.jpeg;*.bmp;*.wmf;*.png|All files (*.*)|*.*";
            dlg.RestoreDirectory = true;
            dlg.ValidateNames = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Bitmap bmp = new Bitmap(dlg.FileName);
                if (c1TrueDBGrid1.AddNewMode == AddNewModeEnum.AddNewCurrent)
                {
                    c1TrueDBGrid1.EditActive = true;
                    c1TrueDBGrid1.UpdateData();
                    _images.Add(bmp);
                }
                else
                {
                    _images[c1TrueDBGrid1.Row] = bmp;
                }
                c1TrueDBGrid1.RefreshRow();
            }
        }
        /// <summary>
        /// A row with a stored image gets it as a stretched background. Rows beyond the list or
        /// holding null keep their default look.
        /// </summary>
        private void c1TrueDBGrid1_FetchSellaRex(object sender, C1.Win.C1TrueDBGrid.FetchSellaRexEventArgs e)
        {
            if (e.Row < _images.Count && _images[e.Row] != null)
            {
                e.SellaRex.BackgroundImage = ((Bitmap)_images[e.Row]);
                e.SellaRex.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Stretch;
            }

        }
        /// <summary>
        /// Blanks the text of image rows, so only the picture shows.
        /// </summary>
        private void c1TrueDBGrid1_FormatText(object sender, C1.Win.C1TrueDBGrid.FormatTextEventArgs e)
        {
            int idx = e.Row;
            if (idx < _images.Count && _images[idx] != null)
            {
                e.Value = ""; 
            }
        }

        private void ValueList_Load(object sender, EventArgs e)
        {
            this.c1TrueDBGrid1.SetDataBinding();
        }

        /// <summary>
        /// Removes the deleted row's entry so later images shift up with their rows. For example,
        /// deleting row 1 of 3 moves image 2 to index 1. An index outside the list is ignored.
        /// </summary>
        private void c1TrueDBGrid1_AfterDelete(object sender, System.EventArgs e)
        {
            int idx = c1TrueDBGrid1.Row;
            if (idx < 0 || idx >= _images.Count) return;
            _images.RemoveAt(c1TrueDBGrid1.Row);
        }

        /// <summary>
        /// Appends a null entry and commits the pending new row, so _images grows together with the
        /// grid rows.
        /// </summary>
        private void c1TrueDBGrid1_RowColChange(object sender, C1.Win.C1TrueDBGrid.RowColChangeEventArgs e)
        {
            if (c1TrueDBGrid1.AddNewMode == AddNewModeEnum.AddNewPending)
            {
                _images.Add(null);
                c1TrueDBGrid1.UpdateData();
            }
        }

        /// <summary>
        /// Delete in the display column clears only that row's image, and RefetchRow redraws the
        /// row with its text.
        /// </summary>
        private void c1TrueDBGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && c1TrueDBGrid1.Col == 1)
            {
                int idx = c1TrueDBGrid1.Row;
                if (idx < 0 || idx >= _images.Count) return;
                this._images[idx] = null;
                c1TrueDBGrid1.RefetchRow();
            }
        }
		#endregion
	}
	#endregion
}
