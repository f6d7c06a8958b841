/*
 * Floating design-time property window for a C1OutPage: each editor control shows one property of
 * the edited element, and its event handler writes edits back through SetValue.
 * RefreshControlsValues copies the current property values into the controls. RefreshControlsState
 * reports whether any listed property can be reset. ResetValuesToDefault resets them all inside a
 * single component-change notification. Padding is edited through five spin boxes: one for all
 * sides and one per side.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Util.Design;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix.Design
{
	internal class OutPagePropsForm : BaseFloatieForm
	{
		/// <summary>
		/// Designer of the edited page, looked up from _element in InitFloatieForm.
		/// </summary>
		private C1OutPageDesigner	_pageDesigner;

		#region Constructors

		public OutPagePropsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only this constructor hands the edited component to the base form and localizes the
		/// control texts from the DesignStrings resources.
		/// </summary>
		public OutPagePropsForm(object component) : base(component)
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(OutPagePropsForm));
		}
		#endregion

		#region Infrastructure methods

		public override void InitFloatieForm(IBarDesignerHost floatieService)
		{
			// _element is cast with as, so a non-C1OutPage element passes null to
			// GetOutPageDesigner rather than throwing.
			_pageDesigner = C1OutPageDesigner.GetOutPageDesigner(_element as C1OutPage);
			base.InitFloatieForm(floatieService);
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);

			// Takes the Cursor descriptor from the element's type descriptor so the cursor control
			// can use the same editor the property grid would use for that property.
			PropertyDescriptor p = System.ComponentModel.TypeDescriptor.GetProperties(_element).Find("Cursor", false);

			// The context carries the element, the Cursor descriptor and the host's designer and
			// provider, which the UITypeEditor receives when it is opened from exwCursor.
			DesignerPropertyContext context = new DesignerPropertyContext(_element, p, _floatieService.Designer, _floatieService.Provider);
			exwCursor.TypeDescriptorContext = context;
			exwCursor.Editor = p.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor;
		}

		protected override void RefreshControlsValues()
		{
			// With no element bound, the controls keep whatever they showed before.
			if (_element != null)
			{
				BeginUpdate();

				tbText.Text = (string)GetValue("Text");
				tbToolTipText.Text = (string)GetValue("ToolTipText");

				// The image index list comes from the parent C1OutBar; if the page has no such
				// parent or the bar has no ImageList, the picker keeps its current list, which
				// starts as null.
				C1OutBar outbar = ((C1OutPage)_element).Parent as C1OutBar;
				if (outbar != null && outbar.ImageList != null)
					idxImageIndex.ImageList = outbar.ImageList;

				idxImageIndex.Value = (int)GetValue("ImageIndex");
				imgImage.Value = (System.Drawing.Image)GetValue("Image");
				exwCursor.Value = GetValue("Cursor");
				chkUseWaitCursor.Checked = (bool)GetValue("UseWaitCursor");
				chkEnabled.Checked = (bool)GetValue("Enabled");
				fpicFont.Value = (System.Drawing.Font)GetValue("Font");
				colForeColor.Value = (System.Drawing.Color)GetValue("ForeColor");
				colBackColor.Value = (System.Drawing.Color)GetValue("BackColor");
				ipicBackgroundImage.Value = (System.Drawing.Image)GetValue("BackgroundImage");
				InitComboBox("BackgroundImageLayout", cmbBackgroundImageLayout);
				chkPageVisible.Checked = (bool)GetValue("PageVisible");
				// GenerateMember is only read for components that are not inherited; otherwise the
				// checkbox is disabled and keeps its previous checked state.
				if (this._floatieService.InheritanceAttribute == InheritanceAttribute.NotInherited) 
					chkGenerateMember.Checked = (bool)GetValue("GenerateMember");
				else
					chkGenerateMember.Enabled = false;

				chkLocked.Checked = (bool)GetValue("Locked"); 

				// Padding.All is -1 whenever the sides differ, so nudPadding_All shows -1 for a
				// padding of 2,4,2,4 while the four side boxes show 2,4,2,4.
				Padding p = (Padding)GetValue("Padding"); 
				nudPadding_All.Value = (decimal)p.All;
				nudPadding_Left.Value = (decimal)p.Left;
				nudPadding_Right.Value = (decimal)p.Right;
				nudPadding_Top.Value = (decimal)p.Top;
				nudPadding_Bottom.Value = (decimal)p.Bottom;

				EndUpdate();
			}
		}

		protected override bool RefreshControlsState()
		{
			// The non-short-circuit | calls CanResetValue for all sixteen properties and yields
			// true if at least one of them returns true.
			return	CanResetValue("Text") | 
					CanResetValue("ToolTipText") | 
					CanResetValue("Image") | 
					CanResetValue("ImageIndex") | 
					CanResetValue("Font") | 
					CanResetValue("ForeColor") | 
					CanResetValue("BackColor") | 
					CanResetValue("BackgroundImage") | 
					CanResetValue("BackgroundImageLayout") | 
					CanResetValue("PageVisible") | 
					CanResetValue("Cursor") | 
					CanResetValue("UseWaitCursor") | 
					CanResetValue("Enabled") | 
					CanResetValue("GenerateMember") | 
					CanResetValue("Locked") | 
					CanResetValue("Padding"); 
		}

		protected override void ResetValuesToDefault()
		{
			// Announces the change before touching any value; if the change service throws, the
			// message is shown and nothing is reset.
			try 
			{
				_componentChangeService.OnComponentChanging(_element, null);
			}
			catch (Exception ex)
			{
				MessageBox.Show (ex.Message);
				return;
			}

            ResetValue("Text");
			((C1OutPage)_element).SetDesignText();
			ResetValue("ToolTipText");
			ResetValue("Image");
			ResetValue("ImageIndex");

			ResetValue("Font");
			ResetValue("ForeColor");
			ResetValue("BackColor");
			ResetValue("BackgroundImage");
			ResetValue("BackgroundImageLayout");
			ResetValue("PageVisible");

			ResetValue("Cursor");
			ResetValue("UseWaitCursor");
			ResetValue("Enabled");

			ResetValue("GenerateMember");
			ResetValue("Locked");
			ResetValue("Padding");

			// A single OnComponentChanged with a null member reports all the resets above as one
			// change.
			_componentChangeService.OnComponentChanged(_element, null, null, null);
		}

		#endregion

		#region Control events

		/// <summary>
		/// Enter commits the text immediately; tbText_Validated also commits it when focus leaves,
		/// so the same text can be written twice.
		/// </summary>
		private void tbText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
				SetValue("Text", tbText.Text);		
		}

		private void tbText_Validated(object sender, System.EventArgs e)
		{
			SetValue("Text", tbText.Text);
		}

		/// <summary>
		/// Wired to tbToolTipText: Enter commits the tooltip text, as tbText_KeyPress does for
		/// Text.
		/// </summary>
		private void tbPanelHeader_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
				SetValue("ToolTipText", tbToolTipText.Text);		
		
		}

		/// <summary>
		/// Commits the tooltip text when tbToolTipText loses focus after validation.
		/// </summary>
		private void tbPanelHeader_Validated(object sender, System.EventArgs e)
		{
			SetValue("ToolTipText", tbToolTipText.Text);
		}

		private void imgImage_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("Image", imgImage.Value);
		}
		/// <summary>
		/// Wired to colBackColor's ValueChanged and writes BackColor.
		/// </summary>
		private void colImageTransparentColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("BackColor", colBackColor.Value);
		}

		private void chkVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("PageVisible", chkPageVisible.Checked);
		}
		private void imageIndexPicker1_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("ImageIndex", idxImageIndex.Value);
		}
		private void colForeColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("ForeColor", colForeColor.Value);
		}

		private void fpicFont_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("Font", fpicFont.Value);
		}

		private void exwCursor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("Cursor", exwCursor.Value);
		}

		private void chkEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("Enabled", chkEnabled.Checked);
		}

		private void chkUseWaitCursor_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("UseWaitCursor", chkUseWaitCursor.Checked);
		}

		private void ipicBackgroundImage_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("BackgroundImage", ipicBackgroundImage.Value);
		}

		/// <summary>
		/// Writes the selected item itself, so the combo items filled by InitComboBox are expected
		/// to be BackgroundImageLayout values.
		/// </summary>
		private void cmbBackgroundImageLayout_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue("BackgroundImageLayout", cmbBackgroundImageLayout.SelectedItem);
		}
		private void chkLocked_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("Locked", chkLocked.Checked);
		}
		private void chkGenerateMember_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("GenerateMember", chkGenerateMember.Checked);
		}

		private void nudPadding_All_ValueChanged(object sender, System.EventArgs e)
		{
			// Sets all four sides to the same value. Entering 4 gives 4,4,4,4.
			// -1 only shows that the sides differ, so it is not written.
			if (nudPadding_All.Value < 0)
				return;
			Padding p = new Padding((int)nudPadding_All.Value);
			SetValue("Padding", p);
		}

		private void nudPadding_Left_ValueChanged(object sender, System.EventArgs e)
		{
			// Padding is a struct: the current value is read, one side is changed on the local
			// copy and the whole value is written back. From 4,4,4,4 setting Left to 10 gives
			// 10,4,4,4, after which All reads -1.
			Padding p = (Padding)GetValue("Padding");
			p.Left = (int)nudPadding_Left.Value;
			SetValue("Padding", p);
		}

		private void nudPadding_Top_ValueChanged(object sender, System.EventArgs e)
		{
			// Same read-modify-write as the Left handler, changing only Top.
			Padding p = (Padding)GetValue("Padding");
			p.Top = (int)nudPadding_Top.Value;
			SetValue("Padding", p);
		}

		private void nudPadding_Right_ValueChanged(object sender, System.EventArgs e)
		{
			// Same read-modify-write as the Left handler, changing only Right.
			Padding p = (Padding)GetValue("Padding");
			p.Right = (int)nudPadding_Right.Value;
			SetValue("Padding", p);
		}

		private void nudPadding_Bottom_ValueChanged(object sender, System.EventArgs e)
		{
			// Same read-modify-write as the Left handler, changing only Bottom.
			Padding p = (Padding)GetValue("Padding");
			p.Bottom = (int)nudPadding_Bottom.Value;
			SetValue("Padding", p);
		}
		#endregion

		#region Code created by designer

		/// <summary>
		/// Container for designer-created components; disposed in Dispose if it was created.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer
			// call.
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.chkPageVisible = new System.Windows.Forms.CheckBox();
			this.tbText = new C1.Util.Design.EscTextBox();
			this.tbToolTipText = new C1.Util.Design.EscTextBox();
			this.imgImage = new C1.Util.Design.ImagePicker();
			this.colBackColor = new C1.Util.Design.ColorPicker();
			this.idxImageIndex = new global::C1.Win.CalviNix.Design.ImageIndexPicker();
			this.colForeColor = new C1.Util.Design.ColorPicker();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cmbBackgroundImageLayout = new System.Windows.Forms.ComboBox();
			this.ipicBackgroundImage = new C1.Util.Design.ImagePicker();
			this.fpicFont = new C1.Util.Design.FontPicker();
			this.label16 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.chkUseWaitCursor = new System.Windows.Forms.CheckBox();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.exwCursor = new C1.Util.Design.ExternalEditorWrapper();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chkLocked = new System.Windows.Forms.CheckBox();
			this.chkGenerateMember = new System.Windows.Forms.CheckBox();
			this.label13 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.nudPadding_Bottom = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.nudPadding_Right = new System.Windows.Forms.NumericUpDown();
			this.nudPadding_Top = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.nudPadding_All = new System.Windows.Forms.NumericUpDown();
			this.nudPadding_Left = new System.Windows.Forms.NumericUpDown();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_Bottom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_Right)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_Top)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_All)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_Left)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(478, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox3);
			this.panelContent.Controls.Add(this.groupBox2);
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(478, 393);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(2, 376);
			this.linkResetToDefault.TabIndex = 0;
			this.toolTip1.SetToolTip(this.linkResetToDefault, "Reset all properties shown in this window to their default values");
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.Text = "Page properties";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(248, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(73, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Image:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(268, 51);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(114, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Image index:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(239, 23);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(82, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Background:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 23);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(33, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Text:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 51);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(43, 13);
			this.label5.TabIndex = 4;
			this.label5.Text = "Tooltip:";
			// 
			// chkPageVisible
			// 
			this.chkPageVisible.AutoSize = true;
			this.chkPageVisible.Location = new System.Drawing.Point(127, 159);
			this.chkPageVisible.Name = "m_chkPageVisible";
			this.chkPageVisible.Size = new System.Drawing.Size(92, 17);
			this.chkPageVisible.TabIndex = 13;
			this.chkPageVisible.Text = "Page is visible";
			this.chkPageVisible.UseVisualStyleBackColor = true;
			this.chkPageVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
			// 
			// tbText
			// 
			this.tbText.Location = new System.Drawing.Point(82, 20);
			this.tbText.Name = "m_tbText";
			this.tbText.Size = new System.Drawing.Size(160, 21);
			this.tbText.TabIndex = 1;
			this.tbText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbText_KeyPress);
			this.tbText.Validated += new System.EventHandler(this.tbText_Validated);
			// 
			// tbToolTipText
			// 
			this.tbToolTipText.Location = new System.Drawing.Point(82, 47);
			this.tbToolTipText.Name = "m_tbToolTipText";
			this.tbToolTipText.Size = new System.Drawing.Size(160, 21);
			this.tbToolTipText.TabIndex = 5;
			this.tbToolTipText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPanelHeader_KeyPress);
			this.tbToolTipText.Validated += new System.EventHandler(this.tbPanelHeader_Validated);
			// 
			// imgImage
			// 
			this.imgImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.imgImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imgImage.FormattingEnabled = true;
			this.imgImage.Location = new System.Drawing.Point(327, 20);
			this.imgImage.Name = "m_imgImage";
			this.imgImage.Size = new System.Drawing.Size(121, 22);
			this.imgImage.TabIndex = 3;
			this.imgImage.ValueChanged += new System.EventHandler(this.imgImage_ValueChanged);
			// 
			// colBackColor
			// 
			this.colBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.colBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.colBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.colBackColor.FormattingEnabled = true;
			this.colBackColor.Location = new System.Drawing.Point(327, 20);
			this.colBackColor.Name = "m_colBackColor";
			this.colBackColor.Size = new System.Drawing.Size(121, 22);
			this.colBackColor.TabIndex = 3;
			this.colBackColor.ValueChanged += new System.EventHandler(this.colImageTransparentColor_ValueChanged);
			// 
			// idxImageIndex
			// 
			this.idxImageIndex.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.idxImageIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.idxImageIndex.FormattingEnabled = true;
			this.idxImageIndex.ImageList = null;
			this.idxImageIndex.Location = new System.Drawing.Point(388, 48);
			this.idxImageIndex.Name = "m_idxImageIndex";
			this.idxImageIndex.Size = new System.Drawing.Size(60, 22);
			this.idxImageIndex.TabIndex = 7;
			this.idxImageIndex.ValueChanged += new System.EventHandler(this.imageIndexPicker1_ValueChanged);
			// 
			// colForeColor
			// 
			this.colForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.colForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.colForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.colForeColor.FormattingEnabled = true;
			this.colForeColor.Location = new System.Drawing.Point(82, 20);
			this.colForeColor.Name = "m_colForeColor";
			this.colForeColor.Size = new System.Drawing.Size(121, 22);
			this.colForeColor.TabIndex = 1;
			this.colForeColor.ValueChanged += new System.EventHandler(this.colForeColor_ValueChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 23);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(33, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Text:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tbToolTipText);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.idxImageIndex);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.imgImage);
			this.groupBox1.Controls.Add(this.tbText);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(454, 74);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Page caption";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cmbBackgroundImageLayout);
			this.groupBox2.Controls.Add(this.ipicBackgroundImage);
			this.groupBox2.Controls.Add(this.fpicFont);
			this.groupBox2.Controls.Add(this.label16);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.chkUseWaitCursor);
			this.groupBox2.Controls.Add(this.chkEnabled);
			this.groupBox2.Controls.Add(this.chkPageVisible);
			this.groupBox2.Controls.Add(this.colForeColor);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.exwCursor);
			this.groupBox2.Controls.Add(this.colBackColor);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(12, 86);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(454, 180);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Page content";
			// 
			// cmbBackgroundImageLayout
			// 
			this.cmbBackgroundImageLayout.FormattingEnabled = true;
			this.cmbBackgroundImageLayout.Location = new System.Drawing.Point(143, 104);
			this.cmbBackgroundImageLayout.Name = "m_cmbBackgroundImageLayout";
			this.cmbBackgroundImageLayout.Size = new System.Drawing.Size(121, 21);
			this.cmbBackgroundImageLayout.TabIndex = 9;
			this.cmbBackgroundImageLayout.SelectedIndexChanged += new System.EventHandler(this.cmbBackgroundImageLayout_SelectedIndexChanged);
			// 
			// ipicBackgroundImage
			// 
			this.ipicBackgroundImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ipicBackgroundImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ipicBackgroundImage.FormattingEnabled = true;
			this.ipicBackgroundImage.Location = new System.Drawing.Point(143, 76);
			this.ipicBackgroundImage.Name = "m_ipicBackgroundImage";
			this.ipicBackgroundImage.Size = new System.Drawing.Size(121, 22);
			this.ipicBackgroundImage.TabIndex = 7;
			this.ipicBackgroundImage.ValueChanged += new System.EventHandler(this.ipicBackgroundImage_ValueChanged);
			// 
			// fpicFont
			// 
			this.fpicFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fpicFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fpicFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.fpicFont.FormattingEnabled = true;
			this.fpicFont.Location = new System.Drawing.Point(82, 48);
			this.fpicFont.Name = "m_fpicFont";
			this.fpicFont.Size = new System.Drawing.Size(366, 22);
			this.fpicFont.TabIndex = 5;
			this.fpicFont.ValueChanged += new System.EventHandler(this.fpicFont_ValueChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(6, 107);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(131, 13);
			this.label16.TabIndex = 8;
			this.label16.Text = "Background image layout:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 51);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(33, 13);
			this.label9.TabIndex = 4;
			this.label9.Text = "Font:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(6, 79);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(98, 13);
			this.label8.TabIndex = 6;
			this.label8.Text = "Background image:";
			// 
			// chkUseWaitCursor
			// 
			this.chkUseWaitCursor.AutoSize = true;
			this.chkUseWaitCursor.Location = new System.Drawing.Point(280, 159);
			this.chkUseWaitCursor.Name = "m_chkUseWaitCursor";
			this.chkUseWaitCursor.Size = new System.Drawing.Size(100, 17);
			this.chkUseWaitCursor.TabIndex = 14;
			this.chkUseWaitCursor.Text = "Use wait cursor";
			this.chkUseWaitCursor.UseVisualStyleBackColor = true;
			this.chkUseWaitCursor.CheckedChanged += new System.EventHandler(this.chkUseWaitCursor_CheckedChanged);
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(9, 159);
			this.chkEnabled.Name = "m_chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(64, 17);
			this.chkEnabled.TabIndex = 12;
			this.chkEnabled.Text = "Enabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
			// 
			// exwCursor
			// 
			this.exwCursor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.exwCursor.FormattingEnabled = true;
			this.exwCursor.Location = new System.Drawing.Point(82, 131);
			this.exwCursor.Name = "m_exwCursor";
			this.exwCursor.Size = new System.Drawing.Size(182, 22);
			this.exwCursor.TabIndex = 11;
			this.exwCursor.ValueChanged += new System.EventHandler(this.exwCursor_ValueChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 134);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(43, 13);
			this.label7.TabIndex = 10;
			this.label7.Text = "Cursor:";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.chkLocked);
			this.groupBox3.Controls.Add(this.chkGenerateMember);
			this.groupBox3.Controls.Add(this.label13);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Controls.Add(this.label14);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.nudPadding_Bottom);
			this.groupBox3.Controls.Add(this.label12);
			this.groupBox3.Controls.Add(this.nudPadding_Right);
			this.groupBox3.Controls.Add(this.nudPadding_Top);
			this.groupBox3.Controls.Add(this.label15);
			this.groupBox3.Controls.Add(this.nudPadding_All);
			this.groupBox3.Controls.Add(this.nudPadding_Left);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 272);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(454, 101);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Design";
			// 
			// chkLocked
			// 
			this.chkLocked.AutoSize = true;
			this.chkLocked.Location = new System.Drawing.Point(6, 21);
			this.chkLocked.Name = "m_chkLocked";
			this.chkLocked.Size = new System.Drawing.Size(59, 17);
			this.chkLocked.TabIndex = 0;
			this.chkLocked.Text = "Locked";
			this.chkLocked.UseVisualStyleBackColor = true;
			this.chkLocked.CheckedChanged += new System.EventHandler(this.chkLocked_CheckedChanged);
			// 
			// chkGenerateMember
			// 
			this.chkGenerateMember.AutoSize = true;
			this.chkGenerateMember.Location = new System.Drawing.Point(6, 48);
			this.chkGenerateMember.Name = "m_chkGenerateMember";
			this.chkGenerateMember.Size = new System.Drawing.Size(112, 17);
			this.chkGenerateMember.TabIndex = 4;
			this.chkGenerateMember.Text = "Generate member";
			this.chkGenerateMember.UseVisualStyleBackColor = true;
			this.chkGenerateMember.CheckedChanged += new System.EventHandler(this.chkGenerateMember_CheckedChanged);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(327, 76);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(55, 13);
			this.label13.TabIndex = 11;
			this.label13.Text = "Bottom:";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(327, 49);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(55, 13);
			this.label10.TabIndex = 7;
			this.label10.Text = "Right:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(195, 22);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(60, 13);
			this.label14.TabIndex = 2;
			this.label14.Text = "All:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(140, 22);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(49, 13);
			this.label11.TabIndex = 1;
			this.label11.Text = "Padding:";
			// 
			// nudPadding_Bottom
			// 
			this.nudPadding_Bottom.Location = new System.Drawing.Point(388, 74);
			this.nudPadding_Bottom.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudPadding_Bottom.Name = "m_nudPadding_Bottom";
			this.nudPadding_Bottom.Size = new System.Drawing.Size(60, 21);
			this.nudPadding_Bottom.TabIndex = 12;
			this.nudPadding_Bottom.ValueChanged += new System.EventHandler(this.nudPadding_Bottom_ValueChanged);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(210, 76);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(45, 13);
			this.label12.TabIndex = 9;
			this.label12.Text = "Top:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudPadding_Right
			// 
			this.nudPadding_Right.Location = new System.Drawing.Point(388, 47);
			this.nudPadding_Right.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudPadding_Right.Name = "m_nudPadding_Right";
			this.nudPadding_Right.Size = new System.Drawing.Size(60, 21);
			this.nudPadding_Right.TabIndex = 8;
			this.nudPadding_Right.ValueChanged += new System.EventHandler(this.nudPadding_Right_ValueChanged);
			// 
			// nudPadding_Top
			// 
			this.nudPadding_Top.Location = new System.Drawing.Point(261, 74);
			this.nudPadding_Top.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudPadding_Top.Name = "m_nudPadding_Top";
			this.nudPadding_Top.Size = new System.Drawing.Size(60, 21);
			this.nudPadding_Top.TabIndex = 10;
			this.nudPadding_Top.ValueChanged += new System.EventHandler(this.nudPadding_Top_ValueChanged);
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(210, 49);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(45, 13);
			this.label15.TabIndex = 5;
			this.label15.Text = "Left:";
			this.label15.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudPadding_All
			// 
			this.nudPadding_All.Location = new System.Drawing.Point(261, 20);
			this.nudPadding_All.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudPadding_All.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this.nudPadding_All.Name = "m_nudPadding_All";
			this.nudPadding_All.Size = new System.Drawing.Size(60, 21);
			this.nudPadding_All.TabIndex = 3;
			this.nudPadding_All.ValueChanged += new System.EventHandler(this.nudPadding_All_ValueChanged);
			// 
			// nudPadding_Left
			// 
			this.nudPadding_Left.Location = new System.Drawing.Point(261, 47);
			this.nudPadding_Left.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudPadding_Left.Name = "m_nudPadding_Left";
			this.nudPadding_Left.Size = new System.Drawing.Size(60, 21);
			this.nudPadding_Left.TabIndex = 6;
			this.nudPadding_Left.ValueChanged += new System.EventHandler(this.nudPadding_Left_ValueChanged);
			// 
			// OutPagePropsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 412);
			this.Name = "OutPagePropsForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_Bottom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_Right)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_Top)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_All)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPadding_Left)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Edits the page's BackColor through colImageTransparentColor_ValueChanged.
		/// </summary>
		private ColorPicker colBackColor;
		private ImagePicker imgImage;
		private EscTextBox tbToolTipText;
		private EscTextBox tbText;
		private System.Windows.Forms.CheckBox chkPageVisible;
		private ColorPicker colForeColor;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Lists the images of the parent C1OutBar's ImageList when RefreshControlsValues finds
		/// one.
		/// </summary>
		private global::C1.Win.CalviNix.Design.ImageIndexPicker idxImageIndex;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkUseWaitCursor;
		/// <summary>
		/// Shows the Cursor value and opens the UITypeEditor attached in OnLoad.
		/// </summary>
		private ExternalEditorWrapper exwCursor;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox chkLocked;
		private System.Windows.Forms.CheckBox chkGenerateMember;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown nudPadding_Bottom;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.NumericUpDown nudPadding_Right;
		private System.Windows.Forms.NumericUpDown nudPadding_Top;
		private System.Windows.Forms.Label label15;
		/// <summary>
		/// Minimum -1 lets this box display the value Padding.All takes when the sides differ; the
		/// side boxes keep the default minimum of 0, and all five have a maximum of 10000.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudPadding_All;
		private System.Windows.Forms.NumericUpDown nudPadding_Left;
		private System.Windows.Forms.ComboBox cmbBackgroundImageLayout;
		private ImagePicker ipicBackgroundImage;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label8;
		private FontPicker fpicFont;
		private System.Windows.Forms.Label label9;
		#endregion
	}
}
