namespace C1.Win.GaldaZo
{
    #region using

    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Globalization;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Security.Permissions;
    using System.Text.RegularExpressions;
    using C1.Util.Win;
    using C1.Win.GaldaZo.Localization;
    using C1.Win.GaldaZo.Design;
    using C1.Win.C1Themes.Shared;

    #endregion //using

    #region class declaration
    /// <summary>
    /// Represents a data bound control used for editing information in text form while supporting data formatting,
    /// mask editing, data validation and different visual styles.
    /// </summary>
    public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, IGaldaZoControl, IFlagsUpdateValidatorHost, IVisualStyleHolder, IC1ThemeControlEx2
    {
        #region code

        #region Value

        /// <summary>
        /// Converts the object to the specified type but differs from the common conversion the following:<br></br>
        /// a) DateTime is not converted to string;<br></br>
        /// b) bool object is not converted to string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">Target type name.</param>
        /// <returns>Converted object.</returns>
        protected internal object ChangeType(object value, Type targetType)
        {
            object convValue = value;
            if (value != null && value.GetType() != targetType &&
                targetType != typeof(object))
            {
                convValue = Util.ChangeType(value, targetType, CultureInfo);
            }
            return convValue;
        }

        /// <summary>
        /// Gets or sets the current DataType representation of the visual information contained in the control.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("C1TextBox.Value", "Gets or sets the current DataType representation of the visual information contained in the control."),
        RefreshProperties(System.ComponentModel.RefreshProperties.Repaint),
        Bindable(System.ComponentModel.BindableSupport.Yes),
        Editor(typeof(C1.Win.GaldaZo.Design.MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor)),
        System.ComponentModel.TypeConverter(typeof(C1.Win.GaldaZo.Design.MultitypeValueConverter)),
        Localizable(true)
        ]
        public object Value
        {
            get
            {
                // Text is parsed only while editing, after the user has changed it, and when no
                // parse is already running. The _validation flag stops re-entry: ParseContent
                // raises validation events, and a handler that reads Value gets the stored _value
                // and does not start a second parse.
                if (_editMode && _modified && !_validation)
                {
                    // Parsing needs the mask and input helpers of a live control, so reading Value
                    // after disposal with unparsed edits throws and does not return a stale value.
                    if (this.IsDisposed)
                    {
                        throw new ObjectDisposedException(this.GetType().Name);
                    }

                    _validation = true;
                    try
                    {
                        // _lastParsedText holds the last text that parsed without error. When the
                        // text is unchanged, repeated reads skip parsing and validation events. A
                        // null on either side always forces a parse.
                        string text = base.Text;
                        if (_lastParsedText == null || text == null || _lastParsedText != text)
                        {
                            object parsedValue;
                            // Parsing writes the error message into the ErrorInfo it is given. A
                            // clone is used so a getter read never changes the message kept in the
                            // control's own ErrorInfo.
                            ErrorInfo errorInfo = _errorInfo.Clone();
                            ErrorReasonEnum reason = ParseContent(out parsedValue, errorInfo);

                            if (reason == ErrorReasonEnum.NoErrors)
                            {
                                _lastParsedText = text;

                                // Only with FireOnAnyChange does a successful parse update _value
                                // during editing. With other behaviours the getter keeps returning
                                // the value from before the edit until editing ends.
                                if (_valueChangedBehavior == ValueChangedBehaviorEnum.FireOnAnyChange)
                                {
                                    _value = parsedValue;
                                }

                                // If the edit has cleared a non-null value, the value from before
                                // the edit is kept in LastValueBeforeNull so it can be restored
                                // later.
                                if (Util.IsObjectDbNull(parsedValue) && !Util.IsObjectDbNull(_valueBeforeEdit))
                                {
                                    _lastValueBeforeNull = _valueBeforeEdit;
                                }
                            }
                            else if (errorInfo.ErrorAction == ErrorActionEnum.ThrowException)
                            {
                                throw new ValidationException(this, reason, text, parsedValue, errorInfo.ErrorMessage, null);
                            }
                        }
                    }
                    finally
                    {
                        _validation = false;
                    }
                }

                return _value;
            }
            set
            {
                // This guard stops re-entry while the control is refreshing itself from inside the
                // setter.
                if (_refreshInSetValue)
                {
                    return;
                }

                // With EmptyAsNull, an empty string counts as null, just like null or DBNull. For
                // example, "" becomes DBNull.Value and is not converted to DataType.
                bool valueIsDbNull = Util.IsObjectDbNull(value) || (EmptyAsNull && value.ToString().Length == 0);

                // A locked value can still be cleared to null but cannot be set to any other
                // value. Other values are ignored without an error.
                if (_valueIsLocked && !valueIsDbNull)
                {
                    return;
                }

                object convValue = value;
                if (!valueIsDbNull)
                {
                    convValue = ChangeType(value);
                }

                // Whether ValueChanged fires depends on this comparison with the current _value.
                // The block below uses a different test, against _lastSetValue, to decide whether
                // the text must be refreshed.
                bool valueIsReallyChanged = isReallyChanged(_value, convValue);

                bool lastSetValueIsDbNull = Util.IsObjectDbNull(_lastSetValue);

                // check value changes:
                if ((valueIsDbNull ^ lastSetValueIsDbNull) ||       // current and last values have different null state (XOR)
                    (!valueIsDbNull &&                              // values have the same non-null state
                    (convValue != _lastSetValue ||                  // but values are "equal" or
                    !convValue.ToString().Equals(_lastSetValue.ToString())))) // not "equal" and have different string representation
                {
                    // Only non-null values are stored converted. All null forms are normalised to
                    // DBNull.Value below.
                    if (!valueIsDbNull)
                    {
                        _value = convValue;
                    }
                    else
                    {
                        //save the previous not-null value for restoring on null
                        if (_editMode)
                        {
                            if (!Util.IsObjectDbNull(_valueBeforeEdit))
                            {
                                _lastValueBeforeNull = _valueBeforeEdit;
                            }

                        }
                        else
                        {
                            if (!Util.IsObjectDbNull(_value))
                            {
                                _lastValueBeforeNull = _value;
                            }
                        }
                        _value = DBNull.Value;
                    }

                    // _lastSetValue must be updated before the text is refreshed, because the
                    // refresh may re-enter this setter through _refreshInSetValue.
                    _lastSetValue = _value;

                    // While editing, editing is stopped and restarted so the editor shows the new
                    // value formatted for editing. When not editing, only the displayed text is
                    // reformatted.
                    if (_editMode)
                    {
                        StopEditing();
                        StartEditing(true, true);

                        if (valueIsReallyChanged)
                        {
                            OnValueChanged(EventArgs.Empty);
                        }
                    }
                    else
                    {
                        // If the value is the same after conversion, the Modified flag is cleared,
                        // because the text now shows the stored value again.
                        if (!valueIsReallyChanged)
                        {
                            // Modified property is reset
                            Modified = false;
                        }
                        UpdateText();
                        if (valueIsReallyChanged)
                        {
                            OnValueChanged(EventArgs.Empty);
                        }
                    }

                    // The text just produced counts as already parsed, so the next getter read
                    // does not parse it again.
                    _lastParsedText = base.Text;

                    return;
                }

                // check string changes:
                if (_modified) // the Text is changed before
                {
                    _value = value;
                    if (_editMode)
                    {
                        StopEditing();
                        StartEditing(true, true);
                    }
                    else
                    {
                        UpdateText();
                    }

                    if (valueIsReallyChanged)
                    {
                        OnValueChanged(EventArgs.Empty);
                    }

                    _lastParsedText = base.Text;

                    if (!valueIsReallyChanged)
                    {
                        Modified = false;
                    }

                    return;
                }

                // Value have not changed => the control is edited, need to reset value and label:
                if (_editMode)
                {
                    StopEditing();
                    StartEditing(true, true);
                }
            }
        }

