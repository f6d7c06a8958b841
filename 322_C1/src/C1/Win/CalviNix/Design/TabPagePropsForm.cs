/*
 * Provides a floating design-time panel for editing the properties of a docking tab page.
 * InitFloatieForm looks up the page's designer, and RefreshControlsValues then copies the page's
 * current property values into the pickers and text boxes. Each control's change handler writes
 * its value back by property name through SetValue. TabVisible is read and written on the page
 * designer, while every other property goes to the edited element itself. RefreshControlsState
 * reports whether anything can be reset, and ResetValuesToDefault restores all the values inside a
 * single pair of component-change notifications.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Util.Design;
using C1.Win.CalviNix.Localization;
using C1.Win.Localization;
using System.Windows.Forms.Design;
using C1.Win.CalviNix;

#endregion

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Summary description for TabPagePropsForm.
	/// </summary>
	internal class TabPagePropsForm : BaseFloatieForm
	{
		/// <summary>
		/// Designer of the edited page, which owns TabVisible. It stays null until InitFloatieForm
		/// runs, and RefreshControlsState, ResetValuesToDefault and the checkbox handler all
		/// dereference it, so they need that call to come first.
		/// </summary>
		private C1DockingTabPageDesigner		_pageDesigner;

		private System.Windows.Forms.CheckBox chkTabVisible;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label7;
		private C1.Util.Design.ColorPicker cpicTabForeColorSelected;
		private C1.Util.Design.ColorPicker cpicTabBackColorSelected;
		private C1.Util.Design.ColorPicker cpicTabBackColor;
		private C1.Util.Design.ImagePicker ipicImage;
		private C1.Util.Design.EscTextBox txtToolTipText;
		private C1.Util.Design.EscTextBox txtCaptionText;
		private C1.Util.Design.EscTextBox txtText;
		private C1.Util.Design.FontPicker fpicFont;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private C1.Util.Design.ColorPicker cpicBackColor;
		private C1.Util.Design.ColorPicker cpicForeColor;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label10;
		private ImageIndexPicker imageIndexPicker1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label8;
		private ColorPicker cpicTabForeColor;
		private Label label12;
		/// <summary>
		/// Container created by the form designer for components such as toolTip1, and disposed in
		/// Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Runs only the designer-generated setup, with no localization, localized tooltips or
		/// edited component.
		/// </summary>
		public TabPagePropsForm()
		{
			InitializeComponent();		
		}

		/// <summary>
		/// Builds the controls first and only then localizes them. The SetToolTip calls below
		/// replace the English tooltips assigned in InitializeComponent, so they must stay after
		/// it.
		/// </summary>
		public TabPagePropsForm(Object component) : base(component)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(TabPagePropsForm));

			toolTip1.SetToolTip(txtText, DesignStrings.Floaties.TabPageProperties.TextToolTip);
			toolTip1.SetToolTip(txtCaptionText, DesignStrings.Floaties.TabPageProperties.CaptionTextToolTip);
			toolTip1.SetToolTip(txtToolTipText, DesignStrings.Floaties.TabPageProperties.ToolTipTextToolTip);
			toolTip1.SetToolTip(ipicImage, DesignStrings.Floaties.TabPageProperties.ImageToolTip);
			toolTip1.SetToolTip(cpicTabBackColor, DesignStrings.Floaties.TabPageProperties.TabBackColorToolTip);
			toolTip1.SetToolTip(cpicTabBackColorSelected, DesignStrings.Floaties.TabPageProperties.TabBackColorSelectedToolTip);
			toolTip1.SetToolTip(cpicTabForeColorSelected, DesignStrings.Floaties.TabPageProperties.TabForeColorSelectedToolTip);
			toolTip1.SetToolTip(imageIndexPicker1, DesignStrings.Floaties.TabPageProperties.ImageIndexToolTip);
			toolTip1.SetToolTip(fpicFont, DesignStrings.Floaties.TabPageProperties.FontToolTip);
			toolTip1.SetToolTip(cpicTabForeColor, DesignStrings.Floaties.TabPageProperties.TabForeColorToolTip);
			toolTip1.SetToolTip(cpicBackColor, DesignStrings.Floaties.TabPageProperties.BackColorToolTip);
			toolTip1.SetToolTip(cpicForeColor, DesignStrings.Floaties.TabPageProperties.ForeColorToolTip);
		}

		/// <summary>
		/// Initializes the floatie (binds it's behavior with the floatie service).
		/// </summary>
		/// <param name="floatieService">The floatie service which is providing this floatie with visibility and positioning services.</param>
		public override void InitFloatieForm(IBarDesignerHost floatieService)
		{
			// _pageDesigner is assigned before the base initialization runs. If _element is not a
			// C1DockingTabPage, the `as` cast passes null to the lookup.
			_pageDesigner = C1DockingTabPageDesigner.GetDockingTabPageDesigner(this._element as C1DockingTabPage);
			base.InitFloatieForm (floatieService);
		}

		protected override void RefreshControlsValues() 
		{
			// With no element attached, the controls keep whatever values they already show.
			if (this._element != null)
			{
				// Assigning the picker values below raises the same ValueChanged handlers that
				// write back through SetValue, so the whole load is bracketed by BeginUpdate and
				// EndUpdate.
				BeginUpdate();
				
				this.fpicFont.Value = (Font)this.GetValue("Font");
				this.ipicImage.Value = ((Image)this.GetValue("Image"));

				// The image-index choices come from the parent C1DockingTab's ImageList. If the
				// page has no such parent, the picker keeps its previous list, which starts as
				// null.
				C1DockingTab _tab = ((Control)_element).Parent as C1DockingTab;
				if (_tab != null)
					imageIndexPicker1.ImageList = _tab.ImageList;

				this.imageIndexPicker1.Value = (int)GetValue("ImageIndex");
				
				// TabVisible is read from the page designer rather than from the page.
				this.chkTabVisible.Checked = (bool)this.GetValue(_pageDesigner, "TabVisible");
				this.txtText.Text = (String)this.GetValue("Text");
				this.txtToolTipText.Text = (String)this.GetValue("ToolTipText");
				this.txtCaptionText.Text = (String)this.GetValue("CaptionText");
				this.cpicForeColor.Value = (Color)this.GetValue("ForeColor");
				this.cpicBackColor.Value = (Color)this.GetValue("BackColor");
				this.cpicTabBackColor.Value = (Color)this.GetValue("TabBackColor");
				this.cpicTabForeColor.Value = (Color)this.GetValue("TabForeColor");
				this.cpicTabBackColorSelected.Value = (Color)this.GetValue("TabBackColorSelected");
				this.cpicTabForeColorSelected.Value = (Color)this.GetValue("TabForeColorSelected");			

				EndUpdate();
			}	
		}

		protected override bool RefreshControlsState()
		{
			// Uses the non-short-circuiting | so every CanResetValue call runs. The result is true
			// when any property differs from its default. For example, a page whose only change is
			// a hidden tab gives false for every CanResetValue term but true from !TabVisible, so
			// the whole expression is true.
			return 	(CanResetValue("Font")) |
				(CanResetValue("Image")) |
				(CanResetValue("ImageIndex")) |
				(!_pageDesigner.TabVisible) |
				(CanResetValue("Text")) |
				(CanResetValue("ToolTipText")) |
				(CanResetValue("CaptionText")) |
				(CanResetValue("ForeColor")) |
				(CanResetValue("BackColor")) |
				(CanResetValue("TabBackColor")) |
				(CanResetValue("TabForeColor")) |
				(CanResetValue("TabBackColorSelected")) |
				(CanResetValue("TabForeColorSelected"));
		}

		protected override void ResetValuesToDefault()
		{
			// If announcing the change fails, the message is shown and nothing is reset, so
			// OnComponentChanged is never raised without a matching OnComponentChanging.
			try
			{
				_componentChangeService.OnComponentChanging(this._element, null);							
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				return;
			}

			this.ResetValue("Font");
			this.ResetValue("Image");
			this.ResetValue("ImageIndex");
			// TabVisible lives on the designer and is not reset by name, so it is set directly to
			// true, the value RefreshControlsState treats as the default.
			_pageDesigner.TabVisible = true;

			// After the generic reset, SetDefaultText on the page assigns the page's own default
			// text.
			this.ResetValue("Text");
			
			((C1DockingTabPage)this._element).SetDefaultText();			

			this.ResetValue("ToolTipText");
			this.ResetValue("CaptionText");
			this.ResetValue("ForeColor");
			this.ResetValue("BackColor");
			this.ResetValue("TabBackColor");
			this.ResetValue("TabForeColor");
			this.ResetValue("TabBackColorSelected");
			this.ResetValue("TabForeColorSelected");	

			// Closes the single change notification opened above, so all the resets are announced
			// as one change.
			_componentChangeService.OnComponentChanged(this._element, null, null, null);
		}

		private void fpicFont_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("Font", this.fpicFont.Value);
		}

		private void ipicImage_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("Image", this.ipicImage.Value);
		}

		private void chkTabVisible_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// TabVisible is set on the designer, so the changing and changed notifications for
				// the element are raised here explicitly around the write.
				_componentChangeService.OnComponentChanging(this._element, null);				
				SetValue(_pageDesigner, "TabVisible", this.chkTabVisible.Checked);
				_componentChangeService.OnComponentChanged(this._element, null, null, null);
			}
			catch (Exception ex)
			{
				// Any failure in the notifications or the write is only reported; the checkbox
				// stays as the user left it.
				System.Windows.Forms.MessageBox.Show(ex.Message);
				return;
			}
		}

		/// <summary>
		/// Commits the tab text when the box loses focus after validation.
		/// </summary>
		private void txtText_Validated(object sender, System.EventArgs e)
		{
			this.SetValue("Text", txtText.Text);
		}

		private void txtText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 13 is Enter, so pressing Enter commits the text right away without leaving
			// the box. The Validated handler commits the same value again when focus moves away.
			if (e.KeyChar == 13) this.SetValue("Text", txtText.Text);
		}

		/// <summary>
		/// Same commit pattern as the tab text, for the caption-area text.
		/// </summary>
		private void txtCaptionText_Validated(object sender, System.EventArgs e)
		{
			this.SetValue("CaptionText", txtCaptionText.Text);
		}

		private void txtCaptionText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == 13) this.SetValue("CaptionText", txtCaptionText.Text);
		}

		/// <summary>
		/// Same commit pattern, for the tab's tooltip.
		/// </summary>
		private void txtToolTipText_Validated(object sender, System.EventArgs e)
		{
			this.SetValue("ToolTipText", txtToolTipText.Text);
		}

		private void txtToolTipText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == 13) this.SetValue("ToolTipText", txtToolTipText.Text);
		}

		/// <summary>
		/// Color handlers write on every picker change, with no separate commit step.
		/// </summary>
		private void colTabBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("TabBackColor", this.cpicTabBackColor.Value);
		}

		private void colTabBackColorSelected_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("TabBackColorSelected", this.cpicTabBackColorSelected.Value);
		}

		private void colTabForeColorSelected_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("TabForeColorSelected", this.cpicTabForeColorSelected.Value);
		}

		private void cpicForeColor_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("ForeColor", this.cpicForeColor.Value);
		}

		private void cpicBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("BackColor", this.cpicBackColor.Value);
		}

		/// <summary>
		/// The chosen index refers to the ImageList that RefreshControlsValues took from the parent
		/// tab control.
		/// </summary>
		private void imageIndexPicker1_ValueChanged(object sender, EventArgs e)
		{
			this.SetValue("ImageIndex", this.imageIndexPicker1.Value);
		}

		private void cpicTabForeColor_ValueChanged(object sender, EventArgs e)
		{
			this.SetValue("TabForeColor", this.cpicTabForeColor.Value);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose, not during
			// finalization.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// The base class then releases its own resources.
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// This method is required for Windows Form Designer support.
		/// </summary>
private void InitializeComponent()
{
			this.chkTabVisible = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.txtText = new C1.Util.Design.EscTextBox();
			this.txtCaptionText = new C1.Util.Design.EscTextBox();
			this.txtToolTipText = new C1.Util.Design.EscTextBox();
			this.ipicImage = new C1.Util.Design.ImagePicker();
			this.cpicTabBackColor = new C1.Util.Design.ColorPicker();
			this.cpicTabBackColorSelected = new C1.Util.Design.ColorPicker();
			this.cpicTabForeColorSelected = new C1.Util.Design.ColorPicker();
			this.imageIndexPicker1 = new C1.Win.CalviNix.Design.ImageIndexPicker();
			this.fpicFont = new C1.Util.Design.FontPicker();
			this.label9 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cpicTabForeColor = new C1.Util.Design.ColorPicker();
			this.label12 = new System.Windows.Forms.Label();
			this.cpicBackColor = new C1.Util.Design.ColorPicker();
			this.cpicForeColor = new C1.Util.Design.ColorPicker();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(478, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox4);
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Controls.Add(this.groupBox3);
			this.panelContent.Controls.Add(this.groupBox2);
			this.panelContent.Size = new System.Drawing.Size(478, 348);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox4, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 329);
			this.linkResetToDefault.TabIndex = 0;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Tab Page Properties";
			// 
			// chkTabVisible
			// 
			this.chkTabVisible.AutoSize = true;
			this.chkTabVisible.Location = new System.Drawing.Point(339, 22);
			this.chkTabVisible.Name = "m_chkTabVisible";
			this.chkTabVisible.Size = new System.Drawing.Size(86, 17);
			this.chkTabVisible.TabIndex = 2;
			this.chkTabVisible.Text = "Tab is visible";
			this.chkTabVisible.UseVisualStyleBackColor = true;
			this.chkTabVisible.CheckedChanged += new System.EventHandler(this.chkTabVisible_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(33, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Text:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Caption:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(242, 104);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(140, 13);
			this.label3.TabIndex = 9;
			this.label3.Text = "Image index:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 104);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(41, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "Image:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 77);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(43, 13);
			this.label5.TabIndex = 5;
			this.label5.Text = "Tooltip:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(233, 50);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 13);
			this.label6.TabIndex = 4;
			this.label6.Text = "Tab background:";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 23);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(52, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "Tab text:";
			// 
			// txtText
			// 
			this.txtText.Location = new System.Drawing.Point(84, 20);
			this.txtText.Name = "m_txtText";
			this.txtText.Size = new System.Drawing.Size(205, 21);
			this.txtText.TabIndex = 1;
			this.toolTip1.SetToolTip(this.txtText, "Text shown on the tab");
			this.txtText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtText_KeyPress);
			this.txtText.Validated += new System.EventHandler(this.txtText_Validated);
			// 
			// txtCaptionText
			// 
			this.txtCaptionText.Location = new System.Drawing.Point(84, 47);
			this.txtCaptionText.Name = "m_txtCaptionText";
			this.txtCaptionText.Size = new System.Drawing.Size(205, 21);
			this.txtCaptionText.TabIndex = 4;
			this.toolTip1.SetToolTip(this.txtCaptionText, "Text in the page caption area (leave blank to show tab text)");
			this.txtCaptionText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCaptionText_KeyPress);
			this.txtCaptionText.Validated += new System.EventHandler(this.txtCaptionText_Validated);
			// 
			// txtToolTipText
			// 
			this.txtToolTipText.Location = new System.Drawing.Point(84, 74);
			this.txtToolTipText.Name = "m_txtToolTipText";
			this.txtToolTipText.Size = new System.Drawing.Size(205, 21);
			this.txtToolTipText.TabIndex = 6;
			this.toolTip1.SetToolTip(this.txtToolTipText, "Tab tooltip");
			this.txtToolTipText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToolTipText_KeyPress);
			this.txtToolTipText.Validated += new System.EventHandler(this.txtToolTipText_Validated);
			// 
			// ipicImage
			// 
			this.ipicImage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ipicImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ipicImage.FormattingEnabled = true;
			this.ipicImage.Location = new System.Drawing.Point(84, 101);
			this.ipicImage.Name = "m_ipicImage";
			this.ipicImage.Size = new System.Drawing.Size(121, 22);
			this.ipicImage.TabIndex = 8;
			this.toolTip1.SetToolTip(this.ipicImage, "Tab image");
			this.ipicImage.ValueChanged += new System.EventHandler(this.ipicImage_ValueChanged);
			// 
			// cpicTabBackColor
			// 
			this.cpicTabBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicTabBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicTabBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicTabBackColor.FormattingEnabled = true;
			this.cpicTabBackColor.Location = new System.Drawing.Point(327, 47);
			this.cpicTabBackColor.Name = "m_cpicTabBackColor";
			this.cpicTabBackColor.Size = new System.Drawing.Size(121, 22);
			this.cpicTabBackColor.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cpicTabBackColor, "Tab background color");
			this.cpicTabBackColor.ValueChanged += new System.EventHandler(this.colTabBackColor_ValueChanged);
			// 
			// cpicTabBackColorSelected
			// 
			this.cpicTabBackColorSelected.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicTabBackColorSelected.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicTabBackColorSelected.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicTabBackColorSelected.FormattingEnabled = true;
			this.cpicTabBackColorSelected.Location = new System.Drawing.Point(327, 20);
			this.cpicTabBackColorSelected.Name = "m_cpicTabBackColorSelected";
			this.cpicTabBackColorSelected.Size = new System.Drawing.Size(121, 22);
			this.cpicTabBackColorSelected.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cpicTabBackColorSelected, "Tab background color when this page is selected");
			this.cpicTabBackColorSelected.ValueChanged += new System.EventHandler(this.colTabBackColorSelected_ValueChanged);
			// 
			// cpicTabForeColorSelected
			// 
			this.cpicTabForeColorSelected.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicTabForeColorSelected.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicTabForeColorSelected.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicTabForeColorSelected.FormattingEnabled = true;
			this.cpicTabForeColorSelected.Location = new System.Drawing.Point(100, 20);
			this.cpicTabForeColorSelected.Name = "m_cpicTabForeColorSelected";
			this.cpicTabForeColorSelected.Size = new System.Drawing.Size(121, 22);
			this.cpicTabForeColorSelected.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cpicTabForeColorSelected, "Tab text color when this page is selected");
			this.cpicTabForeColorSelected.ValueChanged += new System.EventHandler(this.colTabForeColorSelected_ValueChanged);
			// 
			// imageIndexPicker1
			// 
			this.imageIndexPicker1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.imageIndexPicker1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imageIndexPicker1.FormattingEnabled = true;
			this.imageIndexPicker1.ImageList = null;
			this.imageIndexPicker1.Location = new System.Drawing.Point(388, 101);
			this.imageIndexPicker1.Name = "m_imageIndexPicker1";
			this.imageIndexPicker1.Size = new System.Drawing.Size(60, 22);
			this.imageIndexPicker1.TabIndex = 10;
			this.toolTip1.SetToolTip(this.imageIndexPicker1, "Index of the tab image in the tab control\'s ImageList");
			this.imageIndexPicker1.ValueChanged += new System.EventHandler(this.imageIndexPicker1_ValueChanged);
			// 
			// fpicFont
			// 
			this.fpicFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fpicFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fpicFont.FormattingEnabled = true;
			this.fpicFont.Location = new System.Drawing.Point(84, 20);
			this.fpicFont.Name = "m_fpicFont";
			this.fpicFont.Size = new System.Drawing.Size(364, 22);
			this.fpicFont.TabIndex = 1;
			this.toolTip1.SetToolTip(this.fpicFont, "Tab page font");
			this.fpicFont.ValueChanged += new System.EventHandler(this.fpicFont_ValueChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 23);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(33, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Font:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.imageIndexPicker1);
			this.groupBox2.Controls.Add(this.txtText);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.ipicImage);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.txtCaptionText);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.chkTabVisible);
			this.groupBox2.Controls.Add(this.txtToolTipText);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(12, 6);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(454, 130);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "General";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.cpicTabForeColor);
			this.groupBox3.Controls.Add(this.label12);
			this.groupBox3.Controls.Add(this.cpicBackColor);
			this.groupBox3.Controls.Add(this.cpicForeColor);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Controls.Add(this.cpicTabBackColor);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 196);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(454, 76);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Colors";
			// 
			// cpicTabForeColor
			// 
			this.cpicTabForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicTabForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicTabForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicTabForeColor.FormattingEnabled = true;
			this.cpicTabForeColor.Location = new System.Drawing.Point(100, 48);
			this.cpicTabForeColor.Name = "m_cpicTabForeColor";
			this.cpicTabForeColor.Size = new System.Drawing.Size(121, 22);
			this.cpicTabForeColor.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cpicTabForeColor, "Tab text color when this page is not selected");
			this.cpicTabForeColor.ValueChanged += new System.EventHandler(this.cpicTabForeColor_ValueChanged);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(6, 51);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(52, 13);
			this.label12.TabIndex = 6;
			this.label12.Text = "Tab text:";
			// 
			// cpicBackColor
			// 
			this.cpicBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicBackColor.FormattingEnabled = true;
			this.cpicBackColor.Location = new System.Drawing.Point(327, 20);
			this.cpicBackColor.Name = "m_cpicBackColor";
			this.cpicBackColor.Size = new System.Drawing.Size(121, 22);
			this.cpicBackColor.TabIndex = 2;
			this.toolTip1.SetToolTip(this.cpicBackColor, "Tab page background color");
			this.cpicBackColor.ValueChanged += new System.EventHandler(this.cpicBackColor_ValueChanged);
			// 
			// cpicForeColor
			// 
			this.cpicForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cpicForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cpicForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.cpicForeColor.FormattingEnabled = true;
			this.cpicForeColor.Location = new System.Drawing.Point(100, 20);
			this.cpicForeColor.Name = "m_cpicForeColor";
			this.cpicForeColor.Size = new System.Drawing.Size(121, 22);
			this.cpicForeColor.TabIndex = 0;
			this.toolTip1.SetToolTip(this.cpicForeColor, "Tab page text color");
			this.cpicForeColor.ValueChanged += new System.EventHandler(this.cpicForeColor_ValueChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(227, 23);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(94, 13);
			this.label11.TabIndex = 2;
			this.label11.Text = "Background:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(6, 23);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(33, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "Text:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.fpicFont);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 142);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(454, 48);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Font";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.cpicTabForeColorSelected);
			this.groupBox4.Controls.Add(this.label7);
			this.groupBox4.Controls.Add(this.label8);
			this.groupBox4.Controls.Add(this.cpicTabBackColorSelected);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(12, 278);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(454, 48);
			this.groupBox4.TabIndex = 4;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Selected tab colors";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(227, 23);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(94, 13);
			this.label8.TabIndex = 2;
			this.label8.Text = "Tab background:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// TabPagePropsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 367);
			this.Name = "TabPagePropsForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

}
		#endregion
	}
}
