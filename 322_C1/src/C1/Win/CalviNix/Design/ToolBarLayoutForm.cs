/*
 * A design-time floating panel that edits the layout properties of a C1ToolBar through the
 * BaseFloatieForm helpers. Each property is addressed by a string name. RefreshControlsValues
 * reads each value into its control with GetValue or InitComboBox, between BeginUpdate and
 * EndUpdate. Each control's change handler writes its value back with SetValue under the same
 * name. RefreshControlsState and ResetValuesToDefault cover the same fourteen names, so any
 * property added here must be added to all four places.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// The panel groups its controls into General, Buttons, and horizontal and vertical orientation
	/// boxes. Each editing control maps to exactly one toolbar property.
	/// </summary>
	internal class ToolBarLayoutForm : BaseFloatieForm
	{
		/// <summary>
		/// Set from _element with an as-cast, so it holds null when the edited element is not a
		/// C1ToolBar.
		/// </summary>
		private C1ToolBar _toolbar;
		/// <summary>
		/// The last width this form passed to SetValue for ButtonWidth. It starts at 0, and
		/// nudButtonWidth_ValueChanged compares against it to tell which way the user moved the
		/// spinner.
		/// </summary>
		private int _oldWidth;
		/// <summary>
		/// The container that Dispose releases; it can be null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Label label1;
		private Label label2;
		private ComboBox cmbToolBarStyle;
		private ComboBox cmbButtonAlign;
		private NumericUpDown nudButtonWidth;
		private NumericUpDown nudMinButtonSize;
		private Label label4;
		private GroupBox groupBox1;
		private CheckBox chkButtonLookEnforceHorz;
		private ComboBox cmbButtonLayoutVert;
		private ComboBox cmbButtonLayoutHorz;
		private Label label5;
		private ComboBox cmbButtonLookVert;
		private ComboBox cmbButtonLookHorz;
		private CheckBox chkWrapText;
		private GroupBox groupBox3;
		private CheckBox chkHorizontal;
		private CheckBox chkMovable;
		private CheckBox chkWrap;
		private CheckBox chkButtonLookEnforceVert;
		private GroupBox groupBox4;
		private Label label12;
		private Label label13;
		private GroupBox groupBox5;
		private Label label15;
		private Label label14;

		#region Constructor
		/// <summary>
		/// Builds the controls only. No element is bound, so _toolbar stays null.
		/// </summary>
		public ToolBarLayoutForm()
		{
			InitializeComponent();
		}

		public ToolBarLayoutForm(object component)
			: base(component)
		{
			InitializeComponent();
			// Localization must run after InitializeComponent, because it works on controls that
			// already exist.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(ToolBarLayoutForm));
			_toolbar = _element as C1ToolBar;
			// These calls replace the hard-coded English tooltips set in InitializeComponent with
			// localized strings. Labels and their editors share one string.
			toolTip1.SetToolTip(label1, DesignStrings.Floaties.ToolBarLayout.MinButtonSizeToolTip);
			toolTip1.SetToolTip(label2, DesignStrings.Floaties.ToolBarLayout.ButtonWidthToolTip);
			toolTip1.SetToolTip(label4, DesignStrings.Floaties.ToolBarLayout.ToolBarStyleToolTip);

			toolTip1.SetToolTip(nudMinButtonSize, DesignStrings.Floaties.ToolBarLayout.MinButtonSizeToolTip);
			toolTip1.SetToolTip(nudButtonWidth, DesignStrings.Floaties.ToolBarLayout.ButtonWidthToolTip);
			toolTip1.SetToolTip(cmbButtonAlign, DesignStrings.Floaties.ToolBarLayout.ButtonAlignToolTip);
			toolTip1.SetToolTip(cmbToolBarStyle, DesignStrings.Floaties.ToolBarLayout.ToolBarStyleToolTip);

			toolTip1.SetToolTip(label5, DesignStrings.Floaties.ToolBarLayout.ButtonAlignToolTip);
			toolTip1.SetToolTip(chkWrapText, DesignStrings.Floaties.ToolBarLayout.WrapTextToolTip);
			toolTip1.SetToolTip(chkButtonLookEnforceVert, DesignStrings.Floaties.ToolBarLayout.ButtonLookEnforceVertToolTip);
			toolTip1.SetToolTip(chkButtonLookEnforceHorz, DesignStrings.Floaties.ToolBarLayout.ButtonLookEnforceHorzToolTip);
			toolTip1.SetToolTip(cmbButtonLookVert, DesignStrings.Floaties.ToolBarLayout.ButtonLookVertToolTip);
			toolTip1.SetToolTip(cmbButtonLayoutVert, DesignStrings.Floaties.ToolBarLayout.ButtonLayoutVertToolTip);
			toolTip1.SetToolTip(cmbButtonLookHorz, DesignStrings.Floaties.ToolBarLayout.ButtonLookHorzToolTip);
			toolTip1.SetToolTip(cmbButtonLayoutHorz, DesignStrings.Floaties.ToolBarLayout.ButtonLayoutHorzToolTip);

			toolTip1.SetToolTip(chkWrap, DesignStrings.Floaties.ToolBarLayout.WrapToolTip);
			toolTip1.SetToolTip(chkMovable, DesignStrings.Floaties.ToolBarLayout.MovableToolTip);
			toolTip1.SetToolTip(chkHorizontal, DesignStrings.Floaties.ToolBarLayout.HorizontalToolTip);

			toolTip1.SetToolTip(label12, DesignStrings.Floaties.ToolBarLayout.ButtonLayoutHorzToolTip);
			toolTip1.SetToolTip(label13, DesignStrings.Floaties.ToolBarLayout.ButtonLookHorzToolTip);

			toolTip1.SetToolTip(label15, DesignStrings.Floaties.ToolBarLayout.ButtonLayoutVertToolTip);
			toolTip1.SetToolTip(label14, DesignStrings.Floaties.ToolBarLayout.ButtonLookVertToolTip);
		}
		#endregion

		#region Refresh UI
		#region Refresh values
		/// <summary>
		/// Pulls every property value from the element into its control; the general group comes
		/// first, then the buttons group.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			BeginUpdate();
			// general
			InitComboBox("ToolBarStyle", cmbToolBarStyle);
			// The style can be changed unless the toolbar is horizontal and docked in a
			// CalviNixDock.
			cmbToolBarStyle.Enabled = !(_toolbar.Parent is CalviNixDock) || !_toolbar.Horizontal;
			// The casts unbox, so GetValue must return a boxed bool here and a boxed int for the
			// two sizes.
			chkHorizontal.Checked = (bool)GetValue("Horizontal");
			chkWrap.Checked = (bool)GetValue("Wrap");
			chkMovable.Checked = (bool)GetValue("Movable");
			// buttons
			InitComboBox("ButtonAlign", cmbButtonAlign);
			InitComboBox("ButtonLayoutHorz", cmbButtonLayoutHorz);
			InitComboBox("ButtonLayoutVert", cmbButtonLayoutVert);
			InitComboBox("ButtonLookHorz", cmbButtonLookHorz);
			InitComboBox("ButtonLookVert", cmbButtonLookVert);
			chkButtonLookEnforceHorz.Checked = (bool)GetValue("ButtonLookEnforceHorz");
			chkButtonLookEnforceVert.Checked = (bool)GetValue("ButtonLookEnforceVert");
			// nudMinButtonSize has a Minimum of 16, and NumericUpDown throws
			// ArgumentOutOfRangeException for a value outside its range. Both spin boxes have
			// a Maximum of int.MaxValue.
			nudMinButtonSize.Value = (int)GetValue("MinButtonSize");
			nudButtonWidth.Value = (int)GetValue("ButtonWidth");
			chkWrapText.Checked = (bool)GetValue("WrapText");
			EndUpdate();
		}
		#endregion
		#region Refresh state
		/// <summary>
		/// Uses the non-short-circuit | so every CanResetValue call runs. The result is true if at
		/// least one of the fourteen properties can be reset.
		/// </summary>
		protected override bool RefreshControlsState()
		{
			return CanResetValue("ToolBarStyle") | CanResetValue("Horizontal") | CanResetValue("Wrap") | CanResetValue("Movable") | CanResetValue("ButtonAlign") | CanResetValue("ButtonLayoutHorz") | CanResetValue("ButtonLayoutVert") | CanResetValue("ButtonLookHorz") | CanResetValue("ButtonLookVert") | CanResetValue("ButtonLookEnforceHorz") | CanResetValue("ButtonLookEnforceVert") | CanResetValue("MinButtonSize") | CanResetValue("ButtonWidth") | CanResetValue("WrapText");
		}
		#endregion
		#region Reset state
		/// <summary>
		/// Resets the same fourteen properties that RefreshControlsState checks, one at a time in
		/// this order.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			ResetValue("ToolBarStyle");
			ResetValue("Horizontal");
			ResetValue("Wrap");
			ResetValue("Movable");
			ResetValue("ButtonAlign");
			ResetValue("ButtonLayoutHorz");
			ResetValue("ButtonLayoutVert");
			ResetValue("ButtonLookHorz");
			ResetValue("ButtonLookVert");
			ResetValue("ButtonLookEnforceHorz");
			ResetValue("ButtonLookEnforceVert");
			ResetValue("MinButtonSize");
			ResetValue("ButtonWidth");
			ResetValue("WrapText");
		}
		#endregion
		#endregion

		#region Manage changes
		#region General group

		/// <summary>
		/// Passes SelectedItem through unchanged, so the combo's items must be values of the
		/// property's own type, as filled by InitComboBox.
		/// </summary>
		private void cmbToolBarStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue("ToolBarStyle", cmbToolBarStyle.SelectedItem);
		}

		private void chkHorizontal_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Horizontal", chkHorizontal.Checked);
		}

		private void chkWrap_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Wrap", chkWrap.Checked);
		}

		private void chkMovable_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Movable", chkMovable.Checked);
		}
		#endregion

		#region Buttons group

		private void cmbButtonAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue("ButtonAlign", cmbButtonAlign.SelectedItem);
		}

		private void cmbButtonLayoutHorz_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue("ButtonLayoutHorz", cmbButtonLayoutHorz.SelectedItem);
		}

		private void cmbButtonLayoutVert_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue("ButtonLayoutVert", cmbButtonLayoutVert.SelectedItem);
		}

		private void cmbButtonLookHorz_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue("ButtonLookHorz", cmbButtonLookHorz.SelectedItem);
		}

		private void cmbButtonLookVert_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue("ButtonLookVert", cmbButtonLookVert.SelectedItem);
		}

		private void chkButtonLookEnforceHorz_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ButtonLookEnforceHorz", chkButtonLookEnforceHorz.Checked);
		}

		private void chkButtonLookEnforceVert_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ButtonLookEnforceVert", chkButtonLookEnforceVert.Checked);
		}

		private void nudMinButtonSize_ValueChanged(object sender, EventArgs e)
		{
			// The cast from decimal cannot overflow, because the spinner's Maximum is
			// int.MaxValue.
			SetValue("MinButtonSize", (int)nudMinButtonSize.Value);
		}

		/// <summary>
		/// Keeps ButtonWidth either at 0 or at 16 and above by snapping values from 1 to 15 in the
		/// direction of travel. For example, spinning up from 0 to 1 gives 16, and spinning down
		/// from 16 to 15 gives 0.
		/// </summary>
		private void nudButtonWidth_ValueChanged(object sender, System.EventArgs e)
		{
			int width = (int)nudButtonWidth.Value;
			if ((width > 0) && (width < 16) && (width > _oldWidth))
				width = 16;
			if ((width > 0) && (width < 16) && (width < _oldWidth))
				width = 0;
			if (width != (int)nudButtonWidth.Value)
			{
				// The handler is detached while the corrected value is written, so the assignment
				// does not re-enter this method and snap again. It is reattached right after.
				nudButtonWidth.ValueChanged -= new System.EventHandler(this.nudButtonWidth_ValueChanged);
				nudButtonWidth.Value = width;
				nudButtonWidth.ValueChanged += new System.EventHandler(this.nudButtonWidth_ValueChanged);
			}
			// The property receives the snapped width, not the raw spinner value.
			SetValue("ButtonWidth", width);
			// Records the width that was applied, so the next change can be compared against it.
			_oldWidth = width;
		}

		private void chkWrapText_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("WrapText", chkWrapText.Checked);
		}
		#endregion
		#endregion

		/// <summary>
		/// Disposes the components container before letting the base class release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the four group boxes with their controls and wires each change handler. The
		/// nudMinButtonSize spinner gets a Minimum of 16, while nudButtonWidth keeps the default
		/// Minimum of 0, which stands for auto-sizing.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.nudMinButtonSize = new System.Windows.Forms.NumericUpDown();
			this.nudButtonWidth = new System.Windows.Forms.NumericUpDown();
			this.cmbButtonAlign = new System.Windows.Forms.ComboBox();
			this.cmbToolBarStyle = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkWrapText = new System.Windows.Forms.CheckBox();
			this.chkButtonLookEnforceVert = new System.Windows.Forms.CheckBox();
			this.chkButtonLookEnforceHorz = new System.Windows.Forms.CheckBox();
			this.cmbButtonLookVert = new System.Windows.Forms.ComboBox();
			this.cmbButtonLayoutVert = new System.Windows.Forms.ComboBox();
			this.cmbButtonLookHorz = new System.Windows.Forms.ComboBox();
			this.cmbButtonLayoutHorz = new System.Windows.Forms.ComboBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chkWrap = new System.Windows.Forms.CheckBox();
			this.chkMovable = new System.Windows.Forms.CheckBox();
			this.chkHorizontal = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinButtonSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudButtonWidth)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(478, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox5);
			this.panelContent.Controls.Add(this.groupBox4);
			this.panelContent.Controls.Add(this.groupBox3);
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(478, 287);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox3, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox4, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox5, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 267);
			this.linkResetToDefault.TabIndex = 4;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Layout";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(253, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(129, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Min button size:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label1, "Minimum button size (width for horizontal orientation, height for vertical)");
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Button width:";
			this.toolTip1.SetToolTip(this.label2, "Button width (height for vertical orientation); enter 0 for auto-sizing");
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 18);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(73, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Toolbar style:";
			this.toolTip1.SetToolTip(this.label4, "Toolbar style (regular or menu-like)");
			// 
			// nudMinButtonSize
			// 
			this.nudMinButtonSize.Location = new System.Drawing.Point(388, 20);
			this.nudMinButtonSize.Maximum = int.MaxValue;
			this.nudMinButtonSize.Minimum = new decimal(new int[] {16, 0, 0, 0});
			this.nudMinButtonSize.Name = "m_nudMinButtonSize";
			this.nudMinButtonSize.Size = new System.Drawing.Size(60, 21);
			this.nudMinButtonSize.TabIndex = 3;
			this.toolTip1.SetToolTip(this.nudMinButtonSize, "Minimum button size (width for horizontal orientation, height for vertical)");
			this.nudMinButtonSize.Value = new decimal(new int[] {16, 0, 0, 0});
			this.nudMinButtonSize.ValueChanged += new System.EventHandler(this.nudMinButtonSize_ValueChanged);
			// 
			// nudButtonWidth
			// 
			this.nudButtonWidth.Location = new System.Drawing.Point(97, 47);
			this.nudButtonWidth.Maximum = int.MaxValue;
			this.nudButtonWidth.Name = "m_nudButtonWidth";
			this.nudButtonWidth.Size = new System.Drawing.Size(60, 21);
			this.nudButtonWidth.TabIndex = 5;
			this.toolTip1.SetToolTip(this.nudButtonWidth, "Button width (height for vertical orientation); enter 0 for auto-sizing");
			this.nudButtonWidth.ValueChanged += new System.EventHandler(this.nudButtonWidth_ValueChanged);
			// 
			// cmbButtonAlign
			// 
			this.cmbButtonAlign.FormattingEnabled = true;
			this.cmbButtonAlign.Location = new System.Drawing.Point(97, 19);
			this.cmbButtonAlign.Name = "m_cmbButtonAlign";
			this.cmbButtonAlign.Size = new System.Drawing.Size(121, 21);
			this.cmbButtonAlign.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cmbButtonAlign, "Button alignment");
			this.cmbButtonAlign.SelectedIndexChanged += new System.EventHandler(this.cmbButtonAlign_SelectedIndexChanged);
			// 
			// cmbToolBarStyle
			// 
			this.cmbToolBarStyle.FormattingEnabled = true;
			this.cmbToolBarStyle.Location = new System.Drawing.Point(124, 15);
			this.cmbToolBarStyle.Name = "m_cmbToolBarStyle";
			this.cmbToolBarStyle.Size = new System.Drawing.Size(139, 21);
			this.cmbToolBarStyle.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cmbToolBarStyle, "Toolbar style (regular or menu-like)");
			this.cmbToolBarStyle.SelectedIndexChanged += new System.EventHandler(this.cmbToolBarStyle_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 23);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(58, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Alignment:";
			this.toolTip1.SetToolTip(this.label5, "Button alignment");
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkWrapText);
			this.groupBox1.Controls.Add(this.nudButtonWidth);
			this.groupBox1.Controls.Add(this.cmbButtonAlign);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.nudMinButtonSize);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 81);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(454, 77);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Buttons";
			// 
			// chkWrapText
			// 
			this.chkWrapText.AutoSize = true;
			this.chkWrapText.Location = new System.Drawing.Point(259, 48);
			this.chkWrapText.Name = "m_chkWrapText";
			this.chkWrapText.Size = new System.Drawing.Size(126, 17);
			this.chkWrapText.TabIndex = 6;
			this.chkWrapText.Text = "Wrap text in buttons";
			this.toolTip1.SetToolTip(this.chkWrapText, "Indicates whether to wrap button text if it does not fit");
			this.chkWrapText.UseVisualStyleBackColor = true;
			this.chkWrapText.CheckedChanged += new System.EventHandler(this.chkWrapText_CheckedChanged);
			// 
			// chkButtonLookEnforceVert
			// 
			this.chkButtonLookEnforceVert.AutoSize = true;
			this.chkButtonLookEnforceVert.Location = new System.Drawing.Point(9, 74);
			this.chkButtonLookEnforceVert.Name = "m_chkButtonLookEnforceVert";
			this.chkButtonLookEnforceVert.Size = new System.Drawing.Size(153, 17);
			this.chkButtonLookEnforceVert.TabIndex = 4;
			this.chkButtonLookEnforceVert.Text = "Enforce look on all buttons";
			this.toolTip1.SetToolTip(this.chkButtonLookEnforceVert, "Enforce specified look on all buttons in vertical orientation");
			this.chkButtonLookEnforceVert.UseVisualStyleBackColor = true;
			this.chkButtonLookEnforceVert.CheckedChanged += new System.EventHandler(this.chkButtonLookEnforceVert_CheckedChanged);
			// 
			// chkButtonLookEnforceHorz
			// 
			this.chkButtonLookEnforceHorz.AutoSize = true;
			this.chkButtonLookEnforceHorz.Location = new System.Drawing.Point(6, 74);
			this.chkButtonLookEnforceHorz.Name = "m_chkButtonLookEnforceHorz";
			this.chkButtonLookEnforceHorz.Size = new System.Drawing.Size(153, 17);
			this.chkButtonLookEnforceHorz.TabIndex = 4;
			this.chkButtonLookEnforceHorz.Text = "Enforce look on all buttons";
			this.toolTip1.SetToolTip(this.chkButtonLookEnforceHorz, "Enforce specified look on all buttons in horizontal orientation");
			this.chkButtonLookEnforceHorz.UseVisualStyleBackColor = true;
			this.chkButtonLookEnforceHorz.CheckedChanged += new System.EventHandler(this.chkButtonLookEnforceHorz_CheckedChanged);
			// 
			// cmbButtonLookVert
			// 
			this.cmbButtonLookVert.FormattingEnabled = true;
			this.cmbButtonLookVert.Location = new System.Drawing.Point(97, 47);
			this.cmbButtonLookVert.Name = "m_cmbButtonLookVert";
			this.cmbButtonLookVert.Size = new System.Drawing.Size(121, 21);
			this.cmbButtonLookVert.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cmbButtonLookVert, "Button look for vertical toolbar orientation");
			this.cmbButtonLookVert.SelectedIndexChanged += new System.EventHandler(this.cmbButtonLookVert_SelectedIndexChanged);
			// 
			// cmbButtonLayoutVert
			// 
			this.cmbButtonLayoutVert.FormattingEnabled = true;
			this.cmbButtonLayoutVert.Location = new System.Drawing.Point(97, 20);
			this.cmbButtonLayoutVert.Name = "m_cmbButtonLayoutVert";
			this.cmbButtonLayoutVert.Size = new System.Drawing.Size(121, 21);
			this.cmbButtonLayoutVert.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cmbButtonLayoutVert, "Layout of image and text in buttons for vertical toolbar orientation");
			this.cmbButtonLayoutVert.SelectedIndexChanged += new System.EventHandler(this.cmbButtonLayoutVert_SelectedIndexChanged);
			// 
			// cmbButtonLookHorz
			// 
			this.cmbButtonLookHorz.FormattingEnabled = true;
			this.cmbButtonLookHorz.Location = new System.Drawing.Point(97, 47);
			this.cmbButtonLookHorz.Name = "m_cmbButtonLookHorz";
			this.cmbButtonLookHorz.Size = new System.Drawing.Size(121, 21);
			this.cmbButtonLookHorz.TabIndex = 3;
			this.toolTip1.SetToolTip(this.cmbButtonLookHorz, "Button look for horizontal toolbar orientation");
			this.cmbButtonLookHorz.SelectedIndexChanged += new System.EventHandler(this.cmbButtonLookHorz_SelectedIndexChanged);
			// 
			// cmbButtonLayoutHorz
			// 
			this.cmbButtonLayoutHorz.FormattingEnabled = true;
			this.cmbButtonLayoutHorz.Location = new System.Drawing.Point(97, 20);
			this.cmbButtonLayoutHorz.Name = "m_cmbButtonLayoutHorz";
			this.cmbButtonLayoutHorz.Size = new System.Drawing.Size(121, 21);
			this.cmbButtonLayoutHorz.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cmbButtonLayoutHorz, "Layout of image and text in buttons for horizontal toolbar orientation");
			this.cmbButtonLayoutHorz.SelectedIndexChanged += new System.EventHandler(this.cmbButtonLayoutHorz_SelectedIndexChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.chkWrap);
			this.groupBox3.Controls.Add(this.chkMovable);
			this.groupBox3.Controls.Add(this.chkHorizontal);
			this.groupBox3.Controls.Add(this.cmbToolBarStyle);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 6);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(454, 69);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "General";
			// 
			// chkWrap
			// 
			this.chkWrap.AutoSize = true;
			this.chkWrap.Location = new System.Drawing.Point(239, 47);
			this.chkWrap.Name = "m_chkWrap";
			this.chkWrap.Size = new System.Drawing.Size(52, 17);
			this.chkWrap.TabIndex = 4;
			this.chkWrap.Text = "Wrap";
			this.toolTip1.SetToolTip(this.chkWrap, "Indicates whether to wrap the toolbar when some items do not fit in a single line" + ", or show a \"More...\" button");
			this.chkWrap.UseVisualStyleBackColor = true;
			this.chkWrap.CheckedChanged += new System.EventHandler(this.chkWrap_CheckedChanged);
			// 
			// chkMovable
			// 
			this.chkMovable.AutoSize = true;
			this.chkMovable.Location = new System.Drawing.Point(124, 47);
			this.chkMovable.Name = "m_chkMovable";
			this.chkMovable.Size = new System.Drawing.Size(66, 17);
			this.chkMovable.TabIndex = 3;
			this.chkMovable.Text = "Movable";
			this.toolTip1.SetToolTip(this.chkMovable, "Indicates whether the end user can move the toolbar ( used only if the toolbar is" +
					" placed in a CalviNixDock)");
			this.chkMovable.UseVisualStyleBackColor = true;
			this.chkMovable.CheckedChanged += new System.EventHandler(this.chkMovable_CheckedChanged);
			// 
			// chkHorizontal
			// 
			this.chkHorizontal.AutoSize = true;
			this.chkHorizontal.Location = new System.Drawing.Point(9, 47);
			this.chkHorizontal.Name = "m_chkHorizontal";
			this.chkHorizontal.Size = new System.Drawing.Size(74, 17);
			this.chkHorizontal.TabIndex = 2;
			this.chkHorizontal.Text = "Horizontal";
			this.toolTip1.SetToolTip(this.chkHorizontal, "Toolbar orientation (regular style toolbar only)");
			this.chkHorizontal.UseVisualStyleBackColor = true;
			this.chkHorizontal.CheckedChanged += new System.EventHandler(this.chkHorizontal_CheckedChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.cmbButtonLookHorz);
			this.groupBox4.Controls.Add(this.cmbButtonLayoutHorz);
			this.groupBox4.Controls.Add(this.chkButtonLookEnforceHorz);
			this.groupBox4.Controls.Add(this.label12);
			this.groupBox4.Controls.Add(this.label13);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(12, 164);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(224, 100);
			this.groupBox4.TabIndex = 2;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Horizontal orientation";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(6, 23);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(44, 13);
			this.label12.TabIndex = 0;
			this.label12.Text = "Layout:";
			this.toolTip1.SetToolTip(this.label12, "Layout of image and text in buttons for horizontal toolbar orientation");
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(6, 50);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(33, 13);
			this.label13.TabIndex = 2;
			this.label13.Text = "Look:";
			this.toolTip1.SetToolTip(this.label13, "Button look for horizontal toolbar orientation");
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.label15);
			this.groupBox5.Controls.Add(this.chkButtonLookEnforceVert);
			this.groupBox5.Controls.Add(this.label14);
			this.groupBox5.Controls.Add(this.cmbButtonLayoutVert);
			this.groupBox5.Controls.Add(this.cmbButtonLookVert);
			this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox5.Location = new System.Drawing.Point(242, 164);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(224, 100);
			this.groupBox5.TabIndex = 3;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Vertical orientation";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(6, 23);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(44, 13);
			this.label15.TabIndex = 0;
			this.label15.Text = "Layout:";
			this.toolTip1.SetToolTip(this.label15, "Layout of image and text in buttons for vertical toolbar orientation");
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(6, 50);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(33, 13);
			this.label14.TabIndex = 2;
			this.label14.Text = "Look:";
			this.toolTip1.SetToolTip(this.label14, "Button look for vertical toolbar orientation");
			// 
			// ToolBarLayoutForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 306);
			this.Name = "ToolBarLayoutForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinButtonSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudButtonWidth)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