        /// <summary>
        /// This is a content comparison and not a reference comparison. Two non-null numeric values
        /// of any numeric types are compared by number, so int 1 and double 1.0 are equal and this
        /// returns false. Two NaN values are equal, and NaN against a number is a change. Inside
        /// the decimal range the values are compared as decimals, which avoids small double
        /// rounding differences being taken as changes: 0.1f against 0.1m compares as decimal.
        /// Outside the decimal range, for example 1e30 against 2e30, the double difference is used.
        /// Non-numeric values use object.Equals. When exactly one side is null, the result is true.
        /// </summary>
        private bool isReallyChanged(object oldValue, object newValue)
        {
            bool oldIsNull = oldValue != null;
            bool newIsNull = newValue != null;
            if (oldIsNull && newIsNull)
            {
                if (IsNumericType(newValue.GetType()) && IsNumericType(oldValue.GetType()))
                {
                    double oldNum = Convert.ToDouble(oldValue);
                    double newNum = Convert.ToDouble(newValue);
                    bool oldIsNan = Double.IsNaN(oldNum);
                    bool newIsNan = Double.IsNaN(newNum);
                    if (newIsNan && oldIsNan)
                        return false;
                    if (newIsNan || oldIsNan)
                        return true;                    
                    double decimalMin = Convert.ToDouble(Decimal.MinValue);
                    double decimalMax = Convert.ToDouble(Decimal.MaxValue);
                    if (oldNum < decimalMin || oldNum > decimalMax || newNum < decimalMin || newNum > decimalMax)
                        return Math.Abs(oldNum - newNum) > 0;
                    return Convert.ToDecimal(newValue) != Convert.ToDecimal(oldValue);
                }

                return !(object.Equals(newValue, oldValue));
            }

            return (oldIsNull != newIsNull);
        }

        /// <summary>
        /// Checks whether the value should be serialized.
        /// </summary>
        /// <returns></returns>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected bool ShouldSerializeValue()
        {
            // A locked value and a null value are never written by the designer. Reading Value
            // here may parse pending edits.
            return !_valueIsLocked && !Util.IsObjectDbNull(Value);
        }

        /// <summary>
        /// Resets the Value.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected void ResetValue()
        {
            // The reset goes through the Value setter, so null handling and ValueChanged apply as
            // they do for any other assignment.
            Value = DBNull.Value;
        }

        /// <summary>
        /// Saves the last null value of the editor.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public object LastValueBeforeNull
        {
            get
            {
                return _lastValueBeforeNull;
            }
            set
            {
                _lastValueBeforeNull = value;
            }
        }

        #endregion //Value

        #region ErrorInfo

