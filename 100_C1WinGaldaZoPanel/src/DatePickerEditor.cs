/*
 * Implements a segmented date editor inside a text box. ParseFormat turns a .NET date pattern into
 * a list of segment objects: day number, day name, month, year, separator and literal. All of them
 * share one DateState, which holds the working year, month and day. Keyboard, wheel and mouse
 * handlers pick an active segment and let it change its own working value; UpdateView then
 * rebuilds the text by asking each segment to append itself, and selects the active segment's
 * range. The committed value is kept apart in _date and the owner's null flag: ValidateValue and
 * UpdateValue copy the working state into it, and ResetValue reloads the working state from it. A
 * _updateStage marker set around every programmatic text assignment lets box_TextChanged tell
 * redraws apart from user edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Menu element that edits one date through a text box plus a drop-down button; the committed
    /// date lives in _date and the in-progress one in _editor.
    /// </summary>
    internal class DatePickerEditor : MenuElementBase
    {
        /// <summary>
        /// Outer dock panel holding the drop-down button and the text host; its size is what
        /// GetHeight and GetWidth report.
        /// </summary>
        private DockPanel _box;
        private EditorHost _txt;
        private RowPanel _arrow;
        /// <summary>
        /// Stored alignment; it is turned into a style alignment only when ApplyStyle or
        /// ApplyThemeStyle runs.
        /// </summary>
        private HorizontalAlignment _horzAlign;
        /// <summary>
        /// Working date shared by every segment in m_sections; it can differ from _date until
        /// UpdateValue copies it across.
        /// </summary>
        private DateState _editor;
        /// <summary>
        /// Non-None only while UpdateView assigns the text box text, so box_TextChanged can tell
        /// code-driven updates from user edits.
        /// </summary>
        private DateTimePipeStage _updateStage;
        /// <summary>
        /// Currently active segment, or null when no part is selected; m_sectionIndex holds its
        /// position in m_sections, with -1 meaning none.
        /// </summary>
        private DateSegment _section;
        private string _format = string.Empty;
        /// <summary>
        /// Committed date with no time part; GetValue adds the time from a bound time picker.
        /// </summary>
        private DateTime _date = DateTime.Now.Date;
        private List<DateSegment> m_sections = new List<DateSegment>();
        private int m_sectionIndex = -1;
        private bool m_autoSelect = true;

        internal DatePickerEditor(InputDatePicker picker)
            : base(picker)
        {
            // The working state starts empty at DateTime.MinValue with the current culture; the
            // segments that display it are built by ParseFormat.
            _editor = new DateState();
        }

        #region Overriddens

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // create and initialize controls
            _box = new RootDockPanel(this);
            _txt = new EditorHost(this);
            _arrow = new RowPanel();

            Children.Add(_box);
            _box.AddChild(GetDropDownButton(), DockStyle.Right);
            _box.AddChild(_txt, DockStyle.Fill);
            GetDropDownButton().Children.Add(_arrow);

            // Single-line text box that is not a tab stop; every key and mouse event is routed to
            // the handlers below, which implement the segment editing.
            TextBox box = _txt.TextBox;
            box.MaxLength = 250;
            box.Multiline = false;
            box.AcceptsReturn = false;
            box.AcceptsTab = false;
            box.TabStop = false;
            box.Click += box_Click;
            box.DoubleClick += box_DoubleClick;
            box.KeyDown += box_KeyDown;
            box.KeyPress += box_KeyPress;
            box.KeyUp += box_KeyUp;
            box.GotFocus += box_GotFocus;
            box.LostFocus += box_LostFocus;
            box.TextChanged += box_TextChanged;
            box.MouseDown += box_MouseDown;
            box.MouseMove += box_MouseMove;
            box.MouseUp += box_MouseUp;
        }

        /// <summary>
        /// The text box is the real control that receives focus for this element.
        /// </summary>
        protected override Control HostedControl
        {
            get { return _txt.TextBox; }
        }

        /// <summary>
        /// Gets a value of the editor including the time of a bound time picker.
        /// </summary>
        internal DateTime GetValue()
        {
            // The active segment is committed without reset, so half-typed digits are included in
            // the result and typing can continue in that part afterwards.
            if (_section != null)
            {
                _section.Commit(false);
            }

            // Adds the time of day from a time picker bound to the same data member; an empty
            // editor yields DateTime.MinValue plus that time.
            return _editor.ToDateTime2().Add(Time);
        }

        internal void SetDisplayDate(DateTime value)
        {
            // The active segment is dropped without committing, because the incoming date replaces
            // any partial input.
            RemoveSection(false);
            SetNullFlag(false);

            // Only the date part is kept; UpdateView then reloads the working state from _date and
            // the null flag, and redraws with the ValueChange stage, which raises ValueChanged.
            _date = value.Date;
            UpdateView();
        }

        internal DateTime GetDate()
        {
            // Unlike SetDisplayDate, pending input in the active segment is committed first, so
            // the returned date reflects it.
            RemoveSection(true);

            if (!_editor.isEmpty)
            {
                return _editor.ToDateTime2();
            }
            // An empty editor reports today rather than a sentinel value.
            return DateTime.Now.Date;
        }

        internal void UpdateDate(DateTime value)
        {
            // IsTextEditActive returns true when the text host is read-only, so outside changes
            // are ignored in that state.
            if (!IsTextEditActive())
            {
                // Skipped when the editor already holds this date, so no redundant ValueChanged is
                // raised. Only the working state changes here; _date stays as it is until the
                // value is validated.
                if (_editor.isEmpty || value != _editor.ToDateTime2())
                {
                    _editor.SetBaseDate(value);
                    _editor.isEmpty = false;
                    _editor.isModified = true;
                    UpdateView(DateTimePipeStage.ValueChange);
                }
            }
        }

        internal DateTime GetCurrentDate()
        {
            return _date;
        }

        internal bool IsValueEmpty()
        {
            // While the user is not interacting (not hot, not focused, not dropped down), the
            // committed null flag answers. During interaction the working state answers, so a
            // cleared but not yet validated editor already reads as empty.
            if (!IsHotTracked() && !IsFocused() && !IsDropDownShown())
            {
                return GetNullFlag();
            }
            return _editor.isEmpty;
        }

        internal void SetNullState(bool value)
        {
            RemoveSection(false);
            // Leaving the null state restarts from today rather than from a stale committed date.
            if (GetNullFlag() && !value)
            {
                _date = DateTime.Now.Date;
            }
            SetNullFlag(value);
            UpdateView();
        }

        /// <summary>
        /// Gets the string format of displayed text.
        /// </summary>
        /// <returns></returns>
        internal string GetFormatText()
        {
            return _format;
        }

        /// <summary>
        /// Sets the string format of displayed text.
        /// </summary>
        /// <param name="format"></param>
        internal void SetFormatText(string format)
        {
            // Null is normalized to empty, which ParseFormat expands to the culture's short date
            // pattern.
            if (format == null)
            {
                format = string.Empty;
            }
            if (_format != format)
            {
                _format = format;
                // Segments are not rebuilt while the owner is initializing, but the change event
                // is still raised.
                if (!GetOwner().Initializing)
                {
                    ParseFormat();
                }
                Picker.RaiseFormatChanged();
            }
        }

        /// <summary>
        /// Gets the text align of editing box.
        /// </summary>
        /// <returns></returns>
        internal HorizontalAlignment GetTextAlignment()
        {
            return _horzAlign;
        }

        /// <summary>
        /// Sets the text align of editing box.
        /// </summary>
        /// <param name="value"></param>
        internal void SetTextAlignment(HorizontalAlignment value)
        {
            if (_horzAlign != value)
            {
                _horzAlign = value;
                // Only the style is invalidated; the new alignment reaches the text host the next
                // time a style is applied.
                InvalidateStyle();
            }
        }

        internal bool GetAutoSelectEnabled()
        {
            return m_autoSelect;
        }

        internal void SetAutoSelectEnabled(bool value)
        {
            m_autoSelect = value;
        }

        internal DateTimeFormatInfo GetFormatInfo()
        {
            return _editor.GetFormatInfo();
        }

        /// <summary>
        /// Returns text box the main editor.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Windows.Forms.TextBox"/> object.
        /// </returns>
        internal TextBox GetTextBox()
        {
            return _txt.TextBox;
        }

        internal bool IsTextEditActive()
        {
            // Returns the read-only state of the text host; throughout this class a true result
            // blocks segment editing, arrow navigation and the drop-down toggle.
            return _txt.IsReadOnly();
        }

        /// <summary>
        /// Switches read Only in text box the main editor.
        /// </summary>
        /// <param name="readOnly">Determines whether the input should be allowed.</param>
        internal void SetEditorEnabled(bool readOnly)
        {
            // A read-only editor also disables the drop-down button, so no date can be picked from
            // the popup either.
            GetDropDownButton().Enabled = !readOnly;
            _txt.SetReadOnly(readOnly);
        }

        internal string GetText()
        {
            return _txt.GetText();
        }

        internal void SetText(string text)
        {
            _txt.SetText(text);
        }

        /// <summary>
        /// Returns the height of the display area of the element.
        /// </summary>
        internal override int GetHeight()
        {
            // -1 signals that the box sizes its height automatically.
            return !_box.AutoHeight ? _box.Height : -1;
        }

        /// <summary>
        /// Sets the height of the display area of the element.
        /// </summary>
        /// <param name="value"></param>
        internal override void SetHeight(int value)
        {
            _box.Height = value;
        }

        /// <summary>
        /// Returns the width of the display area of the element.
        /// </summary>
        internal override int GetWidth()
        {
            // Same convention as GetHeight: -1 when the width is automatic.
            return !_box.AutoWidth ? _box.Width : -1;
        }

        /// <summary>
        /// Sets the width of the display area of the element.
        /// </summary>
        /// <param name="value"></param>
        internal override void SetWidth(int value)
        {
            _box.Width = value;
        }

        /// <summary>
        /// Returns the display area element.
        /// </summary>
        internal override Element GetDockPanel()
        {
            return _box;
        }

        internal override bool IsDropDownOpen()
        {
            return false;
        }

        internal override MenuItemLayoutBehavior CreateWrapper()
        {
            return new DatePickerLayout(this);
        }

        internal override MenuItemPainter CreateInteractor()
        {
            return new DatePickerInteractor(this);
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            // Resolves colors for the element's named dynamic styles; true tells the caller the
            // name was handled, and false is returned for any name not listed.
            InputStyle style = ((InputPanelStyles)ds.Owner).ActiveInputStyle();
            StyleColorSet cs = style.ColorSet;
            HotPressElementAdapter button = GetDropDownButton();

            switch (ds.Name)
            {
                case "BoxElement":
                    ds.Border = new Thickness(1, 1, 1, 1);
                    if (!IsEnabled)
                    {
                        ds.BorderBrush = cs.GetBrush(StyleColor.BoxDisabledBorder);
                        ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else
                    {
                        // The border uses the hot color while the box is hovered, focused or
                        // dropped down, the same condition RefreshBackImages uses to pick themed
                        // images.
                        if (_box.IsHot || IsFocused() || IsDropDownShown())
                        {
                            ds.BorderBrush = cs.GetBrush(StyleColor.BoxHotBorder);
                            ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
                        }
                        else
                        {
                            ds.BorderBrush = cs.GetBrush(StyleColor.BoxBorder);
                            ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
                        }
                    }
                    return true;
                case "ComboTextBox":
                    if (!IsEnabled)
                    {
                        ds.ForeColor = cs[StyleColor.BoxDisabledText];
                        ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else
                    {
                        ds.ForeColor = GetOwner().Style.ResolveForeColor(cs[StyleColor.BoxText]);
                        ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;
                case "DatePickerDropDown":
                    // Only the pressed and hot states set anything here; in the normal state the
                    // style keeps its own values.
                    if (IsDropDownShown())
                    {
                        ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                    }
                    else
                    {
                        if (button.IsHot)
                        {
                            ds.Border = new Thickness(1, 0, 0, 0);
                            ds.BorderBrush = cs.GetBrush(StyleColor.BoxHotBorder);
                            ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                        }
                    }
                    return true;
                case "DropDownArrow":
                    // Glyph color priority: pressed while the popup is open, then disabled, then
                    // hot, then normal.
                    ds.BackImage = style.GlyphSet.GetColored(
                        StyleGlyph.DateDropDown,
                        cs[IsDropDownShown() ? StyleColor.Pressed : button.IsEnabled ? (button.IsHot ? StyleColor.Hot : StyleColor.Normal) : StyleColor.Disabled],
                        false);
                    return true;
            }
            return false;
        }
        #endregion

        #region Implementation

        internal override void ApplyStyle(InputPanelStyles styles)
        {
            // The non-classic path lets the element accept keys and sets the NoFocus flag on the
            // drop-down button before the styles are assigned.
            if (!UsesClassicStyle())
            {
                SetAcceptsKeys(true);
                GetDropDownButton().SetFlags(Element.ElementFlags.NoFocus, true);
            }

            InitElement();

            InputStyle activeStyle = styles.ActiveInputStyle();
            InputStyle ownerStyle = GetOwner().Style;

            Style = ownerStyle.ApplyLayout(this, styles.GetStyle(XCoreStyles.TopAlignedContents));
            _box.Style = styles.GetStyle(XCoreStyles.BoxElement);

            Style style1 = ownerStyle.ApplyFontOverrides(styles.GetStyle(XElementStyles.ComboTextBox), true);

            // Left maps to Near and Right to Far; Center and any other value fall to the default
            // branch and center the text.
            switch (_horzAlign)
            {
                case HorizontalAlignment.Left:
                    style1.HorizontalAlignment = Alignment.Near;
                    break;

                case HorizontalAlignment.Right:
                    style1.HorizontalAlignment = Alignment.Far;
                    break;

                default:
                    style1.HorizontalAlignment = Alignment.Center;
                    break;
            }

            _txt.Style = style1;

            GetDropDownButton().Style = styles.GetStyle(XElementStyles.DatePickerDropDown);

            _arrow.Style = styles.GetStyle(XCoreStyles.DropDownArrow);
            // Arrow size is the calendar glyph size, scaled for the display and then inflated
            // through the arrow's own style.
            _arrow.Size = _arrow.Style.Inflate(styles.ScaleSize(activeStyle.GlyphSet.GetSize(StyleGlyph.CalendarDropDown)));
        }

        internal override void ApplyThemeStyle(InputPanelTheme.ThemeStyleSet sty)
        {
            // Themed rendering turns key acceptance off, the reverse of the non-classic branch of
            // ApplyStyle.
            SetAcceptsKeys(false);

            InitElement();

            InputStyle ownerStyle = GetOwner().Style;

            Style = ownerStyle.ApplyToAllStates(sty.GetCoreStyle(CoreStyles.TopAlignedElement));

            ClearPadding();
            _box.Style = sty.GetCoreStyle(CoreStyles.OuterElement);

            InputStyle alignStyle = ownerStyle.CreateSnapshot();

            alignStyle.SetVerticalAlignment(InputContentAlignment.Near);

            // Unlike ApplyStyle there is no default branch, so an unlisted alignment leaves the
            // snapshot's horizontal alignment unchanged.
            switch (GetTextAlignment())
            {
                case HorizontalAlignment.Left:
                    alignStyle.SetHorizontalAlignment(InputContentAlignment.Near);
                    break;
                case HorizontalAlignment.Center:
                    alignStyle.SetHorizontalAlignment(InputContentAlignment.Center);
                    break;
                case HorizontalAlignment.Right:
                    alignStyle.SetHorizontalAlignment(InputContentAlignment.Far);
                    break;
            }

            // Three images give the text area its normal, disabled and hot look; RefreshBackImages
            // later swaps the normal image for the active one while the box is hot or focused.
            Style btxStyle = alignStyle.ApplyToAllStates(sty.GetComboBoxStyle(ComboBoxStyles.TextArea));
            btxStyle.BackImage = sty.GetTheme().GetTextAreaNormalAlternateImage();
            btxStyle.Disabled.BackImage = sty.GetTheme().GetTextAreaDisabledAlternateImage();
            btxStyle.Hot.BackImage = sty.GetTheme().GetTextAreaActiveAlternateImage();
            _txt.Style = btxStyle;

            Style dDStyle = sty.GetCoreStyle(CoreStyles.DropDownDateElement).Clone();
            dDStyle.BackImage = sty.GetTheme().GetComboBoxDropDownNormalImage();
            dDStyle.Hot.BackImage = sty.GetTheme().GetComboBoxDropDownHotImage();
            dDStyle.Pressed.BackImage = sty.GetTheme().GetComboBoxDropDownPressedImage();
            dDStyle.Disabled.BackImage = sty.GetTheme().GetComboBoxDropDownDisabledImage();
            GetDropDownButton().Style = dDStyle;

            // The button gets a fixed width of 30, scaled for the current display.
            GetDropDownButton().Width = sty.ScaleInteger(30);

            _arrow.Style = sty.GetCoreStyle(CoreStyles.DropDownDateArrow);
            _arrow.Size = sty.ScaleSize(_arrow.Style.BackImage.Size);
        }

        internal override void RefreshBackImages()
        {
            // Classic style needs only a repaint; the themed images below are not touched.
            if (UsesClassicStyle())
            {
                Invalidate();
                return;
            }

            Style baseStyle = GetDropDownButton().Style;
            Style txtStyle = _txt.Style;
            GaldaZoPanel panel = GetOwner().InputPanel;

            if (panel != null && baseStyle != null && txtStyle != null)
            {
                InputPanelTheme.ThemeStyleSet sty = panel.ThemeStyleSet;
                Style box = sty.GetComboBoxStyle(ComboBoxStyles.TextArea);

                if (_box.IsHot || IsFocused() || IsDropDownShown())
                {
                    baseStyle.BackImage = sty.GetTheme().GetComboBoxDropDownEditorHotImage();
                    txtStyle.BackImage = sty.GetTheme().GetTextAreaActiveAlternateImage();
                    txtStyle.BackBrush = box.Hot.BackBrush;
                }
                else
                {
                    baseStyle.BackImage = sty.GetTheme().GetComboBoxDropDownNormalImage();
                    txtStyle.BackImage = sty.GetTheme().GetTextAreaNormalAlternateImage();
                    txtStyle.BackBrush = box.BackBrush;
                }
                Invalidate();
            }
        }

        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            // The text host is null until BuildLayout runs, so state changes before that do
            // nothing.
            if (_txt != null)
            {
                if (Enabled ^ (oldFlags & Element.ElementFlags.NotEnabled) == Element.ElementFlags.NotEnabled)
                {
                    Invalidate();
                }
            }
        }

        public override void OnValidating(CancelEventArgs ce)
        {
            // Pending part input is committed first so validation sees it.
            RemoveSection(true);
            Validated = true;

            // Validation events are raised only when there is something to validate: either the
            // working state or the owner's value is modified.
            if (_editor.isModified || IsValueModified())
            {
                SetWaitForReturn(false);

                base.OnValidating(ce);
                // A cancelling handler leaves the element waiting for Return and marks it not
                // validated; the working state is kept for further editing.
                if (ce.Cancel)
                {
                    SetWaitForReturn(true);
                    Validated = false;
                    return;
                }
                // Only working-state changes are copied into _date; an owner-level modification on
                // its own is validated but not committed here.
                if (_editor.isModified)
                {
                    UpdateValue();
                }
            }
        }

        public override bool IsInputKey(Keys keyData)
        {
            if (!IsTextEditActive())
            {
                // While editable, navigation keys are claimed as input so that box_KeyDown
                // receives them instead of the base handling.
                if (keyData == Keys.Up || keyData == Keys.Down ||
                    keyData == Keys.Left || keyData == Keys.Right ||
                    keyData == Keys.Delete || keyData == Keys.Home || keyData == Keys.End)
                {
                    return true;
                }
            }
            // Return and Escape are claimed only when focused with uncommitted changes; otherwise
            // the base implementation decides.
            if (IsFocused() && _editor.isModified && (keyData == Keys.Return || keyData == Keys.Escape))
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        internal override void BeginEdit()
        {
            // Commits the active part before switching the text element into editing mode.
            RemoveSection(true);
            EditorLayout.GetTextElement().SetEditing(true);
            base.BeginEdit();
        }

        internal override void OnActivate()
        {
            base.OnActivate();
            // Moves focus to the text element and refreshes the hot or normal images.
            EditorLayout.GetTextElement().Focus();
            RefreshBackImages();
        }

        internal override void OnRefresh()
        {
            base.OnRefresh();
            _txt.Refresh();
            RefreshBackImages();
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Enter is not raised while the popup is active or while the panel has a pending focus
            // change; focus always ends up on the text box.
            if (GetInteractor() == null || !GetInteractor().IsPopupActive())
            {
                GaldaZoPanel panel = HostControl as GaldaZoPanel;
                if (panel == null || !panel.PendingFocus)
                {
                    GetOwner().RaiseEnter();
                }
            }
            _txt.TextBox.Focus();
        }

        public override void OnLostFocus(EventArgs e)
        {
            // Mirrors OnGotFocus: Leave is suppressed while the popup is active.
            if (GetInteractor() == null || !GetInteractor().IsPopupActive())
            {
                GetOwner().RaiseLeave();
            }
        }

        internal override bool OnMouseWheel(MouseEventArgs e)
        {
            // A negative delta (wheel down) decrements the active part and a positive one
            // increments it; a zero delta is reported as not handled.
            if (e.Delta < 0)
            {
                return DecrementPart();
            }
            if (e.Delta > 0)
            {
                return IncrementPart();
            }
            return false;
        }

        internal override void OnSettingsChanged()
        {
            // Rebuilds the segments so that changed settings, such as the culture, take effect.
            ParseFormat();
        }

        internal void CommitEdit()
        {
            // Closes the popup, commits the active part and validates pending changes; DateClick
            // is raised only when validation was not cancelled, or directly when nothing was
            // modified.
            SetPopupOpen(false);
            RemoveSection(true);
            bool valid = true;
            if (_editor.isModified)
            {
                valid = ValidateValue(true);
            }
            if (valid)
            {
                Picker.RaiseDateClick();
            }
        }

        internal void CancelEdit()
        {
            // Closes the popup and discards the active part's input. Modified working state is
            // reloaded from _date, and validation events run without committing only if the owner
            // still reports its value as modified.
            SetPopupOpen(false);
            RemoveSection(false);
            if (_editor.isModified)
            {
                ResetValue();
                if (IsValueModified())
                {
                    ValidateValue(false);
                }
            }
        }

        #endregion

        #region Private methods

        private DatePickerLayout EditorLayout
        {
            get { return (DatePickerLayout)GetLayout(); }
        }

        private InputDatePicker Picker
        {
            get { return (InputDatePicker)GetOwner(); }
        }

        private TimeSpan Time
        {
            get
            {
                // Finds the data source and member that this picker's BoundValue or Value property
                // is bound to. It then looks through the panel's items for a time picker whose
                // BoundValue is bound to the same source and member. The first such picker with a
                // non-null value supplies the time of day; otherwise the time is zero.
                object o = null;
                string m = null;
                foreach (Binding bdg in GetOwner().DataBindings)
                {
                    if (bdg.IsBinding)
                    {
                        if (bdg.PropertyName == "BoundValue" || bdg.PropertyName == "Value")
                        {
                            o = bdg.DataSource;
                            m = bdg.BindingMemberInfo.BindingMember;
                            // The loop stops at the first active binding that has both a source
                            // and a member; an incomplete one is overwritten by later bindings.
                            if (o != null && m != null)
                            {
                                break;
                            }
                        }
                    }
                }
                if (o != null && m != null)
                {
                    GaldaZoPanel panel = GetOwner().InputPanel;
                    if (panel != null)
                    {
                        for (int i = 0; i < panel.Items.Count; i++)
                        {
                            InputTimePicker p = panel.Items[i] as InputTimePicker;
                            if (p != null)
                            {
                                bool found = false;

                                foreach (Binding bdg in p.DataBindings)
                                {
                                    if (bdg.PropertyName == "BoundValue" && bdg.IsBinding)
                                    {
                                        object o1 = bdg.DataSource;
                                        string m1 = bdg.BindingMemberInfo.BindingMember;
                                        // Source objects are compared by reference and member
                                        // names by string equality, so the same member on a
                                        // different source object does not match.
                                        if (o1 == o && m1 == m)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                }

                                // A matching picker whose value is null is skipped, and the search
                                // goes on with later items.
                                if (found && !p.ValueIsNull)
                                {
                                    return p.XInputTimePicker.GetValue();
                                }
                            }
                        }
                    }
                }
                return TimeSpan.Zero;
            }
        }

        private bool SkipEmptyEditing()
        {
            // Fills an empty, editable editor with today and returns true, so the caller skips its
            // own step. For example, Up on an empty editor only shows today, and the next Up then
            // advances the first editable part.
            bool result = false;
            if (_editor.isEmpty && !IsTextEditActive())
            {
                // DateTime.Now carries a time, but SetBaseDate keeps only year, month, day and
                // weekday, and ToDateTime2 rebuilds the date at midnight.
                _editor.SetBaseDate(DateTime.Now);
                _editor.isEmpty = false;
                _editor.isModified = true;
                result = true;
            }
            return result;
        }

        private void UpdateView()
        {
            // Reloads the working state from the committed date and null flag, which discards
            // unvalidated edits and clears isModified.
            _editor.SetDateState(_date, GetNullFlag());
            UpdateView(DateTimePipeStage.ValueChange);
        }

        private void UpdateView(DateTimePipeStage stage)
        {
            // An empty working state shows an empty box; _updateStage is set around the assignment
            // so TextChanged treats it as a change made by code.
            if (_editor.isEmpty)
            {
                _updateStage = stage;
                _txt.Text = string.Empty;
                _updateStage = DateTimePipeStage.None;
                return;
            }

            StringBuilder b = new StringBuilder();
            // Each segment records its start and length as it appends, which SwitchToSection and
            // the selection below rely on; an active segment appends its working value rather than
            // the shared state.
            for (int i = 0; i < m_sections.Count; i++)
            {
                m_sections[i].Append(b);
            }

            // If the text actually changes, a ValueChange stage makes box_TextChanged sync the
            // popup and raise ValueChanged, while Selection does neither; setting None afterwards
            // restores detection of user edits.
            _updateStage = stage;
            _txt.Text = b.ToString();
            _updateStage = DateTimePipeStage.None;

            // The active part stays highlighted after every redraw; with no active part the caret
            // goes to the start.
            if (_section != null)
            {
                GetTextBox().Select(_section.segmentStart, _section.segmentLength);
                return;
            }
            GetTextBox().Select(0, 0);
        }

        private bool IncrementPart()
        {
            bool result = false;

            // Returns false without changing anything when the text host is read-only.
            if (!IsTextEditActive())
            {
                // Order matters: the empty check runs before a part is activated, and when it
                // filled in today the step is skipped so that today is shown first.
                bool doSkip = SkipEmptyEditing();

                if (_section == null)
                {
                    SwitchToFirstSection();
                }
                if (!doSkip && _section != null)
                {
                    _section.MoveNext();
                }
                // The redraw happens even when no part could be stepped, for example with a
                // pattern made only of literals.
                UpdateView(DateTimePipeStage.ValueChange);
                result = true;
            }

            return result;
        }

        private bool DecrementPart()
        {
            // Mirror of IncrementPart that calls MovePrevious on the active part.
            bool result = false;

            if (!IsTextEditActive())
            {
                bool doSkip = SkipEmptyEditing();

                if (_section == null)
                {
                    SwitchToFirstSection();
                }
                if (!doSkip && _section != null)
                {
                    _section.MovePrevious();
                }
                UpdateView(DateTimePipeStage.ValueChange);
                result = true;
            }

            return result;
        }

        private void RemoveSection(bool doChange)
        {
            // A true doChange commits the part's pending input into the shared state before the
            // part is released; false throws that input away.
            if (_section != null)
            {
                _section.Deactivate(doChange);
                _section = null;
            }
        }

        private void SwitchToFirstSection()
        {
            // Activates the first part that can be edited (day number, month or year); literals,
            // separators and day names are passed over. If none qualifies, no part is active.
            for (int i = 0; i < m_sections.Count; i++)
            {
                _section = m_sections[i];
                if (_section.IsEditable())
                {
                    m_sectionIndex = i;
                    _section.Activate();
                    return;
                }
            }
            m_sectionIndex = -1;
            _section = null;
        }

        private void SwitchToLastSection()
        {
            // Same search as SwitchToFirstSection, but running from the end of the list.
            for (int i = m_sections.Count - 1; i >= 0; i--)
            {
                _section = m_sections[i];
                if (_section.IsEditable())
                {
                    m_sectionIndex = i;
                    _section.Activate();
                    return;
                }
            }
            m_sectionIndex = -1;
            _section = null;
        }

        private void SwitchToNextSection(bool wrap)
        {
            // Searches forward from the active part and commits it before moving. If nothing
            // editable follows and wrap is set, the active part is committed and the first one
            // activated. With no active part at all, wrapping activates the last part, so Right on
            // a fresh box lands on the last part.
            if (_section != null)
            {
                for (int i = m_sectionIndex + 1; i < m_sections.Count; i++)
                {
                    if (m_sections[i].IsEditable())
                    {
                        RemoveSection(true);
                        _section = m_sections[i];
                        m_sectionIndex = i;
                        _section.Activate();
                        return;
                    }
                }
            }
            // Without wrap, as used while typing, a last part with nothing editable after it stays
            // active.
            if (wrap)
            {
                if (_section != null)
                {
                    RemoveSection(true);
                    SwitchToFirstSection();
                    return;
                }
                SwitchToLastSection();
            }
        }

        private void SwitchToPrevSection(bool wrap)
        {
            // Mirror of the forward search: it wraps to the last part, and with no active part
            // Left activates the first one.
            if (_section != null)
            {
                for (int i = m_sectionIndex - 1; i >= 0; i--)
                {
                    if (m_sections[i].IsEditable())
                    {
                        RemoveSection(true);
                        _section = m_sections[i];
                        m_sectionIndex = i;
                        _section.Activate();
                        return;
                    }
                }
            }
            if (wrap)
            {
                if (_section != null)
                {
                    RemoveSection(true);
                    SwitchToLastSection();
                    return;
                }
                SwitchToFirstSection();
            }
        }

        private void SwitchToSection(int position)
        {
            // Maps a caret position to the first editable segment whose end lies at or after it,
            // summing segment lengths from zero. For 05/03/2024 the day ends at 2, the separator
            // at 3 and the month at 5. Position 4 therefore picks the month, position 2 just after
            // the day still picks the day, and position 3 passes the separator and lands on the
            // month.
            int end = 0;
            for (int i = 0; i < m_sections.Count; i++)
            {
                DateSegment s = m_sections[i];
                end += s.segmentLength;
                if (position <= end && s.IsEditable())
                {
                    // Clicking inside the part that is already active keeps its pending input
                    // instead of committing it and activating it again.
                    if (s == _section)
                    {
                        break;
                    }
                    RemoveSection(true);
                    _section = s;
                    m_sectionIndex = i;
                    _section.Activate();
                    break;
                }
            }
            // Redrawn with the Selection stage, so the highlight moves without raising
            // ValueChanged.
            UpdateView(DateTimePipeStage.Selection);
        }

        private void SyncDropDown()
        {
            // Only acts while the popup is open: it marks the text element as editing and asks the
            // interactor to refresh the popup.
            if (IsDropDownShown())
            {
                EditorLayout.GetTextElement().SetEditing(true);
                GetInteractor().UpdatePopup();
            }
        }

        private bool ValidateValue(bool commit)
        {
            // Validated is set before Validating is raised and cleared again when a handler
            // cancels; the return value reports whether validation passed.
            Validated = true;
            CancelEventArgs ce = new CancelEventArgs(false);
            GetOwner().RaiseValidating(ce);
            if (ce.Cancel)
            {
                Validated = false;
                return false;
            }
            // With commit false, the path used after Escape has already reset the value, only the
            // events are raised.
            if (commit)
            {
                UpdateValue();
                GetTextBox().SelectAll();
            }
            GetOwner().RaiseValidated(EventArgs.Empty);
            return true;
        }

        private void UpdateValue()
        {
            // The committed value takes the working state's emptiness and date; an empty state
            // stores DateTime.MinValue in _date next to the null flag.
            SetNullFlag(_editor.isEmpty);
            _date = _editor.ToDateTime2();
            _editor.isModified = false;
            // Redrawn with the Selection stage, so the commit itself raises no ValueChanged from
            // the redraw.
            UpdateView(DateTimePipeStage.Selection);
            GetOwner().OnValueCommitted();
        }

        private void ResetValue()
        {
            // Reloads the working state from _date, notifies the owner and selects the whole text.
            UpdateView();
            GetOwner().OnValueReset();
            GetTextBox().SelectAll();
        }

        private void ParseFormat()
        {
            // Culture data is reloaded on every parse, before the prepare event is raised and
            // before standard patterns are expanded.
            _editor.SetCulture(CultureInfo.CurrentCulture);
            Picker.RaisePrepareDateFormat();
            string format = _format;

            // Both flags are worked out again below as month segments are created.
            _editor.hasDaySegment = false;
            _editor.hasYearSegment = false;

            // Single-letter standard formats expand to the culture's patterns: empty or d gives
            // the short date, D the long date, m or M the month-day pattern and y or Y the
            // year-month pattern. Any other text is parsed as a custom pattern.
            if (format.Length == 0 || format == "d")
            {
                format = _editor.GetFormatInfo().ShortDatePattern;
            }
            else if (format == "D")        // long date
            {
                format = _editor.GetFormatInfo().LongDatePattern;
            }
            else if (format == "m" || format == "M")
            {
                format = _editor.GetFormatInfo().MonthDayPattern;
            }
            else if (format == "y" || format == "Y")
            {
                format = _editor.GetFormatInfo().YearMonthPattern;
            }

            StringBuilder fmt = new StringBuilder(format);

            StringBuilder sep = new StringBuilder(30);

            // Segments are rebuilt from scratch; the reference to the active segment is dropped at
            // the end.
            m_sections.Clear();

            DateSegment segment;
            int len = fmt.Length;
            // Each pass adds exactly one segment and removes the cnt characters it used from the
            // front of the pattern.
            while (len > 0)
            {
                // A % in front of a date letter is dropped, so a one-letter custom pattern such as
                // %d becomes the plain d token; in front of any other character it is kept and
                // ends up in a literal.
                if (fmt[0] == '%' && len > 1)
                {
                    if (fmt[1] == 'd' || fmt[1] == 'D' ||
                        fmt[1] == 'm' || fmt[1] == 'M' ||
                        fmt[1] == 'y' || fmt[1] == 'Y')
                    {
                        fmt.Remove(0, 1);
                        len--;
                    }
                }
                int cnt = 1;
                switch (fmt[0])
                {
                    // One or two d's give a day number, padded for dd; three or more give a day
                    // name, abbreviated for exactly ddd.
                    case 'd':
                        while (cnt < len && fmt[cnt] == 'd')
                        {
                            cnt++;
                        }
                        if (cnt < 3)
                        {
                            segment = new DayNumberSegment(cnt == 2);
                        }
                        else
                        {
                            segment = new DayNameSegment(cnt == 3);
                        }
                        break;

                    // Runs stop at four M's: M and MM are numeric (MM padded), MMM is the
                    // abbreviated name and MMMM the full name; a fifth M starts a new segment.
                    case 'M':
                        while (cnt < len && (cnt < 4 && fmt[cnt] == 'M'))
                        {
                            cnt++;
                        }
                        if (cnt < 3)
                        {
                            segment = new MonthSegment(true, cnt > 1, false);
                        }
                        else
                        {
                            segment = new MonthSegment(false, false, (cnt == 3));
                        }
                        // The flags come from segments created before this month: a preceding day
                        // number sets hasDaySegment and a preceding year sets hasYearSegment. For
                        // dd/MM/yyyy only the first is set, and for yyyy/MM/dd only the second.
                        for (int i = 0; i < m_sections.Count; i++)
                        {
                            if (m_sections[i] is DayNumberSegment)
                            {
                                _editor.hasDaySegment = true;
                            }
                            if (m_sections[i] is YearSegment)
                            {
                                _editor.hasYearSegment = true;
                            }
                        }
                        break;

                    // y gives an unpadded two-digit year, yy a padded one and yyyy a four-digit
                    // year; runs stop at four characters.
                    case 'y':
                        while (cnt < len && (cnt < 4 && fmt[cnt] == 'y'))
                        {
                            cnt++;
                        }
                        if (cnt == 3)
                        {
                            cnt = 2;
                        }
                        if (cnt < 4)
                        {
                            segment = new YearSegment(false, cnt > 1);
                        }
                        else
                        {
                            segment = new YearSegment(true, false);
                        }
                        break;

                    // A / in the pattern stands for the culture's date separator, not a literal
                    // slash.
                    case '/':
                        segment = new SeparatorSegment();
                        break;

                    // Anything else is gathered into one literal up to the next d, M, y, / or %.
                    // The first character is always taken, which guarantees progress when, for
                    // example, % is not followed by a date letter. A backslash takes the next
                    // character literally, and quoted text is copied without its quotes, so in d
                    // 'de' MMMM the literal after the day is de with its surrounding spaces.
                    // Letters such as h or t have no segment and are shown as fixed text.
                    default:
                        sep.Length = 0;
                        cnt = 0;
                        while (cnt < len)
                        {
                            char ch = fmt[cnt];
                            if (cnt > 0)
                            {
                                if (ch == 'd' || ch == 'M' || ch == 'y' || ch == '/' || ch == '%')
                                {
                                    break;
                                }
                            }
                            cnt++;
                            if (ch == '\\' && cnt < len)
                            {
                                sep.Append(fmt[cnt]);
                                cnt++;
                            }
                            else if (ch == '"')
                            {
                                while (cnt < len && fmt[cnt] != '"')
                                {
                                    sep.Append(fmt[cnt]);
                                    cnt++;
                                }
                                // An unterminated quote runs to the end of the pattern.
                                if (cnt < len)
                                {
                                    cnt++;
                                }
                            }
                            else if (ch == '\'')
                            {
                                while (cnt < len && fmt[cnt] != '\'')
                                {
                                    sep.Append(fmt[cnt]);
                                    cnt++;
                                }
                                if (cnt < len)
                                {
                                    cnt++;
                                }
                            }
                            else
                            {
                                sep.Append(ch);
                            }
                        }
                        segment = new LiteralSegment(sep.ToString());
                        break;
                }
                // Every segment shares the same DateState, so a change made through one part shows
                // up in the others the next time the text is built.
                segment.dateState = _editor;
                m_sections.Add(segment);

                fmt.Remove(0, cnt);
                len -= cnt;
            }

            m_sectionIndex = -1;
            _section = null;

            // Redrawn with the Selection stage, so reparsing the format does not raise
            // ValueChanged.
            UpdateView(DateTimePipeStage.Selection);
        }

        private void box_Click(object sender, EventArgs ea)
        {
            // Clicks and double clicks on the text box are reported as the owner's own events.
            GetOwner().RaiseClick(true);
        }

        private void box_DoubleClick(object sender, EventArgs ea)
        {
            GetOwner().RaiseDoubleClick(true);
        }

        private void box_TextChanged(object sender, EventArgs a)
        {
            // TextChanged is always forwarded to the owner; what else happens depends on
            // _updateStage.
            GetOwner().RaiseTextChanged();
            // None means the text was set outside UpdateView, for example by typing that the key
            // handlers let through, so the new text is read as a whole date.
            if (_updateStage == DateTimePipeStage.None)
            {
                DateTime date;
                string text = GetTextBox().Text;
                // Empty text while unfocused becomes the committed null state; while focused it
                // only empties the working state and waits for validation.
                if (text.Length == 0)
                {
                    if (!IsFocused())
                    {
                        SetNullState(true);
                        return;
                    }
                    RemoveSection(false);
                    _editor.isEmpty = true;
                    _editor.isModified = true;
                    Picker.RaiseValueChanged();
                    return;
                }
                // Parsed with the editor's format info; NoCurrentDateDefault means text holding
                // only a time gets the earliest date instead of today.
                if (DateTime.TryParse(text, GetFormatInfo(), DateTimeStyles.NoCurrentDateDefault, out date))
                {
                    // Unfocused text is committed at once. Focused text only updates the working
                    // state, drops the active part and selects the whole text.
                    if (!IsFocused())
                    {
                        SetDisplayDate(date);
                        return;
                    }
                    RemoveSection(false);
                    _editor.SetDateState(date, false);
                    _editor.isModified = true;
                    Picker.RaiseValueChanged();
                    GetTextBox().SelectAll();
                    return;
                }

                // bad text entered, display old text
                UpdateView(DateTimePipeStage.Selection);
                return;
            }
            // A ValueChange redraw refreshes an open popup and reports the change; a Selection
            // redraw stays silent.
            if (_updateStage == DateTimePipeStage.ValueChange)
            {
                SyncDropDown();
                Picker.RaiseValueChanged();
            }
        }

        private void box_KeyDown(object sender, KeyEventArgs kevent)
        {
            // Owner handlers see the key first and can stop the built-in handling by setting
            // Handled.
            GetOwner().RaiseKeyDown(kevent);
            if (kevent.Handled)
            {
                return;
            }

            Keys key = kevent.KeyData;
            switch (key)
            {
                // Return commits the active part, then validates and commits pending changes; the
                // key is consumed either way.
                case Keys.Return:
                    RemoveSection(true);
                    if (_editor.isModified)
                    {
                        ValidateValue(true);
                    }
                    kevent.Handled = true;
                    break;

                // Escape drops the active part's input and reloads the committed value; if the
                // owner still reports a modified value, validation events run without committing.
                case Keys.Escape:
                    RemoveSection(false);
                    if (_editor.isModified)
                    {
                        ResetValue();
                        if (IsValueModified())
                        {
                            ValidateValue(false);
                        }
                    }
                    kevent.Handled = true;
                    break;

                // Up and Down are consumed even when the editor is read-only, in which case
                // nothing changes.
                case Keys.Up:
                    IncrementPart();
                    kevent.Handled = true;
                    break;

                case Keys.Down:
                    DecrementPart();
                    kevent.Handled = true;
                    break;

                // Left and Right move between editable parts with wrap-around; when read-only they
                // are left to the text box.
                case Keys.Left:
                    if (IsTextEditActive())
                    {
                        break;
                    }
                    SwitchToPrevSection(true);
                    UpdateView(DateTimePipeStage.ValueChange);

                    kevent.Handled = true;
                    break;

                case Keys.Right:
                    if (IsTextEditActive())
                    {
                        break;
                    }
                    SwitchToNextSection(true);
                    UpdateView(DateTimePipeStage.ValueChange);

                    kevent.Handled = true;
                    break;

                // Home and End commit the current part, fill an empty editor with today and
                // activate the first or last editable part.
                case Keys.Home:
                    if (IsTextEditActive())
                    {
                        break;
                    }
                    RemoveSection(true);
                    SkipEmptyEditing();
                    SwitchToFirstSection();
                    UpdateView(DateTimePipeStage.ValueChange);

                    kevent.Handled = true;
                    break;

                case Keys.End:
                    if (IsTextEditActive())
                    {
                        break;
                    }
                    RemoveSection(true);
                    SkipEmptyEditing();
                    SwitchToLastSection();
                    UpdateView(DateTimePipeStage.ValueChange);

                    kevent.Handled = true;
                    break;

                // Delete empties the working state only when the whole text is selected from
                // position 0, as after select-all; in every other case the key is swallowed, so
                // single characters cannot be deleted.
                case Keys.Delete:
                    // select "empty" text
                    if (!IsTextEditActive() && GetTextBox().SelectionStart == 0)
                    {
                        int len = GetTextBox().Text.Length;
                        if (len > 0 && GetTextBox().SelectionLength == len)
                        {
                            RemoveSection(false);
                            _editor.isEmpty = true;
                            _editor.isModified = true;
                            UpdateView(DateTimePipeStage.ValueChange);
                        }
                    }
                    kevent.Handled = true;
                    break;

                // Ctrl+A commits the active part, so the whole text ends up selected with no part
                // active.
                case Keys.A | Keys.Control:
                    RemoveSection(true);
                    GetTextBox().SelectAll();
                    kevent.Handled = true;
                    break;

                // F4 and Alt+Down toggle the drop-down unless the editor is read-only.
                case Keys.F4:
                case Keys.Down | Keys.Alt:
                    if (IsTextEditActive())
                    {
                        break;
                    }
                    GetDropDownButton().ToggleDropDown();
                    kevent.Handled = true;
                    break;
            }
        }

        private void box_KeyPress(object sender, KeyPressEventArgs kevent)
        {
            GetOwner().RaiseKeyPress(kevent);
            if (kevent.Handled)
            {
                return;
            }
            int ch = kevent.KeyChar;
            // The characters produced by Ctrl+A, Enter and Escape are swallowed, because
            // box_KeyDown has already acted on those keys.
            switch (ch)
            {
                case '\x01':
                case '\r':
                case '\x1b':
                    kevent.Handled = true;
                    return;
            }
            // Ctrl+C passes through to the text box, as does every character when the editor is
            // read-only.
            if (ch != '\x03' && !IsTextEditActive())
            {
                // On an empty editor, control characters such as backspace are ignored; any other
                // character first fills in today and activates the first editable part.
                if (!_editor.isEmpty || !char.IsControl(kevent.KeyChar))
                {
                    SkipEmptyEditing();
                    if (_section == null)
                    {
                        SwitchToFirstSection();
                    }
                    if (_section != null)
                    {
                        // EditCompleted keeps the part active, while LeaveSection moves to the
                        // next editable part without wrapping; both mark the working state
                        // modified.
                        DateTimeKeyResult result = _section.ProcessKeyPress(kevent);
                        if (result == DateTimeKeyResult.EditCompleted)
                        {
                            _editor.isModified = true;
                            kevent.Handled = true;
                        }
                        else if (result == DateTimeKeyResult.LeaveSection)
                        {
                            _editor.isModified = true;
                            SwitchToNextSection(false);
                            kevent.Handled = true;
                        }
                        else
                        {
                            // An unused control character other than backspace is left to the text
                            // box.
                            if (char.IsControl(kevent.KeyChar))
                            {
                                if (ch == '\b')
                                {
                                    kevent.Handled = true;          // prevent beeping on backspace
                                }
                                return;
                            }

                            // A character this part rejects but the next segment accepts, such as
                            // the date separator, moves on. With dd/MM and a / separator, typing 1
                            // gives day 1 and the part stays (10 is within the maximum); / is then
                            // rejected by the day but matches the separator, so the month becomes
                            // active.
                            if (m_sectionIndex + 1 < m_sections.Count && m_sections[m_sectionIndex + 1].AcceptsChar(kevent.KeyChar))
                            {
                                SwitchToNextSection(false);
                                kevent.Handled = true;
                            }
                        }
                    }

                    // The redraw always uses ValueChange, so every typed digit is shown and
                    // reported straight away, before validation.
                    UpdateView(DateTimePipeStage.ValueChange);
                }
            }
        }

        private void box_KeyUp(object sender, KeyEventArgs kevent)
        {
            GetOwner().RaiseKeyUp(kevent);
        }

        private void box_GotFocus(object sender, EventArgs a)
        {
            // Focus arriving while locked or while the popup is active is ignored, as is focus
            // being restored outside a suspended state.
            if (IsLocked() || (GetInteractor() != null && GetInteractor().IsPopupActive()))
            {
                return;
            }
            if (!IsSuspended() && IsFocusRestoring())
            {
                return;
            }
            if (!IsFocused())
            {
                SetFocused(true);
                RefreshBackImages();
            }
            // With the mouse captured or the popup open, the text box is not marked hot and the
            // selection is left alone.
            if (IsMouseCaptured() || IsDropDownShown())
            {
                SetTextBoxHot(false);
                return;
            }
            // Focus that did not come from a mouse press in the text box selects the whole text;
            // mouse-driven focus leaves the selection to the mouse handlers and marks the text box
            // hot.
            if (!InputUtil.IsMouseDownInControl(GetTextBox()))
            {
                GetTextBox().SelectAll();
                return;
            }
            SetTextBoxHot(true);
        }

        private void box_LostFocus(object sender, EventArgs a)
        {
            // Losing focus while suspended or to the popup does not count.
            if (IsSuspended() || (GetInteractor() != null && GetInteractor().IsPopupActive()))
            {
                return;
            }

            // Pending part input is committed unless the element is closing; the selection is then
            // collapsed.
            if (!IsClosing())
            {
                RemoveSection(true);
            }

            GetTextBox().Select(0, 0);

            if (IsFocused())
            {
                SetFocused(false);
                RefreshBackImages();
            }
        }

        private void box_MouseDown(object sender, MouseEventArgs mevent)
        {
            PerformMouseDown(mevent, GetTextBox());

            // The keyboard flag is cleared on every press; a double click sets it again so the
            // matching mouse-up keeps the select-all.
            SetKeyboardFlag(false);
            if (mevent.Button == MouseButtons.Left)
            {
                SetMouseDownFlag(true);
                if (!IsInner())
                {
                    // A double click commits the active part, fills an empty editor with today
                    // (redrawing only then) and selects the whole text.
                    if (mevent.Clicks > 1)
                    {
                        RemoveSection(true);
                        if (SkipEmptyEditing())
                        {
                            UpdateView(DateTimePipeStage.ValueChange);
                        }
                        GetTextBox().SelectAll();
                        SetKeyboardFlag(true);
                        return;
                    }
                    // A single click on a non-empty editor activates the part found at the text
                    // box's current SelectionStart.
                    if (!_editor.isEmpty)
                    {
                        SwitchToSection(GetTextBox().SelectionStart);
                    }
                }
            }
        }

        private void box_MouseMove(object sender, MouseEventArgs mevent)
        {
            PerformMouseMove(mevent, GetTextBox());
        }

        private void box_MouseUp(object sender, MouseEventArgs mevent)
        {
            PerformMouseUp(mevent, GetTextBox());
            // After a left press that began here, the whole text is selected (inner element or
            // double click); otherwise a redraw puts back the active part's highlight in place of
            // whatever the mouse selected.
            if (HasMouseDownFlag() && mevent.Button == MouseButtons.Left)
            {
                SetMouseDownFlag(false);
                if (IsInner() || HasKeyboardFlag())
                {
                    GetTextBox().SelectAll();
                    SetKeyboardFlag(false);
                }
                else if (!_editor.isEmpty)
                {
                    UpdateView(DateTimePipeStage.Selection);
                }
            }

            // The text box's hot state ends with every mouse-up.
            SetTextBoxHot(false);
        }

        #endregion

        #region Sections

        /// <summary>
        /// Holds the working date as separate calendar year, month and day, so parts can be changed
        /// one at a time, even into combinations that are not yet valid; baseDate keeps the last
        /// valid date.
        /// </summary>
        private class DateState
        {
            private TextInfo _textInfo;
            private DateTimeFormatInfo _formatInfo;
            internal DateTime baseDate;
            internal int currentYear;
            internal int currentMonth;
            internal int currentDay;
            internal DayOfWeek dayOfWeek;
            /// <summary>
            /// hasDaySegment and hasYearSegment are set by ParseFormat from the order of segments;
            /// isEmpty and isModified track the working value against the committed one.
            /// </summary>
            internal bool hasDaySegment;
            internal bool hasYearSegment;
            internal bool isEmpty;
            internal bool isModified;

            internal DateState()
            {
                // Starts empty, with DateTime.MinValue as its base.
                SetCulture(CultureInfo.CurrentCulture);
                SetDateState(DateTime.MinValue, true);
            }

            internal TextInfo GetTextInfo()
            {
                return _textInfo;
            }

            internal DateTimeFormatInfo GetFormatInfo()
            {
                return _formatInfo;
            }

            internal Calendar GetCalendar()
            {
                return _formatInfo.Calendar;
            }

            internal void SetCulture(CultureInfo culture)
            {
                _textInfo = culture.TextInfo;
                // Works on a clone, so GetFormatInfo exposes this copy rather than the culture's
                // own format data.
                _formatInfo = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
            }

            internal void SetDateState(DateTime date, bool empty)
            {
                // Loading a date also clears isModified.
                SetBaseDate(date);
                isEmpty = empty;
                isModified = false;
            }

            internal void SetBaseDate(DateTime date)
            {
                baseDate = date;
                // The parts come from the format info's calendar, so with a non-Gregorian calendar
                // the year and month are in that calendar.
                Calendar calendar = GetCalendar();
                currentYear = calendar.GetYear(date);
                currentMonth = calendar.GetMonth(date);
                currentDay = calendar.GetDayOfMonth(date);
                dayOfWeek = calendar.GetDayOfWeek(date);
            }

            internal DateTime ToDateTime2()
            {
                // Rebuilds a midnight date in the current era. When the parts do not form a valid
                // date, such as 31 April, the calendar throws ArgumentOutOfRangeException, which
                // DateSegment.Commit catches. An empty state returns DateTime.MinValue.
                if (!isEmpty)
                {
                    return GetCalendar().ToDateTime(currentYear, currentMonth, currentDay, 0, 0, 0, 0, Calendar.CurrentEra);
                }
                return DateTime.MinValue;
            }

            /// <summary>
            /// Compares characters after culture-aware upper-casing, so letters typed in either
            /// case match.
            /// </summary>
            internal bool CharsEqualIgnoreCase(char a, char b)
            {
                return a == b || _textInfo.ToUpper(a) == _textInfo.ToUpper(b);
            }
        }

        /// <summary>
        /// Base for the pieces of the displayed pattern. Append writes a segment and records where
        /// it landed. Editable segments keep their own working value while active and write it into
        /// the shared DateState on Commit.
        /// </summary>
        private abstract class DateSegment
        {
            internal DateState dateState;
            internal int segmentStart;
            internal int segmentLength;
            /// <summary>
            /// Each constant is a distinct bit, used as a BitVector32 mask.
            /// </summary>
            private BitVector32 _flags;
            private const int EditableFlag = 1;
            private const int ValueLockedFlag = 2;
            private const int InputStartedFlag = 4;
            private const int CompleteFlag = 8;
            private const int AbbreviatedFlag = 16;
            private const int PadZeroFlag = 32;
            private const int NumericFlag = 64;
            private const int TypedLettersFlag = 128;
            private const int FourDigitFlag = 256;

            /// <summary>
            /// Implementations must set segmentStart and segmentLength, which selection and click
            /// mapping depend on.
            /// </summary>
            internal abstract void Append(StringBuilder sb);

            internal bool IsEditable()
            {
                return _flags[EditableFlag];
            }

            internal void SetEditable(bool value)
            {
                _flags[EditableFlag] = value;
            }

            internal bool IsValueLocked()
            {
                return _flags[ValueLockedFlag];
            }

            internal void SetValueLocked(bool value)
            {
                _flags[ValueLockedFlag] = value;
            }

            internal bool IsInputStarted()
            {
                return _flags[InputStartedFlag];
            }

            internal void SetInputStarted(bool value)
            {
                _flags[InputStartedFlag] = value;
            }

            internal bool IsComplete()
            {
                return _flags[CompleteFlag];
            }

            internal void SetComplete(bool value)
            {
                _flags[CompleteFlag] = value;
            }

            internal bool IsAbbreviated()
            {
                return _flags[AbbreviatedFlag];
            }

            internal void SetAbbreviated(bool value)
            {
                _flags[AbbreviatedFlag] = value;
            }

            internal bool IsPadZero()
            {
                return _flags[PadZeroFlag];
            }

            internal void SetPadZero(bool value)
            {
                _flags[PadZeroFlag] = value;
            }

            internal bool IsNumeric()
            {
                return _flags[NumericFlag];
            }

            internal void SetNumeric(bool value)
            {
                _flags[NumericFlag] = value;
            }

            internal bool HasTypedLetters()
            {
                return _flags[TypedLettersFlag];
            }

            internal void SetTypedLetters(bool value)
            {
                _flags[TypedLettersFlag] = value;
            }

            internal bool IsFourDigit()
            {
                return _flags[FourDigitFlag];
            }

            internal void SetFourDigit(bool value)
            {
                _flags[FourDigitFlag] = value;
            }

            /// <summary>
            /// Locks the displayed value, so Append shows the segment's own working value while it
            /// is active, and starts with no input.
            /// </summary>
            internal virtual void Activate()
            {
                SetValueLocked(true);
                SetInputStarted(false);
                SetComplete(false);
            }

            /// <summary>
            /// Commits first when asked, then clears all editing flags so that Append follows the
            /// shared state again.
            /// </summary>
            internal virtual void Deactivate(bool commit)
            {
                if (commit)
                {
                    Commit(true);
                }
                SetValueLocked(false);
                SetInputStarted(false);
                SetComplete(false);
            }

            /// <summary>
            /// Normalizes the shared parts after a subclass has written its value into them. A
            /// valid combination becomes the new baseDate, which also refreshes the weekday. An
            /// invalid one throws in ToDateTime2, and the parts are reset from the previous
            /// baseDate, so the change is lost. A false reset keeps InputStarted so typing can
            /// continue.
            /// </summary>
            internal virtual void Commit(bool reset)
            {
                if (reset)
                {
                    SetInputStarted(false);
                }
                DateTime date;
                try
                {
                    date = dateState.ToDateTime2();
                }
                catch (ArgumentOutOfRangeException)
                {
                    date = dateState.baseDate;
                }
                dateState.SetBaseDate(date);
                SetComplete(false);
            }

            /// <summary>
            /// Segments that cannot be edited ignore stepping and reject every key.
            /// </summary>
            internal virtual void MoveNext()
            {
            }

            internal virtual void MovePrevious()
            {
            }

            internal virtual DateTimeKeyResult ProcessKeyPress(KeyPressEventArgs e)
            {
                return DateTimeKeyResult.NotHandled;
            }

            internal virtual bool AcceptsChar(char ch)
            {
                return false;
            }
        }

        private class LiteralSegment : DateSegment
        {
            private string _text;

            internal LiteralSegment(string text)
            {
                _text = text;
            }

            internal override void Append(StringBuilder sb)
            {
                segmentStart = sb.Length;
                sb.Append(_text);
                segmentLength = sb.Length - segmentStart;
            }

            /// <summary>
            /// Accepts a character equal to the literal's first character, or to its first
            /// non-blank one when the literal starts with spaces, so typing d moves past a literal
            /// of space, de, space.
            /// </summary>
            internal override bool AcceptsChar(char ch)
            {
                if (string.IsNullOrEmpty(_text))
                {
                    return false;
                }
                if (dateState.CharsEqualIgnoreCase(ch, _text[0]))
                {
                    return true;
                }
                if (char.IsWhiteSpace(_text, 0))
                {
                    int i = 1;
                    int length = _text.Length;
                    while (i < length && char.IsWhiteSpace(_text, i))
                    {
                        i++;
                    }
                    if (i < length && dateState.CharsEqualIgnoreCase(ch, _text[i]))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private class SeparatorSegment : DateSegment
        {
            internal override void Append(StringBuilder sb)
            {
                segmentStart = sb.Length;
                // Always shows the culture's current date separator.
                sb.Append(dateState.GetFormatInfo().DateSeparator);
                segmentLength = sb.Length - segmentStart;
            }

            internal override bool AcceptsChar(char ch)
            {
                string separator = dateState.GetFormatInfo().DateSeparator;
                return !string.IsNullOrEmpty(separator) && dateState.CharsEqualIgnoreCase(ch, separator[0]);
            }
        }

        /// <summary>
        /// Display-only weekday: it is never marked editable, so navigation skips it, and its name
        /// follows baseDate.
        /// </summary>
        private class DayNameSegment : DateSegment
        {
            internal DayNameSegment(bool abbreviated)
            {
                SetAbbreviated(abbreviated);
            }

            internal override void Append(StringBuilder sb)
            {
                segmentStart = sb.Length;
                sb.Append(GetName());
                segmentLength = sb.Length - segmentStart;
            }

            internal override bool AcceptsChar(char ch)
            {
                string name = GetName();
                return !string.IsNullOrEmpty(name) && dateState.CharsEqualIgnoreCase(ch, name[0]);
            }

            private string GetName()
            {
                if (!IsAbbreviated())
                {
                    return dateState.GetFormatInfo().GetDayName(dateState.dayOfWeek);
                }
                return dateState.GetFormatInfo().GetAbbreviatedDayName(dateState.dayOfWeek);
            }
        }

        private class DayNumberSegment : DateSegment
        {
            /// <summary>
            /// _day is the working day while the part is active; _maxDay is the largest day the
            /// pattern could accept, used to decide when typing is finished.
            /// </summary>
            private int _day;
            private int _maxDay;

            internal DayNumberSegment(bool padZero)
            {
                SetPadZero(padZero);
                SetEditable(true);
            }

            internal override void Append(StringBuilder sb)
            {
                segmentStart = sb.Length;
                if (!IsValueLocked())
                {
                    _day = dateState.currentDay;
                }
                // Padding is dropped once typing has begun, so typing 3 shows 3 rather than 03.
                if (!IsInputStarted() && IsPadZero() && _day < 10)
                {
                    sb.Append('0');
                }
                sb.Append(_day);
                segmentLength = sb.Length - segmentStart;
            }

            internal override void Activate()
            {
                base.Activate();
                _day = dateState.currentDay;
                Calendar calendar = dateState.GetCalendar();
                // _maxDay is the largest month length over the current year and up to three
                // following years. It looks only at the current month, or at every month when the
                // day precedes the month in the pattern, and only at the current year when the
                // year precedes the month. For February 2023 with neither flag, 2023 to 2026 give
                // 28, 28, 29 and 28, so _maxDay is 29: typing 3 leaves the part at once, while 2
                // waits for a second digit.
                _maxDay = 1;
                for (int year = dateState.currentYear; year - dateState.currentYear < 4; year++)
                {
                    int days;
                    if (!dateState.hasDaySegment)
                    {
                        days = calendar.GetDaysInMonth(year, dateState.currentMonth, Calendar.CurrentEra);
                        if (_maxDay < days)
                        {
                            _maxDay = days;
                        }
                    }
                    else
                    {
                        int months = calendar.GetMonthsInYear(year, Calendar.CurrentEra);
                        for (int month = 1; month <= months; month++)
                        {
                            days = calendar.GetDaysInMonth(year, month, Calendar.CurrentEra);
                            if (_maxDay < days)
                            {
                                _maxDay = days;
                            }
                        }
                    }
                    if (dateState.hasYearSegment)
                    {
                        break;
                    }
                }
            }

            internal override void Commit(bool reset)
            {
                // Only typed or stepped input is written; the shared state can still reject it, so
                // _day is read back afterwards.
                if (IsInputStarted())
                {
                    dateState.currentDay = _day;
                    base.Commit(reset);
                    _day = dateState.currentDay;
                }
            }

            internal override void MoveNext()
            {
                // Stepping wraps within the current month: 31 goes to 1 in a 31-day month, and
                // MovePrevious takes 1 to the last day.
                _day++;
                if (_day > dateState.GetCalendar().GetDaysInMonth(dateState.currentYear, dateState.currentMonth, Calendar.CurrentEra))
                {
                    _day = 1;
                }
                SetInputStarted(true);
                dateState.isModified = true;
                Commit(true);
            }

            internal override void MovePrevious()
            {
                _day--;
                int days = dateState.GetCalendar().GetDaysInMonth(dateState.currentYear, dateState.currentMonth, Calendar.CurrentEra);
                // A day past the month's end, which can happen after the month changed, also snaps
                // to the last day.
                if (_day == 0 || _day > days)
                {
                    _day = days;
                }
                SetInputStarted(true);
                dateState.isModified = true;
                Commit(true);
            }

            internal override DateTimeKeyResult ProcessKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    int digit = e.KeyChar - '0';
                    int day = _day * 10 + digit;
                    Calendar calendar = dateState.GetCalendar();
                    int daysInMonth = calendar.GetDaysInMonth(dateState.currentYear, dateState.currentMonth, Calendar.CurrentEra);
                    bool accepted = false;
                    // A second digit extends the first: 2 then 5 gives 25 when the month has that
                    // many days.
                    if (IsInputStarted())
                    {
                        if (day <= daysInMonth)
                        {
                            _day = day;
                            accepted = true;
                        }
                        else
                        {
                            // Otherwise the combined day can still be accepted by changing other
                            // parts. When the day precedes the month in the pattern, the first
                            // month of the year that is long enough is chosen. If it is still not
                            // accepted and no year precedes the month, up to three following years
                            // are tried. Typing 3 then 1 in dd/MM/yyyy with April showing gives 31
                            // and switches to January.
                            int year = dateState.currentYear;
                            int months;
                            if (dateState.hasDaySegment)
                            {
                                months = calendar.GetMonthsInYear(year, Calendar.CurrentEra);
                                for (int month = 1; month <= months; month++)
                                {
                                    if (day <= calendar.GetDaysInMonth(year, month, Calendar.CurrentEra))
                                    {
                                        dateState.currentMonth = month;
                                        _day = day;
                                        accepted = true;
                                        break;
                                    }
                                }
                            }
                            if (!dateState.hasYearSegment)
                            {
                                while (!accepted && year - dateState.currentYear < 3)
                                {
                                    year++;
                                    if (!dateState.hasDaySegment)
                                    {
                                        if (day <= calendar.GetDaysInMonth(year, dateState.currentMonth, Calendar.CurrentEra))
                                        {
                                            dateState.currentYear = year;
                                            _day = day;
                                            accepted = true;
                                        }
                                    }
                                    else
                                    {
                                        months = calendar.GetMonthsInYear(year, Calendar.CurrentEra);
                                        for (int month = 1; month <= months; month++)
                                        {
                                            if (day <= calendar.GetDaysInMonth(year, month, Calendar.CurrentEra))
                                            {
                                                dateState.currentMonth = month;
                                                dateState.currentYear = year;
                                                _day = day;
                                                accepted = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // When the digit is not combined, it starts a new value. A leading 0 marks the
                    // part complete so that the next digit leaves it, which lets 0 then 5 enter
                    // 05.
                    if (!accepted)
                    {
                        if (digit > 0 && digit <= daysInMonth)
                        {
                            _day = digit;
                        }
                        else
                        {
                            if (digit == 0)
                            {
                                SetComplete(true);
                                return DateTimeKeyResult.EditCompleted;
                            }
                            return DateTimeKeyResult.NotHandled;
                        }
                    }
                    SetInputStarted(true);
                    // The part is left once no second digit could fit: with _maxDay 31 a first
                    // digit of 4 or more leaves (40 > 31), while 1 to 3 waits.
                    if (IsComplete() || _day * 10 > _maxDay)
                    {
                        SetComplete(false);
                        return DateTimeKeyResult.LeaveSection;
                    }
                }
                else if (e.KeyChar == '\b' && IsInputStarted())
                {
                    // Backspace after a leading 0 clears the complete state. Otherwise it drops
                    // the last digit of a day above ten; a smaller value returns to the committed
                    // day and ends input.
                    if (IsComplete())
                    {
                        SetComplete(false);
                        SetInputStarted(false);
                        return DateTimeKeyResult.EditCompleted;
                    }
                    if (_day > 10)
                    {
                        _day /= 10;
                    }
                    else
                    {
                        _day = dateState.currentDay;
                        SetInputStarted(false);
                    }
                }
                else
                {
                    return DateTimeKeyResult.NotHandled;
                }
                return DateTimeKeyResult.EditCompleted;
            }
        }

        private class MonthSegment : DateSegment
        {
            /// <summary>
            /// _typed collects letters for name matching; _savedDay and _savedYear are the parts at
            /// activation, restored when the chosen month allows it.
            /// </summary>
            private string _typed;
            private string[] _monthNames;
            private int _month;
            private int _savedDay;
            private int _savedYear;

            internal MonthSegment(bool numeric, bool padZero, bool abbreviated)
            {
                SetNumeric(numeric);
                SetPadZero(padZero);
                SetAbbreviated(abbreviated);
                SetEditable(true);
            }

            internal override void Append(StringBuilder sb)
            {
                segmentStart = sb.Length;
                if (!IsValueLocked())
                {
                    _month = dateState.currentMonth;
                }
                // Only numeric months are padded, and only before typing starts.
                if (!IsInputStarted() && IsNumeric() && IsPadZero() && _month < 10)
                {
                    sb.Append('0');
                }
                if (IsNumeric())
                {
                    sb.Append(_month);
                }
                else
                {
                    sb.Append(IsAbbreviated() ? dateState.GetFormatInfo().GetAbbreviatedMonthName(_month) : dateState.GetFormatInfo().GetMonthName(_month));
                }
                segmentLength = sb.Length - segmentStart;
            }

            internal override void Activate()
            {
                base.Activate();
                _month = dateState.currentMonth;
                _savedDay = dateState.currentDay;
                _savedYear = dateState.currentYear;
                SetTypedLetters(false);
                if (!IsNumeric())
                {
                    // Names are upper-cased with the culture's TextInfo so that typed letters,
                    // also upper-cased, match them by prefix.
                    _monthNames = IsAbbreviated() ? dateState.GetFormatInfo().AbbreviatedMonthNames : dateState.GetFormatInfo().MonthNames;
                    TextInfo textInfo = dateState.GetTextInfo();
                    for (int i = 0; i < _monthNames.Length; i++)
                    {
                        _monthNames[i] = textInfo.ToUpper(_monthNames[i]);
                    }
                }
            }

            internal override void Commit(bool reset)
            {
                if (IsInputStarted())
                {
                    // The year goes back to its value at activation before the day is fitted to
                    // the new month.
                    dateState.currentMonth = _month;
                    dateState.currentYear = _savedYear;
                    int days = dateState.GetCalendar().GetDaysInMonth(dateState.currentYear, _month, Calendar.CurrentEra);
                    // A day too large for the new month is either kept by moving to a later year
                    // where it fits (when the day precedes the month and no year does) or clipped
                    // to the month's last day. Otherwise the day saved at activation comes back if
                    // it fits: from 31 January, stepping to February clips to 28, and stepping on
                    // to March restores 31.
                    if (dateState.currentDay > days)
                    {
                        bool found = false;
                        if (dateState.hasDaySegment && !dateState.hasYearSegment)
                        {
                            for (int year = dateState.currentYear + 1; year - dateState.currentYear < 4; year++)
                            {
                                days = dateState.GetCalendar().GetDaysInMonth(year, _month, Calendar.CurrentEra);
                                if (dateState.currentDay <= days)
                                {
                                    dateState.currentYear = year;
                                    found = true;
                                }
                            }
                        }
                        if (!found)
                        {
                            dateState.currentDay = days;
                        }
                    }
                    else if (_savedDay <= days)
                    {
                        dateState.currentDay = _savedDay;
                    }
                    base.Commit(reset);
                    _month = dateState.currentMonth;
                    SetTypedLetters(false);
                }
            }

            internal override void MoveNext()
            {
                _month++;
                // Steps wrap within the months of the current year: the last month is followed by
                // 1, and 1 is preceded by the last month.
                if (_month > dateState.GetCalendar().GetMonthsInYear(dateState.currentYear, Calendar.CurrentEra))
                {
                    _month = 1;
                }
                SetInputStarted(true);
                dateState.isModified = true;
                Commit(true);
            }

            internal override void MovePrevious()
            {
                _month--;
                if (_month == 0)
                {
                    _month = dateState.GetCalendar().GetMonthsInYear(dateState.currentYear, Calendar.CurrentEra);
                }
                SetInputStarted(true);
                dateState.isModified = true;
                Commit(true);
            }

            internal override DateTimeKeyResult ProcessKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    SetTypedLetters(false);
                    int digit = e.KeyChar - '0';
                    // Digits work as in DayNumberSegment: a second digit extends the first when
                    // the result is a valid month, and a first 0 marks completion. In a
                    // twelve-month year any first digit from 2 up leaves at once, while 1 waits
                    // for a possible second digit.
                    int month = _month * 10 + digit;
                    int months = dateState.GetCalendar().GetMonthsInYear(dateState.currentYear, Calendar.CurrentEra);
                    if (IsInputStarted() && month <= months)
                    {
                        _month = month;
                    }
                    else if (digit >= 1 && digit <= months)
                    {
                        _month = digit;
                    }
                    else
                    {
                        if (digit == 0)
                        {
                            SetComplete(true);
                            return DateTimeKeyResult.EditCompleted;
                        }
                        return DateTimeKeyResult.NotHandled;
                    }
                    SetInputStarted(true);
                    if (IsComplete() || _month * 10 > months)
                    {
                        SetComplete(false);
                        return DateTimeKeyResult.LeaveSection;
                    }
                }
                else
                {
                    // In name formats, typed letters are matched by prefix against the upper-cased
                    // names. A single match selects that month and leaves the part, several
                    // matches wait for more letters, and no match starts the typed text over. With
                    // English names J matches three months, while J then A picks January.
                    if (!IsNumeric() && char.IsLetter(e.KeyChar))
                    {
                        if (!HasTypedLetters())
                        {
                            SetTypedLetters(true);
                            _typed = "";
                        }
                        _typed += dateState.GetTextInfo().ToUpper(e.KeyChar).ToString();
                        int months = dateState.GetCalendar().GetMonthsInYear(dateState.currentYear, Calendar.CurrentEra);
                        int match = 0;
                        for (int i = 0; i < months; i++)
                        {
                            if (_monthNames[i].StartsWith(_typed))
                            {
                                if (match == 0)
                                {
                                    match = i + 1;
                                }
                                else
                                {
                                    match = -1;
                                    break;
                                }
                            }
                        }
                        if (match > 0)
                        {
                            _month = match;
                            SetTypedLetters(false);
                            SetInputStarted(true);
                            return DateTimeKeyResult.LeaveSection;
                        }
                        if (match == 0)
                        {
                            SetTypedLetters(false);
                        }
                        return DateTimeKeyResult.EditCompleted;
                    }
                    // Backspace first throws away pending letters, then works as it does for day
                    // digits; with no input it is not handled.
                    if (e.KeyChar == '\b')
                    {
                        if (HasTypedLetters())
                        {
                            SetTypedLetters(false);
                        }
                        else if (IsInputStarted())
                        {
                            if (IsComplete())
                            {
                                SetComplete(false);
                                SetInputStarted(false);
                                return DateTimeKeyResult.EditCompleted;
                            }
                            if (_month > 10)
                            {
                                _month /= 10;
                            }
                            else
                            {
                                _month = dateState.currentMonth;
                                SetInputStarted(false);
                            }
                        }
                        else
                        {
                            return DateTimeKeyResult.NotHandled;
                        }
                    }
                    else
                    {
                        return DateTimeKeyResult.NotHandled;
                    }
                }
                return DateTimeKeyResult.EditCompleted;
            }
        }

        private class YearSegment : DateSegment
        {
            /// <summary>
            /// _text is the year as shown or typed; ApplyText turns it back into a number on
            /// commit.
            /// </summary>
            private int _savedDay;
            private int _savedMonth;
            private string _text;

            internal YearSegment(bool fourDigit, bool padZero)
            {
                SetFourDigit(fourDigit);
                SetPadZero(padZero);
                SetEditable(true);
            }

            /// <summary>
            /// Four-digit segments show the full year; two-digit ones show the year modulo 100,
            /// padded for yy, so 2005 shows as 05 or 5.
            /// </summary>
            private void UpdateText()
            {
                if (IsFourDigit())
                {
                    _text = dateState.currentYear.ToString("d4", CultureInfo.InvariantCulture);
                    return;
                }
                if (IsPadZero())
                {
                    _text = (dateState.currentYear % 100).ToString("d2", CultureInfo.InvariantCulture);
                    return;
                }
                _text = (dateState.currentYear % 100).ToString(CultureInfo.InvariantCulture);
            }

            private void ApplyText()
            {
                if (IsInputStarted())
                {
                    int year = int.Parse(_text, CultureInfo.InvariantCulture);
                    int length = _text.Length;
                    // For a two-digit segment, or a four-digit one holding less than 300, a
                    // three-character value above 99 is ignored. Text shorter than four characters
                    // is expanded with the calendar's ToFourDigitYear, falling back to 2000 if
                    // that throws, and four typed digits are used as written.
                    if (!IsFourDigit() || year < 300)
                    {
                        if (year < 0 || year > 99 && length < 4)
                        {
                            return;
                        }
                        if (length < 4)
                        {
                            try
                            {
                                year = dateState.GetCalendar().ToFourDigitYear(year);
                            }
                            catch
                            {
                                year = 2000;
                            }
                        }
                    }
                    // A year of zero is never stored.
                    if (year > 0)
                    {
                        dateState.currentYear = year;
                    }
                }
            }

            /// <summary>
            /// After a year change, the month and day are fitted to the new year, and the values
            /// saved at activation come back once they fit again. 29 February 2024 stepped to 2025
            /// becomes the 28th and returns to the 29th in 2028. Calendar argument errors leave the
            /// parts unchanged.
            /// </summary>
            private void ClampDate()
            {
                try
                {
                    int months = dateState.GetCalendar().GetMonthsInYear(dateState.currentYear, Calendar.CurrentEra);
                    if (dateState.currentMonth > months)
                    {
                        dateState.currentMonth = months;
                    }
                    else if (_savedMonth <= months)
                    {
                        dateState.currentMonth = _savedMonth;
                    }
                    int days = dateState.GetCalendar().GetDaysInMonth(dateState.currentYear, dateState.currentMonth, Calendar.CurrentEra);
                    if (dateState.currentDay > days)
                    {
                        dateState.currentDay = days;
                    }
                    else if (_savedDay <= days)
                    {
                        dateState.currentDay = _savedDay;
                    }
                }
                catch (ArgumentException)
                {
                }
            }

            internal override void Append(StringBuilder sb)
            {
                segmentStart = sb.Length;
                // While active, the typed text is shown as it is; otherwise the text follows the
                // shared year.
                if (!IsValueLocked())
                {
                    UpdateText();
                }
                sb.Append(_text);
                segmentLength = sb.Length - segmentStart;
            }

            internal override void Activate()
            {
                base.Activate();
                _savedDay = dateState.currentDay;
                _savedMonth = dateState.currentMonth;
                UpdateText();
            }

            internal override void Commit(bool reset)
            {
                if (IsInputStarted())
                {
                    // Typed text is applied, the date fitted and the shared state normalized; with
                    // reset, the text is then rebuilt from the result.
                    ApplyText();
                    ClampDate();
                    base.Commit(reset);
                    if (reset)
                    {
                        UpdateText();
                    }
                }
            }

            internal override void MoveNext()
            {
                ApplyText();
                // Pending typed text is applied before the step, and stepping keeps the year
                // between 2 and 9998.
                if (dateState.currentYear < 9998)
                {
                    dateState.currentYear++;
                    dateState.isModified = true;
                }
                ClampDate();
                base.Commit(true);
                UpdateText();
            }

            internal override void MovePrevious()
            {
                ApplyText();
                if (dateState.currentYear > 2)
                {
                    dateState.currentYear--;
                    dateState.isModified = true;
                }
                ClampDate();
                base.Commit(true);
                UpdateText();
            }

            internal override DateTimeKeyResult ProcessKeyPress(KeyPressEventArgs e)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                {
                    // Digits are added until the segment's width of 2 or 4 is reached; after that,
                    // or before typing starts, a digit starts over. Reaching the full width leaves
                    // the part, so typing 2, 0, 2, 4 in yyyy moves on after the 4.
                    if (IsInputStarted() && (IsFourDigit() && _text.Length < 4 || !IsFourDigit() && _text.Length < 2))
                    {
                        _text += e.KeyChar.ToString();
                    }
                    else
                    {
                        _text = e.KeyChar.ToString(CultureInfo.InvariantCulture);
                    }
                    SetInputStarted(true);
                    if (IsFourDigit() && _text.Length == 4 || !IsFourDigit() && _text.Length == 2)
                    {
                        return DateTimeKeyResult.LeaveSection;
                    }
                }
                else if (e.KeyChar == '\b' && IsInputStarted())
                {
                    // Backspace removes the last typed digit; removing the only one brings back
                    // the displayed year and ends input.
                    if (_text.Length > 1)
                    {
                        _text = _text.Substring(0, _text.Length - 1);
                    }
                    else
                    {
                        SetInputStarted(false);
                        UpdateText();
                    }
                }
                else
                {
                    return DateTimeKeyResult.NotHandled;
                }
                return DateTimeKeyResult.EditCompleted;
            }
        }

        #endregion
    }
}
