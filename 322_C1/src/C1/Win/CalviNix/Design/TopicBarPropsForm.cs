/*
 * A design-time floating editor for a C1TopicBar component. RefreshControlsValues copies the
 * component's properties into the form's controls between BeginUpdate and EndUpdate. Each
 * control's change handler writes its value back through SetValue, by property name or onto a
 * nested style object. RefreshControlsState and ResetValuesToDefault work over the same twelve
 * property names, so the two lists must be kept in step. Page and link fonts and colors are
 * written to every caption or link state of both normal and special pages, while only the normal
 * state is read back.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
	internal class TopicBarPropsForm : BaseFloatieForm
	{
		#region Construction

		/// <summary>
		/// Only builds the controls; it neither localizes them nor assigns _element, which the
		/// refresh and handler methods cast to C1TopicBar.
		/// </summary>
		public TopicBarPropsForm()
		{
			InitializeComponent();
		}

		public TopicBarPropsForm(object component)
			: base(component)
		{
			// Localization runs after InitializeComponent because it works on the controls that
			// call creates.
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings),
				this,
				typeof(TopicBarPropsForm));
			_element = component;
		}

        /// <summary>
        /// Rebuilds the image-list choices. The first entry wraps null and shows "(none)", followed
        /// by one entry per ImageList found in the edited component's site container. The entry
        /// equal to the topic bar's current ImageList becomes selected; when that property is null,
        /// no entry is selected.
        /// </summary>
        private void FillImageList()
        {
            cmbImageList.BeginUpdate();
            cmbImageList.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbImageList.Items.Clear();
            cmbImageList.Items.Add(new ImageListItem(null));
			try
			{
				// Throws if the component has no Site, which leads to the catch branch.
				IContainer container = ((Component)_element).Site.Container;
				if(container != null)
				{
					foreach(object obj in container.Components)
					{
						if(obj is ImageList)
						{
							ImageList il = obj as ImageList;
							cmbImageList.Items.Add(new ImageListItem(il));
							// This is a reference comparison, so only the exact ImageList instance
							// assigned to the topic bar is selected.
							if (((C1TopicBar)_element).ImageList == il)
							{
								// Setting SelectedIndex raises SelectedIndexChanged, which writes
								// the same ImageList back to the component.
								cmbImageList.SelectedIndex = cmbImageList.Items.Count - 1;
							}
						}
					}
				}
			}
			catch
			{
				// The error entry is a plain string, so cmbImageList_SelectedIndexChanged ignores
				// it if it is chosen.
				cmbImageList.Items.Add("<<error>>");
			}
			finally
			{
				cmbImageList.EndUpdate();
			}
        }
		#endregion Construction

		#region Property -> UI
		protected override void RefreshControlsValues()
		{
			BeginUpdate();
			C1TopicBar topicBar = (C1TopicBar)_element;
			// Only the normal caption of normal pages is read, as a representative of all six
			// caption states the page font and color handlers write to.
			fpicPageFont.Value = topicBar.PageStyle.NormalPage.NormalCaption.Font;
			cpicPageForeColor.Value = topicBar.PageStyle.NormalPage.NormalCaption.ForeColor;

			fpicLinkFont.Value = topicBar.LinkStyle.NormalPage.NormalLink.Font;
			cpicLinkForeColor.Value = topicBar.LinkStyle.NormalPage.NormalLink.ForeColor;

			cpicBackColor.Value = (Color)GetValue("BackColor");
			ipicBackgroundImage.Value = (Image)GetValue("BackgroundImage");
			InitComboBox("BackgroundImageLayout", cmbBackgroundImageLayout);
			InitComboBox("Align", cmbAlign);
			InitComboBox("VisualStyle", cmbVisualStyle);
			InitComboBox("Animation", cmbAnimation);
			nudPageOffset.Value = (int)GetValue("PageOffset");
			_padding = (Padding)GetValue("PagePadding");
			// Padding.All is -1 when the four sides differ, so the All box then shows 0. For
			// example, padding (2,2,2,2) shows 2, while (1,2,3,4) shows 0.
			if(_padding.All >= 0)
			{
				nudAll.Value = _padding.All;
			}
			else
			{
				nudAll.Value = 0;
			}
			_padding = (Padding)GetValue("PagePadding");
			nudLeft.Value = _padding.Left;
			nudTop.Value = _padding.Top;
			nudRight.Value = _padding.Right;
			nudBottom.Value = _padding.Bottom;
			chkShowToolTips.Checked = (bool)GetValue("ShowToolTips");
			// Runs last so the image-list entries and their selection reflect the current
			// ImageList property.
			FillImageList();
			EndUpdate();
		}

		/// <summary>
		/// Uses |= rather than || so every property is checked. The result is true if at least one
		/// of the twelve properties can be reset.
		/// </summary>
		protected override bool RefreshControlsState()
		{
			bool anyChanges = false;
			anyChanges |= CanResetValue("LinkStyle");
			anyChanges |= CanResetValue("PageStyle");
			anyChanges |= CanResetValue("BackColor");
			anyChanges |= CanResetValue("BackgroundImage");
			anyChanges |= CanResetValue("BackgroundImageLayout");
			anyChanges |= CanResetValue("Align");
			anyChanges |= CanResetValue("VisualStyle");
			anyChanges |= CanResetValue("Animation");
			anyChanges |= CanResetValue("PageOffset");
			anyChanges |= CanResetValue("PagePadding");
			anyChanges |= CanResetValue("ShowToolTips");
			anyChanges |= CanResetValue("ImageList");
			return anyChanges;
		}

		protected override void ResetValuesToDefault()
		{
			ResetValue("LinkStyle");
			ResetValue("PageStyle");
			ResetValue("BackColor");
			ResetValue("BackgroundImage");
			ResetValue("BackgroundImageLayout");
			ResetValue("Align");
			ResetValue("VisualStyle");
			ResetValue("Animation");
			ResetValue("PageOffset");
			ResetValue("PagePadding");
			ResetValue("ShowToolTips");
			ResetValue("ImageList");
		}
		#endregion Property -> UI

		#region UI event handlers
		private void cmbVisualStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("VisualStyle", cmbVisualStyle.SelectedItem);
		}

		private void cmbAlign_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("Align", cmbAlign.SelectedItem);
		}

        private void cmbImageList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The as-cast gives null for the "<<error>>" string, so nothing is written for it. The
            // "(none)" entry writes null, which clears ImageList.
            ImageListItem item = cmbImageList.SelectedItem as ImageListItem;
			if (item != null)
			{
				SetValue("ImageList", item.List);
			}
        }

		private void cmbAnimation_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("Animation", cmbAnimation.SelectedItem);
		}

		private void nudPageOffset_ValueChanged(object sender, EventArgs e)
		{
			// The NumericUpDown value is a decimal, so it is cast to the int the property takes.
			SetValue("PageOffset", (int)nudPageOffset.Value);
		}

		private void chkShowToolTips_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ShowToolTips", chkShowToolTips.Checked);
		}

		/// <summary>
		/// Setting All overwrites all four sides. For example, (1,2,3,4) with All set to 5 becomes
		/// (5,5,5,5). The four side boxes are not updated here.
		/// </summary>
		private void nudAll_ValueChanged(object sender, EventArgs e)
		{
			_padding.All = (int)nudAll.Value;
			SetValue("PagePadding", _padding);
		}

		/// <summary>
		/// Changing one side makes Padding.All report -1 when the sides no longer match. For
		/// example, (5,5,5,5) with Left set to 2 gives All = -1. The nudAll box keeps its old
		/// value.
		/// </summary>
		private void nudLeft_ValueChanged(object sender, EventArgs e)
		{
			_padding.Left = (int)nudLeft.Value;
			SetValue("PagePadding", _padding);
		}

		private void nudTop_ValueChanged(object sender, EventArgs e)
		{
			_padding.Top = (int)nudTop.Value;
			SetValue("PagePadding", _padding);
		}

		private void nudRight_ValueChanged(object sender, EventArgs e)
		{
			_padding.Right = (int)nudRight.Value;
			SetValue("PagePadding", _padding);
		}

		private void nudBottom_ValueChanged(object sender, EventArgs e)
		{
			_padding.Bottom = (int)nudBottom.Value;
			SetValue("PagePadding", _padding);
		}

		/// <summary>
		/// Writes the same font to the normal, mouse-over and pressed captions of both normal and
		/// special pages.
		/// </summary>
		private void fpicPageFont_ValueChanged(object sender, EventArgs e)
		{
			C1TopicBar topicBar = (C1TopicBar)_element;
			SetValue(topicBar.PageStyle.NormalPage.NormalCaption,
				"Font",
				fpicPageFont.Value);
			SetValue(topicBar.PageStyle.NormalPage.MouseOverCaption,
				"Font",
				fpicPageFont.Value);
			SetValue(topicBar.PageStyle.NormalPage.PressedCaption,
				"Font",
				fpicPageFont.Value);
			SetValue(topicBar.PageStyle.SpecialPage.NormalCaption,
				"Font",
				fpicPageFont.Value);
			SetValue(topicBar.PageStyle.SpecialPage.MouseOverCaption,
				"Font",
				fpicPageFont.Value);
			SetValue(topicBar.PageStyle.SpecialPage.PressedCaption,
				"Font",
				fpicPageFont.Value);
		}

		private void cpicPageForeColor_ValueChanged(object sender, EventArgs e)
		{
			C1TopicBar topicBar = (C1TopicBar)_element;
			SetValue(topicBar.PageStyle.NormalPage.NormalCaption,
				"ForeColor",
				cpicPageForeColor.Value);
			SetValue(topicBar.PageStyle.NormalPage.MouseOverCaption,
				"ForeColor",
				cpicPageForeColor.Value);
			SetValue(topicBar.PageStyle.NormalPage.PressedCaption,
				"ForeColor",
				cpicPageForeColor.Value);
			SetValue(topicBar.PageStyle.SpecialPage.NormalCaption,
				"ForeColor",
				cpicPageForeColor.Value);
			SetValue(topicBar.PageStyle.SpecialPage.MouseOverCaption,
				"ForeColor",
				cpicPageForeColor.Value);
			SetValue(topicBar.PageStyle.SpecialPage.PressedCaption,
				"ForeColor",
				cpicPageForeColor.Value);
		}

		private void cpicBackColor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackColor", cpicBackColor.Value);
		}

		private void ipicBackgroundImage_ValueChanged(object sender, EventArgs e)
		{
			SetValue("BackgroundImage", ipicBackgroundImage.Value);
		}

		private void cmbBackgroundImageLayout_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetValue("BackgroundImageLayout", cmbBackgroundImageLayout.SelectedItem);
		}

		private void fpicLinkFont_ValueChanged(object sender, EventArgs e)
		{
			C1TopicBar topicBar = (C1TopicBar)_element;
			// The two mouse-over link states get the chosen font plus Underline. For example, Bold
			// becomes Bold|Underline. The other six link states get the picker's font unchanged.
			Font tempFont = new Font(fpicLinkFont.Value, fpicLinkFont.Value.Style | FontStyle.Underline);
			SetValue(topicBar.LinkStyle.NormalPage.NormalLink,
				"Font",
				fpicLinkFont.Value);
			SetValue(topicBar.LinkStyle.NormalPage.MouseOverLink,
				"Font",
				tempFont);
			SetValue(topicBar.LinkStyle.NormalPage.DisabledLink,
				"Font",
				fpicLinkFont.Value);
			SetValue(topicBar.LinkStyle.NormalPage.PressedLink,
				"Font",
				fpicLinkFont.Value);
			SetValue(topicBar.LinkStyle.SpecialPage.NormalLink,
				"Font",
				fpicLinkFont.Value);
			SetValue(topicBar.LinkStyle.SpecialPage.MouseOverLink,
				"Font",
				tempFont);
			SetValue(topicBar.LinkStyle.SpecialPage.PressedLink,
				"Font",
				fpicLinkFont.Value);
			SetValue(topicBar.LinkStyle.SpecialPage.DisabledLink,
				"Font",
				fpicLinkFont.Value);
		}

		/// <summary>
		/// Writes one color to all eight link states: normal, mouse-over, disabled and pressed, on
		/// both normal and special pages.
		/// </summary>
		private void cpicLinkForeColor_ValueChanged(object sender, EventArgs e)
		{
			C1TopicBar topicBar = (C1TopicBar)_element;
			SetValue(topicBar.LinkStyle.NormalPage.NormalLink,
				"ForeColor",
				cpicLinkForeColor.Value);
			SetValue(topicBar.LinkStyle.NormalPage.MouseOverLink,
				"ForeColor",
				cpicLinkForeColor.Value);
			SetValue(topicBar.LinkStyle.NormalPage.DisabledLink,
				"ForeColor",
				cpicLinkForeColor.Value);
			SetValue(topicBar.LinkStyle.NormalPage.PressedLink,
				"ForeColor",
				cpicLinkForeColor.Value);
			SetValue(topicBar.LinkStyle.SpecialPage.NormalLink,
				"ForeColor",
				cpicLinkForeColor.Value);
			SetValue(topicBar.LinkStyle.SpecialPage.MouseOverLink,
				"ForeColor",
				cpicLinkForeColor.Value);
			SetValue(topicBar.LinkStyle.SpecialPage.PressedLink,
				"ForeColor",
				cpicLinkForeColor.Value);
			SetValue(topicBar.LinkStyle.SpecialPage.DisabledLink,
				"ForeColor",
				cpicLinkForeColor.Value);
		}
		#endregion UI event handlers

		/// <summary>
		/// A working copy of PagePadding, loaded in RefreshControlsValues. Padding is a struct, so
		/// each padding handler changes one field of this copy and then writes the whole value
		/// back. Each handler therefore relies on this field holding the padding currently applied.
		/// </summary>
		Padding _padding;
		#region Windows Forms Designer generated code
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox chkShowToolTips;
		private System.Windows.Forms.ComboBox cmbAnimation;
		private System.Windows.Forms.ComboBox cmbImageList;
		private System.Windows.Forms.ComboBox cmbAlign;
		private System.Windows.Forms.ComboBox cmbVisualStyle;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown nudLeft;
		private System.Windows.Forms.NumericUpDown nudAll;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.NumericUpDown nudPageOffset;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown nudBottom;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown nudRight;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudTop;
		private System.Windows.Forms.GroupBox groupBox7;
		private C1.Util.Design.FontPicker fpicPageFont;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ComboBox cmbBackgroundImageLayout;
		private C1.Util.Design.ImagePicker ipicBackgroundImage;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private C1.Util.Design.ColorPicker cpicPageForeColor;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private C1.Util.Design.ColorPicker cpicBackColor;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label17;
		private C1.Util.Design.FontPicker fpicLinkFont;
		private C1.Util.Design.ColorPicker cpicLinkForeColor;
		private System.Windows.Forms.Label label18;

		/// <summary>
		/// Disposes the components container if one was created, then lets the base form dispose
		/// the rest.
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

		/// <summary>
		/// Creates the Appearance, Layout and Behavior group boxes with their controls, and wires
		/// each editor's change event to the matching handler in this class.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.chkShowToolTips = new System.Windows.Forms.CheckBox();
			this.cmbVisualStyle = new System.Windows.Forms.ComboBox();
			this.cmbAlign = new System.Windows.Forms.ComboBox();
			this.cmbImageList = new System.Windows.Forms.ComboBox();
			this.cmbAnimation = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.nudBottom = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.nudRight = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.nudTop = new System.Windows.Forms.NumericUpDown();
			this.label14 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.nudLeft = new System.Windows.Forms.NumericUpDown();
			this.nudAll = new System.Windows.Forms.NumericUpDown();
			this.nudPageOffset = new System.Windows.Forms.NumericUpDown();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.fpicPageFont = new C1.Util.Design.FontPicker();
			this.label10 = new System.Windows.Forms.Label();
			this.cmbBackgroundImageLayout = new System.Windows.Forms.ComboBox();
			this.ipicBackgroundImage = new C1.Util.Design.ImagePicker();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.cpicPageForeColor = new C1.Util.Design.ColorPicker();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.cpicBackColor = new C1.Util.Design.ColorPicker();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.fpicLinkFont = new C1.Util.Design.FontPicker();
			this.label17 = new System.Windows.Forms.Label();
			this.cpicLinkForeColor = new C1.Util.Design.ColorPicker();
			this.label18 = new System.Windows.Forms.Label();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBottom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAll)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPageOffset)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(478, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox7);
			this.panelContent.Controls.Add(this.groupBox3);
			this.panelContent.Controls.Add(this.groupBox2);
			this.panelContent.Size = new System.Drawing.Size(478, 431);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox7, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(4, 412);
			this.linkResetToDefault.TabIndex = 0;
			this.toolTip1.SetToolTip(this.linkResetToDefault, "Reset all properties shown in this window to their default values");
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Topic bar properties";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(26, 23);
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
			this.label3.Location = new System.Drawing.Point(6, 217);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(137, 13);
			this.label3.TabIndex = 12;
			this.label3.Text = "ImageList for page images:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(282, 23);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Page offset:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 23);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(84, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Page animation:";
			// 
			// chkShowToolTips
			// 
			this.chkShowToolTips.AutoSize = true;
			this.chkShowToolTips.Location = new System.Drawing.Point(327, 22);
			this.chkShowToolTips.Name = "m_chkShowToolTips";
			this.chkShowToolTips.Size = new System.Drawing.Size(90, 17);
			this.chkShowToolTips.TabIndex = 2;
			this.chkShowToolTips.Text = "Show tooltips";
			this.chkShowToolTips.UseVisualStyleBackColor = true;
			this.chkShowToolTips.CheckedChanged += new System.EventHandler(this.chkShowToolTips_CheckedChanged);
			// 
			// cmbVisualStyle
			// 
			this.cmbVisualStyle.FormattingEnabled = true;
			this.cmbVisualStyle.Location = new System.Drawing.Point(96, 20);
			this.cmbVisualStyle.Name = "m_cmbVisualStyle";
			this.cmbVisualStyle.Size = new System.Drawing.Size(108, 21);
			this.cmbVisualStyle.TabIndex = 1;
			this.cmbVisualStyle.SelectedIndexChanged += new System.EventHandler(this.cmbVisualStyle_SelectedIndexChanged);
			// 
			// cmbAlign
			// 
			this.cmbAlign.FormattingEnabled = true;
			this.cmbAlign.Location = new System.Drawing.Point(88, 20);
			this.cmbAlign.Name = "m_cmbAlign";
			this.cmbAlign.Size = new System.Drawing.Size(121, 21);
			this.cmbAlign.TabIndex = 1;
			this.cmbAlign.SelectedIndexChanged += new System.EventHandler(this.cmbAlign_SelectedIndexChanged);
			// 
			// cmbImageList
			// 
			this.cmbImageList.FormattingEnabled = true;
			this.cmbImageList.Location = new System.Drawing.Point(152, 214);
			this.cmbImageList.Name = "m_cmbImageList";
			this.cmbImageList.Size = new System.Drawing.Size(121, 21);
			this.cmbImageList.TabIndex = 13;
			this.cmbImageList.SelectedIndexChanged += new System.EventHandler(this.cmbImageList_SelectedIndexChanged);
			// 
			// cmbAnimation
			// 
			this.cmbAnimation.FormattingEnabled = true;
			this.cmbAnimation.Location = new System.Drawing.Point(152, 20);
			this.cmbAnimation.Name = "m_cmbAnimation";
			this.cmbAnimation.Size = new System.Drawing.Size(121, 21);
			this.cmbAnimation.TabIndex = 1;
			this.cmbAnimation.SelectedIndexChanged += new System.EventHandler(this.cmbAnimation_SelectedIndexChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(321, 76);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(61, 13);
			this.label9.TabIndex = 13;
			this.label9.Text = "Bottom:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudBottom
			// 
			this.nudBottom.Location = new System.Drawing.Point(388, 74);
			this.nudBottom.Name = "m_nudBottom";
			this.nudBottom.Size = new System.Drawing.Size(60, 21);
			this.nudBottom.TabIndex = 14;
			this.nudBottom.ValueChanged += new System.EventHandler(this.nudBottom_ValueChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(330, 49);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(52, 13);
			this.label8.TabIndex = 9;
			this.label8.Text = "Right:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudRight
			// 
			this.nudRight.Location = new System.Drawing.Point(388, 47);
			this.nudRight.Name = "m_nudRight";
			this.nudRight.Size = new System.Drawing.Size(60, 21);
			this.nudRight.TabIndex = 10;
			this.nudRight.ValueChanged += new System.EventHandler(this.nudRight_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(213, 76);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(42, 13);
			this.label4.TabIndex = 11;
			this.label4.Text = "Top:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudTop
			// 
			this.nudTop.Location = new System.Drawing.Point(261, 74);
			this.nudTop.Name = "m_nudTop";
			this.nudTop.Size = new System.Drawing.Size(60, 21);
			this.nudTop.TabIndex = 12;
			this.nudTop.ValueChanged += new System.EventHandler(this.nudTop_ValueChanged);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(93, 49);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(54, 13);
			this.label14.TabIndex = 5;
			this.label14.Text = "All:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(212, 49);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(43, 13);
			this.label7.TabIndex = 7;
			this.label7.Text = "Left:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudLeft
			// 
			this.nudLeft.Location = new System.Drawing.Point(261, 47);
			this.nudLeft.Name = "m_nudLeft";
			this.nudLeft.Size = new System.Drawing.Size(60, 21);
			this.nudLeft.TabIndex = 8;
			this.nudLeft.ValueChanged += new System.EventHandler(this.nudLeft_ValueChanged);
			// 
			// nudAll
			// 
			this.nudAll.Location = new System.Drawing.Point(153, 47);
			this.nudAll.Name = "m_nudAll";
			this.nudAll.Size = new System.Drawing.Size(52, 21);
			this.nudAll.TabIndex = 6;
			this.nudAll.ValueChanged += new System.EventHandler(this.nudAll_ValueChanged);
			// 
			// nudPageOffset
			// 
			this.nudPageOffset.Location = new System.Drawing.Point(388, 20);
			this.nudPageOffset.Name = "m_nudPageOffset";
			this.nudPageOffset.Size = new System.Drawing.Size(60, 21);
			this.nudPageOffset.TabIndex = 3;
			this.nudPageOffset.ValueChanged += new System.EventHandler(this.nudPageOffset_ValueChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.cmbAnimation);
			this.groupBox2.Controls.Add(this.chkShowToolTips);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(13, 362);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(454, 47);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Behavior";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label9);
			this.groupBox3.Controls.Add(this.cmbAlign);
			this.groupBox3.Controls.Add(this.nudBottom);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.nudPageOffset);
			this.groupBox3.Controls.Add(this.label8);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.nudRight);
			this.groupBox3.Controls.Add(this.nudAll);
			this.groupBox3.Controls.Add(this.nudLeft);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.label14);
			this.groupBox3.Controls.Add(this.nudTop);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 255);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(454, 101);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Layout";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(6, 49);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(76, 13);
			this.label11.TabIndex = 4;
			this.label11.Text = "Page padding:";
			// 
			// fpicPageFont
			// 
			this.fpicPageFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fpicPageFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fpicPageFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.fpicPageFont.FormattingEnabled = true;
			this.fpicPageFont.Location = new System.Drawing.Point(96, 47);
			this.fpicPageFont.Name = "m_fpicPageFont";
			this.fpicPageFont.Size = new System.Drawing.Size(351, 22);
			this.fpicPageFont.TabIndex = 3;
			this.fpicPageFont.ValueChanged += new System.EventHandler(this.fpicPageFont_ValueChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(32, 50);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(58, 13);
			this.label10.TabIndex = 2;
			this.label10.Text = "Page font:";
			// 
			// cmbBackgroundImageLayout
			// 
			this.cmbBackgroundImageLayout.FormattingEnabled = true;
			this.cmbBackgroundImageLayout.Location = new System.Drawing.Point(152, 187);
			this.cmbBackgroundImageLayout.Name = "m_cmbBackgroundImageLayout";
			this.cmbBackgroundImageLayout.Size = new System.Drawing.Size(121, 21);
			this.cmbBackgroundImageLayout.TabIndex = 11;
			this.cmbBackgroundImageLayout.SelectedIndexChanged += new System.EventHandler(this.cmbBackgroundImageLayout_SelectedIndexChanged);
			// 
			// ipicBackgroundImage
			// 
			this.ipicBackgroundImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ipicBackgroundImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ipicBackgroundImage.FormattingEnabled = true;
			this.ipicBackgroundImage.Location = new System.Drawing.Point(152, 159);
			this.ipicBackgroundImage.Name = "m_ipicBackgroundImage";
			this.ipicBackgroundImage.Size = new System.Drawing.Size(121, 22);
			this.ipicBackgroundImage.TabIndex = 9;
			this.ipicBackgroundImage.ValueChanged += new System.EventHandler(this.ipicBackgroundImage_ValueChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(6, 190);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(131, 13);
			this.label16.TabIndex = 10;
			this.label16.Text = "Background image layout:";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(6, 162);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(98, 13);
			this.label15.TabIndex = 8;
			this.label15.Text = "Background image:";
			// 
			// cpicPageForeColor
			// 
			this.cpicPageForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicPageForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicPageForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicPageForeColor.FormattingEnabled = true;
			this.cpicPageForeColor.Location = new System.Drawing.Point(96, 103);
			this.cpicPageForeColor.Name = "m_cpicPageForeColor";
			this.cpicPageForeColor.Size = new System.Drawing.Size(121, 22);
			this.cpicPageForeColor.TabIndex = 5;
			this.cpicPageForeColor.ValueChanged += new System.EventHandler(this.cpicPageForeColor_ValueChanged);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(236, 106);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(84, 13);
			this.label13.TabIndex = 6;
			this.label13.Text = "Background:";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(6, 106);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(84, 13);
			this.label12.TabIndex = 4;
			this.label12.Text = "Page text color:";
			// 
			// cpicBackColor
			// 
			this.cpicBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicBackColor.FormattingEnabled = true;
			this.cpicBackColor.Location = new System.Drawing.Point(326, 103);
			this.cpicBackColor.Name = "m_cpicBackColor";
			this.cpicBackColor.Size = new System.Drawing.Size(121, 22);
			this.cpicBackColor.TabIndex = 7;
			this.cpicBackColor.ValueChanged += new System.EventHandler(this.cpicBackColor_ValueChanged);
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.cpicLinkForeColor);
			this.groupBox7.Controls.Add(this.label18);
			this.groupBox7.Controls.Add(this.label17);
			this.groupBox7.Controls.Add(this.fpicLinkFont);
			this.groupBox7.Controls.Add(this.cmbBackgroundImageLayout);
			this.groupBox7.Controls.Add(this.label1);
			this.groupBox7.Controls.Add(this.label16);
			this.groupBox7.Controls.Add(this.label13);
			this.groupBox7.Controls.Add(this.label3);
			this.groupBox7.Controls.Add(this.ipicBackgroundImage);
			this.groupBox7.Controls.Add(this.cmbImageList);
			this.groupBox7.Controls.Add(this.cpicPageForeColor);
			this.groupBox7.Controls.Add(this.label15);
			this.groupBox7.Controls.Add(this.cpicBackColor);
			this.groupBox7.Controls.Add(this.cmbVisualStyle);
			this.groupBox7.Controls.Add(this.fpicPageFont);
			this.groupBox7.Controls.Add(this.label12);
			this.groupBox7.Controls.Add(this.label10);
			this.groupBox7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox7.Location = new System.Drawing.Point(12, 6);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(454, 243);
			this.groupBox7.TabIndex = 1;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "Appearance";
			// 
			// fpicLinkFont
			// 
			this.fpicLinkFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fpicLinkFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fpicLinkFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.fpicLinkFont.FormattingEnabled = true;
			this.fpicLinkFont.Location = new System.Drawing.Point(96, 75);
			this.fpicLinkFont.Name = "m_fpicLinkFont";
			this.fpicLinkFont.Size = new System.Drawing.Size(351, 22);
			this.fpicLinkFont.TabIndex = 14;
			this.fpicLinkFont.ValueChanged += new System.EventHandler(this.fpicLinkFont_ValueChanged);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(38, 78);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(52, 13);
			this.label17.TabIndex = 15;
			this.label17.Text = "Link font:";
			// 
			// cpicLinkForeColor
			// 
			this.cpicLinkForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicLinkForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicLinkForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicLinkForeColor.FormattingEnabled = true;
			this.cpicLinkForeColor.Location = new System.Drawing.Point(96, 131);
			this.cpicLinkForeColor.Name = "m_cpicLinkForeColor";
			this.cpicLinkForeColor.Size = new System.Drawing.Size(121, 22);
			this.cpicLinkForeColor.TabIndex = 17;
			this.cpicLinkForeColor.ValueChanged += new System.EventHandler(this.cpicLinkForeColor_ValueChanged);
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(6, 134);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(78, 13);
			this.label18.TabIndex = 16;
			this.label18.Text = "Link text color:";
			// 
			// TopicBarPropsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 450);
			this.Name = "TopicBarPropsForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBottom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAll)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPageOffset)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A combo-box entry for FillImageList. The ComboBox shows its ToString text, and
		/// cmbImageList_SelectedIndexChanged reads List from it.
		/// </summary>
		private class ImageListItem
		{
			public ImageList List;
			public ImageListItem(ImageList list)
			{
				List = list;
			}
			/// <summary>
			/// Returns "(none)" for the null entry, "(unnamed)" for an ImageList without a Site,
			/// and otherwise the site name the designer gives the list.
			/// </summary>
			public override string ToString()
			{
				if (List == null)
				{
					return "(none)";
				}
				if (List.Site == null)
				{
					return "(unnamed)";
				}
				else
				{
					return List.Site.Name;
				}
			}
		}

	}
}