        /// <summary>
        /// Settings affecting error handling in the control.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.ErrorInfo", "Settings affecting error handling in the control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)
        ]
        public ErrorInfo ErrorInfo
        {
            get
            {
                return _errorInfo;
            }
        }

        /// <summary>
        /// Checks if has to serialize error info.
        /// </summary>
        /// <returns>Checking result.</returns>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected bool ShouldSerializeErrorInfo()
        {
            // Util.IsObjectSerialized decides whether any ErrorInfo setting differs enough to be
            // written.
            return Util.IsObjectSerialized(_errorInfo);
        }

        /// <summary>
        /// Resets error info to default settings.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected void ResetErrorInfo()
        {
            _errorInfo.Reset();
        }

        #endregion //ErrorInfo

        #region AcceptsEscape

        /// <summary>
        /// Indicates if the Escape key that cancels modified value is handled by the control without passing it to the owner form
        /// (AcceptsEscape=True), or it is then passed to the form and can close it if the form has CancelButton (AcceptsEscape=False).
        /// </summary>
        [
        C1Category("Behavior"),
        DefaultValue(true),
        Localizable(true),
        C1Description("C1TextBox.AcceptsEscape", "Indicates if the Escape key that cancels modified value is handled by the control without passing it to the owner form (AcceptsEscape=True), or it is then passed to the form and can close it if the form has CancelButton (AcceptsEscape=False).")
        ]
        public bool AcceptsEscape
        {
            get
            {
                return _acceptsEscape;
            }
            set
            {
                _acceptsEscape = value;
            }
        }

        #endregion //AcceptsEscape

        #region AcceptsTab

        /// <summary>
        /// Indicates if Tab and Shift+Tab keys are accepted by control and move the focus to the next (previous) group of input characters
        /// in edit mask and in DateTimeInput mode.
        /// </summary>
        [
        C1Description("C1TextBox.AcceptsTab", "Indicates if Tab and Shift+Tab keys are accepted by control and move the focus to the next (previous) group of input characters in edit mask and in DateTimeInput mode.")
        ]
        public new bool AcceptsTab
        {
            get
            {
                return base.AcceptsTab;
            }
            set
            {
                base.AcceptsTab = value;
            }
        }

        #endregion //AcceptsTab

        #region Modified

        /// <summary>
        /// Gets or sets whether the Text property has been modified.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool Modified
        {
            get
            {
                // In TextDetached mode the flag from the base TextBox is used, because this
                // control's own tracking does not follow the text in that mode.
                if (TextDetached)
                {
                    return base.Modified;
                }
                return _modified;
            }
            set
            {
                // Changes the control makes to the text itself (InternalTextChange) do not change
                // either Modified flag. Only user or external changes do.
                if (!this.InternalTextChange && this._modifiedAfterGotFocus != value)
                {
                    this._modifiedAfterGotFocus = value;
                }

                if (!InternalTextChange && _modified != value)
                {
                    _modified = value;
                    // Setting base.Modified raises ModifiedChanged only when its value changes. If
                    // it already holds the new value, the event is raised here so listeners still
                    // learn of the change to _modified.
                    if (base.Modified != value)
                    {
                        base.Modified = value;
                    }
                    else
                    {
                        OnModifiedChanged(EventArgs.Empty);
                    }
                }
            }
        }

        #endregion //Modified

        #region EditMode

        /// <summary>
        /// Reports whether the control is in edit mode.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EditMode
        {
            get
            {
                return _editMode;
            }
            internal set
            {
                // The setter only records the flag. Starting and stopping editing is done by
                // StartEditing and StopEditing.
                _editMode = value;
            }
        }

        #endregion //EditMode

        #region TypeRestriction

        /// <summary>
        /// Gets the type restriction of the control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TypeRestrictionEnum TypeRestriction
        {
            get { return TypeRestrictionEnum.AnyType; }
        }

        #endregion //TypeRestriction

        #region Label

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Forms.Label"/> control associated with this input field.
        /// </summary>
        /// <value>A <see cref="System.Windows.Forms.Label"/> control that describes this input field. The default is <b>null</b>.</value>
        /// <remarks>
        /// <para>Use the Label property to connect a <see cref="System.Windows.Forms.Label"/> control to this input control. 
        /// When the Label is clicked, it sets the focus to the input control.</para>
        /// </remarks>
        [
        C1Category("Focus"),
        C1Description("C1TextBox.Label", "The Label control associated with this input field."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        TypeConverter(typeof(ReferenceConverter)),
        DefaultValue(null)
        ]
        public Label Label
        {
            get
            {
                return _label;
            }
            set
            {
                // Assigning the same label does nothing, so its handlers are not detached and then
                // attached again.
                if (_label == value)
                {
                    return;
                }
                // The old label is detached before the field is replaced, so no handlers are left
                // on a label that is no longer linked. Null is allowed and simply unlinks.
                DetachLabel();
                _label = value;
                AttachLabel();
            }
        }

        #endregion //Label

        #region InitialSelection

        /// <summary>
        /// Gets or sets the selection position when a control receives input focus.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.InitialSelection", "Gets or sets the selection position when a control receives input focus."),
        Localizable(true)
        ]
        public InitialSelectionEnum InitialSelection
        {
            get
            {
                return _initialSelection;
            }
            set
            {
                _initialSelection = value;
            }
        }

        /// <summary>
        /// Checks whether the InitialSelection must be serialized.
        /// </summary>
        /// <returns></returns>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected internal virtual bool ShouldSerializeInitialSelection()
        {
            // The value is compared with the virtual default, so derived controls with another
            // default write only real changes.
            return InitialSelection != DefaultInitialSelection;
        }

        /// <summary>
        /// Gets the default value of the InitialSelection property.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected internal virtual InitialSelectionEnum DefaultInitialSelection
        {
            get
            {
                return InitialSelectionEnum.SelectAll;
            }
        }

        /// <summary>
        /// Resets the InitialSelection property value.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected internal virtual void ResetInitialSelection()
        {
            InitialSelection = DefaultInitialSelection;
        }

        #endregion //InitialSelection

        #region DisableOnNoData

        /// <summary>
        /// Gets or sets whether the text box should be disabled when it is bound to an empty data source
        /// (i.e. CurrencyManager.Count = 0).
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.DisableOnNoData", "Gets or sets whether the text box should be disabled when it is bound to an empty data source, i.e. CurrencyManager.Count = 0."),
        DefaultValue(true),
        ]
        public bool DisableOnNoData
        {
            get
            {
                return _disableOnNoData;
            }
            set
            {
                // Enabled state is recomputed only for a visible control at run time. In the
                // designer the control stays editable.
                if (_disableOnNoData == value)
                {
                    return;
                }
                _disableOnNoData = value;
                if (Visible && !DesignMode)
                {
                    UpdateEnabled();
                }
            }
        }

        #endregion //DisableOnNoData

        #region ShowFocusRectangle

        /// <summary>
        /// Specifies whether the focus rectangle should be displayed around the client area.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.ShowFocusRectangle", "Specifies whether the focus rectangle should be displayed around the client area."),
        DefaultValue(false),
        Localizable(true)
        ]
        public bool ShowFocusRectangle
        {
            get
            {
                return _showFocusRectangle;
            }
            set
            {
                if (_showFocusRectangle == value)
                {
                    return;
                }
                _showFocusRectangle = value;
                // The focus rectangle depends on window creation settings, so the handle is
                // recreated.
                SafeRecreateHandle();
            }
        }

        #endregion //ShowFocusRectangle

        #region ShowContextMenu

        /// <summary>
        /// Gets or sets whether the shortcut menu is displayed for the control.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.ShowContextMenu", "Gets or sets whether the shortcut menu is displayed for the control."),
        DefaultValue(true)
        ]
        public bool ShowContextMenu
        {
            get
            {
                return _showContextMenu;
            }
            set
            {
                _showContextMenu = value;
            }
        }

        #endregion //ShowContextMenu

        #region AutoSize

        /// <summary>
        /// Indicates if the <see cref="PreferredHeight"/> or <see cref="PreferredSize"/> are calculated automatically:<br/>
        /// In PreferredHeight/Size:<br/>
        /// 1) control font face;<br/>
        /// 2) vertical alignment;<br/>
        /// 3) margins.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Always),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        ]
        public bool AutoSize
        {
            get
            {
                return _autoSize;
            }
            set
            {
                if (_autoSize != value)
                {
                    _autoSize = value;
                    // A fixed height is applied only to single-line controls. For a multiline
                    // control the flag is stored but its height is not fixed.
                    if (!Multiline)
                    {
                        SetStyle(ControlStyles.FixedHeight, value);
                        AdjustHeight();
                    }
                    OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        #endregion //AutoSize

        #region Enabled

        /// <summary>
        /// Gets or sets whether the control can respond to user interaction.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Setting Enabled explicitly clears the mark left when binding disabled the
                // control, so a later data update does not undo the caller's choice.
                _disabledAfterBinding = false;
                base.Enabled = value;
            }
        }

        #endregion //Enabled

        #region Multiline

        /// <summary>
        /// Gets or sets a value indicating whether this control represents a multiple-line editor.
        /// </summary>
        public override bool Multiline
        {
            get
            {
                return base.Multiline;
            }
            set
            {
                // The multiline height is remembered when switching to single-line, because
                // single-line auto-sizing shrinks the control. It is restored once when switching
                // back, and 0 means nothing is stored.
                if (base.Multiline)
                {
                    _heightMultiline = this.Height;
                }
                base.Multiline = value;
                if (base.Multiline && _heightMultiline > 0)
                {
                    Height = _heightMultiline;
                    _heightMultiline = 0;
                }
            }
        }

        #endregion //Multiline

        #region PreferredHeight

        /// <summary>
        /// Gets the preferred height of the text box.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public int PreferredHeight
        {
            get
            {
                return PreferredHeightInternal;
            }
        }

        #endregion //PreferredHeight

        #region DefaultSize

        /// <summary>
        /// Gets the default width and height of the TextBox.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        protected override Size DefaultSize
        {
            get
            {
                // The default width is 100 pixels, and the height follows the current font, border
                // and margins.
                return new Size(100, PreferredHeightInternal);
            }
        }

        #endregion //DefaultSize

        #region VerticalAlign

        /// <summary>
        /// Specifies the vertical alignment of the content in the control.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.VerticalAlign", "Specifies the vertical alignment of the content in the control."),
        DefaultValue(VerticalAlignEnum.Top),
        Localizable(true)
        ]
        public VerticalAlignEnum VerticalAlign
        {
            get
            {
                return _verticalAlign;
            }
            set
            {
                if (_verticalAlign != value)
                {
                    _verticalAlign = value;
                    // Vertical alignment is applied when the window is created, so the handle is
                    // rebuilt before the event is raised.
                    SafeRecreateHandle();
                    OnVerticalAlignChanged(EventArgs.Empty);
                }
            }
        }

        #endregion //VerticalAlign

        #region Margins

        /// <summary>
        /// Specifies the spacing between the input control content and its edges, in pixels.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.Margins", "Specifies the spacing between the input control content and its edges, in pixels."),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public Margins Margins
        {
            get
            {
                return _margins;
            }
            set
            {
                // A null value, or one equal to the current margins, is ignored. The values are
                // copied into the existing Margins object and the reference is not kept.
                if (value == null || _margins.Equals(value))
                {
                    return;
                }
                // Size checks are skipped during initialization, because Width and Height may not
                // be set yet at that point.
                if (!Initialization)
                {
                    // Horizontal margins must leave at least one pixel of width. For example, with
                    // Width 100, Left 50 and Right 50 throw an exception. In multiline mode the
                    // vertical margins must also leave room for the borders and one text line.
                    if (value.Left + value.Right >= Width)
                    {
                        throw new ArgumentException(GaldaZoStrings.errInvalidMargin);
                    }
                    if (Multiline && value.Top + value.Bottom >= Height - BorderHeight * 2 - FontHeight)
                    {
                        throw new ArgumentException(GaldaZoStrings.errInvalidMargin);
                    }
                }
                _margins.Set(value.Left, value.Right, value.Top, value.Bottom);
            }
        }

        /// <summary>
        /// Checks whether Margins should be serialized.
        /// </summary>
        /// <returns></returns>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected bool ShouldSerializeMargins()
        {
            return _margins.ShouldSerialize();
        }

        /// <summary>
        /// Resets Margins values.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected void ResetMargins()
        {
            _margins.Reset();
        }

        #endregion //Margins

        #region Padding

        /// <summary>
        /// Padding property.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Always),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        ]
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                base.Padding = value;
            }
        }

        #endregion // Padding

        #region BorderStyle

        /// <summary>
        /// Determines the style of the control's border.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1TextBox.BorderStyle", "Determines the style of the control's border."),
        Localizable(true)
        ]
        public new BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                if (_borderStyle == value)
                {
                    return;
                }
                // A border style that differs from the one defined by the styled visual style
                // switches the control to Custom, so the style does not override the explicit
                // choice.
                if (_visualStyleRenderer.IsStyledProperty("BorderStyle") && !_visualStyleRenderer.PropertyHasStyleValue(this, "BorderStyle", value))
                {
                    C1.Win.GaldaZo.VsrHelper.SetVisualStyle(this, C1.Win.GaldaZo.VisualStyle.Custom);
                }
                // Border sizes must be recomputed before the region and handle are rebuilt,
                // because both use BorderWidth and BorderHeight.
                _setBorderStyleInternal(value);
                UpdateRegion();
                SafeRecreateHandle();
                OnBorderStyleChanged(EventArgs.Empty);
            }

        }

        private void _setBorderStyleInternal(BorderStyle value)
        {
            _borderStyle = value;
            // calculate border size
            Size borderSize = DrawUtil.GetBorderSize(value);

            // The Windows 11 system Fixed3D border is one pixel larger. For example, a 2-pixel
            // border then counts as 3.
            int borderCorrection = HasWin11Border() ? 1 : 0;
            BorderWidth = borderSize.Width + borderCorrection;
            BorderHeight = borderSize.Height + borderCorrection;
        }

        internal bool HasWin11Border()
        {
            return Util.IsWin11() && BorderStyle == BorderStyle.Fixed3D && VisualStyleBaseStyle == C1.Win.GaldaZo.VisualStyle.System;
        }

        #endregion //BorderStyle

        #region ValueChangedBehavior

        /// <summary>
        /// Specifies on what circumstances C1TextBox.ValueChanged is fired.
        /// </summary>
        [
        Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        DefaultValue(ValueChangedBehaviorEnum.Default),
        ]
        public ValueChangedBehaviorEnum ValueChangedBehavior
        {
            get
            {
                return _valueChangedBehavior;
            }
            set
            {
                _valueChangedBehavior = value;
            }
        }

        #endregion //ValueChangedBehavior

        #region ExitOnLastChar

        /// <summary>
        /// Gets or sets whether the next control in the tab order
        /// receives the focus as soon as the control is filled at the last character.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.ExitOnLastChar", "Determines if the next control in the tab order receives the focus as soon as the control is filled at the last character."),
        DefaultValue(false)
        ]
        public bool ExitOnLastChar
        {
            get
            {
                return MaskInfo.AutoTabWhenFilled;
            }
            set
            {
                // This value is stored in MaskInfo, so it is shared with the mask settings.
                MaskInfo.AutoTabWhenFilled = value;
            }
        }

        #endregion //ExitOnLastChar

        #region ExitOnLeftRightKey

        /// <summary>
        /// Defines whether the focus automatically moves to the previous or next control.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1TextBox.ExitOnLeftRightKey", "Defines whether the focus automatically moves to the previous or next control."),
        DefaultValue(C1.Win.GaldaZo.ExitOnLeftRightKey.None)
        ]
        public ExitOnLeftRightKey ExitOnLeftRightKey
        {
            get;
            set;
        }

        #endregion //ExitOnLeftRightKey

        #region Initialization

        /// <summary>
        /// Property indicate if Initialization is done currently.
        /// </summary>
        protected internal bool Initialization
        {
            get;
            private set;
        }

        #endregion //Initialization

        #region HasPaddingInternal

        /// <summary>
        /// Property indicated if the control has inner space below or above input content due to border styles.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected virtual bool HasPaddingInternal
        {
            get
            {
                // Any border, multiline mode or a focus rectangle adds inner padding around the
                // content.
                return _borderStyle != BorderStyle.None || Multiline || _showFocusRectangle;
            }
        }

        #endregion //HasPaddingInternal

        #region PreferredHeightInternal

        /// <summary>
        /// Returns content height with margins and borders.
        /// Must be overrided in child controls with different border heights.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected virtual int PreferredHeightInternal
        {
            get
            {
                // Framed borders add extra padding, or a single pixel, plus one more pixel. For
                // example, with a 13-pixel font, no margins, BorderHeight 1 and ExtraPadding 1: 13
                // + 0 + 2 + 2 + 1 = 18. With BorderStyle.None the same font gives 13 plus the
                // margins.
                switch (_borderStyle)
                {
                    case BorderStyle.FixedSingle:
                    case BorderStyle.Fixed3D:
                        return ContentHeight + _margins.Top + _margins.Bottom + BorderHeight * 2 + (HasPaddingInternal ? ExtraPadding * 2 : 1) + 1;
                }
                return ContentHeight + _margins.Top + _margins.Bottom + BorderHeight * 2;

            }
        }

        #endregion //PreferredHeightInternal

        #region ContentHeight

        /// <summary>
        /// Returns content height without borders.
        /// Must be overrided in child controls with another input contents.
        /// </summary>
        protected internal virtual int ContentHeight
        {
            get
            {
                return FontHeight;
            }
        }

        #endregion //ContentHeight

        #region MinSizeInternal

        /// <summary>
        /// Returns the minimal size of control to show the settings without
        /// inner checks.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual Size MinSizeInternal
        {
            get
            {
                // This is the smallest size that holds the margins and borders with no content.
                // For example, with zero margins, BorderWidth and BorderHeight 1 and a border
                // style that has padding, the result is 4 by 4. Without padding the height gains
                // only 1.
                Size minSize = new Size(_margins.Left + _margins.Right + BorderWidth * 2, _margins.Top + _margins.Bottom + BorderHeight * 2);

                if (!HasPaddingInternal)
                {
                    minSize.Height += 1;
                }
                else
                {
                    minSize.Width += ExtraPadding * 2;
                    minSize.Height += ExtraPadding * 2;
                }

                return minSize;
            }
        }

        #endregion //MinSizeInternal

        #region BorderWidth, BorderHeight

        internal int BorderWidth
        {
            get;
            private set;
        }

        internal int BorderHeight
        {
            get;
            private set;
        }

        #endregion //BorderWidth, BorderHeight

        #region InternalTextChange

        internal bool InternalTextChange
        {
            get;
            set;
        }

        #endregion //InternalTextChange

        #region CurrentCulture

        internal CultureInfo CurrentCulture
        {
            get
            {
                // A culture set through SetCultureInfo overrides the thread culture. Until one is
                // set, the culture follows the thread, and changes to the thread culture take
                // effect.
                if (_cultureInfo != null)
                {
                    return _cultureInfo;
                }
                else
                {
                    return CultureInfo.CurrentCulture;
                }
            }
        }

        #endregion //CurrentCulture

        #region ExtraPadding

        /// <summary>
        /// Extra padding may be applyed to edit region in border styles.
        /// </summary>
        internal int ExtraPadding
        {
            get
            {
                if (_borderStyle == BorderStyle.None)
                {
                    return 0;
                }
                return 1;
            }
        }

        #endregion //ExtraPadding

        #region VisualStyleRenderer

        /// <summary>
        /// Property returns VisualStyleRenderer object that provides access to properties associated with Styles 
        /// applied to this control.
        /// </summary>
        internal IVisualStyleRenderer VisualStyleRenderer
        {
            get
            {
                return _visualStyleRenderer;
            }
        }

        #endregion //VisualStyleRenderer

        #region LastNCRect, LastClientRect, LastFocusRect

        internal Win32.RECT LastNCRect
        {
            get
            {
                return _lastNCRect;
            }
        }

        internal Win32.RECT LastClientRect
        {
            get
            {
                return _lastClientRect;
            }
            set
            {
                _lastClientRect = value;
            }
        }


        internal Win32.RECT LastFocusRect
        {
            get
            {
                return _lastFocusRect;
            }
            set
            {
                _lastFocusRect = value;
            }
        }
        #endregion //LastNCRect, LastClientRect, LastFocusRect

        #region XpTheme

        internal XpTheme XpTheme
        {
            get
            {
                // Created on first use, because DesignMode is only reliable after the control has
                // been sited.
                if (_xpTheme == null)
                {
                    _xpTheme = new XpTheme(this, DesignMode);
                }

                return _xpTheme;
            }
        }

        #endregion //XpTheme

        #region SetProposedValue

        /// <summary>
        /// Set new Value so that ErrorInfo, ValueChanged-Events, etc. work as with normal Value property.
        /// If text box is not in edit mode the method does nothing.
        /// </summary>
        /// <param name="value">New Value.</param>
        public virtual void SetProposedValue(object value)
        {
            // Outside edit mode this does nothing. The value is applied through the Value setter
            // with InternalTextChange set, so the refresh does not clear Modified. The value from
            // before the edit is put back, because the setter restarts editing and would otherwise
            // replace it. Modified is then set when the proposed value differs from it, so a
            // cancel can still return to the original.
            if (_editMode)
            {
                object valueBeforeEdit = _valueBeforeEdit;
                bool internalTextChange = InternalTextChange;
                InternalTextChange = true;
                try
                {
                    Value = value;
                }
                finally
                {
                    _valueBeforeEdit = valueBeforeEdit;
                    InternalTextChange = internalTextChange;
                }
                if (!object.Equals(valueBeforeEdit, _value))
                {
                    Modified = true;
                }
            }
        }

        #endregion //SetProposedValue

        #region SuspendNumericInput

        /// <summary>
        /// Suspends numeric input.
        /// </summary>
        /// <param name="suspend">If true - suspends numeric input, else - resumes it.</param>
        /// <param name="updateValue">Indicates if value must be refreshed.</param>
        /// <remarks>
        /// While suspended, numeric characters are processed as an input,
        /// whrereas when resumed they are processed as numbers.
        /// </remarks>
        public void SuspendNumericInput(bool suspend, bool updateValue)
        {
            // This has an effect only when numeric input is on.
            if (NumericInput)
            {
                _numericInputHelper.Suspended = suspend;

                if (_editMode)
                {
                    // The value from before the edit is kept across the restart, so Escape still
                    // returns to the value from before suspending.
                    object valueBeforeEdit = _valueBeforeEdit;
                    StopEditing();
                    if (updateValue)
                    {
                        try
                        {
                            // Assigning Value to itself parses the current text with the new input
                            // mode and stores the result. If that fails, the value from before the
                            // edit is restored.
                            Value = Value;
                        }
                        catch (Exception)
                        {
                            Value = valueBeforeEdit;
                        }
                    }

                    //calculate modified before start editing
                    StartEditing(valueBeforeEdit == Value, true);
                    _valueBeforeEdit = valueBeforeEdit;
                }
            }
        }

        #endregion //SuspendNumericInput

        #region ParseContent

        /// <summary>
        /// Method parse text content and calculate <paramref name="parsedValue"/>
        /// </summary>
        /// <param name="parsedValue">Parsed text property.</param>
        /// <param name="errorInfo">Error Information.</param>
        /// <returns><see cref="ErrorReasonEnum"/> data.</returns>
        public ErrorReasonEnum ParseContent(out object parsedValue, ErrorInfo errorInfo)
        {
            if (errorInfo == null)
                errorInfo = this.ErrorInfo.Clone();
            // The overload parses the displayed Text and raises the validation events.
            return ParseContent(Text, out parsedValue, errorInfo);
        }

        #endregion //ParseContent

        #region SetCultureInfo

        /// <summary>
        /// Specifies the culture-specific formatting information for this input control.
        /// </summary>
        /// <param name="cultureInfo">
        /// The desired set of parameters for culture-specific formatting. Must not be null.
        /// </param>
        public void SetCultureInfo(CultureInfo cultureInfo)
        {
            // The culture is stored first, because the mask and helpers below read it while they
            // rebuild.
            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }

            _cultureInfo = cultureInfo;

            if (_maskInfo != null) // may be not initialized
            {
                _maskInfo.UpdateContent();
            }

            if (_numericInputHelper != null && _numericInputHelper.Active)
            {
                try
                {
                    // The data is read under the old format before SetFormat, because the text is
                    // then reformatted for the new culture and read back through SetData.
                    // InternalTextChange makes sure that reformatting does not count as a user
                    // edit.
                    object data = _numericInputHelper.GetData();
                    _numericInputHelper.SetFormat(_editFormat.FormatType, _editFormat.CustomFormat, _dataType);
                    bool internalTextChange = InternalTextChange;
                    InternalTextChange = true;
                    try
                    {
                        _numericInputHelper.SetData(data);
                    }
                    finally
                    {
                        InternalTextChange = internalTextChange;
                    }
                }
                catch (Exception) { /* Do nothing if any exception */ }
            }

            if (_dtInputHelper != null && _dtInputHelper.Active)
            {
                bool internalTextChange = InternalTextChange;
                InternalTextChange = true;
                try
                {
                    // An empty text stays empty after the culture change and is not filled with a
                    // formatted date.
                    _dtInputHelper.SetData(_dtInputHelper.GetData(), Util.IsStringEmpty(base.Text));
                }
                finally
                {
                    InternalTextChange = internalTextChange;
                }
            }

            // This refreshes the non-edit display with the new culture.
            UpdateText();
        }

        /// <summary>
        /// Specifies the culture-specific formatting information for this input control.
        /// </summary>
        /// <param name="cultureInfo">
        /// The desired set of parameters for culture-specific formatting. Must not be null.
        /// </param>
        [Obsolete("SetCutureInfo method is obsolete. Use SetCultureInfo method instead.")]
        public void SetCutureInfo(CultureInfo cultureInfo)
        {
            SetCultureInfo(cultureInfo);
        }

        #endregion //SetCultureInfo

        #region ParseContent - INTERNAL

        /// <summary>
        /// Method parse text content and calculate <paramref name="parsedValue"/>.
        /// </summary>
        /// <param name="text">Text to parse.</param>
        /// <param name="parsedValue">Parsed text property.</param>
        /// <param name="errorInfo">Error Information.</param>
        /// <param name="raiseEvents">Indicates if PreValidate and PostValidate events have to be performed.</param>
        /// <returns><see cref="ErrorReasonEnum"/> data.</returns>
        internal virtual ErrorReasonEnum ParseContent(string text, out object parsedValue, ErrorInfo errorInfo, bool raiseEvents = true)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            parsedValue = null;

            bool isValueEmpty;
            // In masked mode a text made only of prompts and literals counts as empty, not only a
            // zero-length string.
            if (!_maskInfo.IsMaskedMode())
            {
                isValueEmpty = Util.IsStringEmpty(text);
            }
            else
            {
                isValueEmpty = _maskInfo.IsValueEmpty(text);
            }

            bool emptyAsNull = _parseInfo.EmptyAsNull;
            bool forseParsing = false;

            #region Mask
            if (_maskInfo.IsAnyMaskedMode)
            {
                // In masked mode, the mask's EmptyAsNull overrides the parse setting. An empty
                // masked value without free format entry is not null but falls back to the value
                // from before the edit.
                if (isValueEmpty && _maskInfo.EmptyAsNull)
                {
                    emptyAsNull = true;
                }
                else if (isValueEmpty && _maskInfo.GetShowLiterals() != ShowLiteralsEnum.FreeFormatEntry)
                {
                    emptyAsNull = false;
                    forseParsing = true;
                }
                else
                {
                    string normalText = null;
                    try
                    {
                        if (_maskInfo.IsAnyInputMaskedMode)
                        {
                            // The content is extracted with literals kept unless free format entry
                            // is used. If a required position is missing, the result is null and
                            // the input is reported as a mask error.
                            normalText = _maskInfo.CheckRequiredPositions(_maskInfo.GetContent(
                                                                             text,
                                                                             true,
                                                                             _maskInfo.GetShowLiterals() != ShowLiteralsEnum.FreeFormatEntry,
                                                                             _maskInfo.PromptChar));
                        }
                        else if (_maskInfo.IsRegexInputMode)
                        {
                            if (text == "")     // empty text is acceptable always!!!
                            {
                                normalText = text;
                            }
                            else
                            {
                                Match m = _maskInfo._msRegexMask.Match(text);
                                // The regex must match the whole text, not just part of it. For
                                // example, with the pattern \d+, "12a" matches "12" and is
                                // rejected.
                                if (m.Success && m.Value == text)
                                {
                                    normalText = text;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // incorrect regex expression can throw an expeptions during the initialization
                    }
                    if (normalText == null)
                    {
                        errorInfo.ErrorMessage = _maskInfo.ErrorMessage;
                        if (Util.IsStringEmpty(errorInfo.ErrorMessage))
                        {
                            errorInfo.ErrorMessage = string.Format(
                                CultureInfo.CurrentCulture,
                                GaldaZoStrings.errEditMaskError,
                                text,
                                (_maskInfo.RegexpMaskMode) ? _maskInfo.RegexpEditMask : _maskInfo.EditMask);
                        }
                        return ErrorReasonEnum.EditMaskError;
                    }
                    else
                    {
                        // The text from here on is what the mask stores, for example without
                        // literals when SaveLiterals is off, and emptiness is checked again on
                        // that text.
                        text = _maskInfo.GetStoredText(normalText);
                        isValueEmpty = Util.IsStringEmpty(text);
                    }
                }
            }
            #endregion //Mask

            // With the numeric or date helper active, an empty entry is not parsed from text. It
            // becomes null if EmptyAsNull applies, and otherwise the value from before the edit.
            if ((_numericInputHelper.Active || _dtInputHelper.Active) && isValueEmpty)
            {
                forseParsing = !emptyAsNull;
            }
            else
            {
                // With trimming on, text made only of spaces counts as empty for EmptyAsNull.
                isValueEmpty |= emptyAsNull &&
                                (TrimStart || TrimEnd) &&
                                text.TrimEnd() // Remove spaces
                                    .Length == 0; // If empty - then it is a empty text
            }

            if (isValueEmpty && emptyAsNull || forseParsing)
            {
                if (emptyAsNull)
                {
                    parsedValue = DBNull.Value;
                }
                else
                {
                    parsedValue = _valueBeforeEdit;
                }
            }
            else
            {
                // Without active helpers, values are taken by parsing text. With a helper active,
                // they are read from the helper directly.
                if (!_numericInputHelper.Active && !_dtInputHelper.Active) //may call when not-editing and need update LastValueBeforeNull.
                {
                    // Text that ParseInfo treats as null becomes DBNull without pre-validation.
                    if (_parseInfo.IsTextDbNull(text, CultureInfo))
                    {
                        parsedValue = DBNull.Value;
                    }
                    else
                    {
                        // Each stage first puts its own message into errorInfo, so the failure
                        // that is returned carries the message of the stage that failed.
                        errorInfo.ErrorMessage = _preValidation.ErrorMessage;
                        if (raiseEvents && !_preValidation.Validate(text, errorInfo))
                        {
                            return ErrorReasonEnum.PreValidationError;
                        }

                        errorInfo.ErrorMessage = _parseInfo.ErrorMessage;
                        try
                        {

                            //if custom format for the date time and save literals
                            if (_dataType.Equals(typeof(DateTime)) &&            // if custom format for date time
                                 _parseInfo.FormatType == FormatTypeEnum.CustomFormat && !_maskInfo.SaveLiterals)
                            {
                                // saveLiteral is not valid in this case, mask info is not in use
                                text = base.Text;
                            }
                            else if ((!_dataType.Equals(typeof(DateTime)) && !_dataType.Equals(typeof(bool))) &&    // if not datedate type and not bool type
                                      _parseInfo.FormatType == FormatTypeEnum.CustomFormat && _maskInfo.SaveLiterals)
                            {
                                text = _maskInfo.GetParsingText(text);
                            }


                            if (!_parseInfo.Parse(text, _dataType, out parsedValue, errorInfo))
                            {
                                return ErrorReasonEnum.ParsingError;
                            }
                        }
                        catch (Exception e)
                        {
                            // Exceptions thrown while parsing become ParsingError, with the
                            // exception message added to the configured message.
                            errorInfo.ErrorMessage = errorInfo.ErrorMessage + " (" + e.Message + ")";
                            return ErrorReasonEnum.ParsingError;
                        }
                    }
                }
                else
                {
                    try
                    {
                        if (_numericInputHelper.Active)
                        {
                            parsedValue = _numericInputHelper.GetData();
                        }
                        else
                        {
                            // A date helper value is returned unchanged for DateTime or object
                            // data, and converted to any other DataType with the control's
                            // culture.
                            if (_dataType.Equals(typeof(DateTime)) || (_dataType.Equals(typeof(object))))
                            {
                                parsedValue = _dtInputHelper.GetData();
                            }
                            else
                            {
                                parsedValue = Convert.ChangeType(_dtInputHelper.GetData(), _dataType, CultureInfo);
                            }
                        }

                        errorInfo.ErrorMessage = _preValidation.ErrorMessage;
                        // Pre-validation of helper values is done on the string form of the value.
                        if (raiseEvents && !_preValidation.Validate(Convert.ToString(parsedValue), errorInfo))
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
                // Parsed non-null values are converted from the configured local time zone. Empty
                // results skip this step.
                parsedValue = Util.FromLocalTime(parsedValue, _currentTimeZone, _gmtOffset, _daylightTimeAdjustment, CultCalendar);
            }

            errorInfo.ErrorMessage = _postValidation.ErrorMessage;
            // Post-validation runs on every path, including null and fallback values. With
            // raiseEvents false, neither validation step runs.
            if (raiseEvents && !_postValidation.Validate(parsedValue, errorInfo))
            {
                return ErrorReasonEnum.PostValidationError;
            }
            return ErrorReasonEnum.NoErrors;
        }

        #endregion //ParseContent - INTERNAL


        #endregion //code
    }

    #endregion // class declaration
}
