/*
 * Edits the appearance properties of a C1DockingTab from a floating designer panel.
 * RefreshControlsValues copies each property from the edited element into its editor control. Each
 * editor's change handler writes the new value back through SetValue, keyed by property name.
 * RefreshControlsState reports whether any of the eleven properties can be reset, and
 * ResetValuesToDefault resets them all. The image-list combo is rebuilt on every refresh from the
 * ImageList components in the element's design container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

using C1.Win.CalviNix.Localization;

using C1.Win.Localization;

namespace C1.Win.CalviNix.Design
{
	internal partial class DockingTabAppearanceForm : BaseFloatieForm
	{
		#region ** constructor
		/// <summary>
		/// Builds the controls only; unlike the other constructor it applies no localization and
		/// sets no localized tooltips.
		/// </summary>
		public DockingTabAppearanceForm() : base()
		{
			InitializeComponent();
		}

		public DockingTabAppearanceForm(object component) : base(component)
		{
			// Must run first, because localization and the tooltip calls below need the controls
			// it creates.
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(DesignStrings),this, typeof(DockingTabAppearanceForm));

			// These localized tooltips replace the English tooltip text assigned in
			// InitializeComponent.
			toolTip1.SetToolTip(this.nudSplitterWidth,DesignStrings.Floaties.DockingTabAppearance.SplitterWidthToolTip);
			toolTip1.SetToolTip(this.cmbBorderStyle,DesignStrings.Floaties.DockingTabAppearance.BorderStyleToolTip);
			toolTip1.SetToolTip(this.cpicTabAreaBackColor,DesignStrings.Floaties.DockingTabAppearance.TabAreaBackColorToolTip);
			toolTip1.SetToolTip(this.cmbImageList,DesignStrings.Floaties.DockingTabAppearance.ImageListToolTip);
			toolTip1.SetToolTip(this.ipicBackgroundImage,DesignStrings.Floaties.BackgroundImageToolTip);
		}
		#endregion

		#region ** private
		/// <summary>
		/// The combo always starts with one entry wrapping null, shown as "(none)", so the user can
		/// clear the ImageList property. Every ImageList component in the container is then added
		/// after it.
		/// </summary>
		private void FillImageList()
		{
			cmbImageList.BeginUpdate();
			cmbImageList.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbImageList.Items.Clear();
			// add an empty entry to clear the image list
			cmbImageList.Items.Add(new ImageListItem(null));
			try
			{
				IContainer container = ((Component)this._element).Site.Container;
				if(container != null)
				{
					foreach(object component in container.Components)
					{
						if(component is ImageList)
						{
							ImageList list = component as ImageList;
							cmbImageList.Items.Add(new ImageListItem(list));
							if(((C1DockingTab)this._element).ImageList == list)
							{
								// The match is the item just added. For example, with "(none)"
								// plus two lists where the second is assigned, the index is 2. If
								// no list matches, nothing is selected, because Clear reset the
								// selection.
								cmbImageList.SelectedIndex = cmbImageList.Items.Count - 1;
							}
						}
					}
				}
			}
			catch
			{
				// Any exception, such as an unsited element or an element that is not a
				// C1DockingTab, leaves a plain string entry that the selection handler ignores.
				cmbImageList.Items.Add("<<error>>");
			}
			finally
			{
				cmbImageList.EndUpdate();
			}
		}
		#endregion

		/// <summary>
		/// The casts expect each property to have exactly these types. SplitterWidth must fall
		/// within the NumericUpDown's default range of 0 to 100, or the assignment throws.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			if(this._element != null)
			{
				this.BeginUpdate();
				this.fpicFont.Value = (Font)this.GetValue("Font");
				this.cpicBackColor.Value = (Color)this.GetValue("BackColor");
				this.cpicForeColor.Value = (Color)this.GetValue("ForeColor");
				this.cpicTabAreaBackColor.Value = (Color)this.GetValue("TabAreaBackColor");
				// Rebuilding the image-list items also selects the entry matching the current
				// ImageList.
				FillImageList();
				this.ipicBackgroundImage.Value = (Image)this.GetValue("BackgroundImage");
				this.InitComboBox("VisualStyle",this.cmbVisualStyle);
				this.InitComboBox("BackgroundImageLayout",this.cmbBackgroundImageLayout);
				this.chkTabAreaBorder.Checked = (bool)this.GetValue("TabAreaBorder");
				this.InitComboBox("BorderStyle",this.cmbBorderStyle);
				this.nudSplitterWidth.Value = (int)this.GetValue("SplitterWidth");
				this.EndUpdate();
			}
		}
	
		/// <summary>
		/// OR-accumulates, so the result is true when at least one property can be reset. It is
		/// false when there is no element.
		/// </summary>
		protected override bool RefreshControlsState()
		{
			bool enabled = false;
			if(this._element != null)
			{
				enabled |= this.CanResetValue("Font");
				enabled |= this.CanResetValue("BackColor");
				enabled |= this.CanResetValue("ForeColor");
				enabled |= this.CanResetValue("TabAreaBackColor");
				enabled |= this.CanResetValue("ImageList");
				enabled |= this.CanResetValue("VisualStyle");
				enabled |= this.CanResetValue("BackgroundImage");
				enabled |= this.CanResetValue("BackgroundImageLayout");
				enabled |= this.CanResetValue("TabAreaBorder");
				enabled |= this.CanResetValue("BorderStyle");
				enabled |= this.CanResetValue("SplitterWidth");
			}
			return enabled;
		}

		protected override void ResetValuesToDefault()
		{
			if(this._element != null)
			{
				this.ResetValue("Font");
				this.ResetValue("BackColor");
				this.ResetValue("ForeColor");
				this.ResetValue("TabAreaBackColor");
				this.ResetValue("ImageList");
				this.ResetValue("VisualStyle");
				this.ResetValue("BackgroundImage");
				this.ResetValue("BackgroundImageLayout");
				this.ResetValue("TabAreaBorder");
				this.ResetValue("BorderStyle");
				this.ResetValue("SplitterWidth");
			}
		}
	
		#region ** event handlers
		private void fpicFont_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Font",this.fpicFont.Value);
		}
		private void cpicForeColor_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("ForeColor",this.cpicForeColor.Value);
		}

		private void cpicBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("BackColor",this.cpicBackColor.Value);
		}

		private void cpicTabAreaBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("TabAreaBackColor",this.cpicTabAreaBackColor.Value);
		}

		/// <summary>
		/// Only ImageListItem entries are written, so the "&lt;&lt;error&gt;&gt;" string is
		/// skipped. Choosing "(none)" writes null and clears the image list.
		/// </summary>
		private void cmbImageList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ImageListItem list = cmbImageList.SelectedItem as ImageListItem;
			if(list != null)
			{
				SetValue("ImageList", list.List);
			}
		}

		private void ipicBackgroundImage_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("BackgroundImage",this.ipicBackgroundImage.Value);
		}

		private void cmbBackgroundImageLayout_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.SetValue("BackgroundImageLayout",this.cmbBackgroundImageLayout.SelectedItem);
		}

		private void nudSplitterWidth_ValueChanged(object sender, System.EventArgs e)
		{
			// NumericUpDown holds a decimal, which is truncated to the int the property takes.
			this.SetValue("SplitterWidth",(int)this.nudSplitterWidth.Value);
		}

		private void chkTabAreaBorder_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SetValue("TabAreaBorder",this.chkTabAreaBorder.Checked);
		}

		private void cmbBorderStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.SetValue("BorderStyle",this.cmbBorderStyle.SelectedItem);
		}

		private void cmbVisualStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.SetValue("VisualStyle",this.cmbVisualStyle.SelectedItem);
		}
		
		#endregion

		#region ** Clean up any resources being used.
		/// <summary>
		/// Disposes the designer components container before letting the base class release its own
		/// resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region ** Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.nudSplitterWidth = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbBorderStyle = new System.Windows.Forms.ComboBox();
            this.chkTabAreaBorder = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cpicTabAreaBackColor = new C1.Util.Design.ColorPicker();
            this.fpicFont = new C1.Util.Design.FontPicker();
            this.cpicForeColor = new C1.Util.Design.ColorPicker();
            this.cpicBackColor = new C1.Util.Design.ColorPicker();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmbImageList = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ipicBackgroundImage = new C1.Util.Design.ImagePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbBackgroundImageLayout = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbVisualStyle = new System.Windows.Forms.ComboBox();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSplitterWidth)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new System.Drawing.Size(298, 19);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.groupBox3);
            this.panelContent.Controls.Add(this.groupBox2);
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Size = new System.Drawing.Size(298, 410);
            this.panelContent.TabIndex = 0;
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Location = new System.Drawing.Point(3, 388);
            this.linkResetToDefault.TabIndex = 0;
            // 
            // labFormCaption
            // 
            this.labFormCaption.Size = new System.Drawing.Size(280, 15);
            this.labFormCaption.TabIndex = 0;
            this.labFormCaption.Text = "Appearance";
            // 
            // nudSplitterWidth
            // 
            this.nudSplitterWidth.Location = new System.Drawing.Point(138, 71);
            this.nudSplitterWidth.Name = "m_nudSplitterWidth";
            this.nudSplitterWidth.Size = new System.Drawing.Size(50, 21);
            this.nudSplitterWidth.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudSplitterWidth, "The width of the automatic splitter appearing between the pages when page docking" +
        " is enabled");
            this.nudSplitterWidth.ValueChanged += new System.EventHandler(this.nudSplitterWidth_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 73);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(99, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Auto splitter width:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Border style:";
            // 
            // cmbBorderStyle
            // 
            this.cmbBorderStyle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbBorderStyle.FormattingEnabled = true;
            this.cmbBorderStyle.Location = new System.Drawing.Point(140, 20);
            this.cmbBorderStyle.Name = "m_cmbBorderStyle";
            this.cmbBorderStyle.Size = new System.Drawing.Size(121, 21);
            this.cmbBorderStyle.TabIndex = 0;
            this.toolTip1.SetToolTip(this.cmbBorderStyle, "Determines the style of the border around the control");
            this.cmbBorderStyle.SelectedIndexChanged += new System.EventHandler(this.cmbBorderStyle_SelectedIndexChanged);
            // 
            // chkTabAreaBorder
            // 
            this.chkTabAreaBorder.AutoSize = true;
            this.chkTabAreaBorder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkTabAreaBorder.Location = new System.Drawing.Point(6, 47);
            this.chkTabAreaBorder.Name = "m_chkTabAreaBorder";
            this.chkTabAreaBorder.Size = new System.Drawing.Size(173, 18);
            this.chkTabAreaBorder.TabIndex = 1;
            this.chkTabAreaBorder.Text = "Draw border around tab area";
            this.chkTabAreaBorder.UseVisualStyleBackColor = true;
            this.chkTabAreaBorder.CheckedChanged += new System.EventHandler(this.chkTabAreaBorder_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.cmbVisualStyle);
            this.groupBox1.Controls.Add(this.cpicTabAreaBackColor);
            this.groupBox1.Controls.Add(this.fpicFont);
            this.groupBox1.Controls.Add(this.cpicForeColor);
            this.groupBox1.Controls.Add(this.cpicBackColor);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(274, 164);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Font, colors";
            // 
            // cpicTabAreaBackColor
            // 
            this.cpicTabAreaBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cpicTabAreaBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cpicTabAreaBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
            this.cpicTabAreaBackColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cpicTabAreaBackColor.FormattingEnabled = true;
            this.cpicTabAreaBackColor.Location = new System.Drawing.Point(143, 136);
            this.cpicTabAreaBackColor.Name = "m_cpicTabAreaBackColor";
            this.cpicTabAreaBackColor.Size = new System.Drawing.Size(121, 22);
            this.cpicTabAreaBackColor.TabIndex = 4;
            this.toolTip1.SetToolTip(this.cpicTabAreaBackColor, "The background color of the tab area");
            this.cpicTabAreaBackColor.ValueChanged += new System.EventHandler(this.cpicTabAreaBackColor_ValueChanged);
            // 
            // fpicFont
            // 
            this.fpicFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.fpicFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fpicFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.fpicFont.FormattingEnabled = true;
            this.fpicFont.Location = new System.Drawing.Point(57, 52);
            this.fpicFont.Name = "m_fpicFont";
            this.fpicFont.Size = new System.Drawing.Size(207, 22);
            this.fpicFont.TabIndex = 1;
            this.fpicFont.ValueChanged += new System.EventHandler(this.fpicFont_ValueChanged);
            // 
            // cpicForeColor
            // 
            this.cpicForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cpicForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cpicForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
            this.cpicForeColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cpicForeColor.FormattingEnabled = true;
            this.cpicForeColor.Location = new System.Drawing.Point(143, 80);
            this.cpicForeColor.Name = "m_cpicForeColor";
            this.cpicForeColor.Size = new System.Drawing.Size(121, 22);
            this.cpicForeColor.TabIndex = 2;
            this.cpicForeColor.ValueChanged += new System.EventHandler(this.cpicForeColor_ValueChanged);
            // 
            // cpicBackColor
            // 
            this.cpicBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cpicBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cpicBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
            this.cpicBackColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cpicBackColor.FormattingEnabled = true;
            this.cpicBackColor.Location = new System.Drawing.Point(143, 108);
            this.cpicBackColor.Name = "m_cpicBackColor";
            this.cpicBackColor.Size = new System.Drawing.Size(121, 22);
            this.cpicBackColor.TabIndex = 3;
            this.cpicBackColor.ValueChanged += new System.EventHandler(this.cpicBackColor_ValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 55);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(33, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Font:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 83);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(93, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Foreground color:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 111);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Background color:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 139);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "Tab area color:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmbBorderStyle);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.chkTabAreaBorder);
            this.groupBox2.Controls.Add(this.nudSplitterWidth);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(15, 285);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(271, 100);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Miscellaneous";
            // 
            // cmbImageList
            // 
            this.cmbImageList.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbImageList.FormattingEnabled = true;
            this.cmbImageList.Location = new System.Drawing.Point(143, 20);
            this.cmbImageList.Name = "m_cmbImageList";
            this.cmbImageList.Size = new System.Drawing.Size(121, 21);
            this.cmbImageList.TabIndex = 0;
            this.toolTip1.SetToolTip(this.cmbImageList, "The image list used to provide images shown on the tabs");
            this.cmbImageList.SelectedIndexChanged += new System.EventHandler(this.cmbImageList_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Tabs image list:";
            // 
            // ipicBackgroundImage
            // 
            this.ipicBackgroundImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ipicBackgroundImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ipicBackgroundImage.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ipicBackgroundImage.FormattingEnabled = true;
            this.ipicBackgroundImage.Location = new System.Drawing.Point(143, 47);
            this.ipicBackgroundImage.Name = "m_ipicBackgroundImage";
            this.ipicBackgroundImage.Size = new System.Drawing.Size(121, 22);
            this.ipicBackgroundImage.TabIndex = 1;
            this.toolTip1.SetToolTip(this.ipicBackgroundImage, "The background image used for the control");
            this.ipicBackgroundImage.ValueChanged += new System.EventHandler(this.ipicBackgroundImage_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Background image:";
            // 
            // cmbBackgroundImageLayout
            // 
            this.cmbBackgroundImageLayout.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbBackgroundImageLayout.FormattingEnabled = true;
            this.cmbBackgroundImageLayout.Location = new System.Drawing.Point(143, 75);
            this.cmbBackgroundImageLayout.Name = "m_cmbBackgroundImageLayout";
            this.cmbBackgroundImageLayout.Size = new System.Drawing.Size(121, 21);
            this.cmbBackgroundImageLayout.TabIndex = 2;
            this.cmbBackgroundImageLayout.SelectedIndexChanged += new System.EventHandler(this.cmbBackgroundImageLayout_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 78);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(131, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Background image layout:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cmbImageList);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.cmbBackgroundImageLayout);
            this.groupBox3.Controls.Add(this.ipicBackgroundImage);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(12, 176);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(274, 103);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Images";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(5, 28);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 13);
            this.label9.TabIndex = 9;
            this.label9.Text = "Visual style:";
            // 
            // cmbVisualStyle
            // 
            this.cmbVisualStyle.FormattingEnabled = true;
            this.cmbVisualStyle.Location = new System.Drawing.Point(141, 25);
            this.cmbVisualStyle.Name = "m_cmbVisualStyle";
            this.cmbVisualStyle.Size = new System.Drawing.Size(123, 21);
            this.cmbVisualStyle.TabIndex = 0;
            this.cmbVisualStyle.SelectedIndexChanged += new System.EventHandler(this.cmbVisualStyle_SelectedIndexChanged);
            // 
            // DockingTabAppearanceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(298, 429);
            this.Name = "DockingTabAppearanceForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSplitterWidth)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#region ** utility
		/// <summary>
		/// Wraps an ImageList so the combo box shows its design-time site name instead of the
		/// default type name.
		/// </summary>
		private class ImageListItem
		{
			public ImageList List;
			public ImageListItem(ImageList list)
			{
				List = list;
			}
			public override string ToString()
			{
				// A null list is the entry for clearing the property, and an unsited list has no
				// name to show.
				if(List == null)
				{
					return "(none)";
				}
				if(List.Site == null)
				{
					return "(unnamed)";
				}
				return List.Site.Name;
			}
		}
		#endregion
	}
}
