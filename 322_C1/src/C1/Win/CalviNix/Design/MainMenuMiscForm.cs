/*
 * Shows and edits thirteen properties of a wrapped element, which it reads and writes by name
 * through the base class's GetValue, SetValue, CanResetValue and ResetValue. RefreshControlsValues
 * copies the element's current values into check boxes, spinners and a cursor editor. Each
 * control's change handler, wired in InitializeComponent, writes its one value back. The size and
 * margin handlers read the current struct value and replace only the part that was edited. OnLoad
 * supplies the cursor editor with its type editor and context, and RefreshControlsState and
 * ResetValuesToDefault cover the same thirteen names.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Form used to edit some main menu properties.
	/// </summary>
	internal class MainMenuMiscForm : BaseFloatieForm
	{
		/// <summary>
		/// Disposed in Dispose only when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grpBehavior;
		/// <summary>
		/// Edits the Cursor property; it can open an editor only after OnLoad has given it a
		/// descriptor context and a UITypeEditor.
		/// </summary>
		private C1.Util.Design.ExternalEditorWrapper exwCursor;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkEnabled;
		/// <summary>
		/// The four size spinners and nudMargin_Bottom accept 0 to 10000 (default Minimum of 0,
		/// Maximum set in InitializeComponent); assigning a value outside that range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudMinimumSize_Width;
		private System.Windows.Forms.NumericUpDown nudMinimumSize_Height;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudMaximumSize_Width;
		private System.Windows.Forms.NumericUpDown nudMaximumSize_Height;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox chkVisible;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkGenerateMember;
		private System.Windows.Forms.CheckBox chkLocked;
		private System.Windows.Forms.Label label9;
		/// <summary>
		/// Edits only the Bottom edge of Margin, and the other three edges pass through unchanged.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudMargin_Bottom;
		private System.Windows.Forms.CheckBox chkShowInvisibleItems;
		private System.Windows.Forms.CheckBox chkUseWaitCursor;
		private System.Windows.Forms.CheckBox chkCanMerge;
		private System.Windows.Forms.CheckBox chkShowToolTips;
		private System.Windows.Forms.CheckBox chkWrap;

		/// <summary>
		/// Initializes a new instance of the <see cref="MainMenuMiscForm"/> class.
		/// </summary>
		public MainMenuMiscForm() : base()
		{
			// Builds the controls only; unlike the component constructor, it does no localization
			// or tooltip replacement.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MainMenuMiscForm"/> class.
		/// </summary>
		/// <param name="component">The <see cref="System.ComponentModel.IComponent"/> the floatie wraps.</param>
		public MainMenuMiscForm(object component) : base(component)
		{
			// The controls must exist before LocalizeControl and SetToolTip can reach them, so
			// this call comes first.
			InitializeComponent();

			// Localize the form.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(MainMenuMiscForm));

			// SetToolTip replaces the English tooltips set in InitializeComponent with localized
			// text; each label shares its input's text so hovering over either shows the same
			// hint.
			toolTip1.SetToolTip(chkUseWaitCursor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.UseWaitCursorToolTip);
			toolTip1.SetToolTip(exwCursor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.CursorToolTip);
			toolTip1.SetToolTip(label1, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.CursorToolTip);
			toolTip1.SetToolTip(chkVisible, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.VisibleToolTip);
			toolTip1.SetToolTip(chkEnabled, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.EnabledToolTip);
			toolTip1.SetToolTip(nudMinimumSize_Height, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MinimumSizeHeightToolTip);
			toolTip1.SetToolTip(label5, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MinimumSizeHeightToolTip);
			toolTip1.SetToolTip(nudMaximumSize_Width, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MaximumSizeWidthToolTip);
			toolTip1.SetToolTip(label4, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MinimumSizeWidthToolTip);
			toolTip1.SetToolTip(nudMinimumSize_Width, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MinimumSizeWidthToolTip);
			toolTip1.SetToolTip(label6, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MaximumSizeWidthToolTip);
			toolTip1.SetToolTip(label3, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MinimumSizeLabelToolTip);
			toolTip1.SetToolTip(nudMaximumSize_Height, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MaximumSizeHeightToolTip);
			toolTip1.SetToolTip(label7, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MaximumSizeHeightToolTip);
			toolTip1.SetToolTip(label8, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MaximumSizeLabelToolTip);
			toolTip1.SetToolTip(chkShowInvisibleItems, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.ShowInvisibleItemsToolTip);
			toolTip1.SetToolTip(chkLocked, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.LockedToolTip);
			toolTip1.SetToolTip(chkGenerateMember, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.GenerateMemberToolTip);
			toolTip1.SetToolTip(label9, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MarginBottomToolTip);
			toolTip1.SetToolTip(nudMargin_Bottom, C1.Win.CalviNix.Localization.DesignStrings.Floaties.MainMenuMisc.MarginBottomToolTip);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Load"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Prepare the cursor editor.
			PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_element)["Cursor"];
			// The context bundles the element, its Cursor descriptor and the service's designer
			// and provider for the editor. propDesc is used without a null check, so the element
			// must expose a property named Cursor.
			DesignerPropertyContext context = new DesignerPropertyContext(_element, propDesc, _floatieService.Designer, _floatieService.Provider);
			this.exwCursor.TypeDescriptorContext = context;
			// The as cast leaves Editor null when the descriptor has no editor or one that is not
			// a UITypeEditor.
			this.exwCursor.Editor = propDesc.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor;
		}

		/// <summary>
		/// Updates controls values given the current inplace editor value.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			// Assigning Checked or Value below raises the CheckedChanged and ValueChanged handlers
			// whenever the value differs, and those handlers call SetValue; all these assignments
			// run between BeginUpdate and EndUpdate.
			BeginUpdate();
			this.exwCursor.Value = GetValue("Cursor");
			this.chkUseWaitCursor.Checked = (bool)GetValue("UseWaitCursor");
			this.chkEnabled.Checked = (bool)GetValue("Enabled");
			this.chkVisible.Checked = (bool)GetValue("Visible");
			// Each unboxing cast throws InvalidCastException if the named property returns another
			// type, and the Width and Height lines each call GetValue separately.
			this.nudMinimumSize_Width.Value = ((Size)GetValue("MinimumSize")).Width;
			this.nudMinimumSize_Height.Value = ((Size)GetValue("MinimumSize")).Height;
			this.nudMaximumSize_Width.Value = ((Size)GetValue("MaximumSize")).Width;
			this.nudMaximumSize_Height.Value = ((Size)GetValue("MaximumSize")).Height;
			// For an inherited component GenerateMember is not loaded; the box is disabled and
			// keeps whatever Checked state it already had.
			if (_floatieService.InheritanceAttribute == InheritanceAttribute.NotInherited)
			{
				this.chkGenerateMember.Checked = (bool)GetValue("GenerateMember");
			}
			else
			{
				this.chkGenerateMember.Enabled = false;
			}
			this.chkLocked.Checked = (bool)GetValue("Locked");
			// Only the bottom spinner is refreshed from this Padding copy, because the form edits
			// no other edge.
			Padding margin = (Padding)GetValue("Margin");
			this.nudMargin_Bottom.Value = margin.Bottom;
			this.chkShowInvisibleItems.Checked = (bool)GetValue("ShowInvisibleItems");
			this.chkCanMerge.Checked = (bool)GetValue("CanMerge");
			this.chkShowToolTips.Checked = (bool)GetValue("ShowToolTips");
			this.chkWrap.Checked = (bool)GetValue("Wrap");
			EndUpdate();
		}

		/// <summary>
		/// Updates the state of the controls.
		/// </summary>
		/// <returns>true if the reset link should be enabled, false otherwise.</returns>
		protected override bool RefreshControlsState()
		{
			// The single | evaluates every CanResetValue call instead of stopping at the first
			// true; the result is true when any of the thirteen properties can be reset, and the
			// false start value does not change it.
			bool ret = false;
			return ret | CanResetValue("Cursor") | CanResetValue("UseWaitCursor") | CanResetValue("Enabled")
				| CanResetValue("Visible") | CanResetValue("MinimumSize") | CanResetValue("MaximumSize")
				| CanResetValue("GenerateMember") | CanResetValue("Locked") | CanResetValue("Margin")
				| CanResetValue("ShowInvisibleItems") | CanResetValue("CanMerge") | CanResetValue("ShowToolTips") | CanResetValue("Wrap");
		}

		/// <summary>
		/// Resets inplace editor values to their defaults.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			// Resets the same thirteen names that RefreshControlsState checks, so both lists must
			// change together when a property is added.
			ResetValue("Cursor");
			ResetValue("UseWaitCursor");
			ResetValue("Enabled");
			ResetValue("Visible");
			ResetValue("MinimumSize");
			ResetValue("MaximumSize");
			ResetValue("GenerateMember");
			ResetValue("Locked");
			ResetValue("Margin");
			ResetValue("ShowInvisibleItems");
			ResetValue("CanMerge");
			ResetValue("ShowToolTips");
			ResetValue("Wrap");
		}

		/// <summary>
		/// Handles the ValueChanged event of the cursor editor.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void exwCursor_ValueChanged(object sender, EventArgs e)
		{
			// Passes the editor's value through unchanged; it comes from the UITypeEditor attached
			// in OnLoad.
			SetValue("Cursor", this.exwCursor.Value);
		}

		/// <summary>
		/// Handles the CheckedChanged event of the Enabled check box.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void chkEnabled_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Enabled", this.chkEnabled.Checked);
		}

		private void chkVisible_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Visible", this.chkVisible.Checked);
		}

		/// <summary>
		/// Keeps the current height: with MinimumSize at 100x20 and the width spinner set to 150,
		/// SetValue receives 150x20. The decimal-to-int cast drops fractions, but the spinner sets
		/// no decimal places, so its values are whole.
		/// </summary>
		private void nudMinimumSize_Width_ValueChanged(object sender, EventArgs e)
		{
			Size minimumSize = new Size((int)this.nudMinimumSize_Width.Value, ((Size)GetValue("MinimumSize")).Height);
			SetValue("MinimumSize", minimumSize);
		}

		/// <summary>
		/// Mirror of the width handler: with MinimumSize at 100x20 and the height spinner at 30,
		/// SetValue receives 100x30.
		/// </summary>
		private void nudMinimumSize_Height_ValueChanged(object sender, EventArgs e)
		{
			Size minimumSize = new Size(((Size)GetValue("MinimumSize")).Width, (int)this.nudMinimumSize_Height.Value);
			SetValue("MinimumSize", minimumSize);
		}

		/// <summary>
		/// Same pattern for MaximumSize, keeping its current height and replacing only the width.
		/// </summary>
		private void nudMaximumSize_Width_ValueChanged(object sender, EventArgs e)
		{
			Size maximumSize = new Size((int)this.nudMaximumSize_Width.Value, ((Size)GetValue("MaximumSize")).Height);
			SetValue("MaximumSize", maximumSize);
		}

		/// <summary>
		/// Keeps the current MaximumSize width and replaces only the height.
		/// </summary>
		private void nudMaximumSize_Height_ValueChanged(object sender, EventArgs e)
		{
			Size maximumSize = new Size(((Size)GetValue("MaximumSize")).Width, (int)this.nudMaximumSize_Height.Value);
			SetValue("MaximumSize", maximumSize);
		}

		/// <summary>
		/// RefreshControlsValues disables this box for inherited components, so user clicks reach
		/// this handler only for non-inherited ones.
		/// </summary>
		private void chkGenerateMember_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("GenerateMember", this.chkGenerateMember.Checked);
		}

		private void chkLocked_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Locked", this.chkLocked.Checked);
		}

		/// <summary>
		/// Example: Margin of (0,2,0,2) with the spinner at 5 becomes (0,2,0,5). The whole Padding
		/// must be written back, because it is a struct and changing the local copy alone does not
		/// touch the element.
		/// </summary>
		private void nudMargin_Bottom_ValueChanged(object sender, EventArgs e)
		{
			Padding margin = (Padding)GetValue("Margin");
			margin.Bottom = (int)this.nudMargin_Bottom.Value;
			SetValue("Margin", margin);
		}

		private void chkShowInvisibleItems_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ShowInvisibleItems", this.chkShowInvisibleItems.Checked);
		}

		private void chkUseWaitCursor_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("UseWaitCursor", this.chkUseWaitCursor.Checked);
		}

		private void chkCanMerge_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("CanMerge", this.chkCanMerge.Checked);
		}

		private void chkShowToolTips_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ShowToolTips", this.chkShowToolTips.Checked);
		}

		private void chkWrap_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Wrap", this.chkWrap.Checked);
		}


		/// <summary>
		/// Releases the unmanaged resources used by the Windows.Forms.UserControl and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on an explicit Dispose, not from a finalizer;
			// base.Dispose then releases the form and its child controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpBehavior = new System.Windows.Forms.GroupBox();
			this.chkUseWaitCursor = new System.Windows.Forms.CheckBox();
			this.exwCursor = new C1.Util.Design.ExternalEditorWrapper();
			this.label1 = new System.Windows.Forms.Label();
			this.chkWrap = new System.Windows.Forms.CheckBox();
			this.chkShowToolTips = new System.Windows.Forms.CheckBox();
			this.chkCanMerge = new System.Windows.Forms.CheckBox();
			this.chkVisible = new System.Windows.Forms.CheckBox();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.nudMinimumSize_Height = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.nudMaximumSize_Width = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.nudMinimumSize_Width = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.nudMaximumSize_Height = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkShowInvisibleItems = new System.Windows.Forms.CheckBox();
			this.chkLocked = new System.Windows.Forms.CheckBox();
			this.chkGenerateMember = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this.nudMargin_Bottom = new System.Windows.Forms.NumericUpDown();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.grpBehavior.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Height)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Width)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Width)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Height)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMargin_Bottom)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(478, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.grpBehavior);
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(478, 229);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.grpBehavior, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 211);
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Miscellaneous";
			// 
			// grpBehavior
			// 
			this.grpBehavior.Controls.Add(this.chkUseWaitCursor);
			this.grpBehavior.Controls.Add(this.exwCursor);
			this.grpBehavior.Controls.Add(this.label1);
			this.grpBehavior.Controls.Add(this.chkWrap);
			this.grpBehavior.Controls.Add(this.chkShowToolTips);
			this.grpBehavior.Controls.Add(this.chkCanMerge);
			this.grpBehavior.Controls.Add(this.chkVisible);
			this.grpBehavior.Controls.Add(this.chkEnabled);
			this.grpBehavior.Controls.Add(this.nudMinimumSize_Height);
			this.grpBehavior.Controls.Add(this.label5);
			this.grpBehavior.Controls.Add(this.nudMaximumSize_Width);
			this.grpBehavior.Controls.Add(this.label4);
			this.grpBehavior.Controls.Add(this.nudMinimumSize_Width);
			this.grpBehavior.Controls.Add(this.label6);
			this.grpBehavior.Controls.Add(this.label3);
			this.grpBehavior.Controls.Add(this.nudMaximumSize_Height);
			this.grpBehavior.Controls.Add(this.label7);
			this.grpBehavior.Controls.Add(this.label8);
			this.grpBehavior.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpBehavior.Location = new System.Drawing.Point(12, 6);
			this.grpBehavior.Name = "grpBehavior";
			this.grpBehavior.Size = new System.Drawing.Size(454, 125);
			this.grpBehavior.TabIndex = 0;
			this.grpBehavior.TabStop = false;
			this.grpBehavior.Text = "Behavior";
			// 
			// chkUseWaitCursor
			// 
			this.chkUseWaitCursor.AutoSize = true;
			this.chkUseWaitCursor.Location = new System.Drawing.Point(255, 100);
			this.chkUseWaitCursor.Name = "m_chkUseWaitCursor";
			this.chkUseWaitCursor.Size = new System.Drawing.Size(100, 17);
			this.chkUseWaitCursor.TabIndex = 17;
			this.chkUseWaitCursor.Text = "Use wait cursor";
			this.toolTip1.SetToolTip(this.chkUseWaitCursor, "Indicates whether to use wait cursor");
			this.chkUseWaitCursor.UseVisualStyleBackColor = true;
			this.chkUseWaitCursor.CheckedChanged += new System.EventHandler(this.chkUseWaitCursor_CheckedChanged);
			// 
			// exwCursor
			// 
			this.exwCursor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.exwCursor.FormattingEnabled = true;
			this.exwCursor.Location = new System.Drawing.Point(66, 97);
			this.exwCursor.Name = "m_exwCursor";
			this.exwCursor.Size = new System.Drawing.Size(144, 22);
			this.exwCursor.TabIndex = 16;
			this.toolTip1.SetToolTip(this.exwCursor, "MainMenu cursor");
			this.exwCursor.ValueChanged += new System.EventHandler(this.exwCursor_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 100);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(43, 13);
			this.label1.TabIndex = 15;
			this.label1.Text = "Cursor:";
			this.toolTip1.SetToolTip(this.label1, "MainMenu cursor");
			// 
			// chkWrap
			// 
			this.chkWrap.AutoSize = true;
			this.chkWrap.Location = new System.Drawing.Point(384, 20);
			this.chkWrap.Name = "m_chkWrap";
			this.chkWrap.Size = new System.Drawing.Size(52, 17);
			this.chkWrap.TabIndex = 4;
			this.chkWrap.Text = "Wrap";
			this.chkWrap.UseVisualStyleBackColor = true;
			this.chkWrap.CheckedChanged += new System.EventHandler(this.chkWrap_CheckedChanged);
			// 
			// chkShowToolTips
			// 
			this.chkShowToolTips.AutoSize = true;
			this.chkShowToolTips.Location = new System.Drawing.Point(255, 20);
			this.chkShowToolTips.Name = "m_chkShowToolTips";
			this.chkShowToolTips.Size = new System.Drawing.Size(90, 17);
			this.chkShowToolTips.TabIndex = 3;
			this.chkShowToolTips.Text = "Show tooltips";
			this.chkShowToolTips.UseVisualStyleBackColor = true;
			this.chkShowToolTips.CheckedChanged += new System.EventHandler(this.chkShowToolTips_CheckedChanged);
			// 
			// chkCanMerge
			// 
			this.chkCanMerge.AutoSize = true;
			this.chkCanMerge.Location = new System.Drawing.Point(150, 20);
			this.chkCanMerge.Name = "m_chkCanMerge";
			this.chkCanMerge.Size = new System.Drawing.Size(78, 17);
			this.chkCanMerge.TabIndex = 2;
			this.chkCanMerge.Text = "Can merge";
			this.chkCanMerge.UseVisualStyleBackColor = true;
			this.chkCanMerge.CheckedChanged += new System.EventHandler(this.chkCanMerge_CheckedChanged);
			// 
			// chkVisible
			// 
			this.chkVisible.AutoSize = true;
			this.chkVisible.Location = new System.Drawing.Point(79, 20);
			this.chkVisible.Name = "m_chkVisible";
			this.chkVisible.Size = new System.Drawing.Size(55, 17);
			this.chkVisible.TabIndex = 1;
			this.chkVisible.Text = "Visible";
			this.toolTip1.SetToolTip(this.chkVisible, "Indicates whether the mainmenu is visible");
			this.chkVisible.UseVisualStyleBackColor = true;
			this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(6, 20);
			this.chkEnabled.Name = "m_chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(64, 17);
			this.chkEnabled.TabIndex = 0;
			this.chkEnabled.Text = "Enabled";
			this.toolTip1.SetToolTip(this.chkEnabled, "Indicates whether the mainmenu is enabled");
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
			// 
			// nudMinimumSize_Height
			// 
			this.nudMinimumSize_Height.Location = new System.Drawing.Point(285, 43);
			this.nudMinimumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMinimumSize_Height.Name = "m_nudMinimumSize_Height";
			this.nudMinimumSize_Height.Size = new System.Drawing.Size(60, 21);
			this.nudMinimumSize_Height.TabIndex = 9;
			this.toolTip1.SetToolTip(this.nudMinimumSize_Height, "Minimum height of the mainmenu");
			this.nudMinimumSize_Height.ValueChanged += new System.EventHandler(this.nudMinimumSize_Height_ValueChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(228, 45);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(51, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Height:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label5, "Minimum height of the mainmenu");
			// 
			// nudMaximumSize_Width
			// 
			this.nudMaximumSize_Width.Location = new System.Drawing.Point(150, 70);
			this.nudMaximumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMaximumSize_Width.Name = "m_nudMaximumSize_Width";
			this.nudMaximumSize_Width.Size = new System.Drawing.Size(60, 21);
			this.nudMaximumSize_Width.TabIndex = 12;
			this.toolTip1.SetToolTip(this.nudMaximumSize_Width, "Maximum width of the mainmenu");
			this.nudMaximumSize_Width.ValueChanged += new System.EventHandler(this.nudMaximumSize_Width_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(92, 45);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(52, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Width:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label4, "Minimum width of the mainmenu");
			// 
			// nudMinimumSize_Width
			// 
			this.nudMinimumSize_Width.Location = new System.Drawing.Point(150, 43);
			this.nudMinimumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMinimumSize_Width.Name = "m_nudMinimumSize_Width";
			this.nudMinimumSize_Width.Size = new System.Drawing.Size(60, 21);
			this.nudMinimumSize_Width.TabIndex = 7;
			this.toolTip1.SetToolTip(this.nudMinimumSize_Width, "Minimum width of the mainmenu");
			this.nudMinimumSize_Width.ValueChanged += new System.EventHandler(this.nudMinimumSize_Width_ValueChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(92, 72);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(52, 13);
			this.label6.TabIndex = 11;
			this.label6.Text = "Width:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label6, "Maximum width of the mainmenu");
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 45);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Minimum size:";
			this.toolTip1.SetToolTip(this.label3, "Minimum size of the mainmenu");
			// 
			// nudMaximumSize_Height
			// 
			this.nudMaximumSize_Height.Location = new System.Drawing.Point(285, 70);
			this.nudMaximumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMaximumSize_Height.Name = "m_nudMaximumSize_Height";
			this.nudMaximumSize_Height.Size = new System.Drawing.Size(60, 21);
			this.nudMaximumSize_Height.TabIndex = 14;
			this.toolTip1.SetToolTip(this.nudMaximumSize_Height, "Maximum height of the mainmenu");
			this.nudMaximumSize_Height.ValueChanged += new System.EventHandler(this.nudMaximumSize_Height_ValueChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(228, 72);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(51, 13);
			this.label7.TabIndex = 13;
			this.label7.Text = "Height:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip1.SetToolTip(this.label7, "Maximum height of the mainmenu");
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(6, 72);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(76, 13);
			this.label8.TabIndex = 10;
			this.label8.Text = "Maximum size:";
			this.toolTip1.SetToolTip(this.label8, "Maximum size of the mainmenu");
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkShowInvisibleItems);
			this.groupBox1.Controls.Add(this.chkLocked);
			this.groupBox1.Controls.Add(this.chkGenerateMember);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.nudMargin_Bottom);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 137);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(454, 71);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Design";
			// 
			// chkShowInvisibleItems
			// 
			this.chkShowInvisibleItems.AutoSize = true;
			this.chkShowInvisibleItems.Location = new System.Drawing.Point(255, 20);
			this.chkShowInvisibleItems.Name = "m_chkShowInvisibleItems";
			this.chkShowInvisibleItems.Size = new System.Drawing.Size(120, 17);
			this.chkShowInvisibleItems.TabIndex = 2;
			this.chkShowInvisibleItems.Text = "Show invisible items";
			this.toolTip1.SetToolTip(this.chkShowInvisibleItems, "Indicates whether to show invisible items in the designer");
			this.chkShowInvisibleItems.UseVisualStyleBackColor = true;
			this.chkShowInvisibleItems.CheckedChanged += new System.EventHandler(this.chkShowInvisibleItems_CheckedChanged);
			// 
			// chkLocked
			// 
			this.chkLocked.AutoSize = true;
			this.chkLocked.Location = new System.Drawing.Point(150, 20);
			this.chkLocked.Name = "m_chkLocked";
			this.chkLocked.Size = new System.Drawing.Size(59, 17);
			this.chkLocked.TabIndex = 1;
			this.chkLocked.Text = "Locked";
			this.toolTip1.SetToolTip(this.chkLocked, "Indicates whether the mainmenu is locked");
			this.chkLocked.UseVisualStyleBackColor = true;
			this.chkLocked.CheckedChanged += new System.EventHandler(this.chkLocked_CheckedChanged);
			// 
			// chkGenerateMember
			// 
			this.chkGenerateMember.AutoSize = true;
			this.chkGenerateMember.Location = new System.Drawing.Point(6, 20);
			this.chkGenerateMember.Name = "m_chkGenerateMember";
			this.chkGenerateMember.Size = new System.Drawing.Size(112, 17);
			this.chkGenerateMember.TabIndex = 0;
			this.chkGenerateMember.Text = "Generate member";
			this.toolTip1.SetToolTip(this.chkGenerateMember, "Indicates whether to generate member for the mainmenu");
			this.chkGenerateMember.UseVisualStyleBackColor = true;
			this.chkGenerateMember.CheckedChanged += new System.EventHandler(this.chkGenerateMember_CheckedChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 45);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(80, 13);
			this.label9.TabIndex = 3;
			this.label9.Text = "Bottom margin:";
			this.toolTip1.SetToolTip(this.label9, "Margins");
			// 
			// nudMargin_Bottom
			// 
			this.nudMargin_Bottom.Location = new System.Drawing.Point(150, 43);
			this.nudMargin_Bottom.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMargin_Bottom.Name = "m_nudMargin_Bottom";
			this.nudMargin_Bottom.Size = new System.Drawing.Size(60, 21);
			this.nudMargin_Bottom.TabIndex = 4;
			this.toolTip1.SetToolTip(this.nudMargin_Bottom, "Bottom margin");
			this.nudMargin_Bottom.ValueChanged += new System.EventHandler(this.nudMargin_Bottom_ValueChanged);
			// 
			// MainMenuMiscForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 248);
			this.Name = "MainMenuMiscForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.grpBehavior.ResumeLayout(false);
			this.grpBehavior.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Height)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Width)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Width)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Height)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMargin_Bottom)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
