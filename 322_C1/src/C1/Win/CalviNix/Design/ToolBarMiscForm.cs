/*
 * Shows a floating designer panel that edits a toolbar component's properties: behavior flags,
 * cursor, dock, size limits, design-time flags, margin and customization options. Data moves both
 * ways through the base form's helpers: RefreshControlsValues reads each property with GetValue
 * into its control, and each control's change handler writes the control's value back with
 * SetValue. OnLoad binds the Cursor, Dock and CustomizeOptions editors to property descriptors of
 * _element, so those controls have no editing context before the form loads.
 * RefreshControlsValues, RefreshControlsState and ResetValuesToDefault all name the same sixteen
 * properties, so a new property has to be added to all three and given a handler.
 */
namespace C1.Win.CalviNix.Design
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Design;  // UITypeEditor
    using C1.Util.Design; // ExternalEditorWrapper
    using C1.Util;

    /// <summary>
    /// Summary description for ToolBarMiscForm.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	class ToolBarMiscForm : BaseFloatieForm
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpBehavior;
        private System.Windows.Forms.CheckBox chkAutoSize;
        /// <summary>
        /// Drop-down that edits Cursor through the property's own UITypeEditor; OnLoad sets its
        /// editor and context.
        /// </summary>
        private C1.Util.Design.ExternalEditorWrapper exwCursor;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Drop-down that edits Dock through the property's own UITypeEditor; OnLoad sets its
        /// editor and context.
        /// </summary>
        private C1.Util.Design.ExternalEditorWrapper exwDock;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.Label label2;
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
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nudMargin_Right;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown nudMargin_Left;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown nudMargin_Bottom;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown nudMargin_Top;
        /// <summary>
        /// Edits all four margin sides at once; RefreshControlsValues loads it from Padding.All,
        /// which is -1 when the sides differ.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudMargin_All;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox chkShowInvisibleItems;
        private System.Windows.Forms.CheckBox chkUseWaitCursor;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Flags picker for CustomizeOptions; its value is cast to and from CustomizeOptionsFlags,
        /// and OnLoad gives it a descriptor context.
        /// </summary>
        private C1.Util.Design.FlagsEnumPicker fepCustomizeOptions;
        private System.Windows.Forms.CheckBox chkCustomizeButton;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox chkShowToolTips;
        private System.Windows.Forms.CheckBox chkCloseMoreOnItemClick;

        #region Ctor.
        /// <summary>
        /// Designer-only constructor: it builds the controls but skips localization and the
        /// localized tooltips, and passes no component to the base form.
        /// </summary>
        public ToolBarMiscForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The component is handed to the base form, which the rest of this class reaches through
        /// _element and _floatieService.
        /// </summary>
        public ToolBarMiscForm(object component) : base(component)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // InitializeComponent must run first so that the controls exist for the localizer to
            // update.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(ToolBarMiscForm));

            //Tooltips:
            this.toolTip1.SetToolTip(this.chkCloseMoreOnItemClick, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.CloseMoreOnItemClickToolTip);
            // These calls replace the English tooltips set in InitializeComponent with localized
            // strings, and must follow it for the same reason.
            this.toolTip1.SetToolTip(this.chkShowToolTips, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.ShowToolTipsToolTip);
            this.toolTip1.SetToolTip(this.chkUseWaitCursor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.UseWaitCursorToolTip);
            this.toolTip1.SetToolTip(this.chkAutoSize, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.AutoSizeToolTip);
            this.toolTip1.SetToolTip(this.exwDock, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.DockToolTip);
            this.toolTip1.SetToolTip(this.exwCursor, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.CursorToolTip);
            // Each label gets the same tooltip as the editor it describes, so hovering either one
            // shows the same help.
            this.toolTip1.SetToolTip(this.label1, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.CursorToolTip);
            this.toolTip1.SetToolTip(this.chkVisible, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.VisibleToolTip);
            this.toolTip1.SetToolTip(this.chkEnabled, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.EnabledToolTip);
            this.toolTip1.SetToolTip(this.label2, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.DockToolTip);
            this.toolTip1.SetToolTip(this.nudMinimumSize_Height, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MinimumSizeHeightToolTip);
            this.toolTip1.SetToolTip(this.label5, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MinimumSizeHeightToolTip);
            this.toolTip1.SetToolTip(this.nudMaximumSize_Width, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MaximumSizeWidthToolTip);
            this.toolTip1.SetToolTip(this.label4, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MaximumSizeWidthToolTip);
            this.toolTip1.SetToolTip(this.nudMinimumSize_Width, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MinimumSizeWidthToolTip);
            this.toolTip1.SetToolTip(this.label6, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MaximumSizeWidthToolTip);
            this.toolTip1.SetToolTip(this.label3, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MinimumSizeLabelToolTip);
            this.toolTip1.SetToolTip(this.nudMaximumSize_Height, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MaximumSizeHeightToolTip);
            this.toolTip1.SetToolTip(this.label7, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MaximumSizeHeightToolTip);
            this.toolTip1.SetToolTip(this.label8, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MaximumSizeLabelToolTip);
            this.toolTip1.SetToolTip(this.chkShowInvisibleItems, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.ShowInvisibleItemsToolTip);
            this.toolTip1.SetToolTip(this.chkLocked, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.LockedToolTip);
            this.toolTip1.SetToolTip(this.chkGenerateMember, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.GenerateMemberToolTip);
            this.toolTip1.SetToolTip(this.label13, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginBottomToolTip);
            this.toolTip1.SetToolTip(this.label10, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginRightToolTip);
            this.toolTip1.SetToolTip(this.label14, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginAllToolTip);
            this.toolTip1.SetToolTip(this.label9, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginsLabelToolTip);
            this.toolTip1.SetToolTip(this.nudMargin_Bottom, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginBottomToolTip);
            this.toolTip1.SetToolTip(this.label12, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginTopToolTip);
            this.toolTip1.SetToolTip(this.nudMargin_Right, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginRightToolTip);
            this.toolTip1.SetToolTip(this.nudMargin_Top, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginTopToolTip);
            this.toolTip1.SetToolTip(this.label11, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginLeftToolTip);
            this.toolTip1.SetToolTip(this.nudMargin_All, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginAllToolTip);
            this.toolTip1.SetToolTip(this.nudMargin_Left, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.MarginLeftToolTip);
            this.toolTip1.SetToolTip(this.label15, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.CustomizeOptionsToolTip);
            this.toolTip1.SetToolTip(this.chkCustomizeButton, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.CustomizeButtonToolTip);
            this.toolTip1.SetToolTip(this.fepCustomizeOptions, C1.Win.CalviNix.Localization.DesignStrings.Floaties.ToolBarMisc.CustomizeOptionsToolTip);
        }
        #endregion  // Ctor.

        #region Event handlers
        /// <summary>
        /// base.OnLoad runs first, then each editor wrapper gets a DesignerPropertyContext built
        /// from the property descriptor, the floatie service's designer and its service provider.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            PropertyDescriptor propdesc;
            DesignerPropertyContext context;

            // _element must expose a property with this name; the PropertyDescriptorCollection
            // indexer returns null for an unknown name, and GetEditor would then throw.
            propdesc = TypeDescriptor.GetProperties(_element)["Cursor"];
            context = new DesignerPropertyContext(_element, propdesc,
                _floatieService.Designer, _floatieService.Provider);
            this.exwCursor.TypeDescriptorContext = context;
            // The editor comes from the property's Editor attribute; GetEditor returns null when
            // there is none, and the cast then passes null through.
            this.exwCursor.Editor = (UITypeEditor)propdesc.GetEditor(typeof(UITypeEditor));

            propdesc = TypeDescriptor.GetProperties(_element)["Dock"];
            context = new DesignerPropertyContext(_element, propdesc, 
                _floatieService.Designer, _floatieService.Provider);
            this.exwDock.TypeDescriptorContext = context;
            this.exwDock.Editor = (UITypeEditor)propdesc.GetEditor(typeof(UITypeEditor));

            propdesc = TypeDescriptor.GetProperties(_element)["CustomizeOptions"];
            // Unlike Cursor and Dock, this context has a null instance; only the
            // TypeDescriptorContext is set here, and no editor is assigned to the picker.
            context = new DesignerPropertyContext(null, propdesc,
                _floatieService.Designer, _floatieService.Provider);
            this.fepCustomizeOptions.TypeDescriptorContext = context;
        }

        /// <summary>
        /// Copies every property of the component into its control. Setting Checked or Value raises
        /// the matching handler below only when the value actually changes, and that handler would
        /// call SetValue; BeginUpdate and EndUpdate bracket all the assignments.
        /// </summary>
        protected override void RefreshControlsValues()
        {
            this.BeginUpdate();

            // Each GetValue result is unboxed with a direct cast, so the property must return
            // exactly that type or an InvalidCastException is thrown.
            this.chkAutoSize.Checked = (bool)this.GetValue("AutoSize");
            this.chkShowToolTips.Checked = (bool)this.GetValue("ShowToolTips");
            this.chkCloseMoreOnItemClick.Checked = (bool)this.GetValue("CloseMoreOnItemClick");

            this.exwCursor.Value = this.GetValue("Cursor");
            this.chkUseWaitCursor.Checked = (bool)this.GetValue("UseWaitCursor");

            this.exwDock.Value = this.GetValue("Dock");
            this.chkEnabled.Checked = (bool)this.GetValue("Enabled");
            this.chkVisible.Checked = (bool)this.GetValue("Visible");
            // NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside the spin
            // box's Minimum..Maximum range, so the sizes and margins read here must fall inside
            // those ranges.
            this.nudMinimumSize_Width.Value = ((Size)this.GetValue("MinimumSize")).Width;
            this.nudMinimumSize_Height.Value = ((Size)this.GetValue("MinimumSize")).Height;
            this.nudMaximumSize_Width.Value = ((Size)this.GetValue("MaximumSize")).Width;
            this.nudMaximumSize_Height.Value = ((Size)this.GetValue("MaximumSize")).Height;

            // Only a component that is not inherited shows its GenerateMember value; for an
            // inherited one the checkbox keeps its current state and is disabled.
            if (_floatieService.InheritanceAttribute == InheritanceAttribute.NotInherited)
            {
                this.chkGenerateMember.Checked = (bool)this.GetValue("GenerateMember");
            }
            else
            {
                this.chkGenerateMember.Enabled = false;
            }

            this.chkLocked.Checked = (bool)this.GetValue("Locked");
            // Padding is a struct, so this is a local copy; reading its fields does not touch the
            // component.
            Padding flags = (Padding)this.GetValue("Margin");
            // All is set before the sides. It is non-negative only when all four sides are equal,
            // so its handler can only write back the margin the component already has; when All is
            // -1 the handler returns early.
            nudMargin_All.Value = flags.All;
            nudMargin_Left.Value = flags.Left;
            nudMargin_Right.Value = flags.Right;
            nudMargin_Top.Value = flags.Top;
            nudMargin_Bottom.Value = flags.Bottom;

            this.chkShowInvisibleItems.Checked = (bool)this.GetValue("ShowInvisibleItems");
            this.chkCustomizeButton.Checked = (bool)this.GetValue("CustomizeButton");
            this.fepCustomizeOptions.Value = (CustomizeOptionsFlags)this.GetValue("CustomizeOptions");

            this.EndUpdate();
        }

        /// <summary>
        /// Reports whether at least one of the listed properties can be reset, meaning it differs
        /// from its default.
        /// </summary>
        protected override bool RefreshControlsState()
        {
            bool controlsEnabled = false;

            // The non-short-circuit | evaluates every CanResetValue call, even after one has
            // already returned true; with || the later calls would be skipped.
            controlsEnabled |=
                this.CanResetValue("AutoSize") |
                this.CanResetValue("ShowToolTips") |
                this.CanResetValue("CloseMoreOnItemClick") |
                this.CanResetValue("Cursor") |
                this.CanResetValue("UseWaitCursor") |
                this.CanResetValue("Dock") |
                this.CanResetValue("Enabled") |
                this.CanResetValue("Visible") |
                this.CanResetValue("MinimumSize") |
                this.CanResetValue("MaximumSize") |
                this.CanResetValue("GenerateMember") |
                this.CanResetValue("Locked") |
                this.CanResetValue("Margin") |
                this.CanResetValue("ShowInvisibleItems") |
                this.CanResetValue("CustomizeButton") |
                this.CanResetValue("CustomizeOptions");

            return controlsEnabled;
        }
        /// <summary>
        /// Resets the same sixteen properties that RefreshControlsState checks, one at a time in
        /// the same order, including GenerateMember, whose checkbox is disabled for inherited
        /// components.
        /// </summary>
        protected override void ResetValuesToDefault()
        {
            this.ResetValue("AutoSize");
            this.ResetValue("ShowToolTips");
            this.ResetValue("CloseMoreOnItemClick");

            this.ResetValue("Cursor");
            this.ResetValue("UseWaitCursor");

            this.ResetValue("Dock");
            this.ResetValue("Enabled");
            this.ResetValue("Visible");
            this.ResetValue("MinimumSize");
            this.ResetValue("MaximumSize");

            this.ResetValue("GenerateMember");
            this.ResetValue("Locked");
            this.ResetValue("Margin");

            this.ResetValue("ShowInvisibleItems");
            this.ResetValue("CustomizeButton");
            this.ResetValue("CustomizeOptions");
        }

        /// <summary>
        /// Each checkbox handler writes the checkbox's new state straight back to the property of
        /// the same name.
        /// </summary>
        private void chkAutoSize_CheckedChanged(object sender, EventArgs e)
        {
            this.SetValue("AutoSize", this.chkAutoSize.Checked);
        }
        private void chkShowToolTips_CheckedChanged(object sender, EventArgs e)
        {
            this.SetValue("ShowToolTips", this.chkShowToolTips.Checked);
        }
        /// <summary>
        /// The wrapper's Value is passed through untyped; the property receives whatever object the
        /// Cursor editor produced.
        /// </summary>
        private void exwCursor_ValueChanged(object sender, EventArgs e)
        {
            this.SetValue("Cursor", this.exwCursor.Value);
        }
        private void exwDock_ValueChanged(object sender, EventArgs e)
        {
            this.SetValue("Dock", this.exwDock.Value);
        }
        private void chkEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.SetValue("Enabled", this.chkEnabled.Checked);
        }
        private void chkVisible_CheckedChanged(object sender, EventArgs e)
        {
            this.SetValue("Visible", this.chkVisible.Checked);
        }
        /// <summary>
        /// MinimumSize is set as a whole Size, so the new width is combined with the height the
        /// component currently has. For example, with MinimumSize 100x20 and the width spinner
        /// changed to 150, the value written is 150x20.
        /// </summary>
        private void nudMinimumSize_Width_ValueChanged(object sender, EventArgs e)
        {
            Size size = new Size((int)this.nudMinimumSize_Width.Value,
                ((Size)this.GetValue("MinimumSize")).Height);
            this.SetValue("MinimumSize", size);
        }
        private void nudMinimumSize_Height_ValueChanged(object sender, EventArgs e)
        {
            // Mirror of the width handler: keeps the current width and takes the new height, so
            // 100x20 with height 40 becomes 100x40.
            Size size = new Size(((Size)this.GetValue("MinimumSize")).Width,
                (int)this.nudMinimumSize_Height.Value);
            this.SetValue("MinimumSize", size);
        }
        private void nudMaximumSize_Width_ValueChanged(object sender, EventArgs e)
        {
            // Same combine-and-write pattern as MinimumSize; writing only the width would require
            // a Size anyway, because the property takes a whole struct.
            Size size = new Size((int)this.nudMaximumSize_Width.Value,
                ((Size)this.GetValue("MaximumSize")).Height);
            this.SetValue("MaximumSize", size);
        }
        private void nudMaximumSize_Height_ValueChanged(object sender, EventArgs e)
        {
            Size size = new Size(((Size)this.GetValue("MaximumSize")).Width,
                (int)this.nudMaximumSize_Height.Value);
            this.SetValue("MaximumSize", size);
        }
        private void chkGenerateMember_CheckedChanged(object sender, EventArgs e)
        {
            // When the checkbox is disabled for an inherited component, the user cannot change it,
            // so this handler only runs for non-inherited components or when code sets Checked.
            this.SetValue("GenerateMember", this.chkGenerateMember.Checked);
        }
        private void chkLocked_CheckedChanged(object sender, EventArgs e)
        {
            this.SetValue("Locked", this.chkLocked.Checked);
        }
        private void nudMargin_All_ValueChanged(object sender, EventArgs e)
        {
            // This builds a uniform Padding, so it overwrites any per-side values the margin had
            // before. -1 only shows that the sides differ, so it is not written.
            if (nudMargin_All.Value < 0)
                return;
            // A uniform Padding sets every side to the spinner value. For example, 5 gives Left,
            // Top, Right and Bottom all 5, and All 5.
            Padding flags = new Padding((int)nudMargin_All.Value);

            this.SetValue("Margin", flags);
        }
        private void nudMargin_Left_ValueChanged(object sender, EventArgs e)
        {
            // Padding is a value type: the copy is changed and then written back with SetValue;
            // without that SetValue call the change would be lost.
            Padding flags = (Padding)this.GetValue("Margin");
            // Setting a single side makes the copy's All read -1 when the sides become unequal.
            // For example, a margin of 3 on every side with Left changed to 5 gives Left 5, the
            // others 3, and All -1.
            flags.Left = (int)nudMargin_Left.Value;
            this.SetValue("Margin", flags);
        }
        private void nudMargin_Right_ValueChanged(object sender, EventArgs e)
        {
            Padding flags = (Padding)this.GetValue("Margin");
            // Same read-modify-write as the left side, changing only Right.
            flags.Right = (int)nudMargin_Right.Value;
            this.SetValue("Margin", flags);
        }
        private void nudMargin_Top_ValueChanged(object sender, EventArgs e)
        {
            Padding flags = (Padding)this.GetValue("Margin");
            // Same read-modify-write as the left side, changing only Top.
            flags.Top = (int)nudMargin_Top.Value;
            this.SetValue("Margin", flags);
        }

        private void nudMargin_Bottom_ValueChanged(object sender, EventArgs e)
        {
            // Same read-modify-write as the left side, changing only Bottom.
            Padding flags = (Padding)this.GetValue("Margin");
            flags.Bottom = (int)nudMargin_Bottom.Value;
            this.SetValue("Margin", flags);
        }

        private void chkShowInvisibleItems_CheckedChanged(object sender, EventArgs e)
        {
            this.SetValue("ShowInvisibleItems", this.chkShowInvisibleItems.Checked);
        }

        private void chkCustomizeButton_CheckedChanged(object sender, EventArgs e)
        {
            this.SetValue("CustomizeButton", this.chkCustomizeButton.Checked);
        }
        private void fepCustomizeOptions_ValueChanged(object sender, EventArgs e)
        {
            // The picker's value is cast to CustomizeOptionsFlags before it is written, so the
            // property receives the enum type it expects rather than an untyped value.
            this.SetValue("CustomizeOptions", (CustomizeOptionsFlags)this.fepCustomizeOptions.Value);
        }
        private void chkUseWaitCursor_CheckedChanged(object sender, EventArgs e)
        {
            this.SetValue("UseWaitCursor", this.chkUseWaitCursor.Checked);
        }
        private void chkCloseMoreOnItemClick_CheckedChanged(object sender, EventArgs e)
        {
            this.SetValue("CloseMoreOnItemClick", this.chkCloseMoreOnItemClick.Checked);
        }

        #endregion Event handlers

        /// <summary>
        /// Disposes the container of managed components only when called from Dispose(true), then
        /// always lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check covers the case where no component container was ever created.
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
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void InitializeComponent()
        {
            this.grpBehavior = new System.Windows.Forms.GroupBox();
            this.chkCloseMoreOnItemClick = new System.Windows.Forms.CheckBox();
            this.chkShowToolTips = new System.Windows.Forms.CheckBox();
            this.chkUseWaitCursor = new System.Windows.Forms.CheckBox();
            this.chkAutoSize = new System.Windows.Forms.CheckBox();
            this.exwDock = new C1.Util.Design.ExternalEditorWrapper();
            this.exwCursor = new C1.Util.Design.ExternalEditorWrapper();
            this.label1 = new System.Windows.Forms.Label();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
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
            this.label13 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.nudMargin_Bottom = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.nudMargin_Right = new System.Windows.Forms.NumericUpDown();
            this.nudMargin_Top = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.nudMargin_All = new System.Windows.Forms.NumericUpDown();
            this.nudMargin_Left = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.chkCustomizeButton = new System.Windows.Forms.CheckBox();
            this.fepCustomizeOptions = new C1.Util.Design.FlagsEnumPicker();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.grpBehavior.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudMinimumSize_Height).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMaximumSize_Width).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMinimumSize_Width).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMaximumSize_Height).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_Bottom).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_Right).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_Top).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_All).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_Left).BeginInit();
            this.groupBox2.SuspendLayout();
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
            this.panelContent.Controls.Add(this.groupBox2);
            this.panelContent.Size = new System.Drawing.Size(478, 370);
            this.panelContent.TabIndex = 0;
            this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            this.panelContent.Controls.SetChildIndex(this.grpBehavior, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Location = new System.Drawing.Point(3, 348);
            this.linkResetToDefault.TabIndex = 3;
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
            this.grpBehavior.Controls.Add(this.chkCloseMoreOnItemClick);
            this.grpBehavior.Controls.Add(this.chkShowToolTips);
            this.grpBehavior.Controls.Add(this.chkUseWaitCursor);
            this.grpBehavior.Controls.Add(this.chkAutoSize);
            this.grpBehavior.Controls.Add(this.exwDock);
            this.grpBehavior.Controls.Add(this.exwCursor);
            this.grpBehavior.Controls.Add(this.label1);
            this.grpBehavior.Controls.Add(this.chkVisible);
            this.grpBehavior.Controls.Add(this.chkEnabled);
            this.grpBehavior.Controls.Add(this.label2);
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
            this.grpBehavior.Size = new System.Drawing.Size(454, 153);
            this.grpBehavior.TabIndex = 0;
            this.grpBehavior.TabStop = false;
            this.grpBehavior.Text = "Behavior";
            // 
            // chkCloseMoreOnItemClick
            // 
            this.chkCloseMoreOnItemClick.AutoSize = true;
            this.chkCloseMoreOnItemClick.Location = new System.Drawing.Point(258, 99);
            this.chkCloseMoreOnItemClick.Name = "m_chkCloseMoreOnItemClick";
            this.chkCloseMoreOnItemClick.Size = new System.Drawing.Size(168, 17);
            this.chkCloseMoreOnItemClick.TabIndex = 19;
            this.chkCloseMoreOnItemClick.Text = "Close More menu on item click";
            this.toolTip1.SetToolTip(this.chkCloseMoreOnItemClick, "Indicates whether the menu closes when some items do not fit on the toolbar.");
            this.chkCloseMoreOnItemClick.UseVisualStyleBackColor = true;
            this.chkCloseMoreOnItemClick.CheckedChanged += new System.EventHandler(this.chkCloseMoreOnItemClick_CheckedChanged);
            // 
            // chkShowToolTips
            // 
            this.chkShowToolTips.AutoSize = true;
            this.chkShowToolTips.Location = new System.Drawing.Point(319, 20);
            this.chkShowToolTips.Name = "m_chkShowToolTips";
            this.chkShowToolTips.Size = new System.Drawing.Size(90, 17);
            this.chkShowToolTips.TabIndex = 3;
            this.chkShowToolTips.Text = "Show tooltips";
            this.toolTip1.SetToolTip(this.chkShowToolTips, "Indicates whether to show button tooltips");
            this.chkShowToolTips.UseVisualStyleBackColor = true;
            this.chkShowToolTips.CheckedChanged += new System.EventHandler(this.chkShowToolTips_CheckedChanged);
            // 
            // chkUseWaitCursor
            // 
            this.chkUseWaitCursor.AutoSize = true;
            this.chkUseWaitCursor.Location = new System.Drawing.Point(258, 127);
            this.chkUseWaitCursor.Name = "m_chkUseWaitCursor";
            this.chkUseWaitCursor.Size = new System.Drawing.Size(100, 17);
            this.chkUseWaitCursor.TabIndex = 18;
            this.chkUseWaitCursor.Text = "Use wait cursor";
            this.toolTip1.SetToolTip(this.chkUseWaitCursor, "Indicates whether to use wait cursor");
            this.chkUseWaitCursor.UseVisualStyleBackColor = true;
            this.chkUseWaitCursor.CheckedChanged += new System.EventHandler(this.chkUseWaitCursor_CheckedChanged);
            // 
            // chkAutoSize
            // 
            this.chkAutoSize.AutoSize = true;
            this.chkAutoSize.Location = new System.Drawing.Point(200, 20);
            this.chkAutoSize.Name = "m_chkAutoSize";
            this.chkAutoSize.Size = new System.Drawing.Size(70, 17);
            this.chkAutoSize.TabIndex = 2;
            this.chkAutoSize.Text = "Auto size";
            this.toolTip1.SetToolTip(this.chkAutoSize, "Indicates whether the toolbar adjusts its size to accommodate all buttons");
            this.chkAutoSize.UseVisualStyleBackColor = true;
            this.chkAutoSize.CheckedChanged += new System.EventHandler(this.chkAutoSize_CheckedChanged);
            // 
            // exwDock
            // 
            this.exwDock.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.exwDock.FormattingEnabled = true;
            this.exwDock.Location = new System.Drawing.Point(66, 97);
            this.exwDock.Name = "m_exwDock";
            this.exwDock.Size = new System.Drawing.Size(160, 22);
            this.exwDock.TabIndex = 15;
            this.toolTip1.SetToolTip(this.exwDock, "Toolbar docking");
            this.exwDock.ValueChanged += new System.EventHandler(this.exwDock_ValueChanged);
            // 
            // exwCursor
            // 
            this.exwCursor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.exwCursor.FormattingEnabled = true;
            this.exwCursor.Location = new System.Drawing.Point(66, 125);
            this.exwCursor.Name = "m_exwCursor";
            this.exwCursor.Size = new System.Drawing.Size(160, 22);
            this.exwCursor.TabIndex = 17;
            this.toolTip1.SetToolTip(this.exwCursor, "Toolbar cursor");
            this.exwCursor.ValueChanged += new System.EventHandler(this.exwCursor_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 128);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Cursor:";
            this.toolTip1.SetToolTip(this.label1, "Toolbar cursor");
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.Location = new System.Drawing.Point(95, 20);
            this.chkVisible.Name = "m_chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(55, 17);
            this.chkVisible.TabIndex = 1;
            this.chkVisible.Text = "Visible";
            this.toolTip1.SetToolTip(this.chkVisible, "Indicates whether the toolbar is visible");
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
            this.toolTip1.SetToolTip(this.chkEnabled, "Indicates whether the toolbar is enabled");
            this.chkEnabled.UseVisualStyleBackColor = true;
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Dock:";
            this.toolTip1.SetToolTip(this.label2, "Toolbar docking");
            // 
            // nudMinimumSize_Height
            // 
            this.nudMinimumSize_Height.Location = new System.Drawing.Point(273, 43);
            this.nudMinimumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMinimumSize_Height.Name = "m_nudMinimumSize_Height";
            this.nudMinimumSize_Height.Size = new System.Drawing.Size(60, 21);
            this.nudMinimumSize_Height.TabIndex = 8;
            this.toolTip1.SetToolTip(this.nudMinimumSize_Height, "Minimum height of the toolbar");
            this.nudMinimumSize_Height.ValueChanged += new System.EventHandler(this.nudMinimumSize_Height_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(225, 45);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(42, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Height:";
            this.toolTip1.SetToolTip(this.label5, "Minimum height of the toolbar");
            // 
            // nudMaximumSize_Width
            // 
            this.nudMaximumSize_Width.Location = new System.Drawing.Point(137, 70);
            this.nudMaximumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMaximumSize_Width.Name = "m_nudMaximumSize_Width";
            this.nudMaximumSize_Width.Size = new System.Drawing.Size(60, 21);
            this.nudMaximumSize_Width.TabIndex = 11;
            this.toolTip1.SetToolTip(this.nudMaximumSize_Width, "Maximum width of the toolbar");
            this.nudMaximumSize_Width.ValueChanged += new System.EventHandler(this.nudMaximumSize_Width_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(92, 45);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(39, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Width:";
            this.toolTip1.SetToolTip(this.label4, "Minimum width of the toolbar");
            // 
            // nudMinimumSize_Width
            // 
            this.nudMinimumSize_Width.Location = new System.Drawing.Point(137, 43);
            this.nudMinimumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMinimumSize_Width.Name = "m_nudMinimumSize_Width";
            this.nudMinimumSize_Width.Size = new System.Drawing.Size(60, 21);
            this.nudMinimumSize_Width.TabIndex = 6;
            this.toolTip1.SetToolTip(this.nudMinimumSize_Width, "Minimum width of the toolbar");
            this.nudMinimumSize_Width.ValueChanged += new System.EventHandler(this.nudMinimumSize_Width_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(92, 72);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(39, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Width:";
            this.toolTip1.SetToolTip(this.label6, "Maximum width of the toolbar");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 45);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Minimum size:";
            this.toolTip1.SetToolTip(this.label3, "Minimum size of the toolbar");
            // 
            // nudMaximumSize_Height
            // 
            this.nudMaximumSize_Height.Location = new System.Drawing.Point(273, 70);
            this.nudMaximumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMaximumSize_Height.Name = "m_nudMaximumSize_Height";
            this.nudMaximumSize_Height.Size = new System.Drawing.Size(60, 21);
            this.nudMaximumSize_Height.TabIndex = 13;
            this.toolTip1.SetToolTip(this.nudMaximumSize_Height, "Maximum height of the toolbar");
            this.nudMaximumSize_Height.ValueChanged += new System.EventHandler(this.nudMaximumSize_Height_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(225, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(42, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Height:";
            this.toolTip1.SetToolTip(this.label7, "Maximum height of the toolbar");
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 72);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(76, 13);
            this.label8.TabIndex = 9;
            this.label8.Text = "Maximum size:";
            this.toolTip1.SetToolTip(this.label8, "Maximum size of the toolbar");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkShowInvisibleItems);
            this.groupBox1.Controls.Add(this.chkLocked);
            this.groupBox1.Controls.Add(this.chkGenerateMember);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.nudMargin_Bottom);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.nudMargin_Right);
            this.groupBox1.Controls.Add(this.nudMargin_Top);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.nudMargin_All);
            this.groupBox1.Controls.Add(this.nudMargin_Left);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 219);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(454, 126);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Design";
            // 
            // chkShowInvisibleItems
            // 
            this.chkShowInvisibleItems.AutoSize = true;
            this.chkShowInvisibleItems.Location = new System.Drawing.Point(246, 20);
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
            this.toolTip1.SetToolTip(this.chkLocked, "Indicates whether the toolbar is locked");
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
            this.toolTip1.SetToolTip(this.chkGenerateMember, "Indicates whether to generate member for the toolbar");
            this.chkGenerateMember.UseVisualStyleBackColor = true;
            this.chkGenerateMember.CheckedChanged += new System.EventHandler(this.chkGenerateMember_CheckedChanged);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(187, 99);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(53, 13);
            this.label13.TabIndex = 12;
            this.label13.Text = "Bottom:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.label13, "Bottom margin");
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(187, 72);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 13);
            this.label10.TabIndex = 8;
            this.label10.Text = "Right:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.label10, "Right margin");
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(63, 45);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(41, 13);
            this.label14.TabIndex = 4;
            this.label14.Text = "All:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.label14, "All margins");
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 45);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(43, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "Margin:";
            this.toolTip1.SetToolTip(this.label9, "Margins");
            // 
            // nudMargin_Bottom
            // 
            this.nudMargin_Bottom.Location = new System.Drawing.Point(246, 97);
            this.nudMargin_Bottom.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMargin_Bottom.Name = "m_nudMargin_Bottom";
            this.nudMargin_Bottom.Size = new System.Drawing.Size(60, 21);
            this.nudMargin_Bottom.TabIndex = 13;
            this.toolTip1.SetToolTip(this.nudMargin_Bottom, "Bottom margin");
            this.nudMargin_Bottom.ValueChanged += new System.EventHandler(this.nudMargin_Bottom_ValueChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(63, 99);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(41, 13);
            this.label12.TabIndex = 10;
            this.label12.Text = "Top:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.label12, "Top margin");
            // 
            // nudMargin_Right
            // 
            this.nudMargin_Right.Location = new System.Drawing.Point(246, 70);
            this.nudMargin_Right.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMargin_Right.Name = "m_nudMargin_Right";
            this.nudMargin_Right.Size = new System.Drawing.Size(60, 21);
            this.nudMargin_Right.TabIndex = 9;
            this.toolTip1.SetToolTip(this.nudMargin_Right, "Right margin");
            this.nudMargin_Right.ValueChanged += new System.EventHandler(this.nudMargin_Right_ValueChanged);
            // 
            // nudMargin_Top
            // 
            this.nudMargin_Top.Location = new System.Drawing.Point(110, 97);
            this.nudMargin_Top.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMargin_Top.Name = "m_nudMargin_Top";
            this.nudMargin_Top.Size = new System.Drawing.Size(60, 21);
            this.nudMargin_Top.TabIndex = 11;
            this.toolTip1.SetToolTip(this.nudMargin_Top, "Top margin");
            this.nudMargin_Top.ValueChanged += new System.EventHandler(this.nudMargin_Top_ValueChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(63, 72);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(41, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "Left:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.label11, "Left margin");
            // 
            // nudMargin_All
            // 
            this.nudMargin_All.Location = new System.Drawing.Point(110, 43);
            this.nudMargin_All.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMargin_All.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudMargin_All.Name = "m_nudMargin_All";
            this.nudMargin_All.Size = new System.Drawing.Size(60, 21);
            this.nudMargin_All.TabIndex = 5;
            this.toolTip1.SetToolTip(this.nudMargin_All, "All margins");
            this.nudMargin_All.ValueChanged += new System.EventHandler(this.nudMargin_All_ValueChanged);
            // 
            // nudMargin_Left
            // 
            this.nudMargin_Left.Location = new System.Drawing.Point(110, 70);
            this.nudMargin_Left.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMargin_Left.Name = "m_nudMargin_Left";
            this.nudMargin_Left.Size = new System.Drawing.Size(60, 21);
            this.nudMargin_Left.TabIndex = 7;
            this.toolTip1.SetToolTip(this.nudMargin_Left, "Left margin");
            this.nudMargin_Left.ValueChanged += new System.EventHandler(this.nudMargin_Left_ValueChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(137, 23);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(72, 13);
            this.label15.TabIndex = 1;
            this.label15.Text = "Options:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.label15, "Available customization options");
            // 
            // chkCustomizeButton
            // 
            this.chkCustomizeButton.AutoSize = true;
            this.chkCustomizeButton.Location = new System.Drawing.Point(6, 22);
            this.chkCustomizeButton.Name = "m_chkCustomizeButton";
            this.chkCustomizeButton.Size = new System.Drawing.Size(110, 17);
            this.chkCustomizeButton.TabIndex = 0;
            this.chkCustomizeButton.Text = "Customize button";
            this.toolTip1.SetToolTip(this.chkCustomizeButton, "Show customize button (available only if the toolbar is inside a CalviNixDock)");
            this.chkCustomizeButton.UseVisualStyleBackColor = true;
            this.chkCustomizeButton.CheckedChanged += new System.EventHandler(this.chkCustomizeButton_CheckedChanged);
            // 
            // fepCustomizeOptions
            // 
            this.fepCustomizeOptions.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.fepCustomizeOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fepCustomizeOptions.FormattingEnabled = true;
            this.fepCustomizeOptions.Location = new System.Drawing.Point(215, 20);
            this.fepCustomizeOptions.Name = "m_fepCustomizeOptions";
            this.fepCustomizeOptions.Size = new System.Drawing.Size(233, 22);
            this.fepCustomizeOptions.TabIndex = 2;
            this.toolTip1.SetToolTip(this.fepCustomizeOptions, "Available customization options");
            this.fepCustomizeOptions.ValueChanged += new System.EventHandler(this.fepCustomizeOptions_ValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.fepCustomizeOptions);
            this.groupBox2.Controls.Add(this.chkCustomizeButton);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(12, 165);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(454, 48);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Customization";
            // 
            // ToolBarMiscForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(478, 389);
            this.Name = "ToolBarMiscForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.grpBehavior.ResumeLayout(false);
            this.grpBehavior.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudMinimumSize_Height).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMaximumSize_Width).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMinimumSize_Width).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMaximumSize_Height).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_Bottom).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_Right).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_Top).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_All).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudMargin_Left).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
