/*
 * A design-time floating panel that edits a fixed set of properties on the base form's `_element`,
 * reading and writing each property by name through the inherited `GetValue`, `SetValue`,
 * `CanResetValue` and `ResetValue`. `OnLoad` connects the Cursor, Dock and Anchor editor wrappers
 * to their property descriptors. `RefreshControlsValues` copies the current property values into
 * the check boxes, spin boxes and wrappers. Each control's change handler then writes its new
 * value back under the same property name. `RefreshControlsState` and `ResetValuesToDefault` both
 * work over the same fourteen property names, so the reset link clears exactly the properties
 * whose state is checked.
 */
namespace C1.Win.CalviNix.Design
{
	#region Namespaces.

	using System;
	using System.Windows.Forms;
	using C1.Win.CalviNix;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using C1.Win.CalviNix.Localization;
	using C1.Win.Localization;
	using System.Drawing.Design;
	#endregion

	internal class OutBarMiscForm : BaseFloatieForm
	{
		#region Ctors.

		/// <summary>
		/// Builds the controls only; unlike the component constructor, it does not localize them.
		/// </summary>
		public OutBarMiscForm()
		{
			InitializeComponent();
		}

		public OutBarMiscForm(object component)
			: base(component)
		{
			InitializeComponent();
			// Runs after `InitializeComponent` so that the child controls whose texts get
			// localized already exist.
			StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(OutBarMiscForm));
		}

		#endregion

		#region Overrides

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The element must expose a property named exactly "Cursor", because `Find` is
			// case-sensitive here and returns null otherwise. The same holds for "Dock" and
			// "Anchor" below.
			var pd = TypeDescriptor.GetProperties(_element).Find("Cursor", false);
			// The context bundles the element, its descriptor and the floatie service's designer
			// and provider, so the wrapper's editor can work on the live property.
			exwCursor.TypeDescriptorContext = new DesignerPropertyContext(_element, pd, _floatieService.Designer, _floatieService.Provider);
			// `GetEditor` returns null when no `UITypeEditor` is registered for the property,
			// leaving the wrapper without a drop-down editor.
			exwCursor.Editor = pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;

			pd = TypeDescriptor.GetProperties(_element).Find("Dock", false);
			exwDock.TypeDescriptorContext = new DesignerPropertyContext(_element, pd, _floatieService.Designer, _floatieService.Provider);
			exwDock.Editor = pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;

