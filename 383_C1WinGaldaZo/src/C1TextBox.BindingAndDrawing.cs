using System;
using System.Drawing;
using System.Xml;
using System.Resources;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Globalization;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Security.Permissions;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Util.Win;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a data bound control used for editing information in text form
	/// while supporting data formatting, mask editing, data validation etc.
	/// </summary>
	public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, IGaldaZoControl, IFlagsUpdateValidatorHost, IVisualStyleHolder, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IC1ThemeControlEx2, C1.Win.C1Themes.Shared.IC1ThemeControlEx
	{
        /// <summary>
        /// Builds the working culture from _cultureCode and CalendarType, raises CultureInfoSetup,
        /// then rebuilds the mask, numeric and date helpers so their text follows the new culture.
        /// EndInit calls this, so it runs once the initialization batch is complete.
        /// </summary>
        private void ProcessCultureInfoSetup()
        {
            // Code 0 means the current thread culture. It is cloned because the calendar may be
            // replaced below, and the shared culture objects must not be changed.
            if (_cultureCode == 0)
            {
                _cultureInfo = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            }
            else if (_cultureCode == 127)
            {
                // The invariant culture is read-only. The clone gives a writable copy that can
                // take a new calendar.
                _cultureInfo = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            }
            else
            {
                // _userCultureOverride decides whether the user's own regional overrides apply to
                // this culture.
                _cultureInfo = new CultureInfo(_cultureCode, _userCultureOverride);
            }
            // The calendar is matched by comparing the enum member name with the calendar's type
            // name, such as "GregorianCalendar". Enum members must keep the same names as the
            // calendar types.
            string cal = Enum.GetName(typeof(CalendarType), CalendarType);
            // validate calendar
            if(_cultureInfo.Calendar.GetType().Name != cal)
            {
                // "Default" forces a plain GregorianCalendar. Any other name is looked up among
                // the culture's optional calendars.
                if(cal != "Default")
                {
                    try
                    {
                        Calendar g = null;
                        // If no optional calendar matches, g stays null and the culture keeps its
                        // own calendar without any error.
                        foreach (Calendar c in _cultureInfo.OptionalCalendars)
                        {
                            if(c.GetType().Name == cal)
                            {
                                g = c;
                                if(c is JapaneseCalendar)
                                {
                                    // A Japanese match also stores an extended calendar in
                                    // _calendar. The culture itself still receives the framework
                                    // calendar g.
                                    _calendar = JapaneseCalendarEx.DefaultInstance;
                                }
                                break;
                            }
                        }
                        if(g != null)
                        {
                            // Setting an unsupported calendar throws ArgumentOutOfRangeException.
                            // That type derives from ArgumentException, so it is swallowed below
                            // and the culture keeps its previous calendar.
                            _cultureInfo.DateTimeFormat.Calendar = g;
                        }
                    }
                    catch (System.ArgumentException)
                    {
                    }
                }
                else
                {
                    _cultureInfo.DateTimeFormat.Calendar = new GregorianCalendar();
                }
            }
            // The event is raised before the helpers are refreshed. Handlers can still adjust
            // _cultureInfo, and the refresh below picks up their changes.
            OnCultureInfoSetup(new CultureInfoSetupEventArgs(_cultureInfo));
            if (_maskInfo != null)
            {
                _maskInfo.UpdateContent();
            }
            if (_numericInputHelper != null && _numericInputHelper.Active)
            {
                try
                {
                    // The current value is read before SetFormat, so the number survives the
                    // format change. It is then written back with the new separators and symbols.
                    object currentValue = _numericInputHelper.GetData();
                    _numericInputHelper.SetFormat(_editFormat.FormatType, _editFormat.CustomFormat, _dataType);
                    bool oldTextChange = InternalTextChange;
                    // While this flag is set, the text written by the helper is not treated as
                    // user input. The earlier value is restored in finally, so nested calls keep
                    // their own state.
                    InternalTextChange = true;
                    try
                    {
                        _numericInputHelper.SetData(currentValue);
                    }
                    finally
                    {
                        InternalTextChange = oldTextChange;
                    }
                }
                catch (Exception)
                {
                }
            }
            if (_dtInputHelper != null && _dtInputHelper.Active)
            {
                bool oldTextChange = InternalTextChange;
                InternalTextChange = true;
                try
                {
                    // The second argument passes on whether the box is empty, so an empty date box
                    // stays empty after the reformat.
                    _dtInputHelper.SetData(_dtInputHelper.GetData(), Util.IsStringEmpty(base.Text));
                }
                finally
                {
                    InternalTextChange = oldTextChange;
                }
            }
            // The displayed text is rebuilt last, after culture, mask and helpers all agree.
            UpdateText();
        }

        /// <summary>
        /// In multiline mode the control grows or shrinks by the change in top and bottom margins.
        /// For example, top 2→5 and bottom 3→1 change Height by +1. The handle is then recreated so
        /// the edit control takes the new layout.
        /// </summary>
        private void ProcessMarginsChanged(object sender, EventArgs e)
        {
            if(Multiline)
            {
                Height += (_margins.Bottom - _margins.OldBottom) + (_margins.Top - _margins.OldTop);
            }
            SafeRecreateHandle();
            OnMarginsChanged(e);
        }

        /// <summary>
        /// Updates the Enabled property of the control based on the current
        /// binding context.
        /// </summary>
        /// <returns>Current binding context.</returns>
        private BindingManagerBase UpdateEnabled()
        {
            // Only a binding on "Value" drives automatic disabling. Without one, null is returned
            // and Enabled is left alone.
            Binding binding = DataBindings["Value"];
            if (binding != null)
            {
                BindingManagerBase manager = binding.BindingManagerBase;
                if (manager != null)
                {
                    bool enabled = base.Enabled;

                    if (_disableOnNoData)
                    {
                        // Position -1 means there is no current row. At design time the control is
                        // never disabled, so it stays editable in the designer.
                        if ((manager.Count == 0 || manager.Position == -1) && !DesignMode)
                        {
                            // The control is disabled only if it was enabled, and the flag records
                            // that this method did it. The re-enable step below then undoes only
                            // its own change and leaves a control disabled by the user as it is.
                            if (enabled)
                            {
                                _disabledAfterBinding = true;
                                base.Enabled = false;
                            }
                            // The manager is returned in both branches so callers can attach
                            // handlers to it.
                            return manager;
                        }
                    }
                    if (!enabled && _disabledAfterBinding)
                    {
                        _disabledAfterBinding = false;
                        base.Enabled = true;
                    }
                    return manager;
                }
            }
            return null;
        }

        private void BindingManagerPositionChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        private void CurrencyManagerItemChanged(object sender, ItemChangedEventArgs e)
        {
            UpdateEnabled();
        }

        private void AttachDataBindingEventHandlers(BindingManagerBase manager)
        {
            // A CurrencyManager is watched through ItemChanged, and any other manager through
            // PositionChanged. The removal code in DataBindingChanged must use the same split.
            if (manager is CurrencyManager)
            {
                CurrencyManager currencyManager = (CurrencyManager)manager;
                // Unsubscribing first keeps the handler from being attached twice when bindings
                // change more than once.
                currencyManager.ItemChanged -= new ItemChangedEventHandler(this.CurrencyManagerItemChanged);
                currencyManager.ItemChanged += new ItemChangedEventHandler(this.CurrencyManagerItemChanged);
                return;
            }
            manager.PositionChanged -= new EventHandler(BindingManagerPositionChanged);
            manager.PositionChanged += new EventHandler(BindingManagerPositionChanged);
        }

        private void DataBindingChanged(object sender, CollectionChangeEventArgs e)
        {
            // A binding on Text means the text is managed from outside, so the control stops
            // rewriting it from Value.
            if (this.DataBindings["Text"] != null)
            {
                TextDetached = true;
            }
            // A removed binding loses its handlers here. This mirrors the split used in
            // AttachDataBindingEventHandlers.
            if (e.Action == CollectionChangeAction.Remove && e.Element is Binding)
            {
                BindingManagerBase manager = ((Binding)e.Element).BindingManagerBase;
                if (!DesignMode && manager != null)
                {
                    if (manager is CurrencyManager)
                    {
                        ((CurrencyManager)manager).ItemChanged -= new ItemChangedEventHandler(this.CurrencyManagerItemChanged);
                    }
                    else
                    {
                        manager.PositionChanged -= new EventHandler(BindingManagerPositionChanged);
                    }
                }
            }
            // The cached descriptor is cleared so FieldDescriptor looks up the bound field again.
            _fieldDescriptor = null;
            Binding binding = DataBindings["Value"];
            if (binding != null)
            {
                // Changes to bindings other than "Value" stop here and leave the data source,
                // field and lock untouched.
                if (e.Element != null && !e.Element.Equals(binding))
                {
                    return;
                }
                // now Value is locked in design-time to prevent from unexpected
                // value changing.
                _valueIsLocked = DesignMode;
                _dataSource = binding.DataSource;
                _dataField = binding.BindingMemberInfo.BindingMember;

                {
                    // The enabled state is brought in line with the current row count and position
                    // as soon as the binding is in place.
                    BindingManagerBase manager = UpdateEnabled();
                    if (manager != null)
                    {
                        if (!DesignMode)
                        {
                            AttachDataBindingEventHandlers(manager);
                        }
                        else
                        {
                            // At design time there is no live data. The bound field's type and
                            // column style are applied so the designer shows the matching format.
                            if (FieldDescriptor != null)
                            {
                                UpdateDataType(FieldDescriptor.PropertyType);
                                DefineStyle();
                            }
                        }
                    }
                }
            }
            else
            {
                _valueIsLocked = false;
                // With no "Value" binding the value is unlocked and the field name is cleared, but
                // _dataSource keeps its last value.
                _dataField = "";
            }
        }

        private object DataBindingFormat(object value)
        {
            ConvertEventArgs args = new ConvertEventArgs(
                value,
                DataType);
            OnBindingFormatting(args);
            return args.Value;
        }

        private object DataBindingParse(object value)
        {
            // When no field descriptor can be resolved, parse handlers are asked to convert to
            // object.
            Type targetType = typeof(object);
            if(FieldDescriptor != null)
            {
                targetType = FieldDescriptor.PropertyType;
            }
            ConvertEventArgs args = new ConvertEventArgs(
                value,
                targetType);
            OnBindingParsing(args);
            return args.Value;
        }

        /// <summary>
        /// Runs when focus arrives. It starts editing, restores the selection, and records when
        /// focus arrived.
        /// </summary>
        private void _entering()
        {
            _focusLost = false;
            StartEditing(false, true);
            // After a failed validation, focus comes back with the modified flag kept. Earlier
            // edits still count as changes.
            if (!_failedValidating)
            {
                _modifiedAfterGotFocus = false;
            }
            _failedValidating = false;
            UpdateSelection();
            // The time is in DateTime ticks, which are 100-nanosecond units.
            _enterTime = System.DateTime.Now.Ticks;
        }

        /// <summary>
        /// Updates a focus rectangle.
        /// </summary>
        private void InvalidateFocusRectangle()
        {
            if(!DesignMode && _showFocusRectangle && IsHandleCreated && Visible)
            {
                if(Multiline)
                {
                    // Reading the formatting rectangle and setting it back unchanged makes the
                    // multiline edit control redraw, which repaints the focus rectangle.
                    Win32.RECT r = new Win32.RECT(0, 0, 0, 0);
                    Win32.SendMessageRect(this.Handle, Win32.EM_GETRECT, IntPtr.Zero, ref r);
                    Win32.SendMessageRect(this.Handle, Win32.EM_SETRECT, IntPtr.Zero, ref r);
                }
                else
                {
                    // In single-line mode the focus rectangle is in the non-client area, so a
                    // non-client repaint is requested instead.
                    SendNcPaint();
                }
            }
        }

        private PropertyDescriptor FieldDescriptor
        {
            // The descriptor is resolved lazily and cached. If the manager is not a
            // CurrencyManager, it stays null and the lookup is tried again on the next access.
            get
            {
                if (_fieldDescriptor == null)
                {
                    Binding binding = DataBindings["Value"];
                    if (binding != null)
                    {
                        CurrencyManager manager = binding.BindingManagerBase as CurrencyManager;
                        if (manager != null)
                        {
                            PropertyDescriptorCollection propertyCollection = manager.GetItemProperties();
                            _fieldDescriptor = propertyCollection[binding.BindingMemberInfo.BindingField];
                        }
                    }
                }
                return _fieldDescriptor;
            }
        }

        /// <summary>
        /// Column style info fills in only what the user has not set. Display format and post
        /// validation are applied only when they are not serialized, and EditMask and NullText only
        /// when they are empty. NumericInput and DateTimeInput are always overwritten.
        /// </summary>
        private void DefineStyle()
        {
            if(UseColumnStyles && FieldDescriptor != null)
            {
                IDictionary styleInfo = GetStyleInfo(FieldDescriptor);
                if(styleInfo != null)
                {
                    if (!ShouldSerializeDisplayFormat())
                    {
                        DisplayFormat.CustomFormat = (string)styleInfo["Format"];
                        // The format type changes to CustomFormat only when the column supplies a
                        // non-empty format string.
                        if (DisplayFormat.CustomFormat.Length > 0)
                        {
                            DisplayFormat.FormatType = FormatTypeEnum.CustomFormat;
                        }
                    }
                    if (EditMask == null || EditMask == string.Empty)
                    {
                        EditMask = (string)styleInfo["EditMask"];
                    }
                    if (NullText == null || NullText == string.Empty)
                    {
                        NullText = (string)styleInfo["NullText"];
                    }
                    NumericInput = (bool)styleInfo["NumericInput"];
                    DateTimeInput = (bool)styleInfo["DateTimeInput"];
                    if (!ShouldSerializePostValidation())
                    {
                        PostValidation.AllowDbNull = (bool)styleInfo["AllowDBNull"];
                    }
                }
            }
        }

        private IDictionary GetStyleInfo(PropertyDescriptor propDesc)
        {
            // Column info comes from a public parameterless method named "C1DataGetColumnInfo" on
            // the descriptor, found by reflection. Descriptors without it give null, and no style
            // is applied.
            MethodInfo miGetInfo = propDesc.GetType().GetMethod("C1DataGetColumnInfo");
            IDictionary d = null;
            if(miGetInfo != null && miGetInfo.GetParameters().Length == 0)
            {
                d = miGetInfo.Invoke(propDesc, null) as IDictionary;
            }
            return d;
        }

        /// <summary>
        /// Returns the colour the disabled background is painted with. It follows the same rules as
        /// GetDisabledBackBrush but does not create or replace the cached brush.
        /// </summary>
        protected Color GetDisabledBackColor()
        {
            Color backColor = BackColor;
            if (_useThemes)
            {
                SolidBrush brush = _themeDisabledBackHelper.GetBrush(0, 0, 1, 1) as SolidBrush;
                if (brush != null)
                {
                    backColor = brush.Color;
                }
            }
            else
            {
                // when backColor is standard
                // we use VisualStyleDescriptor.DefaultDisabledColor instead.
                Color back = BackColor;
                // Colours are compared as ARGB values because Color equality tells a named system
                // colour apart from the same value built from numbers. Only a back colour equal to
                // the window colour is replaced with the visual style's disabled colour.
                int oldValue = back.ToArgb();
                if (oldValue.Equals(SystemColors.Window.ToArgb()))
                {
                    backColor = VisualStyleDescriptor.DefaultDisabledColor(VisualStyleBaseStyle);
                }
            }
            if (_disabledBackBrush == null || _disabledBackBrush.Color != backColor)
            {
                // A transparent colour cannot fill a disabled background, so the control colour is
                // used in its place.
                return backColor == Color.Transparent ? SystemColors.Control : backColor;
            }
            else
            {
                return _disabledBackBrush.Color;
            }
        }

        /// <summary>
        /// Returns a brush owned and cached by the control. Callers must not dispose it. It is
        /// replaced, and the old one disposed, only when the needed colour changes.
        /// </summary>
        private Brush GetDisabledBackBrush()
        {
            Color backColor = BackColor;
            if (_useThemes)
            {
                SolidBrush brush = _themeDisabledBackHelper.GetBrush(0, 0, 1, 1) as SolidBrush;
                if (brush != null)
                {
                    backColor = brush.Color;
                }
            }
            else
            {
                // when backColor is standard
                // we use VisualStyleDescriptor.DefaultDisabledColor instead.
                Color back = BackColor;
                int oldValue = back.ToArgb();
                if (oldValue.Equals(SystemColors.Window.ToArgb()))
                {
                    backColor = VisualStyleDescriptor.DefaultDisabledColor(VisualStyleBaseStyle);
                }
            }
            if (_disabledBackBrush == null || _disabledBackBrush.Color != backColor)
            {
                if (_disabledBackBrush != null)
                {
                    _disabledBackBrush.Dispose();
                }
                _disabledBackBrush = new SolidBrush(
                    backColor == Color.Transparent ? SystemColors.Control : backColor);
            }
            return _disabledBackBrush;
        }

        /// <summary>
        /// Switches between native and custom painting. Custom painting is needed only for disabled
        /// text in a custom colour or for the red empty-field dots.
        /// </summary>
        private void SetUserPaint(bool recreateHandle = false)
        {
            bool paintRequired = NeedPaintDisabledText() || NeedPaintRedDots();
            // Opaque is set only when nothing is custom painted, the style is System and the back
            // colour is the window colour. In that case the native control fills its own
            // background.
            bool opaque = (!paintRequired && VisualStyleBaseStyle == VisualStyle.System && BackColor.Equals(SystemColors.Window));
            bool updated = false;
            if (this.GetStyle(ControlStyles.Opaque) != opaque)
            {
                this.SetStyle(ControlStyles.Opaque, opaque);
                updated = true;
            }
            var paintStyle = ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint;
            // The UserPaint styles are not changed before the first paint has happened.
            if (this.GetStyle(paintStyle) != paintRequired && !_firstPaint)
            {
                this.SetStyle(paintStyle, paintRequired);
                updated = true;
            }
            if (updated)
            {
                this.UpdateStyles();
                // A recreated handle is needed when the style change must reach an existing native
                // window, and callers ask for it only then.
                if(recreateHandle)
                {
                    SafeRecreateHandle();
                }
                this.Invalidate(true);
            }
        }

        private bool NeedPaintDisabledText()
        {
            // Disabled text needs custom painting when its colour differs from the default gray or
            // a custom back colour is in use. This applies only while the control is disabled.
            return (!DisabledForeColor.Equals(DefaultDisabledForeColor) || _useCustomBackColor) && !Enabled;
        }

        private bool NeedPaintRedDots()
        {
            // The empty-field marks are drawn only on an empty, enabled, unfocused control. They
            // go away as soon as the user focuses it or types.
            return MarkEmpty && Enabled && Text == "" && !this.Focused;
        }

        private Color DefaultDisabledForeColor
        {
            get
            {
                return SystemColors.GrayText;
            }
        }

        private void UpdateFontHeight()
        {
            // -1 clears the cached font height so it is measured again. _calculatedFontHeight is
            // reset for the same reason before height and alignment are recalculated.
            FontHeight = -1;
            _calculatedFontHeight = 0;
            UpdateColors();
            AdjustHeight();
            // Multiline vertical alignment depends on the font height, so it is applied again once
            // the handle exists.
            if (Multiline && _verticalAlign != VerticalAlignEnum.Top && IsHandleCreated)
            {
                UpdateMultiAlignment();
            }
        }


        protected virtual bool ShouldDrawPlaceholder()
        {
            // The placeholder shows only while the box is unfocused and empty, and only once there
            // is a handle to draw on.
            return (!Focused && string.IsNullOrEmpty(Text) &&
                !String.IsNullOrEmpty(Placeholder) && IsHandleCreated);
        }

        private void DrawPlaceholder()
        {
            if (ShouldDrawPlaceholder())
            {
                using (var g = CreateGraphics())
                {
                    TextFormatFlags tff = TextFormatFlags.NoPadding;
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left:
                            tff |= TextFormatFlags.Default;
                            break;
                        case HorizontalAlignment.Center:
                            tff |= TextFormatFlags.HorizontalCenter;
                            break;
                        case HorizontalAlignment.Right:
                            tff |= TextFormatFlags.Right;
                            break;
                    }
                    switch (VerticalAlign)
                    {
                        case VerticalAlignEnum.Top:
                            tff |= TextFormatFlags.Default;
                            break;
                        case VerticalAlignEnum.Middle:
                            tff |= TextFormatFlags.VerticalCenter;
                            break;
                        case VerticalAlignEnum.Bottom:
                            tff |= TextFormatFlags.Bottom;
                            break;
                    }
                    if (Multiline)
                    {
                        tff |= TextFormatFlags.WordBreak;
                    }
                    // The placeholder is drawn in DisabledForeColor, and on the disabled
                    // background when the control is disabled.
                    TextRenderer.DrawText(g, Placeholder, Font, ClientRectangle, DisabledForeColor,
                        Enabled ? BackColor : this.GetDisabledBackColor(), tff);
                }
            }
        }

        protected void DrawBorder(Graphics g, bool clear)
        {
            bool success = false;
            // The rectangle covers the whole window from the last non-client calculation. The
            // clear area is inset by the border size. For example, 100×20 with border 2×2 gives a
            // 96×16 fill at (2,2).
            Rectangle r = new Rectangle(0, 0, _lastNCRect.right, _lastNCRect.bottom);
            Rectangle rClear = r;
            rClear.Inflate(-BorderWidth, -BorderHeight);
            // The visual style renderer is used when it can draw this control and the style does
            // not ask for the old border. Otherwise a themed text box border is tried, then plain
            // ControlPaint borders.
            if (_visualStyleRenderer.CanDrawBorder(this) && !OldWayBorder(VisualStyleBaseStyle))
            {
                _visualStyleRenderer.DrawBorder(this, g, r);
            }
            else
            {
                if (_borderStyle == BorderStyle.Fixed3D)
                {
                    ThemeItemState state = ThemeItemState.Normal;
                    if (!Enabled)
                    {
                        state = ThemeItemState.Disabled;
                    }
                    else if (ReadOnly)
                    {
                        state = ThemeItemState.ReadOnly;
                    }
                    // The themed Fixed3D border follows the state: disabled wins over read-only.
                    // If theme drawing fails, it falls back to a sunken 3D border.
                    success = XpTheme.DrawTextBox(g, r, state);
                }
                if (!success)
                {
                    if (_borderStyle == BorderStyle.Fixed3D)
                    {
                        ControlPaint.DrawBorder3D(
                            g, r, Border3DStyle.SunkenOuter);
                    }
                    else if (_borderStyle == BorderStyle.FixedSingle)
                    {
                        ControlPaint.DrawBorder(
                           g, r, this.BorderColor, ButtonBorderStyle.Solid);
                    }
                }
            }
            if (clear)
            {
                if (!Enabled)
                {
                    // The disabled brush is cached by the control and is deliberately not disposed
                    // here. The enabled brush below is temporary and is disposed.
                    Brush fillBrush = this.GetDisabledBackBrush();
                    g.FillRectangle(fillBrush, rClear);
                }
                else
                {
                    // A transparent base colour is painted as the window colour, because the
                    // non-client fill cannot show through.
                    using (Brush fillBrush = new SolidBrush(BaseBackColor == Color.Transparent ? SystemColors.Window : BaseBackColor))
                    {
                        g.FillRectangle(fillBrush, rClear);
                    }
                }
            }
        }

        [Obsolete("This method is obsolete. Use DrawBorder(Graphics g, bool clear) instead.")]
        protected void DrawBorder(Graphics g, IntPtr dc, bool clear)
        {
            DrawBorder(g, clear);
        }
        /// <summary>
        /// Draws a focus rectangle.
        /// </summary>
        protected void DrawFocusRectangle()
        {
            if(!DesignMode && Focused && IsHandleCreated)
            {
                // The window DC is used because the focus rectangle lies outside the client area.
                // It is released in finally even if drawing throws.
                IntPtr dc = Win32.GetWindowDC(this.Handle);
                Graphics g = null;
                try
                {
                    g = Graphics.FromHdc(dc);
                    Win32.RECT r = _lastFocusRect;
                    if (Multiline)
                    {
                        // In multiline mode the rectangle is the current client size, moved by the
                        // saved focus-rectangle origin.
                        Win32.GetClientRect(this.Handle, ref r);
                        r.Offset(_lastFocusRect.left, _lastFocusRect.top);
                    }
                    ControlPaint.DrawFocusRectangle(g, r.ToRectangle(), _foreColor, _backColor);
                }
                finally
                {
                    if (g != null)
                    {
                        g.Dispose();
                    }
                    Win32.ReleaseDC(Handle, dc);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="VisualStyleChanged"/> event. 
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> instance that contains the event data. </param>
        /// <remarks>
        /// When overridden in a derived class, changes the visual style. 
        /// When a derived class overrides this method, it must call the 
        /// <b>OnVisualStyleChanged</b> method of its base class. 
        /// <para>Notes to Inheritors: </para>
        /// <para>
        /// If there are functions you would like to delegate to <see cref="C1TextBox"/>'s
        /// OnVisualStyleChanged method, you can use MyBase.OnVisualStyleChanged to call 
        /// <b>OnVisualStyleChanged</b> method of the <see cref="C1TextBox"/>'s base class when you 
        /// override <b>OnVisualStyleChanged</b> method in your subclass. 
        /// </para>
        /// <para>
        /// When you want to include additional code in your subclass, you can include 
        /// each bit of code before or after the call to <b>OnVisualStyleChanged</b> 
        /// of the <see cref="C1TextBox"/>'s base class. 
        /// </para>
        /// <para>
        /// Otherwise, if you want the <see cref="C1TextBox"/> to react differently to 
        /// an visual style change, you would omit the call to the base class's 
        /// <b>OnVisualStyleChanged</b> method and provide an alternative.
        /// </para>
        /// <para>If the method updates common layout properties 
        /// (size, borders, padding and so on), the result depends on the overridden method. 
        /// </para>
        /// </remarks>
        ///  <example>
        /// <para>
        /// The following example demonstrates how to override <b>OnVisualStyleChanged</b> 
        /// method in the derived class <b>C1TestTextBox</b> to handle VisualStyleChanged event.
        /// </para>
        /// <code>[C#10.0]
        /// protected override void OnVisualStyleChanged(EventArgs e)
        /// {
        ///     base.OnVisualStyleChanged(e);
        ///     MessageBox.Show("The visual style was changed");
        /// }
        /// </code>
        /// <code>[VB10.0]
        /// Protected Overrides Sub OnVisualStyleChanged(e As EventArgs)
        ///     MyBase.OnVisualStyleChanged(e)
        ///     MessageBox.Show("The visual style was changed")
        /// End Sub
        /// </code>
        /// </example>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			EventHandler h = this.Events[EVENT_VisualStyleChanged] as EventHandler;
			if (h != null)
			{
				h(this, e);
			}
		}

        /// <summary>
        /// Calculates a lastClientRect rectangle.
        /// </summary>
        protected virtual void CalcSizeInternal()
        {
            // Works out the focus rectangle and the client rectangle from the last non-client
            // rectangle, borders, margins, padding, alignment and the floating placeholder.
            _lastFocusRect = _lastNCRect;
            bool hasBorder = HasPaddingInternal && !Multiline;

            this._lastFocusRect.Deflate(this.BorderWidth, this.BorderHeight);
            Win32.RECT r = this._lastFocusRect;
            if (!Multiline)
            {
                int marginLeft;
                int marginRight;

                // In right-to-left layout the left and right margins swap, so the margins keep
                // following reading direction.
                if (RightToLeft == RightToLeft.No)
                {
                    marginLeft = _margins.Left + this.ExtraPadding;
                    marginRight = _margins.Right + this.ExtraPadding;
                }
                else
                {
                    marginLeft = _margins.Right + this.ExtraPadding;
                    marginRight = _margins.Left + this.ExtraPadding;
                }


                r.Deflate(marginLeft, (_margins.Top + this.ExtraPadding),
                    marginRight, (_margins.Bottom + this.ExtraPadding));
                if (r.left > r.right)
                {
                    r.left = r.right = (r.left + ((r.left - r.right) / 2));
                }
                if (r.top > r.bottom)
                {
                    r.top = r.bottom = (r.top + ((r.top - r.bottom) / 2));
                }
                else if (this._verticalAlign != VerticalAlignEnum.Top)
                {
                    int space = r.bottom - r.top - this.FontHeight;
                    if (space > 0)
                    {
                        switch (this._verticalAlign)
                        {
                            case VerticalAlignEnum.Middle:
                                r.top += (space / 2);
                                break;
                            case VerticalAlignEnum.Bottom:
                                r.top += space;
                                // Without padding, bottom alignment moves up one more pixel.
                                if(!hasBorder && space > 0)
                                {
                                    r.top--;
                                }
                                break;
                        }
                    }
                }
            }
            if (IsFloatingPlaceHolderEnabled)
            {
                // The floating placeholder takes one font line at the top, but only when the
                // client area is taller than two font lines plus vertical padding. For example,
                // font 15 with no padding needs more than 30 pixels.
                int padding = Padding.Top + Padding.Bottom + Font.Height * 2;

                if (r.Height > padding)
                {
                    r.top += Font.Height;
                }
            }
            this._lastClientRect = r;
        }

		/// <summary>
		/// Processes <b>WM_NCPAINT</b> Windows message and occurs when the non-client 
		/// area of the SingleLine control is to be painted.
		/// </summary>
		/// <param name="m">The Windows message to process.</param>
		/// <remarks>
		/// When this method is overridden in a derived class, it must call the
		/// <b>WmNCPaintSingleline</b> method of the base class for proper behavior. 
		/// </remarks>

        [SecurityPermissionAttribute(SecurityAction.InheritanceDemand,Unrestricted=true)]
        protected virtual void WmNCPaintSingleline(ref Message m)
		{
            // The whole window DC is needed to paint borders. It is released in finally. A zero
            // result tells the caller the message was handled.
            IntPtr dc = Win32.GetWindowDC(m.HWnd);
            if (dc != IntPtr.Zero)
            {
                try
                {
                    NCPaintSingleline(dc);
                }
                finally
                {
                    Win32.ReleaseDC(m.HWnd, dc);
                }
                m.Result = IntPtr.Zero;
            }
		}

        private void NCPaintSingleline(IntPtr hdc, bool useRegions = true)
        {
            // Nothing is painted until the buffered graphics exist.
            if (_bufferedGraphics != null)
            {
                var g = _bufferedGraphics.Graphics;
                if (g != null)
                {
                    // The buffer is cleared to transparent and fully redrawn on every non-client
                    // paint.
                    g.Clear(Color.Transparent);
                    DrawNonClientAreaSingleLine(g);
                    var oldRgn = IntPtr.Zero;
                    var newRgn = IntPtr.Zero;
                    if (useRegions)
                    {
                        oldRgn = Win32.CreateRectRgnIndirect(ref _lastNCRect);
                        newRgn = Win32.CreateRectRgnIndirect(ref _lastClientRect);
                        // Combine mode 3 is RGN_XOR in Win32. It leaves the ring between the
                        // window and client rectangles, so rendering the buffer does not cover the
                        // text area.
                        var combinationResult = Win32.CombineRgn(oldRgn, oldRgn, newRgn, 3);
                        var result = Win32.SelectClipRgn(hdc, oldRgn);
                    }
                    _bufferedGraphics.Render(hdc);
                    if (useRegions)
                    {
                        // Both GDI regions are deleted after rendering so no handles leak on each
                        // repaint.
                        Win32.DeleteObject(oldRgn);
                        Win32.DeleteObject(newRgn);
                    }
                }
            }
        }

        internal virtual void DrawNonClientAreaSingleLine(Graphics g)
        {
            DrawBorder(g, true);
            // The floating label is drawn one system border width from the top.
            DrawFloatingPlaceholderIfShould(g, new Rectangle(ClientRectangle.X, SystemInformation.BorderSize.Width, ClientRectangle.Width, ClientRectangle.Height));
        }

        internal void DrawFloatingPlaceholderIfShould(Graphics g, Rectangle bounds)
        {
            // The floating label shows only while the inline placeholder is hidden, so the two
            // never appear together.
            if (IsFloatingPlaceHolderEnabled && !ShouldDrawPlaceholder())
            {
                TextRenderer.DrawText(g, Placeholder, Font, bounds, DisabledForeColor,
                        Enabled ? BackColor : this.GetDisabledBackColor(), TextFormatFlags.TextBoxControl);
            }
        }

		/// <summary>
		/// Articulates the start of the control initialization.
		/// </summary>
		protected virtual void BeginInit()
		{
			// Everything from here to EndInit is batched. Culture setup and text updates wait
			// until EndInit.
			Initialization = true;
			((ISupportInitialize)_maskInfo).BeginInit();
		}

		/// <summary>
		/// Articulates the end of the control initialization.
		/// </summary>
		protected virtual void EndInit()
		{
            // The culture is built before the mask finishes initializing, so the mask starts with
            // the final culture.
            ProcessCultureInfoSetup();
            ((ISupportInitialize)_maskInfo).EndInit();
			Initialization = false;
			if(!TextDetached)
			{
				if (DesignMode)
				{
					// In the designer an unbound control shows its Name as text. At run time it is
					// made to validate on focus change.
					base.Text = this.Name;
				}
				else
				{
					base.CausesValidation = true;
				}
			}
            AttachLabel();
            UpdateText();
		}

		/// <summary>
		/// Property <b>DataBinding</b> needs appropriate conversion of the
		/// passed in DataType. If the attempt was unsuccessful then assume
		/// the <b>typeof(object)</b>.
		/// </summary>
		/// <param name="propertyType">Represents the type of the current bound data.</param>
		protected virtual void UpdateDataType(Type propertyType)
		{
			try
			{
				// If setting the type fails, Value is reset to DBNull, which fits any type, and
				// the type is set again. A second failure is passed on to the caller.
				DataType = propertyType;
			}
			catch (Exception)
			{
				Value = DBNull.Value;
				DataType = propertyType;
			}
		}

        #region Events
        /// <summary>
        /// Occurs when the <see cref="BorderColor"/> property has changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("Common.BorderColorChanged", "Occurs when the BorderColor property has changed.")]
        public event EventHandler BorderColorChanged
        {
            add
            {
                Events.AddHandler(EVENT_BorderColorChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_BorderColorChanged, value);
            }
        }
		/// <summary>
		/// Occurs when the <see cref="VisualStyle"/> property has changed.
		/// </summary>
        [C1Category("Property Changed")]
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        public event EventHandler VisualStyleChanged
		{
			add
			{
				Events.AddHandler(EVENT_VisualStyleChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_VisualStyleChanged, value);
			}
		}
        /// <summary>
        /// Occurs when the culture information has been set up or changed.
        /// Handle this event to provide information about a new culture
        /// setup data to the <see cref="C1TextBox"/>.
        /// </summary>
        [C1Category("Format")]
        [C1Description("C1TextBox.CultureInfoSetup", "CultureInfo can be set up (on startup) or has been changed.")]
        public event CultureInfoSetupEventHandler CultureInfoSetup
        {
            add
            {
                Events.AddHandler(EVENT_CultureInfoSetup, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_CultureInfoSetup, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="CultureInfoSetup"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CultureInfoSetupEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnCultureInfoSetup(CultureInfoSetupEventArgs e)
        {
            CultureInfoSetupEventHandler eh = 
                    Events[EVENT_CultureInfoSetup] as CultureInfoSetupEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
        /// <summary>
        /// Occurs when the error occurs while formatting the stored value.
        /// </summary>
        [C1Category("Format")]
        [C1Description("C1TextBox.FormatError", "Error occured while formatting the stored value.")]
        public event FormatErrorEventHandler FormatError
        {
            add
            {
                Events.AddHandler(EVENT_FormatError, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_FormatError, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="FormatError"/> event.
        /// </summary>
        /// <param name="e">A <see cref="FormatErrorEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnFormatError(FormatErrorEventArgs e)
        {
            FormatErrorEventHandler eh = Events[EVENT_FormatError] as FormatErrorEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
        /// <summary>
        /// Occurs when the stored value is about to be formatted. Handle this event 
        /// to provide a custom formatting of a stored value to a display value.
        /// </summary>
        [C1Category("Format")]
        [C1Description("C1TextBox.Formatting", "Formatting the value programmatically.")]
        public event FormatEventHandler Formatting
        {
            add
            {
                Events.AddHandler(EVENT_Formatting, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_Formatting, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="Formatting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="FormatEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnFormatting(FormatEventArgs e)
        {
            FormatEventHandler eh = Events[EVENT_Formatting] as FormatEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
        /// <summary>
        /// Occurs after the stored value has been formatted. Handle this event 
        /// to apply some additional changes to the stored value representation.
        /// </summary>
        [C1Category("Format")]
        [C1Description("C1TextBox.Formatted", "Occurs after the value has been formatted.")]
        public event FormatEventHandler Formatted
        {
            add
            {
                Events.AddHandler(EVENT_Formatted, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_Formatted, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="Formatted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="FormatEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnFormatted(FormatEventArgs e)
        {
            FormatEventHandler eh = Events[EVENT_Formatted] as FormatEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
        /// <summary>
        /// Occurs when the input string value is about to be validated. Handle this event 
        /// to provide a custom conversion of the string value to the setup data type value.
        /// </summary>
        [C1Category("Format")]
        [C1Description("C1TextBox.Parsing", "Programmatic parsing of the input string.")]
        public event ParseEventHandler Parsing
        {
            add
            {
                Events.AddHandler(EVENT_Parsing, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_Parsing, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="Parsing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ParseEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnParsing(ParseEventArgs e)
        {
            ParseEventHandler eh = Events[EVENT_Parsing] as ParseEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
        /// <summary>
        /// Occurs after the input string value has been converted to the <b>DataType</b> . Handle this event 
        /// to alter the conversion result.
        /// </summary>
        [C1Category("Format")]
        [C1Description("C1TextBox.Parsed", "Occurs after the input string value has been converted to the DataType.")]
        public event ParseEventHandler Parsed
        {
            add
            {
                Events.AddHandler(EVENT_Parsed, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_Parsed, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="Parsed"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ParseEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnParsed(ParseEventArgs e)
        {
            ParseEventHandler eh = Events[EVENT_Parsed] as ParseEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
        /// <summary>
        /// Occurs when the input string is about to be validated. This event should
        /// be handled to provide a custom validation of the input data.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TextBox.PreValidating", "Programmatic input string validation.")]
        public event PreValidationEventHandler PreValidating
        {
            add
            {
                Events.AddHandler(EVENT_PreValidating, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_PreValidating, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="PreValidating"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PreValidationEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnPreValidating(PreValidationEventArgs e)
        {
            PreValidationEventHandler eh = Events[EVENT_PreValidating] as PreValidationEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
        /// <summary>
        /// Occurs after the input string value has been validated. Handle this event 
        /// to alter the results of the input string validation.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TextBox.PreValidated", "Occurs after the input string value has been validated.")]
        public event PreValidationEventHandler PreValidated
        {
            add
            {
                Events.AddHandler(EVENT_PreValidated, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_PreValidated, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="PreValidated"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PreValidationEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnPreValidated(PreValidationEventArgs e)
        {
            PreValidationEventHandler eh = Events[EVENT_PreValidated] as PreValidationEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Occurs when the typed value is about to be validated. Handle this event 
        /// to alter validation results or providing custom validation of the typed value.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TextBox.PostValidating", "Programmatic typed value validation.")]
        public event PostValidationEventHandler PostValidating
        {
            add
            {
                Events.AddHandler(EVENT_PostValidating, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_PostValidating, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="PostValidating"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PostValidationEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnPostValidating(PostValidationEventArgs e)
        {
            PostValidationEventHandler eh = Events[EVENT_PostValidating] as PostValidationEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
        /// <summary>
        /// Occurs after the typed value has been validated. Handle this event 
        /// to alter validation results or providing custom validation of the typed value.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TextBox.PostValidated", "Occurs after the typed value has been validated.")]
        public event PostValidationEventHandler PostValidated
        {
            add
            {
                Events.AddHandler(EVENT_PostValidated, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_PostValidated, value);
            }
        }
        /// <summary>
        /// Raises the <see cref="PostValidated"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PostValidationEventArgs"/> that
        /// contains event data.</param>
        protected virtual void OnPostValidated(PostValidationEventArgs e)
        {
            PostValidationEventHandler eh = Events[EVENT_PostValidated] as PostValidationEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }
        #endregion
	}
}
