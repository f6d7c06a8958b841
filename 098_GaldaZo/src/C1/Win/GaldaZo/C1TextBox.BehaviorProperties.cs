/*
 * Defines the behavior-side properties and editing methods of C1TextBox: focus-time selection,
 * label linking, border and size metrics, culture switching, and the parse, validate and commit
 * pipeline that turns the displayed text into Value. ParseContent runs text through the edit mask,
 * the empty and null rules, pre-validation, parsing or the binding and date-time helpers, a final
 * StringHelper.v conversion and post-validation, and returns an ErrorReasonEnum.
 * CheckValidationResult turns a failure into an event, a beep, error-provider text, a message box,
 * an exception or a replacement value. UpdateValueWithCurrentText chains the two, assigns Value
 * and loops again when the data source rejects it. Many methods share defaultValue,
 * IsUpdatingValue and the enforceMaxLength flag behind EditMode, and save and restore the first
 * two around Value assignments so a programmatic update does not shift the baseline or raise
 * Modified too early.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.GaldaZo.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
    public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, NumericEditHost, IInputBinding, IDataBindingHost, IC1ThemeControl, IValueEditor, IThemeAware
    {
        #region Behavior

        #region EditMode
        /// <summary>
        /// Gets or sets whether the edit mode is active.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EditMode
        {
            // EditMode is a view of the enforceMaxLength field, and SetProposedValue,
            // SuspendNumericInput, CheckValidationResult, UpdateValueWithCurrentText and
            // ApplyDisplayedText branch on that same field directly.
            get { return this.enforceMaxLength; }
            internal set { this.enforceMaxLength = value; }
        }
        #endregion EditMode

        #region Modified
        /// <summary>
        /// Gets or sets whether the content of the control has been modified.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Modified {
            get {
                // With TextDetached the native TextBoxBase flag is reported; otherwise the
                // control's own hasPendingChange field is the source of truth.
                if (TextDetached) {
                    return base.Modified;
                }
                return this.hasPendingChange; 
            }
            set {
                // Both blocks are skipped while IsUpdatingValue is true, so methods that assign
                // Value with that guard on cannot change the modification state as a side effect.
                if (!IsUpdatingValue && isMouseInside != value) {
                    isMouseInside = value;
                }
                if (!IsUpdatingValue && this.hasPendingChange != value) {
                    this.hasPendingChange = value;
                    // The TextBoxBase.Modified setter raises ModifiedChanged itself when its flag
                    // changes, so the method returns after setting it. OnModifiedChanged is called
                    // here only when the base flag already matched, which keeps the event to one
                    // raise per change of hasPendingChange.
                    if (base.Modified != value) {
                        base.Modified = value;
                        return;
                    }
                    OnModifiedChanged(EventArgs.Empty);
                }
            }
        }
        #endregion Modified

        #region TypeRestriction
        /// <summary>
        /// Restricts type that can be used in the  property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TypeRestrictionEnum TypeRestriction
        {
            get
            {
                // The base implementation places no restriction on the value type; the property is
                // virtual so a derived control can return a narrower setting.
                return TypeRestrictionEnum.AnyType;
            }
        }
        #endregion TypeRestriction

        #region Label
        /// <summary>
        /// Gets or sets the Label control associated with the input field.
        /// </summary>
        [C1Description("C1TextBox.Label", "The Label control associated with this input field.")]
        [C1Category("Focus")]
        [TypeConverter(typeof(ReferenceConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        public Label Label
        {
            get { return placeholderLabel; }
            set 
            {
                // Reassigning the same label does nothing. UnlinkLabel runs while placeholderLabel
                // still holds the old label and LinkLabel runs after the field holds the new one,
                // so each call works on the label it is meant for, and a null value only unlinks.
                if (placeholderLabel != value) {
                    UnlinkLabel();
                    placeholderLabel = value;
                    LinkLabel();
                }
            }
        }
        #endregion Label

        #region InitialSelection
        /// <summary>
        /// Gets or sets the selection position when the control receives input focus.
        /// </summary>
        [C1Description("C1TextBox.InitialSelection", "Gets or sets the selection position when a control receives input focus.")]
        [C1Category("Behavior")]
        [Localizable(true)]
        public InitialSelectionEnum InitialSelection
        {
            get
            {
                // The setting is stored in StyleApplier, which UpdateSelection reads to decide
                // where the caret or selection goes.
                return StyleApplier;
            }
            set
            {
                StyleApplier = value;
            }
        }

        /// <summary>
        /// The designer serializes InitialSelection only when it differs from
        /// DefaultInitialSelection, so a subclass that overrides the default also changes what
        /// counts as unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual bool ShouldSerializeInitialSelection()
        {
            return !(InitialSelection == DefaultInitialSelection);
        }

        /// <summary>
        /// SelectAll is the base default; ShouldSerializeInitialSelection and ResetInitialSelection
        /// both go through this virtual property, so overriding it keeps the two consistent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual InitialSelectionEnum DefaultInitialSelection
        {
            get
            {
                return InitialSelectionEnum.SelectAll;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void ResetInitialSelection() 
        {
            // Reset in the property grid restores the virtual default rather than a fixed
            // constant.
            InitialSelection = DefaultInitialSelection;
        }
        #endregion InitialSelection

        #region DisableOnNoData
        /// <summary>
        /// Gets or sets whether the text box should be disabled when it is bound to an empty data source, i.e. CurrencyManager.Count = 0.
        /// </summary>
        [C1Description("C1TextBox.DisableOnNoData", "Gets or sets whether the text box should be disabled when it is bound to an empty data source, i.e. CurrencyManager.Count = 0.")]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool DisableOnNoData {
            get {
                return disableOnNoDataValue;
            }
            set {
                // The binding state is recomputed only on a real change and only for a visible
                // control outside design mode, so toggling the flag on a hidden control leaves the
                // current Enabled state untouched for now.
                if (disableOnNoDataValue != value) {
                    disableOnNoDataValue = value;
                    if (Visible && !DesignMode) {
                        UpdateBindingState();
                    }
                }
            }
        }
        #endregion DisableOnNoData

        #region ShowFocusRectangle
        /// <summary>
        /// Specifies whether the focus rectangle should be displayed around the client area.
        /// </summary>
        [C1Description("C1TextBox.ShowFocusRectangle", "Specifies whether the focus rectangle should be displayed around the client area.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [Localizable(true)]
        public bool ShowFocusRectangle
        {
            // ShowFocusRectangle is stored in isPainting, which HasPaddingInternal also reads, so
            // turning it on adds content padding to the preferred and minimum sizes of a
            // borderless single-line box.
            get { return isPainting; }
            set {
                if (isPainting != value) {
                    isPainting = value;
                    // The handle is recreated through SafeRecreateHandle, which can postpone the
                    // recreation instead of doing it at once.
                    SafeRecreateHandle();
                }
            }
        }
        #endregion ShowFocusRectangle

        #region ShowContextMenu
        /// <summary>
        /// Gets or sets whether the shortcut menu is displayed for the control.
        /// </summary>
        [C1Description("C1TextBox.ShowContextMenu", "Gets or sets whether the shortcut menu is displayed for the control.")]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        public bool ShowContextMenu
        {
            // Only stored here; the setting does not itself attach or detach any menu.
            get { return allowContextMenu; }
            set { allowContextMenu = value; }
        }
        #endregion ShowContextMenu

        #region AutoSize
        /// <summary>
        /// Gets or sets whether to resize the control to fit the size of the text
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public bool AutoSize
        {
            get { return this.autoSizeValue; }
            set {
                if (this.autoSizeValue != value) {
                    this.autoSizeValue = value;
                    // FixedHeight and automatic height are only applied in single-line mode, where
                    // UpdateAutoHeight snaps Height to PreferredHeightInternal. In multiline mode
                    // the flag changes but the height and style are left as they are.
                    if (!Multiline) {
                        SetStyle(ControlStyles.FixedHeight, value);
                        UpdateAutoHeight();
                    }
                    // AutoSizeChanged is raised on every real change of the flag, including in
                    // multiline mode where the height was not touched.
                    OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }
        #endregion AutoSize
        #endregion Behavior

        #region TextBox override properties

        #region Enable
        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Any explicit assignment, true or false, clears disabledByBinding before the base
                // Enabled is changed.
                disabledByBinding = false;
                base.Enabled = value;
            }
        }
        #endregion Enable

        #region Multiline
        /// <summary>
        /// Gets or sets a value indicating whether this is a multiline control.
        /// </summary>
        public override bool Multiline
        {
            get
            {
                return base.Multiline;
            }
            set
            {
                // The height is captured whenever the control is multiline at the moment of the
                // change, and restored when the new mode is multiline and a saved height exists.
                // Example: a multiline box 80 pixels high is set single-line, saving 80; setting
                // Multiline back to true restores Height to 80 and clears savedHeight.
                if (base.Multiline) {
                    this.savedHeight = this.Height;// save total min height, restore after multiline mode.
                }
                base.Multiline = value;
                if (base.Multiline && savedHeight > 0) {
                    this.Height = savedHeight;
                    savedHeight = 0;
                }
            }
        }
        #endregion Multiline
        #endregion TextBox override properties

        #region Readonly Properties
        #region PreferredHeight
        /// <summary>
        /// Gets the preferred height of the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int PreferredHeight
        {
            // Hides TextBox.PreferredHeight so callers get the control's own figure, which
            // includes margins, border thickness and content padding.
            get { return PreferredHeightInternal; }
        }
        #endregion PreferredHeight

        #region DefaultSize
        /// <summary>
        /// Gets the size of the control.
        /// </summary>
        /// <returns></returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override Size DefaultSize
        {
            get
            {
                // Default width is 100 pixels; the default height follows the font, margins and
                // border through PreferredHeightInternal, so a new control starts at its preferred
                // single-line height.
                return new Size(100, PreferredHeightInternal);
            }
        }
        #endregion DefaultSize
        #endregion Readonly Properties

        #region VerticalAlign
        /// <summary>
        /// Gets or sets how content text is aligned vertically in a text box control (single line mode only).
        /// </summary>
        [C1Description("C1TextBox.VerticalAlign", "Specifies the vertical alignment of the content in the control.")]
        [DefaultValue(VerticalAlignEnum.Top)]
        [C1Category("Appearance")]
        [Localizable(true)]
        public VerticalAlignEnum VerticalAlign
        {
            get
            {
                return verticalAlign;
            }
            set
            {
                // The handle is recreated and VerticalAlignChanged raised only when the value
                // actually changes.
                if (this.verticalAlign != value)
                {
                    verticalAlign = value;
                    SafeRecreateHandle();
                    OnVerticalAlignChanged(EventArgs.Empty);
                }
            }
        }
        #endregion VerticalAlign

        #region Margins
        /// <summary>
        /// The spaces of content and edges, only the different part 
        /// from standard property Padding of base class Control, in pixels.
        /// </summary>
        [C1Description("C1TextBox.Margins", "Specifies the spacing between the input control content and its edges, in pixels.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Appearance")]
        public Margins Margins {
            get {
                return margins;
            }
            set {
                // Null or equal margins are ignored. Outside initialization the horizontal margins
                // must leave at least one pixel of width, and in multiline mode the vertical
                // margins must leave room for both borders and one line of text. Example: Width
                // 100 with Left 60 and Right 40 gives 100 >= 100 and throws. While Initialization
                // is true these checks are skipped, so designer-loaded margins are accepted
                // whatever the size is at that moment.
                if (value != null && !margins.Equals(value)) {
                    if (!Initialization) {
                        if (value.Left + value.Right >= Width) {
                            throw new ArgumentException(GaldaZoStrings.errInvalidMargin);
                        }
                        if (Multiline && (value.Top + value.Bottom >= Height - BorderHeight * 2 - this.FontHeight)) {
                            throw new ArgumentException(GaldaZoStrings.errInvalidMargin);
                        }
                    }
                    // The four numbers are copied into the existing margins instance instead of
                    // storing the caller's object, so later changes to that object do not reach
                    // this control.
                    margins.Set(value.Left, value.Right, value.Top, value.Bottom);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeMargins() {
            // Designer serialization and reset are delegated to the margins object, which holds
            // its own notion of the default.
            return margins.ShouldSerialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetMargins() {
            margins.Reset();
        }
        #endregion Margins

        #region Padding
        /// <summary>
        /// Sets the padding of the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                // Padding is redeclared only to change its attributes so it shows in the property
                // grid and is serialized; reads and writes pass straight to the base control.
                base.Padding = value;
            }
        }
        #endregion Padding

        #region BorderStyle
        /// <summary>
        /// Gets or sets the type of border that a text box control should have.
        /// </summary>
        [C1Description("C1TextBox.BorderStyle", "Determines the style of the control's border.")]
        [C1Category("Appearance")]
        [Localizable(true)]
        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                if (borderStyle != value)
                {
                    // When controlThemer.bn reports the property and controlThemer.bt does not
                    // accept the new value, the visual style is switched to Custom before the
                    // border is applied.
                    if (controlThemer.bn("BorderStyle") && !controlThemer.bt(this, "BorderStyle", value))
                    {
                        ControlPropertySetter.SetVisualStyle(this, VisualStyle.Custom);
                    }
                    // ApplyBorderStyle must run first: it stores the style and border thickness
                    // that UpdateRegion (through UsesSystemBorderStyle) and the recreated handle
                    // then rely on, and the event is raised last when everything reflects the new
                    // style.
                    ApplyBorderStyle(value);
                    UpdateRegion();
                    SafeRecreateHandle();
                    OnBorderStyleChanged(EventArgs.Empty);
                }
            }
        }

        private void ApplyBorderStyle(BorderStyle borderStyle)
        {
            this.borderStyle = borderStyle;
            // The field is assigned before UsesSystemBorderStyle is called, so that check sees the
            // new style. Thickness comes from BorderMetrics.e, plus one pixel on each axis when
            // the system border applies; example: a 2 by 2 size with the system border gives
            // BorderWidth and BorderHeight of 3.
            Size borderSize = global::BorderMetrics.e(borderStyle);
            int offsetBorderSize = UsesSystemBorderStyle() == true ? 1 : 0;

            BorderWidth = borderSize.Width + offsetBorderSize;
            BorderHeight = borderSize.Height + offsetBorderSize;
        }

        internal bool UsesSystemBorderStyle()
        {
            // Because && binds tighter than ||, this is true on Windows 11 for a Fixed3D border
            // under the System base visual style, or whenever UseRegion is set, whatever the OS or
            // border style.
            bool bORWin11BorderValue = Win32.IsWin11() && BorderStyle == BorderStyle.Fixed3D && VisualStyleBaseStyle == VisualStyle.System || (UseRegion);

            return bORWin11BorderValue;

        }
        #endregion BorderStyle

        #region ValueChangedBehavior
        /// <summary>
        /// Gets or sets how the control behaves when the value 
        /// of the text box object is changed by another source.
        /// </summary>
        [DefaultValue(ValueChangedBehaviorEnum.Default)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValueChangedBehaviorEnum ValueChangedBehavior
        {
            get
            {
                return valueChangedBehavior;
            }
            set
            {
                valueChangedBehavior = value;
            }
        }
        #endregion ValueChangedBehavior

        #region ExitOnLastChar
        /// <summary>
        /// Determines if the next control in the tab order is receiving  the focus as soon as the control is filled at the last character.
        /// </summary>
        [C1Description("C1TextBox.ExitOnLastChar", "Determines if the next control in the tab order receives the focus as soon as the control is filled at the last character.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool ExitOnLastChar
        {
            // The value lives on maskInfo as AutoTabWhenFilled, so it is read and written through
            // the mask settings rather than a field of this class.
            get { return maskInfo.AutoTabWhenFilled; }
            set { maskInfo.AutoTabWhenFilled = value; }
        }
        #endregion ExitOnLastChar

        #region ExitOnLeftRightKey
        /// <summary>
        /// Gets or sets the condition the focus move to previous/next control.
        /// </summary>
        [C1Description("C1TextBox.ExitOnLeftRightKey", "Defines whether the focus automatically moves to the previous or next control.")]
        [DefaultValue(ExitOnLeftRightKey.None)]
        [C1Category("Behavior")]
        public ExitOnLeftRightKey ExitOnLeftRightKey { get; set; }
        #endregion ExitOnLeftRightKey

        /// <summary>
        /// <para>Gets a value indicating whether the control is initializing or not while creating in designer.</para>
        /// <para>True means the control is initializing. False means the control has been created completely.</para>
        /// <para>This property is primary used in subclasses which want to restrict some specific events when control is initializing.</para>
        /// </summary>
        protected internal bool Initialization {
            // The setter is private, so the flag that Margins consults to skip its size checks can
            // only be changed by this class.
            get;
            private set;
        }

        #region MinSize
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool HasPaddingInternal
        {
            get
            {
                // Padding counts when there is any border, in multiline mode, or when the focus
                // rectangle is shown; PreferredHeightInternal and MinSizeInternal use this to
                // choose between ContentPadding on both sides and a single extra pixel.
                return (this.borderStyle != BorderStyle.None || this.Multiline || this.isPainting);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual int PreferredHeightInternal {
            get {
                // Example: FixedSingle with FontHeight 15, zero margins, BorderHeight 1 and
                // padding active gives 15 + 0 + 2 + 2 + 1 = 20. With no border the same font gives
                // 15 + 0 + 2 times BorderHeight, and neither padding nor the extra pixel is added.
                switch (this.borderStyle)
                {
                    case BorderStyle.FixedSingle:
                    case BorderStyle.Fixed3D:
                        return (ContentHeight +
                                this.margins.Top + this.margins.Bottom +
                                BorderHeight * 2 +
                                (HasPaddingInternal ? ContentPadding * 2 : 1) + 1);
                    default: //case BorderStyle.None:
                        return (ContentHeight +
                                this.margins.Top + this.margins.Bottom +
                                BorderHeight * 2);
                }
            }
        }

        /// <summary>
        /// Gets the height of the text content.
        /// </summary>
        internal protected virtual int ContentHeight {
            get {
                // Defaults to one line of the current font; a subclass can override it to reserve
                // a different content height, which flows into the preferred height.
                return FontHeight;
            }
        }

        /// <summary>
        /// Get min size of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual Size MinSizeInternal {
            get {
                // Starts from margins and borders on both sides, then adds padding on both sides
                // or, without padding, one pixel of height. Example: zero margins, 1-pixel borders
                // and padding active give 4 by 4; a borderless single-line box with no focus
                // rectangle and zero border metrics gives 0 by 1.
                Size minSize = new Size(margins.Left + margins.Right + BorderWidth * 2,
                    margins.Top + margins.Bottom + BorderHeight * 2);

                if (!HasPaddingInternal)
                {
                    minSize.Height++;
                }
                else
                {
                    minSize.Width += ContentPadding * 2;
                    minSize.Height += ContentPadding * 2;
                }
                return minSize;
            }
        }
        #endregion MinSize

        /// <summary>
        /// Written by ApplyBorderStyle; read by the preferred and minimum size computations and by
        /// the Margins height check.
        /// </summary>
        internal int BorderWidth {
            get {
                return borderWidth;
            }
            private set {
                borderWidth = value;
            }
        }
        internal int BorderHeight {
            get {
                return borderHeight;
            }
            private set {
                borderHeight = value;
            }
        }
        /// <summary>
        /// IsUpdatingValue is stored in isCaretMoved. While it is true the Modified setter ignores
        /// assignments; callers save the old value, set it, and restore it in a finally block so
        /// nesting works.
        /// </summary>
        internal bool IsUpdatingValue {
            get {
                return isCaretMoved;
            }
            set {
                isCaretMoved = value;
            }
        }
        internal CultureInfo ActiveCulture
        {
            get
            {
                // Until SetCultureInfo stores a culture in culture2, each read falls back to the
                // thread's current culture, so thread culture changes are followed at that point.
                return (culture2 == null) 
                    ? CultureInfo.CurrentCulture : culture2;
            }
        }

        internal int ContentPadding
        {
            get
            {
                // One pixel of padding for any border style, none without a border.
                switch (borderStyle)
                {
                    case BorderStyle.None:
                        return 0;
                    default:
                        {
                            return 1;
                    }
                }
            }
        }

        internal ValueBinding DesignHost {
            // Returns controlThemer, the same object BorderStyle consults when deciding whether to
            // switch to the Custom visual style.
            get { return controlThemer; }
        }

        internal Win32.RECT ClientRect {
            get { return boundsRect; }
        }

        internal Win32.RECT ContentBounds {
            get { return contentBounds; }
            set { contentBounds = value; }
        }

        internal Win32.RECT TextBounds {
            get { return clientRect; }
            set { clientRect = value; }
        }

        internal ValidationHelper ValidationEngine {
            get {
                // The helper is created on first access, and DesignMode is passed in as it stands
                // at that moment.
                if (validationEngine == null) {
                    validationEngine = new ValidationHelper(this, DesignMode);
                }
                return validationEngine;
            }
        }

        #region methods
        /// <summary>
        /// Sets the proposed value as input data.
        /// </summary>
        /// <param name="value">The proposed value as input data.</param>
        /// <seealso cref="UpdateValueWithCurrentText"/>
        /// <seealso cref="Value"/>
        public virtual void SetProposedValue(object value)
        {
            // Does nothing outside edit mode. Value is assigned with IsUpdatingValue on so the
            // Modified setter stays quiet, and the previous defaultValue is put back even if the
            // setter throws, so the proposed value does not become the baseline. Modified is then
            // set, with the guard restored, only when the baseline differs from currentValue.
            if (enforceMaxLength){
                object innerValue = defaultValue;
                bool updateTextState = IsUpdatingValue;
                IsUpdatingValue = true;
                try {
                    Value = value;
                } finally {
                    defaultValue = innerValue;
                    IsUpdatingValue = updateTextState;
                }
                if (!object.Equals(innerValue, currentValue)) {
                    Modified = true;
                }
            }
        }

        #region SuspendNumericInput
        /// <summary>
        /// Suspends/resumes all numeric input functionalities.
        /// </summary>
        /// <param name="suspend">If true, NumericInput functionalities will be suspended. Otherwise, they will resume.</param>
        /// <param name="updateValue">If true, we will check the data in the control is valid or not, and adjust the value property if neccessary; otherwise do nothing with the value property. </param>
        public void SuspendNumericInput(bool suspend, bool updateValue)
        {
            // Does nothing unless NumericInput is on; bindingHelper.am_ receives the suspend flag,
            // and the rest runs only in edit mode.
            if (NumericInput) {
                this.bindingHelper.am_ = suspend;
                if (this.enforceMaxLength) {
                    // defaultValue is saved before ResetEditState and restored at the end, so the
                    // reset and the reassignment below do not replace the baseline value.
                    object value = defaultValue;
                    ResetEditState();
                    if (updateValue) {
                        try {
                            // Reassigning Value to itself sends the current value back through the
                            // setter; if that throws, the saved defaultValue is assigned instead.
                            this.Value = this.Value;
                        } catch(Exception) {
                            this.Value = value;
                        }
                    }
                    ApplyEditValue(value == Value, true);
                    defaultValue = value;
                }
            }

        }
        #endregion SuspendNumericInput

        #region ParseContent
        /// <summary>
        /// Parses the entered text to the internal value without validation and checks whether it is convertible to the object type.
        /// </summary>
        /// <param name="parsedValue">Receives the converted value if converting was done.</param>
        /// <param name="errorInfo">Contains options and information used by validation.</param>
        /// <returns>Reason why the validation failed.</returns>
        public ErrorReasonEnum ParseContent(out object parsedValue, ErrorInfo errorInfo)
        {
            // A null errorInfo is replaced by a clone of the control's ErrorInfo, so callers may
            // pass null and the control's own settings are never modified by the parse; the
            // current Text is what gets parsed.
            if (errorInfo == null)
                errorInfo = ErrorInfo.Clone();
            return this.ParseContent(this.Text, out parsedValue, errorInfo);
        }
        #endregion ParseContent

        #region SetCultureInfo
        /// <summary>
        /// Sets the <see cref="CultureInfo"/> for the control.
        /// </summary>
        /// <param name="cultureInfo">The specified <see cref="CultureInfo"/></param>
        public void SetCultureInfo(CultureInfo cultureInfo)
        {
            // A null culture throws; there is no path to go back to following the thread culture
            // through this method.
            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            this.culture2 = cultureInfo;

            // The mask is refreshed first so later steps see mask settings that use the new
            // culture.
            if (this.maskInfo != null)
            {
                this.maskInfo.RefreshEditMask();
            }
            if (this.bindingHelper != null && this.bindingHelper.al_)
            {
                try
                {
                    // The result of d() is kept before a() is called with the edit format type,
                    // custom format and valueType, and is then passed to b() with IsUpdatingValue
                    // set so Modified is not touched. Any exception from these calls is swallowed
                    // so the culture change still completes.
                    object oldDateTimeValue = this.bindingHelper.d();
                    this.bindingHelper.a(this.editFormatInfo.FormatType, this.editFormatInfo.CustomFormat, valueType);
                    bool oldUpdateTextValue = IsUpdatingValue;
                    IsUpdatingValue = true;
                    try
                    {
                        this.bindingHelper.b(oldDateTimeValue);
                    }
                    finally
                    {
                        IsUpdatingValue = oldUpdateTextValue;
                    }
                }
                catch (Exception) { }
            }
            // For an active date-time editor the editor's own value is set again together with
            // StringHelper.n of the current text, also under IsUpdatingValue.
            if (this.dateTimeEditor != null && this.dateTimeEditor.Active)
            {
                bool oldUpdateTextValue = IsUpdatingValue;
                IsUpdatingValue = true;
                try
                {
                    dateTimeEditor.SetValue(dateTimeEditor.GetValue(), StringHelper.n(base.Text));
                }
                finally
                {
                    IsUpdatingValue = oldUpdateTextValue;
                }
            }
            // Runs after the mask, binding helper and date-time editor have been updated, so the
            // formatted text is rebuilt from their new state.
            RefreshFormattedText();
        }

        /// <summary>
        /// Sets the <see cref="CultureInfo"/> for the control.
        /// </summary>
        /// <param name="cultureInfo">The specified <see cref="CultureInfo"/></param>
        [Obsolete("SetCutureInfo method is obsolete. Use SetCultureInfo method instead.")]
        public void SetCutureInfo(System.Globalization.CultureInfo cultureInfo)
        {
            // Kept under the misspelled name and forwards unchanged, including the null check.
            SetCultureInfo(cultureInfo);
        }
        #endregion SetCultureInfo

        #region ParseContent
        internal virtual ErrorReasonEnum ParseContent(string textToParse, out object parsedValue, ErrorInfo errorInfo, bool runValidation = true)
        {
            // A disposed control throws rather than parsing against helpers that may already be
            // released.
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Preset parsed value to null.
            parsedValue = null;

            bool emptyText;
            // In masked mode the mask decides whether the displayed text counts as empty;
            // otherwise StringHelper.n of the raw text is used.
            if (!maskInfo.IsMaskedMode())
            {
                emptyText = StringHelper.n(textToParse);
            }
            else
            {
                emptyText = this.maskInfo.IsDisplayTextEmpty(textToParse);
            }

            // emptyAsNull starts from the parse settings and may be raised by the mask below;
            // emptyAsOrginal means an empty entry falls back to defaultValue rather than DBNull.
            bool emptyAsNull = parseInfo.EmptyAsNull;
            bool emptyAsOrginal = false;

            // First handles the dirty EditMask data in editing mode
            if (maskInfo.HasMask)
            {
                // Three cases: empty text with the mask's EmptyAsNull becomes DBNull; empty text
                // with literals shown in any mode other than FreeFormatEntry keeps the previous
                // value; anything else must pass the mask check below.
                if (emptyText && maskInfo.EmptyAsNull)
                {
                    emptyAsNull = true;
                }
                else if (emptyText && maskInfo.GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry)
                {
                    emptyAsNull = false;
                    emptyAsOrginal = true;
                }
                else
                {
                    string segmentedText = null;
                    try
                    {
                        if (maskInfo.UsesMaskProcessing)
                        {
                            // For a standard mask the content is extracted, with or without
                            // literals depending on ShowLiterals, and handed to ValidateContent; a
                            // null result means the text does not fit the mask.
                            segmentedText = maskInfo.ValidateContent(maskInfo.GetContent(textToParse, true, maskInfo.GetEffectiveShowLiterals() != ShowLiteralsEnum.FreeFormatEntry, maskInfo.PromptChar));
                        }
                        else if (maskInfo.IsRegexpMaskMode)
                        {
                            // An empty string passes a regular-expression mask, while other text
                            // must be matched in full. Example: pattern \d+ on "12a" matches only
                            // "12", which differs from the input, so segmentedText stays null.
                            if (textToParse == "")
                            {
                                segmentedText = textToParse;
                            }
                            else
                            {
                                Match match = maskInfo.compiledRegex.Match(textToParse);
                                if (match.Success && (match.Value == textToParse))
                                {
                                    segmentedText = textToParse;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Let pass, maybe at design time, no data is given
                    }

                    // segmentedText is also null when an exception was swallowed above or when
                    // neither UsesMaskProcessing nor IsRegexpMaskMode holds, and those cases also
                    // end as EditMaskError.
                    if (segmentedText == null)
                    {
                        // The data in the content does not follow the rule of the EditMask
                        errorInfo.ErrorMessage = maskInfo.ErrorMessage;
                        if (StringHelper.n(errorInfo.ErrorMessage))
                        {
                            // The fallback message names the rejected text and the active mask,
                            // regular-expression or standard.
                            errorInfo.ErrorMessage = string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errEditMaskError, textToParse, maskInfo.IsRegexpActive ? maskInfo.RegexpEditMask : maskInfo.EditMask);
                        }

                        return ErrorReasonEnum.EditMaskError;
                    }
                    else
                    {
                        // After process the EditMask, we have normalized the data.
                        textToParse = maskInfo.GetStoredText(segmentedText);
                        // The normalized stored text replaces the input, and emptiness is measured
                        // again on it.
                        emptyText = StringHelper.n(textToParse);
                    }
                }
            }

            // Then, process the Whitespace 
            if ((bindingHelper.al_ || dateTimeEditor.Active) && emptyText)
            {
                if (!emptyAsNull)
                {
                    emptyAsOrginal = true;
                }
            }
            else
            {
                emptyText = emptyText || (emptyAsNull && ((TrimStart || TrimEnd) && (textToParse.TrimEnd().Length == 0)));
            }


            // Empty input short-circuits to DBNull or defaultValue without pre-validation or
            // parsing, but post-validation below still runs.
            if ((emptyText && (emptyAsNull || emptyAsOrginal)))
            {
                // There is nothing to process anymore...
                if (emptyAsNull)
                {
                    parsedValue = DBNull.Value;
                }
                else
                {
                    parsedValue = defaultValue;
                }
            }
            else
            {
                if (!bindingHelper.al_ && !dateTimeEditor.Active)
                {
                    // Text that the parse settings recognize as the null text becomes DBNull
                    // before any validation or parsing.
                    if (parseInfo.IsTextDbNull(textToParse, CultureInfo))
                    {
                        parsedValue = DBNull.Value;
                    }
                    else
                    {
                        errorInfo.ErrorMessage = preValidation.ErrorMessage;
                        // With runValidation false both validators are skipped, but mask and parse
                        // errors are still reported.
                        if (runValidation && !preValidation.Validate(textToParse, errorInfo))
                        {
                            // parsed value remains: null!
                            return ErrorReasonEnum.PreValidationError;
                        }

                        // Create the converted format
                        errorInfo.ErrorMessage = parseInfo.ErrorMessage;
                        try
                        {
                            // A DateTime with a custom format whose literals are not saved is
                            // parsed from base.Text, the raw display, instead of the normalized
                            // text; other types except bool with a custom format and saved
                            // literals have the literals stripped first.
                            if (this.valueType.Equals(typeof(DateTime)) && this.parseInfo.FormatType == FormatTypeEnum.CustomFormat && !this.maskInfo.SaveLiterals)
                            {
                                textToParse = base.Text;
                            }
                            else if (!this.valueType.Equals(typeof(DateTime)) && !this.valueType.Equals(typeof(bool)) &&
                                this.parseInfo.FormatType == FormatTypeEnum.CustomFormat && this.maskInfo.SaveLiterals)
                            {
                                textToParse = this.maskInfo.StripLiterals(textToParse);
                            }
                            if (!(parseInfo.Parse(textToParse
                                , valueType
                                , out parsedValue
                                , errorInfo)))
                            {
                                return ErrorReasonEnum.ParsingError;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception text is appended in parentheses to the parse stage's
                            // configured message, and the method returns ParsingError with
                            // parsedValue left null.
                            errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + ex.Message + ")";
                            return ErrorReasonEnum.ParsingError;
                        }
                    }
                }
                else
                {
                    try
                    {
                        if (bindingHelper.al_)
                        {
                            // The value is taken from d() when the binding helper flag is set;
                            // otherwise from the date-time editor, converted with the control's
                            // culture unless valueType is DateTime or Object.
                            parsedValue = bindingHelper.d();
                        }
                        else
                        {
                            if (valueType.Equals(typeof(DateTime)) || valueType.Equals(typeof(Object)))
                            {
                                parsedValue = dateTimeEditor.GetValue();
                            }
                            else
                            {
                                parsedValue = Convert.ChangeType(dateTimeEditor.GetValue(), valueType, CultureInfo);
                            }
                        }

                        // prevalidate the parsedValue
                        errorInfo.ErrorMessage = preValidation.ErrorMessage;
                        // Pre-validation here checks Convert.ToString of the produced value rather
                        // than the typed text.
                        if (runValidation && !preValidation.Validate(Convert.ToString(parsedValue), errorInfo))
                        {
                            return ErrorReasonEnum.PreValidationError;
                        }
                    }
                    catch (Exception ex)
                    {
                        errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + ex.Message + ")";
                        return ErrorReasonEnum.ParsingError;
                    }
                }
                // Last step, convert with time zone endorsed
                parsedValue = StringHelper.v(parsedValue
                    , allowNull
                    , utcOffset
                    , daylightAdjustment
                    , ActiveCalendar);
            }

            // Before each validator runs, ErrorMessage is preloaded with that stage's configured
            // text, so a failure reports the message of the stage that rejected the value.
            errorInfo.ErrorMessage = postValidation.ErrorMessage;
            if (runValidation && !postValidation.Validate(parsedValue, errorInfo))
            {
                return ErrorReasonEnum.PostValidationError;
            }
            return ErrorReasonEnum.NoErrors;
        }
        #endregion ParseContent

        #region CheckValidationResult
        /// <summary>
        /// Checks the validation result and processes the error correspondingly.
        /// </summary>
        /// <param name="reason">The error reason, returned by the ParseContent method.</param>
        /// <param name="parsedValue">The parsed value. CheckValidationResult can change the value if the error action is set to SetValueOnError.</param>
        /// <param name="errorInfo">The error information.</param>
        /// <returns></returns>
        /// <seealso cref="ParseContent(out Object, ErrorInfo)" />
        [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
        public bool CheckValidationResult(ErrorReasonEnum reason, ref object parsedValue, ErrorInfo errorInfo)
        {
            // hasError is cleared at the start of every call and set again only when an error
            // provider receives a message.
            hasError = false;
            if (errorInfo == null)
            {
                errorInfo = ErrorInfo.Clone();
            }
            ErrorBinding ep = errorInfo.Providers;
            if (reason == ErrorReasonEnum.NoErrors)
            {
                // On success the provider's error is cleared and true is returned without raising
                // any event.
                if (ep.HasProvider)
                {
                    ep.SetError(this, string.Empty);
                }
                return true;
            }

            // Otherwise, error occurs
            if (StringHelper.n(errorInfo.ErrorMessage))
            {
                // An empty message is replaced with a localized text that includes the reason.
                errorInfo.ErrorMessage = string.Format(CultureInfo.CurrentCulture, GaldaZoStrings.errValidationError, reason);
            }

            // The event is raised before any of the reactions below, and each of those reactions
            // reads errorInfo afterward.
            ValidationErrorEventArgs e = new ValidationErrorEventArgs(reason, base.Text, parsedValue, errorInfo);

            OnValidationError(e);


            if (errorInfo.BeepOnError)
            {
                // MessageBeep(-1) plays the simple system beep, and the sleep blocks the calling
                // thread for 200 milliseconds.
                Win32.MessageBeep(-1);
                Thread.Sleep(200);
            }

            if (ep.HasProvider)
            {
                ep.SetError(this, errorInfo.ErrorMessage);
                hasError = true;
            }

            if (errorInfo.ShowErrorMessage)
            {
                string caption = errorInfo.ErrorMessageCaption;
                // An empty caption falls back to the localized default caption.
                if (caption.Length == 0)
                {
                    caption = GaldaZoStrings.errValidatonErrorCaption;
                }
                MessageBox.Show(errorInfo.ErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Cancel -- returns right away
            if (errorInfo.ErrorAction == ErrorActionEnum.Cancel)
            {
                return false;
            }
            // ThrowException - next step
            else if (errorInfo.ErrorAction == ErrorActionEnum.ThrowException)
            {
                // The exception carries the reason, text and value from the event arguments along
                // with the inner exception stored on errorInfo.
                throw new ValidationException(this, e.Reason, e.Text, e.Value, errorInfo.ErrorMessage, errorInfo.InnerException);
            }
            // other cases
            else
            {
                // Any action other than Cancel and ThrowException lands here. Outside edit mode,
                // or when focus may leave, the replacement goes into parsedValue and true is
                // returned so the caller commits it; ValueOnError is used for SetValueOnError and
                // defaultValue for every other action.
                if (!this.enforceMaxLength || errorInfo.CanLoseFocus)
                {
                    if (errorInfo.ErrorAction == ErrorActionEnum.SetValueOnError)
                    {
                        parsedValue = errorInfo.ValueOnError;
                    }
                    else // if (errorInfo.ErrorAction == ErrorActionEnum.SetLastValue)
                    {
                        parsedValue = this.defaultValue;
                    }
                    return true;
                }
                else
                {
                    // In edit mode when focus must stay, the replacement is written to Value
                    // directly, the baseline is put back, the whole text is selected for
                    // correction, and false tells the caller to stop.
                    object stateValue = this.defaultValue;
                    if (errorInfo.ErrorAction == ErrorActionEnum.SetValueOnError)
                    {
                        this.Value = errorInfo.ValueOnError;
                    }
                    else
                    {
                        this.Value = this.defaultValue;
                    }
                    this.defaultValue = stateValue;
                    this.Select(0, base.Text.Length);
                }
            }
            return false;
        }
        #endregion CheckValidationResult

        #region UpdateValueWithCurrentText
        /// <summary>
        /// Parses the content currently displayed in the control to the internal object value, validates and (if successful) assigns it to 
        /// the <see cref="Value"/>. It then synchronizes the display format in the control with that new value.
        /// </summary>
        /// <returns>True if the value has been parsed and validated correctly. It is false when the validation failed.</returns>
        /// <seealso cref="SetProposedValue"/>
        /// <seealso cref="Value"/>
        public bool UpdateValueWithCurrentText()
        {
            // A fresh clone per call keeps message changes made during parsing out of the
            // control's ErrorInfo.
            ErrorInfo ep = ErrorInfo.Clone();

            // Outside edit mode a suspended mask is switched back on so the text is checked
            // against it before parsing.
            if (!enforceMaxLength && this.maskInfo.HasMask)
            {
                this.maskInfo.SetSuspended(false);
            }

            object parsedValue;
            ErrorReasonEnum errorReason = ParseContent(out parsedValue, ep);

            object lastText;
            bool editModeState;
            // Normally runs once. If the Value setter throws DataSourceException, the error
            // becomes DataSourceError with the exception's value and goes round again, where
            // CheckValidationResult decides between returning false and retrying with a
            // replacement value.
            while (true)
            {
                if (!CheckValidationResult(errorReason, ref parsedValue, ep))
                {
                    return false;
                }
                lastText = null;
                editModeState = this.enforceMaxLength;
                if (editModeState)
                {
                    // When StringHelper.p holds for the parsed value but not for defaultValue,
                    // defaultValue is kept in lastText; otherwise the current lastValueBeforeNull
                    // is carried over. lastText is written back to lastValueBeforeNull after
                    // ResetEditState, on both the failure and the success path.
                    if (StringHelper.p(parsedValue) && !StringHelper.p(defaultValue))
                    {
                        lastText = defaultValue;
                    }
                    else
                    {
                        lastText = lastValueBeforeNull;
                    }
                    ResetEditState();
                }

                try
                {
                    // Value is assigned only when it differs by object.Equals, so committing an
                    // unchanged value does not run the setter.
                    if (!object.Equals(this.Value, parsedValue))
                    {
                        this.Value = parsedValue;
                    }
                }
                catch (DataSourceException ex)
                {
                    // After a data source failure in edit mode, lastValueBeforeNull is restored,
                    // the edit value applied again and Modified set, so the box stays in an edited
                    // state showing the rejected input.
                    if (editModeState)
                    {
                        lastValueBeforeNull = lastText;
                        ApplyEditValue(true, true);
                        this.Modified = true;
                    }
                    errorReason = ErrorReasonEnum.DataSourceError;
                    parsedValue = ex.Value;
                    // A new ErrorInfo is used for the retry; the exception's message fills an
                    // empty ErrorMessage and its inner exception is attached so a ThrowException
                    // action passes it on.
                    ep = ErrorInfo.Clone();
                    if (StringHelper.n(ep.ErrorMessage))
                    {
                        ep.ErrorMessage = ex.Message;
                    }
                    ep.SetInnerException(ex.InnerException);
                    continue;
                }
                break;
            }

            if (editModeState)
            {
                lastValueBeforeNull = lastText;
                // On success in edit mode the edit value is reapplied, with its first argument
                // true only when no change is pending.
                ApplyEditValue(!this.hasPendingChange, false);
            }
            return true;
        }
        #endregion UpdateValueWithCurrentText

        #region Methods - IncDateTimeInput, DecDateTimeInput
        /// <summary>
        /// Increments the content of the control if it is in the DateTimeEdit mode.
        /// </summary>
        public void IncDateTimeInput()
        {
            if (this.dateTimeEditor.Active)
            {
                this.dateTimeEditor.IncrementSegment();
            }
        }

        /// <summary>
        /// Decrements the content of the control if it is in the DateTimeEdit mode.
        /// </summary>
        public void DecDateTimeInput()
        {
            if (this.dateTimeEditor.Active)
            {
                this.dateTimeEditor.DecrementSegment();
            }
        }
        #endregion Methods - IncDateTimeInput, DecDateTimeInput

        #region public void ValidateText()
        /// <summary>
        /// Forces the validation process for the text box. It means that the OnValidating event will be fired,
        /// and text in the text box will be parsed to value actually.
        /// </summary>
        public void ValidateText()
        {
            // The mask's suspended state is saved, lifted for parsing and restored right after the
            // Validating handlers have run.
            bool state = this.maskInfo.IsSuspended;
            this.maskInfo.SetSuspended(false);
            CancelEventArgs e = new CancelEventArgs();
            object storeInner = this.defaultValue;
            // A failed parse or validation presets Cancel before the Validating event is raised,
            // and cancel remembers that preset.
            if (!UpdateValueWithCurrentText())
            {
                e.Cancel = true;
            }
            bool cancel = e.Cancel;

            // base.OnValidating raises Validating with e, so handlers see the preset and may
            // change Cancel.
            base.OnValidating(e);

            this.maskInfo.SetSuspended(state);
            // When a handler cancels although parsing succeeded, the rejection is reported through
            // CheckValidationResult as PreValidationError with the current Value; its return value
            // is not used.
            if (e.Cancel && !cancel)
            {
                object textToParse = this.Value;
                ErrorInfo ep = ErrorInfo.Clone();
                CheckValidationResult(ErrorReasonEnum.PreValidationError, ref textToParse, ep);
            }

            // On cancel the baseline saved before parsing is restored; otherwise Validated is
            // raised, even if a handler cleared a Cancel set by a failed parse.
            if (e.Cancel)
            {
                this.defaultValue = storeInner;
            }
            else
            {
                base.OnValidated(EventArgs.Empty);
            }
        }
        #endregion ValidateText()

        #region others
        internal void ResetCalendar()
        {
            // The control's calendar kind and both the display and edit format calendars are reset
            // together so they stay consistent.
            calendarKind = CalendarType.Default;
            DisplayFormat.ResetCalendarType();
            EditFormat.ResetCalendarType();
        }

        /// <summary>
        /// Causes the control to redraw the invalidated regions and update its border if it is necessary.
        /// </summary>
        protected virtual void SafeRecreateHandle()
        {
            // inSafeRecreate blocks reentry from code that runs during the recreation and is
            // cleared in finally even if RecreateHandle throws.
            if (inSafeRecreate)
            {
                return;
            }

            inSafeRecreate = true;
            try
            {
                bool isRecreatingHandle = RecreatingHandle;
                // With ByteLengthHelper false the handle is recreated at once; with it true the
                // request is only recorded in ValueHelper; if a recreation is already in progress
                // nothing happens.
                if (!ByteLengthHelper && !isRecreatingHandle)
                {
                    RecreateHandle();
                }
                else if (!isRecreatingHandle)
                {
                    ValueHelper = true;
                }
            }
            finally
            {
                inSafeRecreate = false;
            }
        }

        /// <summary>
        /// With cancel true only SuspendNumericInput runs, resuming numeric input and reassigning
        /// Value; otherwise the current text is parsed and committed first. Both run under
        /// IsUpdatingValue, and the baseline is restored afterward, so Modified is set only when
        /// the old baseline differs from currentValue.
        /// </summary>
        internal void RefreshInputValue(bool cancel)
        {
            object storeInner = this.defaultValue;
            bool updateTextState = IsUpdatingValue;
            IsUpdatingValue = true;

            try
            {
                if (cancel)
                {
                    this.SuspendNumericInput(false, true);
                }
                else
                {
                    UpdateValueWithCurrentText();
                    this.SuspendNumericInput(false, true);
                }
            }
            finally
            {
                this.defaultValue = storeInner;
                IsUpdatingValue = updateTextState;
            }

            if (!object.Equals(storeInner, currentValue))
            {
                Modified = true;
            }
        }

        internal void ApplyDisplayedText()
        {
            // Outside edit mode nothing happens. Otherwise the edit state is reset and the edit
            // value reapplied under IsUpdatingValue with the baseline kept, then Modified is
            // raised if the baseline differs from currentValue.
            if (enforceMaxLength)
            {
                object storeInner = defaultValue;
                bool updateTextState = IsUpdatingValue;
                IsUpdatingValue = true;
                try
                {
                    ResetEditState();
                    ApplyEditValue(true, true);
                }
                finally
                {
                    defaultValue = storeInner;
                    IsUpdatingValue = updateTextState;
                }

                if (!object.Equals(storeInner, currentValue))
                {
                    Modified = true;
                }
            }

        }
        #endregion others

        #region GoToField
        /// <summary>
        /// Jump  to the specified field and, if needed, displays this field in the visible part of the text box.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="updateText"></param>
        protected bool GoToField(DateTimeField field, bool updateText)
        {
            // The result is whatever the date-time editor's SelectField returns.
            return this.dateTimeEditor.SelectField(field, updateText);
        }
        #endregion GoToField

        #region UpdateSelection
        /// <summary>
        /// Select all text or move selection point
        /// </summary>
        protected virtual void UpdateSelection() 
        {
            // Nothing happens for null or empty text, so an empty box keeps the caret where
            // Windows puts it.
            if (Text != String.Empty && Text != null) {
                switch (StyleApplier) {
                    case InitialSelectionEnum.SelectAll:
                        SelectAll();
                        break;
                    // Start and end are mirrored for right-to-left text. Example: "abc" with
                    // RightToLeft Yes and CaretAtStart selects (3, 0), the visual start; an active
                    // date-time editor uses its first or last field instead.
                    case InitialSelectionEnum.CaretAtStart:
                        if (this.dateTimeEditor.Active) {
                            this.dateTimeEditor.FocusFirst(true);
                        } else if (RightToLeft != RightToLeft.Yes) {
                            Select(0, 0);
                        } else {
                            Select(Text.Length, 0);
                        }
                        break;
                    case InitialSelectionEnum.CaretAtEnd:
                        if (this.dateTimeEditor.Active) {
                            this.dateTimeEditor.FocusLast(true);
                        } else if (RightToLeft != RightToLeft.Yes) {
                            Select(Text.Length, 0);
                        } else {
                            Select(0, 0);
                        }
                        break;
                    // Default returns before scrolling, leaving the existing selection and scroll
                    // position alone.
                    case InitialSelectionEnum.Default:
                        return;
                }
                // In multiline mode the box is scrolled so the caret placed above is visible.
                if (Multiline && StyleApplier != InitialSelectionEnum.Default) {
                    ScrollToCaret();
                }
            }
        }
        #endregion UpdateSelection

        #region OnPaint
        private static bool IsFlatSystemStyle(VisualStyle visualStyle) {
            // True for the System visual style only when the static FlatSystemBorder flag is set.
            return visualStyle == VisualStyle.System && FlatSystemBorder;
        }

        private void UpdateRegion() {
            bool addRoundedCorners = false;
            // A custom background under UseRegion forces the rounded region on any OS; without it,
            // only Windows 11 gets past the early return.
            if (customBackground && UseRegion) {
                addRoundedCorners = true;
            }
            if (!Win32.IsWin11() && !addRoundedCorners) {
                return;
            }

            // A region is built when the system border applies outside high-contrast mode, or when
            // rounded corners are forced. The path is disposed right after because the Region
            // keeps its own copy of the shape, and the region is remembered in cachedRegion.
            if ((UsesSystemBorderStyle() && !SystemInformation.HighContrast) || addRoundedCorners) {
                Rectangle rc = new Rectangle(0, 0, this.Bounds.Width, this.Bounds.Height);
     
                using (System.Drawing.Drawing2D.GraphicsPath path = C1.Framework.DrawUtil.CreatePath(new C1.Framework.Corners(2, 2, 0, 0), false, rc)) {
                    Region = new Region(path);
                }
                this.cachedRegion = Region;
            } else {
                // A region is cleared only if it is the one this method set, so a Region assigned
                // by other code is left in place.
                if (this.Region == this.cachedRegion) {
                    this.Region = null;
                }
            }
        }
        #endregion

        private MatchCache RegexState {
            get {
                // Plain accessor for the regexCache field.
                return regexCache;
            }
            set {
                regexCache = value;
            }
        }

        private bool ReflectionBoundFlag {
            get {
                // Calls getStateMethod with the argument 4 through reflection; when the method is
                // missing or the call throws, true is returned.
                try {
                    if (getStateMethod != null) {
                        return (bool)getStateMethod.Invoke(this, new object[] { 4 });
                    }
                    return true;
                } catch {
                    return true;
                }
            }
            set {
                // The setter passes 4 and the value to setStateMethod and ignores a missing method
                // or any failure.
                try {
                    if (setStateMethod != null) {
                        setStateMethod.Invoke(this, new object[] { 4, value });
                    }
                } catch { }
            }
        }

        private void UpdateAutoHeight()
        {
            // Only a single-line box with AutoSize follows its preferred height, and Height is
            // written only when it differs, so no resize happens when nothing changed.
            if (autoSizeValue && !Multiline)
            {
                int autoHeight = this.PreferredHeightInternal;
                if (this.Height != autoHeight)
                {
                    this.Height = autoHeight;
                }
            }
        }
        #endregion methods
    }
}