			pd = TypeDescriptor.GetProperties(_element).Find("Anchor", false);
			exwAnchor.TypeDescriptorContext = new DesignerPropertyContext(_element, pd, _floatieService.Designer, _floatieService.Provider);
			exwAnchor.Editor = pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
		}

		protected override void RefreshControlsValues()
		{
			// Assigning `Checked` or `Value` below raises the change handlers, which call
			// `SetValue`; the whole refresh is bracketed by the base form's
			// `BeginUpdate`/`EndUpdate`.
			BeginUpdate();

			chkAnimate.Checked = (bool)this.GetValue("Animate");
			chkShowScrollButtons.Checked = (bool)this.GetValue("ShowScrollButtons");
			chkShowToolTips.Checked = (bool)this.GetValue("ShowToolTips");
			chkEnabled.Checked = (bool)this.GetValue("Enabled");
			chkVisible.Checked = (bool)this.GetValue("Visible");
			chkShowInvisibleItems.Checked = (bool)this.GetValue("ShowInvisibleItems");

			// `NumericUpDown` throws `ArgumentOutOfRangeException` when the value falls outside
			// 0..10000, the range set in `InitializeComponent`. A `MinimumSize` width of 12000,
			// for example, would fail here.
			nudMinimumSize_Width.Value = (decimal)((System.Drawing.Size)this.GetValue("MinimumSize")).Width;
			nudMinimumSize_Height.Value = (decimal)((System.Drawing.Size)this.GetValue("MinimumSize")).Height;

			nudMaximumSize_Width.Value = (decimal)((System.Drawing.Size)this.GetValue("MaximumSize")).Width;
			nudMaximumSize_Height.Value = (decimal)((System.Drawing.Size)this.GetValue("MaximumSize")).Height;
			exwDock.Value = GetValue("Dock");

			exwCursor.Value = GetValue("Cursor");
			chkUseWaitCursor.Checked = (bool)this.GetValue("UseWaitCursor");

			exwAnchor.Value = GetValue("Anchor");

			// For an inherited component, the Generate member box is disabled and its value is not
			// loaded.
			if (_floatieService.InheritanceAttribute == InheritanceAttribute.NotInherited)
			{
				chkGenerateMember.Checked = (bool)this.GetValue("GenerateMember");
			}
			else
			{
				chkGenerateMember.Enabled = false;
			}

			chkLocked.Checked = (bool)this.GetValue("Locked");

			EndUpdate();
		}

		protected override bool RefreshControlsState()
		{
			bool res = false;

			// The non-short-circuit `|` calls `CanResetValue` for every property. The result is
			// true when at least one of them can be reset.
			res |= CanResetValue("Animate") | CanResetValue("ShowScrollButtons") | CanResetValue("ShowToolTips")
				| CanResetValue("ShowInvisibleItems") | CanResetValue("Enabled") | CanResetValue("Visible")
				| CanResetValue("MinimumSize") | CanResetValue("MaximumSize") | CanResetValue("Dock")
				| CanResetValue("Cursor") | CanResetValue("UseWaitCursor") | CanResetValue("Anchor")
				| CanResetValue("GenerateMember") | CanResetValue("Locked");

			return res;
		}

		/// <summary>
		/// Resets every property that `RefreshControlsState` checks, in a fixed order.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			ResetValue("Animate");
			ResetValue("ShowToolTips");
			ResetValue("ShowScrollButtons");
			ResetValue("ShowInvisibleItems");
			ResetValue("Enabled");
			ResetValue("Visible");
			ResetValue("MinimumSize");
			ResetValue("MaximumSize");
			ResetValue("Dock");
			ResetValue("Cursor");
			ResetValue("UseWaitCursor");
			ResetValue("Anchor");
			ResetValue("GenerateMember");
			ResetValue("Locked");
		}

		#endregion

		#region Event Handlers

		private void chkAnimate_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("Animate", chkAnimate.Checked);
		}

		private void chkShowScrollButtons_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("ShowScrollButtons", chkShowScrollButtons.Checked);
		}

		private void chkShowToolTips_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("ShowToolTips", chkShowToolTips.Checked);
		}

		private void chkEnabled_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("Enabled", chkEnabled.Checked);
		}

		private void chkVisible_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("Visible", chkVisible.Checked);
		}

		/// <summary>
		/// Rebuilds the whole `Size` so that the other dimension is kept. With `MinimumSize` at
		/// 100x40 and the width box set to 120, this writes 120x40. The three handlers below work
		/// the same way.
		/// </summary>
		private void nudMinimumSize_Width_ValueChanged(object sender, EventArgs e)
		{
			var oldValue = (System.Drawing.Size)this.GetValue("MinimumSize");
			var newValue = new System.Drawing.Size((int)nudMinimumSize_Width.Value, oldValue.Height);
			this.SetValue("MinimumSize", newValue);
		}

		private void nudMinimumSize_Height_ValueChanged(object sender, EventArgs e)
		{
			var oldValue = (System.Drawing.Size)this.GetValue("MinimumSize");
			var newValue = new System.Drawing.Size(oldValue.Width, (int)nudMinimumSize_Height.Value);
			this.SetValue("MinimumSize", newValue);
		}

		private void nudMaximumSize_Width_ValueChanged(object sender, EventArgs e)
		{
			var oldValue = (System.Drawing.Size)this.GetValue("MaximumSize");
			var newValue = new System.Drawing.Size((int)nudMaximumSize_Width.Value, oldValue.Height);
			this.SetValue("MaximumSize", newValue);
		}

		private void nudMaximumSize_Height_ValueChanged(object sender, EventArgs e)
		{
			var oldValue = (System.Drawing.Size)this.GetValue("MaximumSize");
			var newValue = new System.Drawing.Size(oldValue.Width, (int)nudMaximumSize_Height.Value);
			this.SetValue("MaximumSize", newValue);
		}

		/// <summary>
		/// The wrapper's `Value` is passed on as an object; any type conversion is left to
		/// `SetValue`.
		/// </summary>
		private void exwDock_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Dock", exwDock.Value);
		}

		private void exwCursor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Cursor", exwCursor.Value);
		}

		private void chkUseWaitCursor_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("UseWaitCursor", chkUseWaitCursor.Checked);
		}

		private void exwAnchor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Anchor", exwAnchor.Value);
		}

		private void chkGenerateMember_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("GenerateMember", chkGenerateMember.Checked);
		}

		private void chkLocked_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Locked", chkLocked.Checked);
		}

		private void chkShowInvisibleItems_CheckedChanged(object sender, EventArgs e)
		{
			this.SetValue("ShowInvisibleItems", chkShowInvisibleItems.Checked);
		}

		#endregion

		#region Dispose/Designer

		/// <summary>
		/// Disposes the component container only when `disposing` is true, then lets the base form
		/// release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose (disposing);
		}

		#region InitializeComponent

		/// <summary>
		/// Places two group boxes, Behavior and Design, inside the inherited `panelContent`, and
		/// subscribes every editing control to its change handler. The `SetChildIndex` calls fix
		/// the z-order of the boxes and the reset link.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpBehavior = new System.Windows.Forms.GroupBox();
			this.chkShowScrollButtons = new System.Windows.Forms.CheckBox();
			this.chkAnimate = new System.Windows.Forms.CheckBox();
			this.chkShowToolTips = new System.Windows.Forms.CheckBox();
			this.exwDock = new C1.Util.Design.ExternalEditorWrapper();
			this.exwAnchor = new C1.Util.Design.ExternalEditorWrapper();
			this.label1 = new System.Windows.Forms.Label();
			this.chkUseWaitCursor = new System.Windows.Forms.CheckBox();
			this.exwCursor = new C1.Util.Design.ExternalEditorWrapper();
			this.label2 = new System.Windows.Forms.Label();
			this.chkVisible = new System.Windows.Forms.CheckBox();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.nudMinimumSize_Height = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.nudMaximumSize_Width = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.nudMinimumSize_Width = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.nudMaximumSize_Height = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkLocked = new System.Windows.Forms.CheckBox();
			this.chkGenerateMember = new System.Windows.Forms.CheckBox();
			this.chkShowInvisibleItems = new System.Windows.Forms.CheckBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.grpBehavior.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Height)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Width)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Width)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Height)).BeginInit();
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
			this.panelContent.Controls.Add(this.grpBehavior);
			this.panelContent.Size = new System.Drawing.Size(478, 251);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.grpBehavior, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 233);
			this.toolTip1.SetToolTip(this.linkResetToDefault, "Reset all properties shown in this window to their default values");
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.TabIndex = 0;
			this.labFormCaption.Text = "Miscellaneous";
			// 
			// grpBehavior
			// 
			this.grpBehavior.Controls.Add(this.chkShowScrollButtons);
			this.grpBehavior.Controls.Add(this.chkAnimate);
			this.grpBehavior.Controls.Add(this.chkShowToolTips);
			this.grpBehavior.Controls.Add(this.exwDock);
			this.grpBehavior.Controls.Add(this.exwAnchor);
			this.grpBehavior.Controls.Add(this.label1);
			this.grpBehavior.Controls.Add(this.chkUseWaitCursor);
			this.grpBehavior.Controls.Add(this.exwCursor);
			this.grpBehavior.Controls.Add(this.label2);
			this.grpBehavior.Controls.Add(this.chkVisible);
			this.grpBehavior.Controls.Add(this.chkEnabled);
			this.grpBehavior.Controls.Add(this.label3);
			this.grpBehavior.Controls.Add(this.nudMinimumSize_Height);
			this.grpBehavior.Controls.Add(this.label5);
			this.grpBehavior.Controls.Add(this.nudMaximumSize_Width);
			this.grpBehavior.Controls.Add(this.label4);
			this.grpBehavior.Controls.Add(this.nudMinimumSize_Width);
			this.grpBehavior.Controls.Add(this.label6);
			this.grpBehavior.Controls.Add(this.label7);
			this.grpBehavior.Controls.Add(this.nudMaximumSize_Height);
			this.grpBehavior.Controls.Add(this.label8);
			this.grpBehavior.Controls.Add(this.label9);
			this.grpBehavior.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpBehavior.Location = new System.Drawing.Point(12, 6);
			this.grpBehavior.Name = "grpBehavior";
			this.grpBehavior.Size = new System.Drawing.Size(454, 175);
			this.grpBehavior.TabIndex = 0;
			this.grpBehavior.TabStop = false;
			this.grpBehavior.Text = "Behavior";
			// 
			// chkShowScrollButtons
			// 
			this.chkShowScrollButtons.AutoSize = true;
			this.chkShowScrollButtons.Location = new System.Drawing.Point(158, 20);
			this.chkShowScrollButtons.Name = "m_chkShowScrollButtons";
			this.chkShowScrollButtons.Size = new System.Drawing.Size(119, 17);
			this.chkShowScrollButtons.TabIndex = 1;
			this.chkShowScrollButtons.Text = "Show scroll buttons";
			this.chkShowScrollButtons.UseVisualStyleBackColor = true;
			this.chkShowScrollButtons.CheckedChanged += new System.EventHandler(this.chkShowScrollButtons_CheckedChanged);
			// 
			// chkAnimate
			// 
			this.chkAnimate.AutoSize = true;
			this.chkAnimate.Location = new System.Drawing.Point(6, 20);
			this.chkAnimate.Name = "m_chkAnimate";
			this.chkAnimate.Size = new System.Drawing.Size(130, 17);
			this.chkAnimate.TabIndex = 0;
			this.chkAnimate.Text = "Animate page change";
			this.chkAnimate.UseVisualStyleBackColor = true;
			this.chkAnimate.CheckedChanged += new System.EventHandler(this.chkAnimate_CheckedChanged);
			// 
			// chkShowToolTips
			// 
			this.chkShowToolTips.AutoSize = true;
			this.chkShowToolTips.Location = new System.Drawing.Point(310, 20);
			this.chkShowToolTips.Name = "m_chkShowToolTips";
			this.chkShowToolTips.Size = new System.Drawing.Size(90, 17);
			this.chkShowToolTips.TabIndex = 2;
			this.chkShowToolTips.Text = "Show tooltips";
			this.chkShowToolTips.UseVisualStyleBackColor = true;
			this.chkShowToolTips.CheckedChanged += new System.EventHandler(this.chkShowToolTips_CheckedChanged);
			// 
			// exwDock
			// 
			this.exwDock.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.exwDock.FormattingEnabled = true;
			this.exwDock.Location = new System.Drawing.Point(76, 120);
			this.exwDock.Name = "m_exwDock";
			this.exwDock.Size = new System.Drawing.Size(121, 22);
			this.exwDock.TabIndex = 16;
			this.exwDock.ValueChanged += new System.EventHandler(this.exwDock_ValueChanged);
			// 
			// exwAnchor
			// 
			this.exwAnchor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.exwAnchor.FormattingEnabled = true;
			this.exwAnchor.Location = new System.Drawing.Point(272, 120);
			this.exwAnchor.Name = "m_exwAnchor";
			this.exwAnchor.Size = new System.Drawing.Size(176, 22);
			this.exwAnchor.TabIndex = 18;
			this.exwAnchor.ValueChanged += new System.EventHandler(this.exwAnchor_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(193, 123);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(73, 13);
			this.label1.TabIndex = 17;
			this.label1.Text = "Anchor:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// chkUseWaitCursor
			// 
			this.chkUseWaitCursor.AutoSize = true;
			this.chkUseWaitCursor.Location = new System.Drawing.Point(272, 151);
			this.chkUseWaitCursor.Name = "m_chkUseWaitCursor";
			this.chkUseWaitCursor.Size = new System.Drawing.Size(100, 17);
			this.chkUseWaitCursor.TabIndex = 21;
			this.chkUseWaitCursor.Text = "Use wait cursor";
			this.chkUseWaitCursor.UseVisualStyleBackColor = true;
			this.chkUseWaitCursor.CheckedChanged += new System.EventHandler(this.chkUseWaitCursor_CheckedChanged);
			// 
			// exwCursor
			// 
			this.exwCursor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.exwCursor.FormattingEnabled = true;
			this.exwCursor.Location = new System.Drawing.Point(76, 148);
			this.exwCursor.Name = "m_exwCursor";
			this.exwCursor.Size = new System.Drawing.Size(121, 22);
			this.exwCursor.TabIndex = 20;
			this.exwCursor.ValueChanged += new System.EventHandler(this.exwCursor_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 151);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(43, 13);
			this.label2.TabIndex = 19;
			this.label2.Text = "Cursor:";
			// 
			// chkVisible
			// 
			this.chkVisible.AutoSize = true;
			this.chkVisible.Location = new System.Drawing.Point(158, 43);
			this.chkVisible.Name = "m_chkVisible";
			this.chkVisible.Size = new System.Drawing.Size(55, 17);
			this.chkVisible.TabIndex = 4;
			this.chkVisible.Text = "Visible";
			this.chkVisible.UseVisualStyleBackColor = true;
			this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(6, 43);
			this.chkEnabled.Name = "m_chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(64, 17);
			this.chkEnabled.TabIndex = 3;
			this.chkEnabled.Text = "Enabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 123);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(34, 13);
			this.label3.TabIndex = 15;
			this.label3.Text = "Dock:";
			// 
			// nudMinimumSize_Height
			// 
			this.nudMinimumSize_Height.Location = new System.Drawing.Point(272, 66);
			this.nudMinimumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMinimumSize_Height.Name = "m_nudMinimumSize_Height";
			this.nudMinimumSize_Height.Size = new System.Drawing.Size(60, 21);
			this.nudMinimumSize_Height.TabIndex = 9;
			this.nudMinimumSize_Height.ValueChanged += new System.EventHandler(this.nudMinimumSize_Height_ValueChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(203, 68);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(63, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Height:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudMaximumSize_Width
			// 
			this.nudMaximumSize_Width.Location = new System.Drawing.Point(137, 93);
			this.nudMaximumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMaximumSize_Width.Name = "m_nudMaximumSize_Width";
			this.nudMaximumSize_Width.Size = new System.Drawing.Size(60, 21);
			this.nudMaximumSize_Width.TabIndex = 12;
			this.nudMaximumSize_Width.ValueChanged += new System.EventHandler(this.nudMaximumSize_Width_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(84, 68);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(47, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Width:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudMinimumSize_Width
			// 
			this.nudMinimumSize_Width.Location = new System.Drawing.Point(137, 66);
			this.nudMinimumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMinimumSize_Width.Name = "m_nudMinimumSize_Width";
			this.nudMinimumSize_Width.Size = new System.Drawing.Size(60, 21);
			this.nudMinimumSize_Width.TabIndex = 7;
			this.nudMinimumSize_Width.ValueChanged += new System.EventHandler(this.nudMinimumSize_Width_ValueChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(88, 95);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(43, 13);
			this.label6.TabIndex = 11;
			this.label6.Text = "Width:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 68);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 13);
			this.label7.TabIndex = 5;
			this.label7.Text = "Minimum size:";
			// 
			// nudMaximumSize_Height
			// 
			this.nudMaximumSize_Height.Location = new System.Drawing.Point(272, 93);
			this.nudMaximumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMaximumSize_Height.Name = "m_nudMaximumSize_Height";
			this.nudMaximumSize_Height.Size = new System.Drawing.Size(60, 21);
			this.nudMaximumSize_Height.TabIndex = 14;
			this.nudMaximumSize_Height.ValueChanged += new System.EventHandler(this.nudMaximumSize_Height_ValueChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(203, 95);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(63, 13);
			this.label8.TabIndex = 13;
			this.label8.Text = "Height:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 95);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(76, 13);
			this.label9.TabIndex = 10;
			this.label9.Text = "Maximum size:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkShowInvisibleItems);
			this.groupBox1.Controls.Add(this.chkLocked);
			this.groupBox1.Controls.Add(this.chkGenerateMember);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 187);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(454, 43);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Design";
			// 
			// chkLocked
			// 
			this.chkLocked.AutoSize = true;
			this.chkLocked.Location = new System.Drawing.Point(158, 20);
			this.chkLocked.Name = "m_chkLocked";
			this.chkLocked.Size = new System.Drawing.Size(59, 17);
			this.chkLocked.TabIndex = 1;
			this.chkLocked.Text = "Locked";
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
			this.chkGenerateMember.UseVisualStyleBackColor = true;
			this.chkGenerateMember.CheckedChanged += new System.EventHandler(this.chkGenerateMember_CheckedChanged);
			// 
			// chkShowInvisibleItems
			// 
			this.chkShowInvisibleItems.AutoSize = true;
			this.chkShowInvisibleItems.Location = new System.Drawing.Point(273, 20);
			this.chkShowInvisibleItems.Name = "m_chkShowInvisibleItems";
			this.chkShowInvisibleItems.Size = new System.Drawing.Size(124, 17);
			this.chkShowInvisibleItems.TabIndex = 2;
			this.chkShowInvisibleItems.Text = "Show invisible pages";
			this.toolTip1.SetToolTip(this.chkShowInvisibleItems, "The value indicating whether invisible pages are shown at design time");
			this.chkShowInvisibleItems.UseVisualStyleBackColor = true;
			this.chkShowInvisibleItems.CheckedChanged += new System.EventHandler(this.chkShowInvisibleItems_CheckedChanged);
			// 
			// OutBarMiscForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 270);
			this.Name = "OutBarMiscForm";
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
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		#region Fields.

		/// <summary>
		/// Only read by `Dispose`, which skips it when it is null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grpBehavior;
		/// <summary>
		/// Gets its `TypeDescriptorContext` and `Editor` in `OnLoad`, not here; the same applies to
		/// `exwCursor` and `exwDock`.
		/// </summary>
		private C1.Util.Design.ExternalEditorWrapper exwAnchor;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkUseWaitCursor;
		private C1.Util.Design.ExternalEditorWrapper exwCursor;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkVisible;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown nudMinimumSize_Height;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown nudMaximumSize_Width;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudMinimumSize_Width;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown nudMaximumSize_Height;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkLocked;
		private System.Windows.Forms.CheckBox chkGenerateMember;
		private C1.Util.Design.ExternalEditorWrapper exwDock;
		private System.Windows.Forms.CheckBox chkShowScrollButtons;
		private System.Windows.Forms.CheckBox chkAnimate;
		private System.Windows.Forms.CheckBox chkShowToolTips;
		private System.Windows.Forms.CheckBox chkShowInvisibleItems;

		#endregion
	}
}
