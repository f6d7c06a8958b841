/*
 * A design-time floating panel that edits a set of miscellaneous properties on the component held
 * in the base form's _element. Each checkbox, spinner and editor wrapper is tied to one named
 * property. RefreshControlsValues copies the current property values into the controls, and each
 * change handler writes its control's value back through SetValue. OnLoad attaches a property
 * context and a UITypeEditor to the Cursor, Dock and Anchor wrappers, so those editors have
 * nothing to show before the form loads. RefreshControlsState reports whether any of the twelve
 * edited properties can be reset, and ResetValuesToDefault resets all twelve.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
	internal class TopicBarMiscForm : C1.Win.CalviNix.Design.BaseFloatieForm
	{
		/// <summary>
		/// Disposed in Dispose when it is non-null; InitializeComponent never assigns it.
		/// </summary>
		System.ComponentModel.IContainer components;
        private GroupBox grpBehavior;
        /// <summary>
        /// The three ExternalEditorWrapper fields get their type editors and contexts in OnLoad,
        /// not in InitializeComponent.
        /// </summary>
        private C1.Util.Design.ExternalEditorWrapper exwAnchor;
        private Label label1;
        private CheckBox chkUseWaitCursor;
        private C1.Util.Design.ExternalEditorWrapper exwCursor;
        private Label label2;
        private CheckBox chkVisible;
        private CheckBox chkEnabled;
        private Label label3;
        /// <summary>
        /// The size and padding spinners accept 0 to 10000, as set in InitializeComponent.
        /// nudPadding_All is the one exception, since it also accepts -1.
        /// </summary>
        private NumericUpDown nudMinimumSize_Height;
        private Label label5;
        private NumericUpDown nudMaximumSize_Width;
        private Label label4;
        private NumericUpDown nudMinimumSize_Width;
        private Label label6;
        private Label label7;
        private NumericUpDown nudMaximumSize_Height;
        private Label label8;
        private Label label9;
        private GroupBox groupBox1;
        private CheckBox chkLocked;
        private CheckBox chkGenerateMember;
        private Label label13;
        private Label label10;
        private Label label14;
        private Label label11;
        private NumericUpDown nudPadding_Bottom;
        private Label label12;
        private NumericUpDown nudPadding_Right;
        private NumericUpDown nudPadding_Top;
        private Label label15;
        /// <summary>
        /// Its minimum is -1 so it can show Padding.All when the four sides differ.
        /// </summary>
        private NumericUpDown nudPadding_All;
        private NumericUpDown nudPadding_Left;
        private C1.Util.Design.ExternalEditorWrapper exwDock;
        private CheckBox chkShowInvisibleItems;
		
		/// <summary>
		/// Creates an instance of the TopicBarMiscForm class.
		/// </summary>
		public TopicBarMiscForm()
		{
			// This constructor passes no component to the base form and skips localization, so
			// only the layout is built.
			InitializeComponent();
		}

		/// <summary>
		/// Creates an instance of the TopicBarMiscForm class.
		/// </summary>
		/// <param name="component">The specified component.</param>
		public TopicBarMiscForm(object component) : base(component)
		{
			InitializeComponent();
            // Localization runs after InitializeComponent, so the controls whose strings it
            // rewrites already exist.
            C1.Win.Localization.StringsManager.LocalizeControl(
                typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(TopicBarMiscForm));
		}

        #region Base overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The lookup is case-sensitive. The context carries the element, this descriptor, and
            // the floatie service's designer and provider to the wrapper.
            var propDesc = TypeDescriptor.GetProperties(_element).Find("Cursor", false);
            DesignerPropertyContext context = new DesignerPropertyContext(
                _element, propDesc, _floatieService.Designer, _floatieService.Provider);
            exwCursor.TypeDescriptorContext = context;
            // The "as" cast leaves Editor null when the descriptor supplies no UITypeEditor.
            exwCursor.Editor = propDesc.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor;

            // propDesc and context are reused for Dock and then Anchor. Each wrapper gets its own
            // context built from its own descriptor.
            propDesc = TypeDescriptor.GetProperties(_element).Find("Dock", false);
            context = new DesignerPropertyContext(
                _element, propDesc, _floatieService.Designer, _floatieService.Provider);
            exwDock.TypeDescriptorContext = context;
            exwDock.Editor = propDesc.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor;

            propDesc = TypeDescriptor.GetProperties(_element).Find("Anchor", false);
            context = new DesignerPropertyContext(
                _element, propDesc, _floatieService.Designer, _floatieService.Provider);
            exwAnchor.TypeDescriptorContext = context;
            exwAnchor.Editor = propDesc.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor;
        }

		protected override void RefreshControlsValues()
		{
            // Each control assignment below raises that control's change handler, which calls
            // SetValue. The assignments are bracketed by the base form's BeginUpdate and
            // EndUpdate.
            this.BeginUpdate();

            // Behavior
            exwCursor.Value = GetValue("Cursor");
            // The unboxing casts throw InvalidCastException if GetValue returns anything other
            // than a bool.
            chkUseWaitCursor.Checked = (bool)GetValue("UseWaitCursor");
            exwDock.Value = GetValue("Dock");
            exwAnchor.Value = GetValue("Anchor");
            chkEnabled.Checked = (bool)GetValue("Enabled");
            chkVisible.Checked = (bool)GetValue("Visible");
            chkShowInvisibleItems.Checked = (bool)GetValue("ShowInvisibleItems");

            // MinimumSize, MaximumSize
            nudMinimumSize_Width.Value = ((System.Drawing.Size)GetValue("MinimumSize")).Width;
            // MinimumSize is read once per component. NumericUpDown.Value throws
            // ArgumentOutOfRangeException for a width or height above 10000.
            nudMinimumSize_Height.Value = ((System.Drawing.Size)GetValue("MinimumSize")).Height;
            nudMaximumSize_Width.Value = ((System.Drawing.Size)GetValue("MaximumSize")).Width;
            nudMaximumSize_Height.Value = ((System.Drawing.Size)GetValue("MaximumSize")).Height;

            // Design
            if (_floatieService.InheritanceAttribute == InheritanceAttribute.NotInherited)
            {
                chkGenerateMember.Checked = (bool)GetValue("GenerateMember");
            }
            else
            {
                chkGenerateMember.Enabled = false;
            }
            chkLocked.Checked = (bool)GetValue("Locked");
            System.Windows.Forms.Padding padding = (System.Windows.Forms.Padding)GetValue("Padding");
            // Padding.All is -1 when the sides differ. For example, Padding(2,4,2,4) shows -1 here
            // and 2,2,4,4 in the Left, Right, Top and Bottom spinners.
            nudPadding_All.Value = padding.All;
            nudPadding_Left.Value = padding.Left;
            nudPadding_Right.Value = padding.Right;
            nudPadding_Top.Value = padding.Top;
            nudPadding_Bottom.Value = padding.Bottom;

            this.EndUpdate();
		}

		protected override bool RefreshControlsState()
		{
			// The results are ORed together, so the method returns true when at least one of the
			// twelve properties can be reset.
			bool b = false;

			b |= CanResetValue("Anchor");
			b |= CanResetValue("Cursor");
			b |= CanResetValue("UseWaitCursor");
			b |= CanResetValue("Dock");
			b |= CanResetValue("Enabled");
			b |= CanResetValue("Visible");
			b |= CanResetValue("MinimumSize");
			b |= CanResetValue("MaximumSize");
            b |= CanResetValue("GenerateMember");
            b |= CanResetValue("Locked");
            b |= CanResetValue("ShowInvisibleItems");
			b |= CanResetValue("Padding");

			return b;
		}

		protected override void ResetValuesToDefault()
		{
			// Each property is reset separately, in the same order that RefreshControlsState
			// checks them.
			ResetValue("Anchor");
			ResetValue("Cursor");
			ResetValue("UseWaitCursor");
			ResetValue("Dock");
			ResetValue("Enabled");
			ResetValue("Visible");
			ResetValue("MinimumSize");
			ResetValue("MaximumSize");
            ResetValue("GenerateMember");
            ResetValue("Locked");
            ResetValue("ShowInvisibleItems");
			ResetValue("Padding");
		}

        #endregion
        
        #region Event handlers
		
        private void chkEnabled_CheckedChanged(object sender, EventArgs e)
		{
			// The checkbox handlers write the Checked state straight through, with no comparison
			// to the stored value.
			SetValue("Enabled", chkEnabled.Checked);
		}

		private void chkVisible_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Visible", chkVisible.Checked);
		}

		private void nudMinimumSize_Width_ValueChanged(object sender, EventArgs e)
		{
			// Only the width comes from the spinner; the height is taken from the stored
			// MinimumSize. Example: stored 50x80 and width spinner set to 60 gives 60x80.
			System.Drawing.Size size = new System.Drawing.Size((int)nudMinimumSize_Width.Value, ((System.Drawing.Size)GetValue("MinimumSize")).Height);
			SetValue("MinimumSize", size);
		}

		private void nudMaximumSize_Width_ValueChanged(object sender, EventArgs e)
		{
			// The same pattern applies to MaximumSize: the new width is combined with the stored
			// height.
			System.Drawing.Size size = new System.Drawing.Size((int)nudMaximumSize_Width.Value, ((System.Drawing.Size)GetValue("MaximumSize")).Height);
			SetValue("MaximumSize", size);
		}

		private void nudMinimumSize_Height_ValueChanged(object sender, EventArgs e)
		{
			// Here the height comes from the spinner and the width from the stored MinimumSize.
			System.Drawing.Size size = new System.Drawing.Size(((System.Drawing.Size)GetValue("MinimumSize")).Width, (int)nudMinimumSize_Height.Value);
			SetValue("MinimumSize", size);
		}

		private void nudMaximumSize_Height_ValueChanged(object sender, EventArgs e)
		{
			System.Drawing.Size size = new System.Drawing.Size(((System.Drawing.Size)GetValue("MaximumSize")).Width, (int)nudMaximumSize_Height.Value);
			SetValue("MaximumSize", size);
		}

		private void exwDock_ValueChanged(object sender, EventArgs e)
		{
			// The wrapper's Value is passed on as an object, without conversion to a DockStyle.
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

        private void nudPadding_All_ValueChanged(object sender, EventArgs e)
        {
            // Setting All overwrites all four sides with one value. Example: All = 4 gives a
            // Padding of 4,4,4,4. The per-side spinners only show that value after
            // RefreshControlsValues runs again. -1 only shows that the sides differ, so it is
            // not written.
            if (nudPadding_All.Value < 0)
                return;
            var p = new System.Windows.Forms.Padding((int)nudPadding_All.Value);
            SetValue("Padding", p);
        }

        private void nudPadding_Left_ValueChanged(object sender, EventArgs e)
        {
            // Padding is a struct, so p is an unboxed copy; changing Left alters only the local,
            // and SetValue stores the result. Example: 2,2,2,2 with Left set to 5 gives 5,2,2,2,
            // whose All is -1.
            var p = (System.Windows.Forms.Padding)GetValue("Padding");
            p.Left = (int)nudPadding_Left.Value;
            SetValue("Padding", p);
        }

        private void nudPadding_Top_ValueChanged(object sender, EventArgs e)
        {
            // Like the Left handler, this keeps the other three sides from the stored Padding.
            var p = (System.Windows.Forms.Padding)GetValue("Padding");
            p.Top = (int)nudPadding_Top.Value;
            SetValue("Padding", p);
        }

        private void nudPadding_Right_ValueChanged(object sender, EventArgs e)
        {
            var p = (System.Windows.Forms.Padding)GetValue("Padding");
            p.Right = (int)nudPadding_Right.Value;
            SetValue("Padding", p);
        }

        private void nudPadding_Bottom_ValueChanged(object sender, EventArgs e)
        {
            // Bottom uses the same read, modify and write sequence as the other side handlers.
            var p = (System.Windows.Forms.Padding)GetValue("Padding");
            p.Bottom = (int)nudPadding_Bottom.Value;
            SetValue("Padding", p);
        }

        private void chkShowInvisibleItems_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("ShowInvisibleItems", chkShowInvisibleItems.Checked);
        }


        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose, not during finalization.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // The base form is disposed last, after this form's own components.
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
            this.chkShowInvisibleItems = new System.Windows.Forms.CheckBox();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.grpBehavior.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Height)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Width)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Width)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Height)).BeginInit();
            this.groupBox1.SuspendLayout();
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
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Controls.Add(this.grpBehavior);
            this.panelContent.Size = new System.Drawing.Size(478, 268);
            this.panelContent.TabIndex = 0;
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            this.panelContent.Controls.SetChildIndex(this.grpBehavior, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Location = new System.Drawing.Point(3, 248);
            this.linkResetToDefault.TabIndex = 0;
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
            this.grpBehavior.Size = new System.Drawing.Size(454, 131);
            this.grpBehavior.TabIndex = 1;
            this.grpBehavior.TabStop = false;
            this.grpBehavior.Text = "Behavior";
            // 
            // exwDock
            // 
            this.exwDock.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.exwDock.FormattingEnabled = true;
            this.exwDock.Location = new System.Drawing.Point(66, 74);
            this.exwDock.Name = "m_exwDock";
            this.exwDock.Size = new System.Drawing.Size(144, 22);
            this.exwDock.TabIndex = 13;
            this.exwDock.ValueChanged += new System.EventHandler(this.exwDock_ValueChanged);
            // 
            // exwAnchor
            // 
            this.exwAnchor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.exwAnchor.FormattingEnabled = true;
            this.exwAnchor.Location = new System.Drawing.Point(304, 74);
            this.exwAnchor.Name = "m_exwAnchor";
            this.exwAnchor.Size = new System.Drawing.Size(144, 22);
            this.exwAnchor.TabIndex = 15;
            this.exwAnchor.ValueChanged += new System.EventHandler(this.exwAnchor_ValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(238, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Anchor:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkUseWaitCursor
            // 
            this.chkUseWaitCursor.AutoSize = true;
            this.chkUseWaitCursor.Location = new System.Drawing.Point(261, 104);
            this.chkUseWaitCursor.Name = "m_chkUseWaitCursor";
            this.chkUseWaitCursor.Size = new System.Drawing.Size(100, 17);
            this.chkUseWaitCursor.TabIndex = 18;
            this.chkUseWaitCursor.Text = "Use wait cursor";
            this.chkUseWaitCursor.UseVisualStyleBackColor = true;
            this.chkUseWaitCursor.CheckedChanged += new System.EventHandler(this.chkUseWaitCursor_CheckedChanged);
            // 
            // exwCursor
            // 
            this.exwCursor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.exwCursor.FormattingEnabled = true;
            this.exwCursor.Location = new System.Drawing.Point(66, 102);
            this.exwCursor.Name = "m_exwCursor";
            this.exwCursor.Size = new System.Drawing.Size(144, 22);
            this.exwCursor.TabIndex = 17;
            this.exwCursor.ValueChanged += new System.EventHandler(this.exwCursor_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 105);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Cursor:";
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.Location = new System.Drawing.Point(6, 48);
            this.chkVisible.Name = "m_chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(55, 17);
            this.chkVisible.TabIndex = 6;
            this.chkVisible.Text = "Visible";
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
            this.chkEnabled.UseVisualStyleBackColor = true;
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Dock:";
            // 
            // nudMinimumSize_Height
            // 
            this.nudMinimumSize_Height.Location = new System.Drawing.Point(388, 20);
            this.nudMinimumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMinimumSize_Height.Name = "m_nudMinimumSize_Height";
            this.nudMinimumSize_Height.Size = new System.Drawing.Size(60, 21);
            this.nudMinimumSize_Height.TabIndex = 5;
            this.nudMinimumSize_Height.ValueChanged += new System.EventHandler(this.nudMinimumSize_Height_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(340, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(42, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Height:";
            // 
            // nudMaximumSize_Width
            // 
            this.nudMaximumSize_Width.Location = new System.Drawing.Point(261, 47);
            this.nudMaximumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMaximumSize_Width.Name = "m_nudMaximumSize_Width";
            this.nudMaximumSize_Width.Size = new System.Drawing.Size(60, 21);
            this.nudMaximumSize_Width.TabIndex = 9;
            this.nudMaximumSize_Width.ValueChanged += new System.EventHandler(this.nudMaximumSize_Width_ValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(211, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Width:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nudMinimumSize_Width
            // 
            this.nudMinimumSize_Width.Location = new System.Drawing.Point(261, 20);
            this.nudMinimumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMinimumSize_Width.Name = "m_nudMinimumSize_Width";
            this.nudMinimumSize_Width.Size = new System.Drawing.Size(60, 21);
            this.nudMinimumSize_Width.TabIndex = 3;
            this.nudMinimumSize_Width.ValueChanged += new System.EventHandler(this.nudMinimumSize_Width_ValueChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(211, 49);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(44, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Width:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(105, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Minimum size:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nudMaximumSize_Height
            // 
            this.nudMaximumSize_Height.Location = new System.Drawing.Point(388, 47);
            this.nudMaximumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMaximumSize_Height.Name = "m_nudMaximumSize_Height";
            this.nudMaximumSize_Height.Size = new System.Drawing.Size(60, 21);
            this.nudMaximumSize_Height.TabIndex = 11;
            this.nudMaximumSize_Height.ValueChanged += new System.EventHandler(this.nudMaximumSize_Height_ValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(340, 49);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(42, 13);
            this.label8.TabIndex = 10;
            this.label8.Text = "Height:";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(105, 48);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 13);
            this.label9.TabIndex = 7;
            this.label9.Text = "Maximum size:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkShowInvisibleItems);
            this.groupBox1.Controls.Add(this.chkLocked);
            this.groupBox1.Controls.Add(this.chkGenerateMember);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.nudPadding_Bottom);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.nudPadding_Right);
            this.groupBox1.Controls.Add(this.nudPadding_Top);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.nudPadding_All);
            this.groupBox1.Controls.Add(this.nudPadding_Left);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 143);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(454, 102);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Design";
            // 
            // chkLocked
            // 
            this.chkLocked.AutoSize = true;
            this.chkLocked.Location = new System.Drawing.Point(6, 48);
            this.chkLocked.Name = "m_chkLocked";
            this.chkLocked.Size = new System.Drawing.Size(59, 17);
            this.chkLocked.TabIndex = 4;
            this.chkLocked.Text = "Locked";
            this.chkLocked.UseVisualStyleBackColor = true;
            this.chkLocked.CheckedChanged += new System.EventHandler(this.chkLocked_CheckedChanged);
            // 
            // chkGenerateMember
            // 
            this.chkGenerateMember.AutoSize = true;
            this.chkGenerateMember.Location = new System.Drawing.Point(6, 21);
            this.chkGenerateMember.Name = "m_chkGenerateMember";
            this.chkGenerateMember.Size = new System.Drawing.Size(112, 17);
            this.chkGenerateMember.TabIndex = 0;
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
            this.label10.Location = new System.Drawing.Point(330, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(52, 13);
            this.label10.TabIndex = 7;
            this.label10.Text = "Right:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(211, 22);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(44, 13);
            this.label14.TabIndex = 2;
            this.label14.Text = "All:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(140, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 13);
            this.label11.TabIndex = 1;
            this.label11.Text = "Padding";
            this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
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
            this.label12.Location = new System.Drawing.Point(211, 76);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(44, 13);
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
            this.label15.Location = new System.Drawing.Point(211, 49);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(44, 13);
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
            // chkShowInvisibleItems
            // 
            this.chkShowInvisibleItems.AutoSize = true;
            this.chkShowInvisibleItems.Location = new System.Drawing.Point(6, 74);
            this.chkShowInvisibleItems.Name = "m_chkShowInvisibleItems";
            this.chkShowInvisibleItems.Size = new System.Drawing.Size(120, 17);
            this.chkShowInvisibleItems.TabIndex = 13;
            this.chkShowInvisibleItems.Text = "Show invisible items";
            this.toolTip1.SetToolTip(this.chkShowInvisibleItems, "The value indicating whether invisible pages are shown at design time");
            this.chkShowInvisibleItems.UseVisualStyleBackColor = true;
            this.chkShowInvisibleItems.CheckedChanged += new System.EventHandler(this.chkShowInvisibleItems_CheckedChanged);
            // 
            // TopicBarMiscForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(478, 287);
            this.Name = "TopicBarMiscForm";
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
            ((System.ComponentModel.ISupportInitialize)(this.nudPadding_Bottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPadding_Right)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPadding_Top)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPadding_All)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPadding_Left)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
