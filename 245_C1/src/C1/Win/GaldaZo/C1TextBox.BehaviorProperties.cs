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
using C1.Win.Themes.Shared;

namespace C1.Win.GaldaZo
{
    #region ** C1TextBox

    /// <summary>
    /// The C1TextBox control represents the input field that implements data formatting and validation. 
    /// This control is the same as the TextBox one but enriched with additional events and properties.
    /// </summary>
    public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, IInputBehavior, IComparerProvider, IVisualStyled, IEmbeddedEditor, IC1ThemeControl, IRootPathHost, IThemeHost
    {
        #region ** object model

        /// <summary>
        /// Gets or sets whether the text in the edit control differs from 
        /// the value of the currently selected list item.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Modified
        {
            get
            {
                // When the text is detached, the base TextBox flag is the source of truth.
                // Otherwise the bound flag is returned.
                if (TextDetached)
                    return base.Modified;
                return isBound;
            }
            set
            {
                // Both flags change only when no format update is pending. This keeps internal
                // text rewrites from marking the control as modified.
                if (!IsFormatPending && escapePending != value)
                    escapePending = value;

                if (!IsFormatPending && isBound != value)
                {
                    isBound = value;
                    // If the base flag already holds the new value, setting it would raise no
                    // change event, so ModifiedChanged is raised directly to report the change of
                    // the bound flag.
                    if (base.Modified != value)
                        base.Modified = value;
                    else
                        OnModifiedChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets whether the edit mode has been entered.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EditMode
        {
            get { return enforceMaxLength; }
            internal set { enforceMaxLength = value; }
        }

        /// <summary>
        /// Returns an enumerated value that describes type restrictions of the control's value. 
        /// If control has no restrictions (for example C1TextBox) then AnyType is returned.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TypeRestrictionEnum TypeRestriction
        {
            get
            {
                return TypeRestrictionEnum.AnyType;
            }
        }

        /// <summary>
        /// Gets or sets the Label associated with the input control. 
        /// When this control has the input focus, the Label's caption is displayed in the FormControlPanel.
        /// </summary>
        [C1Category("Focus")]
        [C1Description("C1TextBox.Label", "The Label control associated with this input field.")]
        [DefaultValue(null)]
        [TypeConverter(typeof(ReferenceConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Windows.Forms.Label Label
        {
            get { return overlayLabel; }
            set
            {
                if (overlayLabel != value)
                {
                    // The old label is detached before the field is replaced, so no tab link stays
                    // pointing at the previous label.
                    DetachTabLinkedControl();
                    overlayLabel = value;
                    AttachTabLinkedControl();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selection position when a control receives input focus.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.InitialSelection", "Gets or sets the selection position when a control receives input focus.")]
        [Localizable(true)]
        public InitialSelectionEnum InitialSelection
        {
            get { return initialSelection; }
            set { initialSelection = value; }
        }

        /// <summary>
        /// Determines whether the "InitialSelection" property should be serialized.
        /// </summary>
        /// <returns>
        /// True if the "InitialSelection" property differs from the control's "Default Value" property, false otherwise.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual bool ShouldSerializeInitialSelection()
        {
            return !object.Equals(InitialSelection, DefaultInitialSelection);
        }

        /// <summary>
        /// Gets the default value of the "InitialSelection"property.
        /// Used by the designer to reset the property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual InitialSelectionEnum DefaultInitialSelection
        {
            get
            {
                return InitialSelectionEnum.SelectAll;
            }
        }

        /// <summary>
        /// Resets "InitialSelection" property. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void ResetInitialSelection()
        {
            this.InitialSelection = this.DefaultInitialSelection;
        }

        /// <summary>
        /// Gets or sets whether the control is disabled when it is bound to an empty data source, 
        /// i.e. CurrencyManager.Count = 0.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.DisableOnNoData", "Gets or sets whether the text box should be disabled when it is bound to an empty data source, i.e. CurrencyManager.Count = 0.")]
        [DefaultValue(true)]
        public bool DisableOnNoData
        {
            get { return disableOnNoData; }
            set
            {
                if (disableOnNoData != value)
                {
                    disableOnNoData = value;
                    // Binding state is recalculated only at run time and while visible. Hidden or
                    // design-time controls pick up the setting later.
                    if (this.Visible && !this.DesignMode)
                        UpdateBindingState();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the focus rectangle should be displayed around the client area.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.ShowFocusRectangle", "Specifies whether the focus rectangle should be displayed around the client area.")]
        [DefaultValue(false)]
        [Localizable(true)]
        public bool ShowFocusRectangle
        {
            get { return focusRectangleVisible; }
            set
            {
                if (focusRectangleVisible != value)
                {
                    focusRectangleVisible = value;
                    // The focus rectangle depends on the window handle, so a change takes effect
                    // only after the handle is recreated.
                    SafeRecreateHandle();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the shortcut menu is displayed for the control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.ShowContextMenu", "Gets or sets whether the shortcut menu is displayed for the control.")]
        [DefaultValue(true)]
        public bool ShowContextMenu
        {
            get { return contextMenuEnabled; }
            set
            {
                contextMenuEnabled = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public bool AutoSize
        {
            get
            {
                return autoSize;
            }
            set
            {

                if (autoSize != value)
                {
                    autoSize = value;
                    // A fixed height applies only to single-line boxes. Multiline boxes keep their
                    // height when AutoSize toggles.
                    if (!this.Multiline)
                    {
                        this.SetStyle(ControlStyles.FixedHeight, value);
                        this.FitHeightToContent();
                    }
                    this.OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // The pending-layout flag is cleared before the base setter runs, because that
                // setter can trigger layout.
                isLayoutPending = false;
                base.Enabled = value;
            }
        }

        public override bool Multiline
        {
            get
            {
                return base.Multiline;
            }
            set
            {
                // When leaving multiline mode, the current height is remembered in extraPadding.
                // Switching back to multiline restores it once and resets the field to zero, so a
                // stored height is reused only one time.
                if (base.Multiline)
                    extraPadding = this.Height;
                base.Multiline = value;
                if (base.Multiline && extraPadding > 0)
                {
                    this.Height = extraPadding;
                    extraPadding = 0;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PreferredHeight
        {
            get
            {
                return this.PreferredHeightInternal;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override Size DefaultSize
        {
            get
            {
                // The default height follows the font and borders; the default width is a fixed
                // 100 pixels.
                return new Size(100, this.PreferredHeightInternal);
            }
        }

        /// <summary>
        /// Specifies the vertical alignment of the content in the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TextBox.VerticalAlign", "Specifies the vertical alignment of the content in the control.")]
        [DefaultValue(VerticalAlignEnum.Top)]
        [Localizable(true)]
        public VerticalAlignEnum VerticalAlign
        {
            get
            {
                return verticalAlignment;
            }
            set
            {
                if (verticalAlignment != value)
                {
                    verticalAlignment = value;
                    this.SafeRecreateHandle();
                    this.OnVerticalAlignChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the spacing between the input control content and its edges, in pixels.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TextBox.Margins", "Specifies the spacing between the input control content and its edges, in pixels.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Margins Margins
        {
            get
            {
                return margins;
            }
            set
            {
                // A null value, or one equal to the current margins, is ignored. The margins are
                // copied into the existing instance instead of being replaced.
                if (value != null && !margins.Equals(value))
                {
                    // The range checks are skipped during initialization, because Width and Height
                    // may not be set yet. A horizontal sum of at least the width is rejected: Left
                    // 60 plus Right 40 on a width of 100 throws.
                    if (!this.Initialization)
                    {
                        if (value.Left + value.Right >= this.Width)
                            throw new ArgumentException(GaldaZoStrings.errInvalidMargin);
                        // For multiline boxes, the vertical margins must leave room for both
                        // borders and one line of text.
                        if (this.Multiline && value.Top + value.Bottom >= this.Height - BorderHeight * 2 - this.FontHeight)
                            throw new ArgumentException(GaldaZoStrings.errInvalidMargin);
                    }
                    margins.Set(value.Left, value.Right, value.Top, value.Bottom);
                }
            }
        }

        /// <summary>
        /// Determines whether the "Margins" property should be serialized.
        /// </summary>
        /// <returns>
        /// True if the "Margins" property differs from the control's "Default Value" property, false otherwise.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeMargins()
        {
            return margins.ShouldSerialize();
        }

        /// <summary>
        /// Resets the "Margins" property to its default. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetMargins()
        {
            margins.Reset();
        }

        /// <summary>
        /// Gets or sets the padding within the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Determines the style of the control's border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TextBox.BorderStyle", "Determines the style of the control's border.")]
        [Localizable(true)]
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyleBase;
            }
            set
            {
                if (borderStyleBase != value)
                {
                    // An explicit border style that differs from the theme's value switches the
                    // visual style to Custom, so the theme no longer overrides it.
                    if (controlTracker.IsThemeProperty("BorderStyle") && !controlTracker.TryGetThemeValue(this, "BorderStyle", value))
                        ControlPropertyHelper.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);
                    ApplyBorderStyle(value);
                    UpdateWindowRegion();
                    SafeRecreateHandle();
                    OnBorderStyleChanged(EventArgs.Empty);
                }
            }
        }

        private void ApplyBorderStyle(BorderStyle borderStyle)
        {
            borderStyleBase = borderStyle;
            Size borderSize = ImageRenderer.GetBorderSize(borderStyle);
            // One extra pixel is added on each side when the Fixed3D region clipping is active.
            // For example, a 2x2 border becomes 3x3.
            int win11SummBorderWidthMask = UsesFixed3DBorder() ? 1 : 0;
            BorderWidth = borderSize.Width + win11SummBorderWidthMask;
            BorderHeight = borderSize.Height + win11SummBorderWidthMask;
        }

        internal bool UsesFixed3DBorder()
        {
            // The && operands bind before ||, so ClipRegionEnabled alone is enough to return true.
            return Win32.IsWin11() && this.BorderStyle == BorderStyle.Fixed3D && this.VisualStyleBaseStyle == C1.Win.GaldaZo.VisualStyle.System || ClipRegionEnabled;
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the Text property value is updated when the "Value" is changed or after Enter.
        /// </summary>
        [DefaultValue(ValueChangedBehaviorEnum.Default)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValueChangedBehaviorEnum ValueChangedBehavior
        {
            get { return valueChangedBehavior; }
            set { valueChangedBehavior = value; }
        }

        /// <summary>
        /// Determines if the next control in the tab order receives the focus as soon as the control
        /// is filled at the last character.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.ExitOnLastChar", "Determines if the next control in the tab order receives the focus as soon as the control is filled at the last character.")]
        [DefaultValue(false)]
        public bool ExitOnLastChar
        {
            get { return MaskInfo.AutoTabWhenFilled; }
            set { MaskInfo.AutoTabWhenFilled = value; }
        }

        /// <summary>
        /// Defines whether the focus automatically moves to the previous or next control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TextBox.ExitOnLeftRightKey", "Defines whether the focus automatically moves to the previous or next control.")]
        [DefaultValue(C1.Win.GaldaZo.ExitOnLeftRightKey.None)]
        public ExitOnLeftRightKey ExitOnLeftRightKey { get; set; }

        /// <summary>
        /// Gets a value indicating whether the control is currently initializing.
        /// </summary>
        protected internal bool Initialization { get; private set; }

        /// <summary>
        /// Gets whether the Padding should be used in height calculations.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool HasPaddingInternal
        {
            get
            {
                return borderStyleBase != BorderStyle.None || this.Multiline || focusRectangleVisible;
            }
        }

        /// <summary>
        /// Gets preferred height of the control. 
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual int PreferredHeightInternal
        {
            get
            {
                switch (borderStyleBase)
                {
                    case BorderStyle.FixedSingle:
                    case BorderStyle.Fixed3D:
                        // Bordered height is the content height, plus the margins, plus both
                        // borders, plus either an inset on each side or a single pixel, plus one
                        // more pixel. For example, with a 13-pixel font, zero margins, a 3-pixel
                        // border and padding: 13 + 0 + 6 + 2 + 1 = 22.
                        return this.ContentHeight + margins.Top + margins.Bottom + BorderHeight * 2 + (this.HasPaddingInternal ? BorderInset * 2 : 1) + 1;
                    default:
                        return this.ContentHeight + margins.Top + margins.Bottom + BorderHeight * 2;
                }
            }
        }

        /// <summary>
        /// Gets the value of the ContentHeight property.
        /// </summary>
        protected internal virtual int ContentHeight
        {
            get { return FontHeight;}
        }

        /// <summary>
        /// Gets the minimum size of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual Size MinSizeInternal
        {
            get
            {
                Size size = new Size(margins.Left + margins.Right + BorderWidth * 2, margins.Top + margins.Bottom + BorderHeight * 2);
                // Without padding, one pixel of height is added. With padding, the inset is added
                // on both sides in each direction.
                if (!this.HasPaddingInternal)
                    size.Height += 1;
                else
                {
                    size.Width += BorderInset * 2;
                    size.Height += BorderInset * 2;
                }
                return size;
            }
        }


        // Analog of TextBoxBase.border.width/height properties
        internal int BorderWidth
        {
            // The border dimensions are stored in the fields named for selection, so these
            // properties are the only intended access to those fields for border use.
            get => this.lastSelectionStart;
            private set => this.lastSelectionStart = value;
        }
        internal int BorderHeight
        {
            get => this.lastSelectionLength;
            private set => this.lastSelectionLength = value;
        }
        internal bool IsFormatPending
        {
            get => this.isSelectionChanging;
            set => this.isSelectionChanging = value;
        }
        internal CultureInfo EffectiveCulture
        {
            get
            {
                if (currentCulture != null)
                    return currentCulture;

                // Falls back to the thread's current culture until SetCultureInfo has been called.
                return CultureInfo.CurrentCulture;
            }
        }
        internal int BorderInset => this.borderStyleBase == BorderStyle.None ? 0 : 1;
        internal IThemeAware ControlPropertyStore => this.controlTracker;
        internal Win32.RECT CachedClientRect => this.textBounds;
        internal Win32.RECT PreviousRect
        {
            get => this.clientBounds;
            set => this.clientBounds = value;
        }
        internal Win32.RECT BoundsRect
        {
            get => this.outerBounds;
            set => this.outerBounds = value;
        }
        internal ThemeRenderer DesignHelper
        {
            get
            {
                // The renderer is created lazily on first access and reused afterwards.
                if (this.textRenderer == null)
                    this.textRenderer = new ThemeRenderer(this, this.DesignMode);
                return this.textRenderer;
            }
        }
        #endregion ** object model

        #region ** public methods	
		/// <summary>
        /// Sets the Value property of the control, but doesn't fire the TextChanged and ValueChanged events.
        /// </summary>
        /// <param name="value">The new value of the Value property.</param>
        /// <remarks>This method allows you to perform a tentative validation.</remarks>
		public virtual void SetProposedValue(object value)
		{
			// Tentative values apply only while the edit mode flag is set; outside edit mode the
			// call does nothing.
			if (!enforceMaxLength)
				return;

			// The stored value is captured so it can be restored after the assignment, which keeps
			// the proposal from replacing it. Only the current value moves, and Modified reports
			// the difference.
			object oldValue = detachedValue;
			bool disableTextChangedEvent = IsFormatPending;
			// IsFormatPending is raised around the assignment so TextChanged and ValueChanged are
			// not fired. The previous flag is restored rather than cleared, so nested callers that
			// already set it keep it set.
			IsFormatPending = true;
			try
			{
				// value is changed during validation.
				Value = value;
			}
			finally
			{
				detachedValue = oldValue;
				IsFormatPending = disableTextChangedEvent;
			}
			if (!object.Equals(oldValue, currentValue))
			{
				Modified = true;
			}
		}

        /// <summary>
        /// Suspends the numeric input temporarily and updates the Text property.
        /// </summary>
        /// <param name="suspend">Suspend it or not.</param>
        /// <param name="updateValue">Update the Value property or not.</param>
        public void SuspendNumericInput(bool suspend, bool updateValue)
        {
            if (this.NumericInput)
            {
                // The suspend flag is set even outside edit mode. The value refresh below runs
                // only in edit mode.
                this.editorCore.Suspended = suspend;

                if (enforceMaxLength)
                {
                    Object newValue = detachedValue;

                    this.ResetDataState();

                    if (updateValue)
                    {
                        try
                        {
                            // Reassigning Value forces it to be re-read through the current input
                            // state. If that throws, the stored value captured before the reset is
                            // applied instead.
                            this.Value = this.Value;
                        }
                        catch (Exception)
                        {
                            this.Value = newValue;
                        }
                    }

                    // The == compares references, so a boxed value that is equal but not the same
                    // object counts as changed.
                    this.CommitValue(newValue == this.Value, true);

                    detachedValue = newValue;
                }
            }
        }

        /// <summary>
        /// Checks whether the current text can be parsed.
        /// </summary>
        /// <param name="parsedValue">Parsed value. Valid only if method returns True.</param>
        /// <param name="errorInfo">Settings of the error handling process during parsing and validation.
        /// This object describes what text should be inserted in the error message, which message is inserted if a caption is empty, etc.
        /// The object keeps information about the parsing error if there was one (ParsingError or EditMaskError error types).
        /// This parameter is optional and can be null.</param>
        /// <returns>A value indicating whether text was successfully converted to a value of the target type.</returns>
        public ErrorReasonEnum ParseContent(out Object parsedValue, ErrorInfo errorInfo)
        {
            if (errorInfo == null)
                errorInfo = this.ErrorInfo.Clone();
            return this.ParseContent(this.Text, out parsedValue, errorInfo, true);
        }

        /// <summary>
        /// Sets the CultureInfo object. 
        /// This culture affects read-only properties, such as the DateTimeInput's DayOfWeekName.
        /// </summary>
        /// <param name="cultureInfo">The new CultureInfo object.</param>
        public void SetCultureInfo(CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
                throw new ArgumentNullException("cultureInfo");

            currentCulture = cultureInfo;
            // The validator caches culture-dependent data, so it is invalidated before any text is
            // re-rendered.
            if (this.maskInfo != null)
                this.maskInfo.InvalidateValidator();

            if (this.editorCore != null && this.editorCore.Enabled)
            {
                try
                {
                    // The value is read under the old culture before the numeric options are
                    // rebuilt, so the same number is re-rendered in the new culture's format.
                    Object oldValue = this.editorCore.GetValueFromText();
                    this.editorCore.SetNumericInputOptions(detachedFormatInfo.FormatType, detachedFormatInfo.CustomFormat, dataType);
                    bool disableTextChangedEvent = IsFormatPending;
                    IsFormatPending = true;
                    try
                    {
                        this.editorCore.UpdateText(oldValue);
                    }
                    finally
                    {
                        IsFormatPending = disableTextChangedEvent;
                    }
                }
                catch (Exception)
                {
                    //do not throw any exceptions here disrespect to value to set
                }
            }

            if (this.dateTimeFieldState != null && this.dateTimeFieldState.Enabled)
            {
                bool oldDisableTextChangedEvent = IsFormatPending;
                IsFormatPending = true;
                try
                {
                    // Empty text is passed so that an empty date stays empty instead of being
                    // filled in.
                    this.dateTimeFieldState.UpdateText(this.dateTimeFieldState.GetDateTimeValueFromText(), TextHelper.IsNullOrEmptyString(base.Text));
                }
                finally
                {
                    IsFormatPending = oldDisableTextChangedEvent;
                }
            }
            
            this.UpdateDisplayText();
        }

        /// <summary>
        /// Sets the CultureInfo object. 
        /// This culture affects read-only properties, such as the DateTimeInput's DayOfWeekName.
        /// 
        /// SetCutureInfo method is obsolete. Use SetCultureInfo method instead.
        /// </summary>
        /// <param name="cultureInfo">The new CultureInfo object.</param>
        [Obsolete("SetCutureInfo method is obsolete. Use SetCultureInfo method instead.")]
        public void SetCutureInfo(CultureInfo cultureInfo)
        {
            this.SetCultureInfo(cultureInfo);
        }
        #endregion ** public methods

        #region ** internal methods

        internal virtual ErrorReasonEnum ParseContent(string inputText, out object value, ErrorInfo errorInfo, bool doValidation = true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            value = null;

            // Empty text typed
            bool empty;
            // Emptiness in masked mode means no user characters, not zero length, because prompt
            // characters and literals may still be present.
            if (!this.maskInfo.IsMaskedMode())
            {
                empty = TextHelper.IsNullOrEmptyString(inputText);
            }
            else
            {
                empty = this.maskInfo.IsEmptyText(inputText);
            }

            //#1 Check input text
            bool textAsDbNull = this.parseInfo.EmptyAsNull;
            bool parseError = false;
            
            // empty string can not be parsed
            // format empty string as DBNull
            if (this.maskInfo.IsMasked)
            {
                // In masked mode, empty input becomes DBNull when the mask allows it. Otherwise it
                // is a parse error, unless literals are in free-format entry mode.
                if (empty && this.maskInfo.EmptyAsNull)
                    textAsDbNull = true;
                // a context is dirty but empty string was inserted                     
                else if (empty && this.maskInfo.GetShowLiteralsMode() != ShowLiteralsEnum.FreeFormatEntry)
                {
                    textAsDbNull = false;
                    parseError = true;
                }
                else
                {
                    string editMaskContent = null;
                    try
                    {
                        if (this.maskInfo.IsRegularMask)
                        {
                            editMaskContent = this.maskInfo.ExtractMaskText(this.maskInfo.GetContent(inputText, true, this.maskInfo.GetShowLiteralsMode() != ShowLiteralsEnum.FreeFormatEntry, this.maskInfo.PromptChar));
                        }
                        else if (this.maskInfo.IsRegexpMask)
                        {
                            if (inputText == string.Empty)
                            {
                                editMaskContent = inputText;
                            }
                            else
                            {
                                Match match = this.maskInfo.RegExpMask.Match(inputText);
                                // The regex must match the whole input; a partial match fails as
                                // an edit mask error.
                                if (match.Success && match.Value == inputText)
                                    editMaskContent = inputText;
                            }
                        }
                    }
                    catch(Exception)
                    {
                        // do not throw exceptions here
                    }

                    // A null result means the text does not fit the mask, including exceptions
                    // thrown during extraction. The mask's own message wins over the generic
                    // formatted one.
                    if (editMaskContent == null)
                    {
                        errorInfo.ErrorMessage = this.maskInfo.ErrorMessage;
                        if (TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
                            errorInfo.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                GaldaZoStrings.errEditMaskError, inputText, this.maskInfo.UsesRegexpEditMask ? this.maskInfo.RegexpEditMask : this.maskInfo.EditMask);
                        return ErrorReasonEnum.EditMaskError;
                    }

                    // After this line inputTex is used in the prevalidation, validation and postvalidation steps.
                    // so remove all mask characters ( $ ^ ) etc.
                    inputText = this.maskInfo.GetStoredText(editMaskContent);

                    empty = TextHelper.IsNullOrEmptyString(inputText);

                }
            }
                        
            // check the text as DBNull, no parsing needed
            if ((this.editorCore.Enabled || this.dateTimeFieldState.Enabled) & empty)
                parseError = !textAsDbNull;
            else
            {
                // With trimming and EmptyAsNull enabled, whitespace-only input also counts as
                // empty.
                empty |= (textAsDbNull && ((this.TrimStart || this.TrimEnd) && inputText.TrimEnd(Array.Empty<char>()).Length == 0));
            }

            if (empty && (textAsDbNull || parseError))
            {
                if (textAsDbNull)
                    value = DBNull.Value;
                else // parseError == true
                    value = this.detachedValue;
            }
            else
            {
                // Ordinary text typed, or typed as DBNull
                //#3 Parse - create tmpValue

                if (!this.editorCore.Enabled && !this.dateTimeFieldState.Enabled)
                {
                    // Check that the text entered is null
                    if (this.parseInfo.IsTextDbNull(inputText, CultureInfo))
                    {
                        value = DBNull.Value;
                    }
                    else
                    {
                        //#3 Prevalidate
                        errorInfo.ErrorMessage = this.preValidation.ErrorMessage;
                        if (doValidation && !this.preValidation.Validate(inputText, errorInfo))
                        {
                            return ErrorReasonEnum.PreValidationError;
                        }
                        errorInfo.ErrorMessage = this.parseInfo.ErrorMessage;
                        try
                        {
                            // Custom DateTime formats parse the raw displayed text when literals
                            // are not saved. Other custom-format types, except bool, first
                            // unescape the saved literals.
                            if (this.dataType.Equals(typeof(DateTime)) && this.parseInfo.FormatType == FormatTypeEnum.CustomFormat && !this.maskInfo.SaveLiterals)
                                inputText = base.Text;
                            else if (!this.dataType.Equals(typeof(DateTime)) && !this.dataType.Equals(typeof(bool)) && this.parseInfo.FormatType == FormatTypeEnum.CustomFormat && this.maskInfo.SaveLiterals)
                                inputText = this.maskInfo.UnescapeReplace(inputText);
                            if (!this.parseInfo.Parse(inputText, this.dataType, out value, errorInfo))
                            {
                                return ErrorReasonEnum.ParsingError;
                            }
                        }
                        catch (Exception e)
                        {
                            // The exception text is appended to the configured message, so the
                            // user sees both the configured message and the cause.
                            errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + e.Message + ")";
                            return ErrorReasonEnum.ParsingError;
                        }
                    }
                }
                else
                {
                    try
                    {
                        if (this.editorCore.Enabled)
                            value = this.editorCore.GetValueFromText();
                        else if (this.dataType.Equals(typeof(DateTime)) || this.dataType.Equals(typeof(object)))
                            value = this.dateTimeFieldState.GetDateTimeValueFromText();
                        else
                            value = Convert.ChangeType(this.dateTimeFieldState.GetDateTimeValueFromText(), this.dataType, CultureInfo);

                        errorInfo.ErrorMessage = this.preValidation.ErrorMessage;
                        // Pre-validation in numeric and date modes runs on the string form of the
                        // parsed value, not on the typed text.
                        if (doValidation && !this.preValidation.Validate(Convert.ToString(value), errorInfo))
                        {
                            return ErrorReasonEnum.PreValidationError;
                        }
                    }
                    catch (Exception e)
                    {
                        errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + e.Message + ")";
                        return ErrorReasonEnum.ParsingError;
                    }
                }

                // Parsed values are converted by the configured time zone, offset and calendar
                // before post-validation sees them.
                value = TextHelper.ToUniversalTimeAdjusted(value, this.currentTimeZone, this.gmtOffset, this.daylightAdjustment, this.ActiveCalendar);
            }

            //#4 Postvalidation, tmpValue
            errorInfo.ErrorMessage = this.postValidation.ErrorMessage;
            // Post-validation also runs for DBNull and for the stored value returned after an
            // empty-text error.
            if (doValidation && !this.postValidation.Validate(value, errorInfo))
            {
                return ErrorReasonEnum.PostValidationError;
            }

            return ErrorReasonEnum.NoErrors;
        }

        /// <summary>
        /// Checks whether the current text can be parsed.
        /// </summary>
        /// <param name="reason">Reason you receive from the ParseContent method.</param>
        /// <param name="parsedValue">Parsed value.</param>
        /// <param name="errorInfo">Settings of the error handling process during parsing and validation.
        /// Do not use null in this method. To get the default ErrorInfo object use method ErrorInfo.Copy.
        /// The object keeps information about the parsing error if there was one (ParsingError or EditMaskError error types).</param>
        /// <returns>A value indicating whether text was successfully converted to a value of the target type.</returns>
        [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
        public bool CheckValidationResult(ErrorReasonEnum reason, ref Object parsedValue, ErrorInfo errorInfo)
        {
            // The error flag is reset on every call and set again only when an error provider
            // shows a message.
            this.hasError = false;

            if (errorInfo == null)
                errorInfo = this.ErrorInfo.Clone();

            ErrorDisplayHelper providerHelper = errorInfo.ProviderLink;

            if ((int)reason == (int)ErrorReasonEnum.NoErrors)
            {
                if (providerHelper.HasProvider)
                    providerHelper.SetError(this, string.Empty);

                return true;
            }

            if (TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
                errorInfo.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                       GaldaZoStrings.errValidationError, reason);
            
            // Fire Validation Event
            var args = new ValidationErrorEventArgs(reason, base.Text, parsedValue, errorInfo);
            // Handlers may change the ErrorInfo; every step below reads it after the event has
            // fired.
            this.OnValidationError(args);

            if (errorInfo.BeepOnError)
            {
                Win32.MessageBeep(-1);
                // The short pause keeps consecutive beeps from merging.
                Thread.Sleep(200);
            }

            if (providerHelper.HasProvider)
            {
                providerHelper.SetError(this, errorInfo.ErrorMessage);
                this.hasError = true;
            }

            if (errorInfo.ShowErrorMessage)
            {
                string errorMessageCaption = errorInfo.ErrorMessageCaption;
                if (errorMessageCaption.Length == 0)
                    errorMessageCaption = GaldaZoStrings.errValidatonErrorCaption;
                MessageBox.Show(errorInfo.ErrorMessage, errorMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            if (errorInfo.ErrorAction == ErrorActionEnum.NoAction)
                return false;

            if (errorInfo.ErrorAction == ErrorActionEnum.ThrowException)
                throw new Win.GaldaZo.ValidationException(this, args.Reason, args.Text, args.Value,
                                                           errorInfo.ErrorMessage, errorInfo.InnerException);

            // Outside edit mode, or when focus may be lost, the replacement value is handed back
            // to the caller and true is returned, so the caller applies it. Otherwise the value is
            // set here, the text is selected, and false is returned.
            if (!this.enforceMaxLength || errorInfo.CanLoseFocus)
            {
                if (errorInfo.ErrorAction == ErrorActionEnum.SetValueOnError)
                    parsedValue = errorInfo.ValueOnError;
                else
                    parsedValue = this.detachedValue;
                return true;
            }

            //#5.2.1 set Value to old or specified value
            object preValue = this.detachedValue;
            if (errorInfo.ErrorAction == ErrorActionEnum.SetValueOnError)
                this.Value = errorInfo.ValueOnError;
            else
                this.Value = this.detachedValue;
            // Value assignment rewrites the stored value, so it is restored to keep the pre-edit
            // value.
            this.detachedValue = preValue;
            //#11.2.1 select All
            this.Select(0, base.Text.Length);
            return false;
        }

        /// <summary>
        /// Checks the input text. If the value is correct, then updates the Value property. The result is the operation result.
        /// </summary>
        public bool UpdateValueWithCurrentText()
        {
            Object parsedValue;

            ErrorInfo errInfo = this.ErrorInfo.Clone();
            // Turn off display literals mode.
            if (!this.enforceMaxLength && this.maskInfo.IsMasked)
                this.maskInfo.SetDisplayMode(false);

            ErrorReasonEnum reason = this.ParseContent(out parsedValue, errInfo);
            // The loop repeats only when assigning the value raises DataSourceException. That
            // error is turned into a DataSourceError reason and sent through validation again. The
            // loop ends when the assignment succeeds or validation returns false.
            while (CheckValidationResult(reason, ref parsedValue, errInfo))
            {
                Object oldPreValue = null;
                bool EditMode = this.enforceMaxLength;
                if (EditMode)
                {
                    // When a non-null value is being cleared, it is remembered so it can be
                    // restored after the commit.
                    if (TextHelper.IsNullOrDBNull(parsedValue) && !TextHelper.IsNullOrDBNull(this.detachedValue))
                        oldPreValue = this.detachedValue;
                    else
                        oldPreValue = this.lastValueBeforeNull;
                    this.ResetDataState();
                }

                try
                {

                    // Value is assigned only when it differs, to avoid raising change events for
                    // an unchanged value.
                    if (!object.Equals(Value, parsedValue))
                    {
                        this.Value = parsedValue;
                    }
                }
                catch (DataSourceException ex)
                {
                    if (EditMode)
                    {
                        this.lastValueBeforeNull = oldPreValue;
                        // On a data source failure, the edit state is committed and marked
                        // modified, so the rejected text is not lost.
                        this.CommitValue(true, true);
                        this.Modified = true;
                    }
                    reason = ErrorReasonEnum.DataSourceError;
                    parsedValue = ex.Value;
                    errInfo = this.ErrorInfo.Clone();
                    if (TextHelper.IsNullOrEmptyString(errInfo.ErrorMessage))
                        errInfo.ErrorMessage = ex.Message;
                    errInfo.SetInnerException(ex.InnerException);
                    continue;
                }
                if (EditMode)
                {
                    this.lastValueBeforeNull = oldPreValue;
                    this.CommitValue(!this.isBound, false);
                }
                return true;
            }

            return false;
        }

        public void IncDateTimeInput()
        {
            if (this.dateTimeFieldState.Enabled)
                this.dateTimeFieldState.IncDateTime();
        }

        public void DecDateTimeInput()
        {
            if (this.dateTimeFieldState.Enabled)
                this.dateTimeFieldState.DecDateTime();
        }

        /// <summary>
        /// Checks whether the text is valid using all the validation events.
        /// If the text is valid then updates the Value property, fires the OnValueChanged event.
        /// If the text is not valid then shows error message.
        /// Use this method at the end of the validation procedure, since the OnValidated event is fired at the end.
        /// </summary>
        public void ValidateText()
        {
            bool isMaskedMode = this.maskInfo.IsDisplayMode;
            // Parsing must see the edit text, not the display-formatted text. The previous mode is
            // restored after Validating.
            this.maskInfo.SetDisplayMode(false);
            CancelEventArgs eventArgs = new CancelEventArgs();
            Object oldValue = this.detachedValue;
            if (!UpdateValueWithCurrentText())
            {
                eventArgs.Cancel = true;
            }
            bool isCancel = eventArgs.Cancel;

            base.OnValidating(eventArgs);
            this.maskInfo.SetDisplayMode(isMaskedMode);

            // If a Validating handler cancels text that parsed correctly, the standard error
            // handling is run as a pre-validation error.
            if (eventArgs.Cancel && !isCancel)
            {
                Object tmpParsedValue = this.Value;
                ErrorInfo tmpErrorInfo = this.ErrorInfo.Clone();
                CheckValidationResult(ErrorReasonEnum.PreValidationError, ref tmpParsedValue, tmpErrorInfo);
            }

            if (eventArgs.Cancel)
            {
                // On cancel, the stored value is rolled back and Validated is not raised.
                this.detachedValue = oldValue;
                return;
            }
            else
            {
                base.OnValidated(EventArgs.Empty);
            }
        }

        #endregion ** internal methods

        #region ** protected methods
        internal void ResetCalendarTypes()
        {
            calendarType = C1.Win.GaldaZo.CalendarType.Default;
            this.DisplayFormat.ResetCalendarType();
            this.EditFormat.ResetCalendarType();
        }
        
        protected virtual void SafeRecreateHandle()
        {
            // This re-entrancy guard prevents a nested recreate, since RecreateHandle can call
            // back into property setters.
            if (focusSuppressed)
                return;

            focusSuppressed = true;

            try
            {
                bool recreating = this.RecreatingHandle;
                // During auto-sizing, or while a recreate is already running, the recreate is
                // deferred by marking an internal change instead.
                if (!isAutoSizing && !recreating)
                {
                    this.RecreateHandle();
                }
                else
                {
                    if (!recreating)
                        isInternalChange = true;
                }
            }
            finally
            {
                focusSuppressed = false;
            }
        }

        internal void CommitEditState(bool skipValueUpdate)
        {
            // prevent input than update INPUT_Context
            Object oldValue = this.detachedValue;
            // Events are suppressed while the value is committed. The stored value is restored
            // afterwards so Modified reflects the real change.
            bool disableTextChangedEvent = IsFormatPending;
            IsFormatPending = true;

            try
            {
                if (!skipValueUpdate)
                    this.UpdateValueWithCurrentText();
                this.SuspendNumericInput(false, true);
            }
            finally
            {
                // It's begin of the changes INPUT_Context, turn off prevent flag
                this.detachedValue = oldValue;
                IsFormatPending = disableTextChangedEvent;
            }

            if (!object.Equals(oldValue, this.currentValue))
            {
                Modified = true;
            }
        }

        /// <summary>
        /// Initializes the context and prepares for text editing.
        /// </summary>
        internal void RefreshEditState()
        {
            // Runs only in edit mode. The stored value is preserved across the reset, and Modified
            // is raised if the current value changed.
            if (enforceMaxLength)
            {
                Object oldValue = this.detachedValue;
                bool disableTextChangedEvent = IsFormatPending;
                IsFormatPending = true;

                try
                {
                    this.ResetDataState();
                    this.CommitValue(true, true);
                }
                finally
                {
                    this.detachedValue = oldValue;
                    IsFormatPending = disableTextChangedEvent;
                }
                if (!object.Equals(oldValue, this.currentValue))
                {
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Goes to a specific date field, selects it and updates the current text partially.
        /// </summary>
        /// <param name="field">The field you need to take forcus.</param>
        /// <param name="updateText">Whether to update text or not.</param>
        /// <returns>Whether operation is succesful or not.</returns>
        protected bool GoToField(DateTimeField field, bool updateText)
        {
            return this.dateTimeFieldState.FocusField(field, updateText);
        }

        /// <summary>
        /// Initializes selection of the text in the control when input focus is set on the control.
        /// </summary>
        protected virtual void UpdateSelection()
        {
            // Select logic shouldn't be applied when Text is empty.
            if (this.Text != string.Empty && this.Text != null)
            {
                switch (initialSelection)
                {
                    case InitialSelectionEnum.SelectAll:
                        this.SelectAll();
                        break;
                    case InitialSelectionEnum.CaretAtStart:
                        // Date fields take their own selection. Plain text places the caret by
                        // reading order, so in right-to-left mode "start" is the text end.
                        if (this.dateTimeFieldState.Enabled)
                            this.dateTimeFieldState.SelectCurrentField(true);
                        else if (this.RightToLeft != RightToLeft.Yes)
                            this.Select(0, 0);
                        else
                            this.Select(this.Text.Length, 0);
                        break;
                    case InitialSelectionEnum.CaretAtEnd:
                        if (this.dateTimeFieldState.Enabled)
                            this.dateTimeFieldState.SelectNextField(true);
                        else if (this.RightToLeft != RightToLeft.Yes)
                            this.Select(this.Text.Length, 0);
                        else
                            this.Select(0, 0);
                        break;
                    case InitialSelectionEnum.Default:
                        return;
                }
                // Without SelectAll, the caret may be off screen, so a multiline box scrolls to
                // it.
                if (this.Multiline && initialSelection != InitialSelectionEnum.SelectAll)
                    this.ScrollToCaret();
            }
        }
        private static bool IsFlatSystemStyle(VisualStyle visualStyle)
        {
            return (visualStyle == C1.Win.GaldaZo.VisualStyle.System) && FlatSystemBorder;
        }
        #endregion ** protected methods

        #region ** private methods

        private void UpdateWindowRegion()
        {
            var isWin11NoMoreBorder = false;
            // After a style reset with clipping enabled, the rounded region is applied even on
            // systems other than Windows 11.
            if (this.isStyleReset && this.ClipRegionEnabled)
                isWin11NoMoreBorder = true;
            if (!Win32.IsWin11() && !isWin11NoMoreBorder)
                return;
            if (this.UsesFixed3DBorder() && !SystemInformation.HighContrast || isWin11NoMoreBorder)
            {
                var rect = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
                // The region rounds the top corners by 2 pixels and keeps the bottom corners
                // square.
                using (var gp = Framework.DrawUtil.CreatePath(new Framework.Corners(2, 2, 0, 0), false, rect))
                    Region = new Region(gp);
                cachedRegion = Region;
            }
            else
            {
                // Only a region this control set itself is cleared, so a region assigned by user
                // code is left in place.
                if (Region == cachedRegion)
                    Region = null;
            }

        }
        private MouseLeaveWatcher AccessorProxy
        {
            get => this.accessor;
            set => this.accessor = value;
        }
        private bool IsCreatingHandle
        {
            get
            {
                try
                {
                    // State bit 4 is queried by reflection. When the accessor is missing or fails,
                    // the getter assumes the handle is being created.
                    if (getStateMethod != null)
                        return (bool)getStateMethod.Invoke(this, new object[] { 4 });
                    else
                        return true;
                }
                catch
                {
                    return true;
                }
            }
            set
            {
                try
                {
                    if (setStateMethod != null)
                        setStateMethod.Invoke(this, new object[] { 4, value });
                }
                catch
                {
                }
            }
        }

        void FitHeightToContent()
        {
            if (autoSize && !this.Multiline)
            {
                int preferredHeight = this.PreferredHeightInternal;
                // Height is assigned only when it differs, to avoid a needless resize and layout
                // pass.
                if (this.Height != preferredHeight)
                    this.Height = preferredHeight;
            }
        }
        #endregion ** private methods
    }
    #endregion ** C1TextBox
}
