/*
 * Edits the main properties of an outbar component in a floating design-time panel. Each control
 * is tied to one property name, which is read and written through the base class's GetValue and
 * SetValue. RefreshControlsValues copies the component's current values into the controls, between
 * BeginUpdate and EndUpdate. Each control's change handler then writes its new value back under
 * the same name. The image-list combo box is rebuilt on every refresh from the ImageList
 * components in the component's designer container.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.CalviNix.Design
{
	internal class OutBarPropsForm : BaseFloatieForm
	{
		System.ComponentModel.IContainer components;
		private NumericUpDown m_nudPageTitleHeight;
		private Label label1;
		private Label label2;
		private Label label3;
		private ComboBox m_cmbImageList;
		private ComboBox m_cmbAlign;
		private Label label5;
		private ComboBox m_cmbVisualStyle;
		private ComboBox m_cmbPageLayout;
		private Label label4;
		private NumericUpDown m_nudSelectedIndex;
		private Label label6;
		private GroupBox groupBox4;
		private C1.Util.Design.FontPicker m_fpicFont;
		private Label label10;
		private ComboBox m_cmbBackgroundImageLayout;
		private C1.Util.Design.ImagePicker m_ipicBackgroundImage;
		private Label label16;
		private Label label15;
		private C1.Util.Design.ColorPicker m_cpicForeColor;
		private C1.Util.Design.ColorPicker m_cpicBackHiColor;
		private Label label14;
		private Label label13;
		private Label label12;
		private Label label11;
		private C1.Util.Design.ColorPicker m_cpicBackColor;
		private C1.Util.Design.ColorPicker m_cpicForeHiColor;
		private GroupBox groupBox1;

		public OutBarPropsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Localization runs after InitializeComponent because it needs the controls to exist.
		/// _element must be a sited C1OutBar, since FillImageList casts it to both Component and
		/// C1OutBar.
		/// </summary>
		public OutBarPropsForm(object component)
			: base(component)
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(OutBarPropsForm));
			_element = component;
		}

		/// <summary>
		/// Gives the combo box a display name for each image list: "(none)" for a null list,
		/// "(unnamed)" for an unsited list, and the site name otherwise.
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
				if (List == null)
					return "(none)";
				if (List.Site == null)
					return "(unnamed)";
				return List.Site.Name;
			}
		}

		/// <summary>
		/// Index 0 is always the null entry. If no container image list matches the outbar's
		/// current ImageList, no item is selected here.
		/// </summary>
		private void FillImageList()
		{
			m_cmbImageList.BeginUpdate();
			// Setting DropDownList allows picking only from the listed entries, with no free text.
			m_cmbImageList.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cmbImageList.Items.Clear();
			m_cmbImageList.Items.Add(new ImageListItem(null));
			try
			{
				// A missing Site throws here and lands in the catch. A failed cast of _element
				// does the same.
				IContainer container = ((Component)_element).Site.Container;
				if (container != null)
				{
					foreach (Object o in container.Components)
					{
						if (o is ImageList)
						{
							ImageList imImages = o as ImageList;
							m_cmbImageList.Items.Add(new ImageListItem(imImages));
							if (((C1OutBar)_element).ImageList == imImages)
								m_cmbImageList.SelectedIndex = m_cmbImageList.Items.Count - 1;
						}
					}
				}
			}
			catch
			{
				// This entry is a plain string, not an ImageListItem, so selecting it is ignored
				// by m_cmbImageList_SelectedIndexChanged.
				m_cmbImageList.Items.Add("<<error>>");
			}
			finally
			{
				m_cmbImageList.EndUpdate();
			}
		}

		/// <summary>
		/// The casts assume each named property has the matching type (Font, Color, Image, int).
		/// </summary>
		protected override void RefreshControlsValues()
		{
			BeginUpdate();
			m_fpicFont.Value = (Font)GetValue("Font");
			m_cpicForeColor.Value = (Color)GetValue("ForeColor");
			m_cpicForeHiColor.Value = (Color)GetValue("ForeHiColor");
			m_cpicBackColor.Value = (Color)GetValue("BackColor");
			m_cpicBackHiColor.Value = (Color)GetValue("BackHiColor");
			m_ipicBackgroundImage.Value = (Image)GetValue("BackgroundImage");
			InitComboBox("BackgroundImageLayout", m_cmbBackgroundImageLayout);
			InitComboBox("VisualStyle", m_cmbVisualStyle);
			InitComboBox("Align", m_cmbAlign);
			InitComboBox("PageLayout", m_cmbPageLayout);
			// NumericUpDown throws ArgumentOutOfRangeException for values outside its range. The
			// ranges are 0..32000 for the title height and -1..32000 for the selected index.
			m_nudPageTitleHeight.Value = (int)GetValue("PageTitleHeight");
			m_nudSelectedIndex.Value = (int)GetValue("SelectedIndex");
			FillImageList();
			EndUpdate();
		}

		/// <summary>
		/// The non-short-circuit | calls CanResetValue for all 13 properties. The result is true if
		/// any one of them can be reset.
		/// </summary>
		protected override bool RefreshControlsState()
		{
			bool ret = false;
			return ret
				| CanResetValue("Font")
				| CanResetValue("ForeColor")
				| CanResetValue("ForeHiColor")
				| CanResetValue("BackColor")
				| CanResetValue("BackHiColor")
				| CanResetValue("BackgroundImage")
				| CanResetValue("BackgroundImageLayout")
				| CanResetValue("ImageList")
				| CanResetValue("VisualStyle")
				| CanResetValue("Align")
				| CanResetValue("PageLayout")
				| CanResetValue("PageTitleHeight")
				| CanResetValue("SelectedIndex");
		}

		/// <summary>
		/// Resets the same 13 properties that RefreshControlsState checks.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			ResetValue("Font");
			ResetValue("ForeColor");
			ResetValue("ForeHiColor");
			ResetValue("BackColor");
			ResetValue("BackHiColor");
			ResetValue("BackgroundImage");
			ResetValue("BackgroundImageLayout");
			ResetValue("ImageList");
			ResetValue("VisualStyle");
			ResetValue("Align");
			ResetValue("PageLayout");
			ResetValue("PageTitleHeight");
			ResetValue("SelectedIndex");
		}

		/// <summary>
		/// This handler and those below write each control's value back under its property name.
		/// </summary>
		private void m_fpicFont_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Font", m_fpicFont.Value);
		}

		private void m_cpicForeColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ForeColor", m_cpicForeColor.Value);
		}

		private void m_cpicForeHiColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("ForeHiColor", m_cpicForeHiColor.Value);
		}

		private void m_cpicBackColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackColor", m_cpicBackColor.Value);
		}

		private void m_cpicBackHiColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackHiColor", m_cpicBackHiColor.Value);
		}

		private void m_ipicBackgroundImage_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackgroundImage", m_ipicBackgroundImage.Value);
		}

		private void m_cmbBackgroundImageLayout_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("BackgroundImageLayout", m_cmbBackgroundImageLayout.SelectedItem);
		}

		private void m_cmbImageList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The "(none)" entry has a null List, so choosing it sets ImageList to null. The
			// "<<error>>" string fails the as-cast and is skipped.
			ImageListItem i = m_cmbImageList.SelectedItem as ImageListItem;
			if (i != null)
				SetValue("ImageList", i.List);
		}

		private void m_cmbVisualStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("VisualStyle", m_cmbVisualStyle.SelectedItem);
		}

		private void m_cmbAlign_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("Align", m_cmbAlign.SelectedItem);
		}

		private void m_cmbPageLayout_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("PageLayout", m_cmbPageLayout.SelectedItem);
		}

		private void m_nudPageTitleHeight_ValueChanged(object sender, EventArgs e)
		{
			// The decimal is truncated to int. The control's range set in InitializeComponent
			// keeps it between 0 and 32000.
			SetValue("PageTitleHeight", (int)m_nudPageTitleHeight.Value);
		}

		private void m_nudSelectedIndex_ValueChanged(object sender, EventArgs e)
		{
			SetValue("SelectedIndex", (int)m_nudSelectedIndex.Value);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// In the decimal constructor arrays, {32000,0,0,0} is 32000. For the selected index
		/// minimum, {1,0,0,-2147483648} sets the sign bit, which gives -1.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_cmbPageLayout = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_nudPageTitleHeight = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.m_cmbImageList = new System.Windows.Forms.ComboBox();
			this.m_cmbAlign = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.m_cmbVisualStyle = new System.Windows.Forms.ComboBox();
			this.m_nudSelectedIndex = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.m_cmbBackgroundImageLayout = new System.Windows.Forms.ComboBox();
			this.m_ipicBackgroundImage = new C1.Util.Design.ImagePicker();
			this.m_cpicForeColor = new C1.Util.Design.ColorPicker();
			this.label16 = new System.Windows.Forms.Label();
			this.m_cpicBackHiColor = new C1.Util.Design.ColorPicker();
			this.label15 = new System.Windows.Forms.Label();
			this.m_fpicFont = new C1.Util.Design.FontPicker();
			this.label14 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.m_cpicForeHiColor = new C1.Util.Design.ColorPicker();
			this.label12 = new System.Windows.Forms.Label();
			this.m_cpicBackColor = new C1.Util.Design.ColorPicker();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPageTitleHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudSelectedIndex)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(478, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Controls.Add(this.groupBox4);
			this.panelContent.Size = new System.Drawing.Size(478, 320);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox4, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 302);
			this.toolTip1.SetToolTip(this.linkResetToDefault, "Reset all properties shown in this window to their default values");
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Properties";
			// 
			// m_cmbPageLayout
			// 
			this.m_cmbPageLayout.FormattingEnabled = true;
			this.m_cmbPageLayout.Location = new System.Drawing.Point(327, 20);
			this.m_cmbPageLayout.Name = "m_cmbPageLayout";
			this.m_cmbPageLayout.Size = new System.Drawing.Size(121, 21);
			this.m_cmbPageLayout.TabIndex = 3;
			this.m_cmbPageLayout.SelectedIndexChanged += new System.EventHandler(this.m_cmbPageLayout_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(220, 23);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(101, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Page layout:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// m_nudPageTitleHeight
			// 
			this.m_nudPageTitleHeight.Location = new System.Drawing.Point(140, 47);
			this.m_nudPageTitleHeight.Maximum = new decimal(new int[] {
            32000,
            0,
            0,
            0});
			this.m_nudPageTitleHeight.Name = "m_nudPageTitleHeight";
			this.m_nudPageTitleHeight.Size = new System.Drawing.Size(60, 21);
			this.m_nudPageTitleHeight.TabIndex = 5;
			this.m_nudPageTitleHeight.ValueChanged += new System.EventHandler(this.m_nudPageTitleHeight_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Visual style:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 23);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(58, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Alignment:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 189);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(137, 13);
			this.label3.TabIndex = 16;
			this.label3.Text = "ImageList for page images:";
			// 
			// m_cmbImageList
			// 
			this.m_cmbImageList.FormattingEnabled = true;
			this.m_cmbImageList.Location = new System.Drawing.Point(161, 186);
			this.m_cmbImageList.Name = "m_cmbImageList";
			this.m_cmbImageList.Size = new System.Drawing.Size(121, 21);
			this.m_cmbImageList.TabIndex = 17;
			this.m_cmbImageList.SelectedIndexChanged += new System.EventHandler(this.m_cmbImageList_SelectedIndexChanged);
			// 
			// m_cmbAlign
			// 
			this.m_cmbAlign.FormattingEnabled = true;
			this.m_cmbAlign.Location = new System.Drawing.Point(79, 20);
			this.m_cmbAlign.Name = "m_cmbAlign";
			this.m_cmbAlign.Size = new System.Drawing.Size(121, 21);
			this.m_cmbAlign.TabIndex = 1;
			this.m_cmbAlign.SelectedIndexChanged += new System.EventHandler(this.m_cmbAlign_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 49);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(89, 13);
			this.label5.TabIndex = 4;
			this.label5.Text = "Page title height:";
			// 
			// m_cmbVisualStyle
			// 
			this.m_cmbVisualStyle.FormattingEnabled = true;
			this.m_cmbVisualStyle.Location = new System.Drawing.Point(100, 20);
			this.m_cmbVisualStyle.Name = "m_cmbVisualStyle";
			this.m_cmbVisualStyle.Size = new System.Drawing.Size(121, 21);
			this.m_cmbVisualStyle.TabIndex = 1;
			this.m_cmbVisualStyle.SelectedIndexChanged += new System.EventHandler(this.m_cmbVisualStyle_SelectedIndexChanged);
			// 
			// m_nudSelectedIndex
			// 
			this.m_nudSelectedIndex.Location = new System.Drawing.Point(388, 47);
			this.m_nudSelectedIndex.Maximum = new decimal(new int[] {
            32000,
            0,
            0,
            0});
			this.m_nudSelectedIndex.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this.m_nudSelectedIndex.Name = "m_nudSelectedIndex";
			this.m_nudSelectedIndex.Size = new System.Drawing.Size(60, 21);
			this.m_nudSelectedIndex.TabIndex = 7;
			this.m_nudSelectedIndex.ValueChanged += new System.EventHandler(this.m_nudSelectedIndex_ValueChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(248, 49);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(134, 13);
			this.label6.TabIndex = 6;
			this.label6.Text = "Selected page index:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.m_cmbBackgroundImageLayout);
			this.groupBox4.Controls.Add(this.m_ipicBackgroundImage);
			this.groupBox4.Controls.Add(this.m_cpicForeColor);
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Controls.Add(this.label3);
			this.groupBox4.Controls.Add(this.m_cmbVisualStyle);
			this.groupBox4.Controls.Add(this.label16);
			this.groupBox4.Controls.Add(this.m_cmbImageList);
			this.groupBox4.Controls.Add(this.m_cpicBackHiColor);
			this.groupBox4.Controls.Add(this.label15);
			this.groupBox4.Controls.Add(this.m_fpicFont);
			this.groupBox4.Controls.Add(this.label14);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.Controls.Add(this.label13);
			this.groupBox4.Controls.Add(this.m_cpicForeHiColor);
			this.groupBox4.Controls.Add(this.label12);
			this.groupBox4.Controls.Add(this.m_cpicBackColor);
			this.groupBox4.Controls.Add(this.label11);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(12, 6);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(454, 213);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Appearance";
			// 
			// m_cmbBackgroundImageLayout
			// 
			this.m_cmbBackgroundImageLayout.FormattingEnabled = true;
			this.m_cmbBackgroundImageLayout.Location = new System.Drawing.Point(161, 159);
			this.m_cmbBackgroundImageLayout.Name = "m_cmbBackgroundImageLayout";
			this.m_cmbBackgroundImageLayout.Size = new System.Drawing.Size(121, 21);
			this.m_cmbBackgroundImageLayout.TabIndex = 15;
			this.m_cmbBackgroundImageLayout.SelectedIndexChanged += new System.EventHandler(this.m_cmbBackgroundImageLayout_SelectedIndexChanged);
			// 
			// m_ipicBackgroundImage
			// 
			this.m_ipicBackgroundImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_ipicBackgroundImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ipicBackgroundImage.FormattingEnabled = true;
			this.m_ipicBackgroundImage.Location = new System.Drawing.Point(161, 131);
			this.m_ipicBackgroundImage.Name = "m_ipicBackgroundImage";
			this.m_ipicBackgroundImage.Size = new System.Drawing.Size(121, 22);
			this.m_ipicBackgroundImage.TabIndex = 13;
			this.m_ipicBackgroundImage.ValueChanged += new System.EventHandler(this.m_ipicBackgroundImage_ValueChanged);
			// 
			// m_cpicForeColor
			// 
			this.m_cpicForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpicForeColor.FormattingEnabled = true;
			this.m_cpicForeColor.Location = new System.Drawing.Point(99, 75);
			this.m_cpicForeColor.Name = "m_cpicForeColor";
			this.m_cpicForeColor.Size = new System.Drawing.Size(121, 22);
			this.m_cpicForeColor.TabIndex = 5;
			this.m_cpicForeColor.ValueChanged += new System.EventHandler(this.m_cpicForeColor_ValueChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(6, 162);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(131, 13);
			this.label16.TabIndex = 14;
			this.label16.Text = "Background image layout:";
			// 
			// m_cpicBackHiColor
			// 
			this.m_cpicBackHiColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicBackHiColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicBackHiColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpicBackHiColor.FormattingEnabled = true;
			this.m_cpicBackHiColor.Location = new System.Drawing.Point(327, 106);
			this.m_cpicBackHiColor.Name = "m_cpicBackHiColor";
			this.m_cpicBackHiColor.Size = new System.Drawing.Size(121, 22);
			this.m_cpicBackHiColor.TabIndex = 11;
			this.m_cpicBackHiColor.ValueChanged += new System.EventHandler(this.m_cpicBackHiColor_ValueChanged);
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(6, 134);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(98, 13);
			this.label15.TabIndex = 12;
			this.label15.Text = "Background image:";
			// 
			// m_fpicFont
			// 
			this.m_fpicFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_fpicFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_fpicFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_fpicFont.FormattingEnabled = true;
			this.m_fpicFont.Location = new System.Drawing.Point(100, 47);
			this.m_fpicFont.Name = "m_fpicFont";
			this.m_fpicFont.Size = new System.Drawing.Size(348, 22);
			this.m_fpicFont.TabIndex = 3;
			this.m_fpicFont.ValueChanged += new System.EventHandler(this.m_fpicFont_ValueChanged);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(223, 109);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(98, 13);
			this.label14.TabIndex = 10;
			this.label14.Text = "Highlight:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(6, 50);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(33, 13);
			this.label10.TabIndex = 2;
			this.label10.Text = "Font:";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(6, 109);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(67, 13);
			this.label13.TabIndex = 8;
			this.label13.Text = "Background:";
			// 
			// m_cpicForeHiColor
			// 
			this.m_cpicForeHiColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicForeHiColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicForeHiColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpicForeHiColor.FormattingEnabled = true;
			this.m_cpicForeHiColor.Location = new System.Drawing.Point(327, 78);
			this.m_cpicForeHiColor.Name = "m_cpicForeHiColor";
			this.m_cpicForeHiColor.Size = new System.Drawing.Size(121, 22);
			this.m_cpicForeHiColor.TabIndex = 7;
			this.m_cpicForeHiColor.ValueChanged += new System.EventHandler(this.m_cpicForeHiColor_ValueChanged);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(6, 81);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(59, 13);
			this.label12.TabIndex = 4;
			this.label12.Text = "Text color:";
			// 
			// m_cpicBackColor
			// 
			this.m_cpicBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpicBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpicBackColor.FormattingEnabled = true;
			this.m_cpicBackColor.Location = new System.Drawing.Point(99, 103);
			this.m_cpicBackColor.Name = "m_cpicBackColor";
			this.m_cpicBackColor.Size = new System.Drawing.Size(121, 22);
			this.m_cpicBackColor.TabIndex = 9;
			this.m_cpicBackColor.ValueChanged += new System.EventHandler(this.m_cpicBackColor_ValueChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(226, 81);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(95, 13);
			this.label11.TabIndex = 6;
			this.label11.Text = "Highlight:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.m_nudSelectedIndex);
			this.groupBox1.Controls.Add(this.m_cmbPageLayout);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.m_cmbAlign);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.m_nudPageTitleHeight);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 225);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(454, 74);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Layout";
			// 
			// OutBarPropsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 339);
			this.Name = "OutBarPropsForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPageTitleHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudSelectedIndex)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
