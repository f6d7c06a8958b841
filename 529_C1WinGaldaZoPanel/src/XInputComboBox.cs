/*
 * Implements the inner workings of a combo box element that works either as an editable text box
 * with a drop-down arrow or as a non-editable button that shows the selected item's text. Key,
 * mouse and focus events from the hosted TextBox, or from the element itself when not editable,
 * feed ProcessKeyDown and ProcessKeyPress, which move through the cached option list and call
 * SetSelectedOption. That method writes the option's text back through UpdateText and
 * SetTextInternal and raises the selection events. Each focus session keeps a baseline text and
 * value so Escape can restore it, while commit and validation paths clear the TextChanged flag.
 * The option cache is rebuilt lazily by EnsureOptionsRefreshed, so members that read options call
 * it first.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    //----------------------------------------------------------------------------
    #region " XInputComboBox"

    internal class XInputComboBox : XInputDropDown
    {
        /// <summary>
        /// Root dock panel. When editable it holds the drop-down element and the text box side by
        /// side; when not editable it sits inside the drop-down element and holds the text cell and
        /// arrow cell.
        /// </summary>
        private DockPanel _dockPanel;
        /// <summary>
        /// Outer container used only in non-editable mode, where the whole drop-down element fills
        /// it so the full box acts as one button.
        /// </summary>
        private DockPanel _dockPanel2;
        private InputTextBoxElement _textBoxElement;
        private RowPanel _textCell;
        /// <summary>
        /// Read-only text shown in non-editable mode. SetTextInternal and TextBox_TextChanged keep
        /// it in step with the TextBox text.
        /// </summary>
        private TextElement _textElement;
        private RowPanel _dropDownCell;
        /// <summary>
        /// Holds the arrow glyph. Its size comes from the glyph or theme image in ApplyStyleSet and
        /// ApplyTheme.
        /// </summary>
        private RowPanel _arrowElement;
        private HorizontalAlignment _textAlign = HorizontalAlignment.Left;

        /// <summary>
        /// Number of rows used to size the drop-down list and used as the step for PageUp and
        /// PageDown. A value of zero or less lets GetPreferableItemListHeight use the full list
        /// height.
        /// </summary>
        private int _maxDropDownItems = 8;
        /// <summary>
        /// Cache of visible, enabled options in pane order, rebuilt by RefreshOptions. Indexes into
        /// this list can differ from indexes into InputComboBox.Items, because hidden or disabled
        /// items and non-option elements are skipped.
        /// </summary>
        private List<XInputOption> _options = new List<XInputOption>();
        /// <summary>
        /// Text captured on focus and on each commit. OnCancelChanges restores it when data mapping
        /// is off.
        /// </summary>
        private string _previousText;
        private XInputOption _selectedOption;
        private XInputOption _highlightedOption;
        /// <summary>
        /// First and last visible elements of any kind in the pane, group headers included. They
        /// are used only to measure list height and are null when the pane has nothing visible.
        /// </summary>
        private Element _firstElement;
        private Element _lastElement;
        private InputAutoCompleteMode _autoCompleteMode = InputAutoCompleteMode.Append;
        /// <summary>
        /// Autocomplete source holding the text of each cached option. It is refilled in
        /// RefreshOptions while suggest mode is off.
        /// </summary>
        private AutoCompleteStringCollection _acsc = new AutoCompleteStringCollection();
        private string _mismatchValueErrorText;
        /// <summary>
        /// Incremental-search buffer for non-editable mode. Each printable key press appends to it,
        /// Backspace shortens it, and most commits, cancels and refreshes empty it.
        /// </summary>
        private string _typedKeys = string.Empty;
        /// <summary>
        /// UTC tick count stamped whenever the drop-down opens or keyboard navigation changes the
        /// selection, and exposed through DeadMouseEnterTime.
        /// </summary>
        private long _deadMouseEnterTime; // ticks

        #region " Constructors"

        internal XInputComboBox(InputComboBox inputComboBox)
            : base(inputComboBox)
        {
        }

        /// <summary>
        /// Builds the editable layout by default; SetEditable later tears it down and rebuilds it
        /// for the other mode. The TextBox is set to single line with no Return, Tab or tab-stop
        /// handling, and all of its input events are routed into this class.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            AutoEllipsis = true;
            UpdateListPosition = true;
            Editable = true;

            _dockPanel = new HitTestableDockPanel(this);
            _dockPanel2 = new HitTestableDockPanel(this);
            _textBoxElement = new InputTextBoxElement(this);
            _textCell = new RowPanel();
            _textElement = new InputTextElement(this);
            _textElement.Text = string.Empty;
            _dropDownCell = new RowPanel();
            _arrowElement = new RowPanel();

            Children.Add(_dockPanel);
            _dockPanel.AddChild(DropDownElement, DockStyle.Right);
            _dockPanel.AddChild(_textBoxElement, DockStyle.Fill);
            DropDownElement.Children.Add(_dropDownCell);
            _textCell.Children.Add(_textElement);
            _dropDownCell.Children.Add(_arrowElement);

            _mismatchValueErrorText = InputConst.ComboBox_MismatchValueText;

            // initialize TextBox behavior
            TextBox textBox = _textBoxElement.TextBox;
            // Text typed into the editable box is capped at 250 characters.
            textBox.MaxLength = 250;
            textBox.Multiline = false;
            textBox.AcceptsReturn = false;
            textBox.AcceptsTab = false;
            // The TextBox is not a tab stop itself; focus reaches it through OnGotFocus, which
            // forwards focus when the text box element is visible.
            textBox.TabStop = false;
            textBox.Click += new EventHandler(TextBox_Click);
            textBox.DoubleClick += new EventHandler(TextBox_DoubleClick);
            textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
            textBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
            textBox.GotFocus += new EventHandler(TextBox_GotFocus);
            textBox.LostFocus += new EventHandler(TextBox_LostFocus);
            textBox.TextChanged += new EventHandler(TextBox_TextChanged);
            textBox.MouseWheel += new MouseEventHandler(TextBox_MouseWheel);
            textBox.MouseDown += new MouseEventHandler(TextBox_MouseDown);
            textBox.MouseMove += new MouseEventHandler(TextBox_MouseMove);
            textBox.MouseUp += new MouseEventHandler(TextBox_MouseUp);
            textBox.ParentChanged += new EventHandler(TextBox_ParentChanged);
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** internal part

        #region ** properties

        protected override System.Windows.Forms.Control HostedControl
        {
            // Only editable mode exposes a real control to host; in non-editable mode the element
            // draws its own text and returns null.
            get
            {
                if (Editable)
                {
                    return _textBoxElement.TextBox;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Switches between editable and non-editable layouts only when the value actually changes.
        /// Every container is emptied first, so no element is left attached to two parents before
        /// the tree is rebuilt in the new shape.
        /// </summary>
        internal void SetEditable(bool value)
        {
            if (Editable != value)
            {
                Editable = value;

                _dockPanel.Children.Clear();
                _dockPanel2.Children.Clear();
                DropDownElement.Children.Clear();
                Children.Clear();

                if (Editable)
                {
                    // not editable → editable
                    Children.Add(_dockPanel);
                    _dockPanel.AddChild(DropDownElement, DockStyle.Right);
                    _dockPanel.AddChild(_textBoxElement, DockStyle.Fill);
                    DropDownElement.Children.Add(_dropDownCell);
                    // In editable mode the dock panel itself takes hit tests, so hovering over it
                    // drives the hot border in UpdateStyle.
                    _dockPanel.HitTestable = true;
                }
                else
                {
                    // editable → not editable
                    Children.Add(_dockPanel2);
                    _dockPanel2.AddChild(DropDownElement, DockStyle.Fill);
                    DropDownElement.Children.Add(_dockPanel);
                    _dockPanel.AddChild(_dropDownCell, DockStyle.Right);
                    _dockPanel.AddChild(_textCell, DockStyle.Fill);
                    // In non-editable mode hit tests go to the enclosing drop-down element, which
                    // makes the whole box open the list.
                    _dockPanel.HitTestable = false;
                    // The incremental-search buffer only applies to non-editable mode, so it
                    // starts empty, and the text element is marked dirty so the current text is
                    // drawn again.
                    ClearTypedKeys();
                    _textElement.SetDirty();
                }

                // Both layouts use different styles, so the theme or style set is applied again
                // after the tree changes.
                ReapplyTheme();
            }
        }

        internal int MaxDropDownItems
        {
            get
            {
                return _maxDropDownItems;
            }
            set
            {
                _maxDropDownItems = value;
            }
        }

        internal InputAutoCompleteMode AutoCompleteMode
        {
            get
            {
                return _autoCompleteMode;
            }
            set
            {
                // Suggest mode is turned off under the old value and then back on, so the TextBox
                // autocomplete settings follow the new mode. EnableSuggestMode only turns it on
                // when the new mode is Suggest.
                if (_autoCompleteMode != value)
                {
                    DisableSuggestMode();
                    _autoCompleteMode = value;
                    EnableSuggestMode();
                }
            }
        }

        internal string Text
        {
            get
            {
                // The TextBox holds the text in both modes, even when it is not shown.
                return TextBoxControl.Text;
            }
            // While the panel is missing or still initializing, the text is stored without
            // refreshing options, raising events or choosing a selection.
            set
            {
                // early stage
                GaldaZoPanel panel = InputComponent.InputPanel;
                if (panel == null || panel.Initializing)
                {
                    SetTextInternal(value);
                    return;
                }

                // After the option cache is refreshed, a changed text raises TextChanged and marks
                // the text as not yet synced. UpdateSelectedOption then picks the matching option,
                // and in non-editable mode UpdateText can replace the text with the selected
                // option's text, or with an empty string when no option matches.
                EnsureOptionsRefreshed(false);

                if (Text != value)
                {
                    SetTextInternal(value);
                    TextChanged = true;
                    TextUpdated = false;
                    InputComponent.RaiseTextChanged();
                }
                UpdateSelectedOption();

                if (!Editable)
                {
                    UpdateText(false, true);
                }
                // Passing false closes the drop-down and records the new baseline without raising
                // ChangeCommitted.
                OnCommitChanges(false);
            }
        }

        internal HorizontalAlignment TextAlign
        {
            get
            {
                return _textAlign;
            }
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;
                    ReapplyTheme();
                }
            }
        }

        internal List<XInputOption> Options
        {
            get
            {
                return _options;
            }
        }

        internal int SelectedIndex
        {
            get
            {
                // Reading the index forces the option cache to be rebuilt and the selection to be
                // resolved from the current text first.
                EnsureOptionsRefreshed(true);

                if (_selectedOption != null)
                {
                    // The index is taken from InputComboBox.Items, not from the cached option
                    // list, so skipped items still count. For example, if the second item is
                    // hidden, the third item reports index 2 while it sits at index 1 in the
                    // cache.
                    return InputComboBox.Items.IndexOf(_selectedOption.InputComponent);
                }
                else
                {
                    return -1;
                }
            }
        }

        internal XInputOption SelectedOption
        {
            get
            {
                EnsureOptionsRefreshed(true);
                return _selectedOption;
            }
            // The setter stores the option directly, without raising events or updating the text;
            // SetSelectedOption is the path that does both.
            set
            {
                _selectedOption = value;
            }
        }

        internal int HighlightedIndex
        {
            get
            {
                // Unlike SelectedIndex, this refresh does not recompute the selection, because
                // doing so would clear and redo the highlight.
                EnsureOptionsRefreshed(false);

                if (_highlightedOption != null)
                {
                    return InputComboBox.Items.IndexOf(_highlightedOption.InputComponent);
                }
                else
                {
                    return -1;
                }
            }
        }

        internal XInputOption HighlightedOption
        {
            get
            {
                EnsureOptionsRefreshed(false);
                return _highlightedOption;
            }
            set
            {
                // HighlightOption unhighlights the previous option and scrolls the new one into
                // view when the list is open; the event is raised only on an actual change.
                if (_highlightedOption != value)
                {
                    HighlightOption(value, true);
                    InputComboBox.RaiseHighlightedIndexChanged();
                }
            }
        }

        internal string MismatchValueErrorText
        {
            get
            {
                return _mismatchValueErrorText;
            }
            set
            {
                _mismatchValueErrorText = value;
            }
        }

        internal TextBox TextBoxControl
        {
            get
            {
                return _textBoxElement.TextBox;
            }
        }

        internal bool ReadOnly
        {
            get
            {
                return _textBoxElement.ReadOnly;
            }
            // Read-only mode also disables the drop-down button and stops it from taking hit
            // tests, so the list cannot be opened by mouse.
            set
            {
                DropDownElement.Enabled = !value;
                DropDownElement.HitTestable = !value;
                _textBoxElement.ReadOnly = value;
            }
        }

        internal string CueBanner
        {
            get
            {
                return _textBoxElement.CueBanner;
            }
            set
            {
                _textBoxElement.CueBanner = value;
            }
        }

        internal InitialSelection InitialSelection
        {
            get
            {
                return _textBoxElement.InitialSelection;
            }
            set
            {
                _textBoxElement.InitialSelection = value;
            }
        }

        internal override int ElementHeight
        {
            get
            {
                // A value of -1 means the dock panel sizes itself; otherwise its fixed height is
                // returned.
                if (!_dockPanel.AutoHeight)
                {
                    return _dockPanel.Height;
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                _dockPanel.Height = value;
            }
        }

        internal override int ElementWidth
        {
            get
            {
                // A value of -1 means the dock panel sizes itself; otherwise its fixed width is
                // returned.
                if (!_dockPanel.AutoWidth)
                {
                    return _dockPanel.Width;
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                _dockPanel.Width = value;
            }
        }

        internal override Element ContentElement
        {
            get
            {
                return _dockPanel;
            }
        }

        #endregion

        #region ** override methods

        internal override XInputDropDownPane CreateDropDownPane()
        {
            return new XInputComboBoxPane(this);
        }

        internal override BasePopupForm CreatePopupForm()
        {
            return new ComboBoxPopupForm(this);
        }

        /// <summary>
        /// Supplies combo-specific colors for the named dynamic styles and returns true when the
        /// name is one of them. Any other name returns false, so the caller can fall back to other
        /// handling.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            // ComboBox-specific style part
            InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet colorSet = inputStyle.ColorSet;
            InputDropDownElement ddElement = DropDownElement;
            switch (ds.Name)
            {
                case "BoxElement":
                    ds.Border = new Thickness(1, 1, 1, 1);
                    if (!IsEnabled)
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.BoxDisabledBorder);
                        ds.BackBrushProvider = colorSet.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else
                    {
                        // The box border uses the hot color while the pointer is over it, while it
                        // has focus or while the list is open.
                        if (_dockPanel.IsHot || HasFocus || IsDroppedDown)
                        {
                            ds.BorderBrush = colorSet.GetBrush(StyleColor.BoxHotBorder);
                            ds.BackBrushProvider = colorSet.GetBrushProvider(StyleColor.BoxBackground);
                        }
                        else
                        {
                            ds.BorderBrush = colorSet.GetBrush(StyleColor.BoxBorder);
                            ds.BackBrushProvider = colorSet.GetBrushProvider(StyleColor.BoxBackground);
                        }
                    }
                    break;
                case "ComboTextBox":
                    if (IsEnabled)
                    {
                        ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.BoxText]);
                        ds.BackBrushProvider = colorSet.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    else
                    {
                        ds.ForeColor = colorSet[StyleColor.BoxDisabledText];
                        ds.BackBrushProvider = colorSet.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    break;
                // When the list is neither open nor hot, no border or brush is set for the
                // drop-down part.
                case "ComboDropDown":
                    if (IsDroppedDown)
                    {
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                    }
                    else if (ddElement.IsHot)
                    {
                        // In the hot state only the left edge gets a one-pixel border, which
                        // separates the arrow from the text area.
                        ds.Border = new Thickness(1, 0, 0, 0);
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    break;
                case "MenuDockPanel":
                    ds.Border = new Thickness(1, 1, 1, 1);
                    if (IsDroppedDown)
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonPressedBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                    }
                    else if (IsHot)
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonHotBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    else if (IsEnabled)
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Button);
                    }
                    else
                    {
                        ds.BorderBrush = colorSet.GetBrush(StyleColor.ButtonDisabledBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonDisabled);
                    }
                    break;
                case "NormalText":
                    if (IsDroppedDown)
                    {
                        ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.ButtonPressedText]);
                    }
                    else if (IsHot)
                    {
                        ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.ButtonHotText]);
                    }
                    else if (IsEnabled)
                    {
                        ds.ForeColor = InputComponent.Style.GetForeColor(colorSet[StyleColor.ButtonText]);
                    }
                    else
                    {
                        ds.ForeColor = colorSet[StyleColor.ButtonDisabledText];
                    }
                    break;
                // The arrow glyph is recolored by state: pressed while open, then hot, normal or
                // disabled according to the drop-down element's own state.
                case "DropDownArrow":
                    {
                        DynamicStyle arrowDS = ds;
                        StyleGlyphSet gs = inputStyle.GlyphSet;
                        StyleGlyph glyph = StyleGlyph.SmallArrowDown;
                        StyleColorSet cs = colorSet;
                        StyleColor color;
                        if (IsDroppedDown)
                        {
                            color = StyleColor.ButtonPressedText;
                        }
                        else if (ddElement.IsEnabled)
                        {
                            if (ddElement.IsHot)
                            {
                                color = StyleColor.ButtonHotText;
                            }
                            else
                            {
                                color = StyleColor.ButtonText;
                            }
                        }
                        else
                        {
                            color = StyleColor.ButtonDisabledText;
                        }
                        arrowDS.BackImage = gs.GetColored(glyph, cs[color], false);
                        break;
                    }
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Style-set path, the counterpart of ApplyTheme. The first time it runs it switches on
        /// custom mode and stops the drop-down cell from inheriting the font.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            if (!CustomMode)
            {
                CustomMode = true;
                _dropDownCell.SetFlags(XInputElement.FlagNotInheritFont, true);
            }

            UpdateHW();
            InputStyle inputStyle = xss.InputStyle;
            CustomStyle customStyle = InputComponent.Style;
            Style = customStyle.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);

            // Editable and non-editable layouts use different style keys, so each branch styles
            // only the elements it has attached.
            if (Editable)
            {
                _dockPanel.Style = xss[XCoreStyles.BoxElement];
                Style style = customStyle.GetTextStyle(xss[XElementStyles.ComboTextBox], true);
                // The Left and Right values map to Near and Far; any other value is centered.
                switch (_textAlign)
                {
                    case HorizontalAlignment.Left:
                        style.HorizontalAlignment = Alignment.Near;
                        break;
                    case HorizontalAlignment.Right:
                        style.HorizontalAlignment = Alignment.Far;
                        break;
                    default:
                        style.HorizontalAlignment = Alignment.Center;
                        break;
                }
                _textBoxElement.Style = style;
                DropDownElement.Style = xss[XCoreStyles.SpreadContents];
                _dropDownCell.Style = xss[XElementStyles.ComboDropDown];
            }
            else
            {
                DropDownElement.Style = xss[XCoreStyles.SpreadContents];
                _dockPanel.Style = xss[XElementStyles.MenuDockPanel];
                _textCell.Style = xss[XElementStyles.MenuTextCell];
                Style style = customStyle.GetTextStyle(xss[XCoreStyles.NormalText], true);
                // Ampersands in item text are drawn literally, not as mnemonic underlines.
                style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                switch (_textAlign)
                {
                    case HorizontalAlignment.Left:
                        style.HorizontalAlignment = Alignment.Near;
                        break;
                    case HorizontalAlignment.Right:
                        style.HorizontalAlignment = Alignment.Far;
                        break;
                    default:
                        style.HorizontalAlignment = Alignment.Center;
                        break;
                }
                _textElement.Style = style;
                _dropDownCell.Style = xss[XElementStyles.MenuDropDownCell];
            }

            _arrowElement.Style = xss[XCoreStyles.DropDownArrow];
            // The arrow size is the small down-arrow glyph size scaled by the zoom factor and then
            // inflated by the arrow style's own padding and border.
            _arrowElement.Size = _arrowElement.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));
        }

        /// <summary>
        /// Theme path, the counterpart of ApplyStyleSet. It turns custom mode off, so OnHotChanged
        /// later swaps theme images by hand.
        /// </summary>
        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            CustomMode = false;

            UpdateHW();
            CustomStyle customStyle = InputComponent.Style;

            Style = customStyle.CustomizeStyle(tss[CoreStyles.TopAlignedElement]);
            UpdatePadding();

            if (Editable)
            {
                _dockPanel.Style = tss[CoreStyles.OuterElement];

                // The text area's vertical alignment is fixed to Near on a clone, so the shared
                // custom style is left unchanged.
                CustomStyle style2 = customStyle.Clone();
                style2.VerticalAlign = InputContentAlignment.Near;
                // A Center value here sets Center explicitly; any value not listed keeps the
                // clone's current horizontal alignment.
                switch (_textAlign)
                {
                    case HorizontalAlignment.Left:
                        style2.HorizontalAlign = InputContentAlignment.Near;
                        break;
                    case HorizontalAlignment.Center:
                        style2.HorizontalAlign = InputContentAlignment.Center;
                        break;
                    case HorizontalAlignment.Right:
                        style2.HorizontalAlign = InputContentAlignment.Far;
                        break;
                }

                Style textStyle = style2.CustomizeStyle(tss[ComboBoxStyles.TextArea]);
                textStyle.BackImage = tss.Theme.ComboBoxTextArea;
                textStyle.Disabled.BackImage = tss.Theme.ComboBoxTextAreaDisabled;
                textStyle.Hot.BackImage = tss.Theme.ComboBoxTextAreaHot;
                _textBoxElement.Style = textStyle;
                // The editable drop-down style is cloned before its images are set, so the shared
                // theme style stays unchanged.
                Style dropDownStyle = tss[ComboBoxStyles.DropDownEditable].Clone();
                dropDownStyle.BackImage = tss.Theme.ComboBoxDropDown;
                dropDownStyle.Hot.BackImage = tss.Theme.ComboBoxDropDownHot;
                dropDownStyle.Pressed.BackImage = tss.Theme.ComboBoxDropDownPressed;
                dropDownStyle.Disabled.BackImage = tss.Theme.ComboBoxDropDownDisabled;
                DropDownElement.Style = dropDownStyle;
            }
            else
            {
                Style dropDownStyle = tss[ComboBoxStyles.DropDownNotEditable];
                DropDownElement.Style = dropDownStyle;
                _dockPanel.Style = tss[ComboBoxStyles.DockPanel];
                _textCell.Style = tss[ComboBoxStyles.TextCell];
                // set text style
                var textAlign = Alignment.Near;
                switch (_textAlign)
                {
                    case HorizontalAlignment.Left:
                        textAlign = Alignment.Near;
                        break;
                    case HorizontalAlignment.Right:
                        textAlign = Alignment.Far;
                        break;
                    default:
                        textAlign = Alignment.Center;
                        break;
                }
                // The alignment and hotkey settings are written to both the normal and the
                // disabled text style, so disabled text is laid out the same way.
                _textElement.Style = customStyle.CustomizeTextStyle(tss, this, false);
                _textElement.Style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                _textElement.Style.HorizontalAlignment = textAlign;
                if (_textElement.Style.Disabled != null)
                {
                    _textElement.Style.Disabled.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
                    _textElement.Style.Disabled.HorizontalAlignment = textAlign;
                }
            }

            _dropDownCell.Style = tss[ComboBoxStyles.DropDownCell];
            // The arrow cell is 16 units wide before zoom is applied.
            _dropDownCell.Width = tss.Zoom(16);

            _arrowElement.Style = tss[ComboBoxStyles.DropDownArrow];
            // The arrow element takes the size of its theme back image after zoom scaling.
            _arrowElement.Size = tss.ZoomSize(_arrowElement.Style.BackImage.Size);
        }

        /// <summary>
        /// Only non-editable mode draws its own focus cue; in editable mode the TextBox shows the
        /// caret instead.
        /// </summary>
        internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
        {
            if (!Editable)
            {
                // FocusRectangle
                Rectangle rc = panel.GetBounds(_dockPanel);
                // The focus rectangle covers only the text part. The drop-down cell's width is
                // removed, and in right-to-left layout the rectangle is also shifted by that
                // width, then inset two pixels on each side.
                rc.Width -= _dropDownCell.Width;
                if (Rtl)
                {
                    rc.Offset(_dropDownCell.Width, 0);
                }
                rc.Inflate(-2, -2);
                ControlPaint.DrawFocusRectangle(g, rc, Color.Black, Color.White);
            }
        }

        #endregion

        #region ** events handler

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            // The XOR is true only when the enabled state differs from the old flags, so other
            // state changes do not repaint. The null check skips calls made before Initialize
            // creates the text box element.
            if (_textBoxElement != null && (Enabled ^ ((oldFlags & ElementFlags.Enabled) == ElementFlags.Enabled)))
            {
                Invalidate();
            }
        }

        /// <summary>
        /// In custom mode, hot styling comes from UpdateStyle at paint time, so a repaint is
        /// enough.
        /// </summary>
        internal override void OnHotChanged()
        {
            if (CustomMode)
            {
                Invalidate();
                return;
            }

            // With a theme, hot and normal images are swapped straight into the existing styles;
            // focus keeps the hot look.
            if (Editable)
            {
                Style ddStyle = DropDownElement.Style;
                Style taStyle = _textBoxElement.Style;
                GaldaZoPanel panel = InputComponent.InputPanel;
                if (panel != null && ddStyle != null && taStyle != null)
                {
                    InputTheme.StyleSet tss = panel.ThemeStyleSet;
                    Style textArea = tss[ComboBoxStyles.TextArea];
                    if (_dockPanel.IsHot || HasFocus)
                    {
                        ddStyle.BackImage = tss.Theme.ComboBoxDropDownEditorHot;
                        taStyle.BackImage = tss.Theme.ComboBoxTextAreaHot;
                        taStyle.BackBrush = textArea.Hot.BackBrush;
                    }
                    else
                    {
                        ddStyle.BackImage = tss.Theme.ComboBoxDropDown;
                        taStyle.BackImage = tss.Theme.ComboBoxTextArea;
                        taStyle.BackBrush = textArea.BackBrush;
                    }
                    Invalidate();
                }
            }
        }

        internal override void OnDroppingDown()
        {
            base.OnDroppingDown();

            // refresh options before showing the dropdown.
            EnsureOptionsRefreshed(false);
        }

        internal override void OnDroppedDown()
        {
            base.OnDroppedDown();
            // Opening the list stamps the time and turns autocomplete suggestions off; OnCloseUp
            // resumes them.
            _deadMouseEnterTime = DateTime.UtcNow.Ticks;

            PauseSuggestMode();

            UpdateSelectedOption();

            // When the list is opened with Alt+Down, FromKeyboard is set and the text selection is
            // left alone.
            if (!FromKeyboard && !ReadOnly)
            {
                _textBoxElement.UpdateSelection();
            }
        }

        internal override void OnCloseUp()
        {
            base.OnCloseUp();
            ResumeSuggestMode();
        }

        internal override void OnPostChanges(Element clickedElement)
        {
            // Only clicked options that are still in the cache, and so visible and enabled, are
            // selected. The selection is validated at once, which also commits it.
            XInputOption option = clickedElement as XInputOption;
            if (option != null && _options.IndexOf(option) >= 0)
            {
                SetSelectedOption(option, false, true);
            }
        }

        /// <summary>
        /// Sets Validated, then raises Validating with the given initial cancel value so a handler
        /// can override it. If it stays cancelled, Validated is reset and neither commit nor
        /// Validated happens; otherwise the change is committed when asked and Validated is raised.
        /// </summary>
        private void RaiseValidation(bool commit, bool cancel)
        {
            Validated = true;

            // event handler for validating event
            CancelEventArgs eval = new CancelEventArgs(cancel);
            InputComponent.RaiseValidating(eval);
            if (eval.Cancel)
            {
                Validated = false;
                return;
            }

            if (commit)
            {
                OnCommitChanges(true);
                _textBoxElement.UpdateSelection();
            }

            // event handler for validated event
            InputComponent.RaiseValidated(EventArgs.Empty);
        }

        private void ClearMismatchError()
        {
            if (ErrorTextShowing)
            {
                ErrorText = string.Empty;
            }
        }

        /// <summary>
        /// Used only when editable with data mapping. Non-empty text must equal some cached
        /// option's text, ignoring case, or the mismatch error is shown. Empty text always counts
        /// as a match, and the earlier error is cleared before each check.
        /// </summary>
        private bool CheckMismatch()
        {
            ClearMismatchError();

            bool match = true;
            if (Editable && InputComboBox.UseDataMapping)
            {
                string text = TextBoxControl.Text;
                if (!string.IsNullOrEmpty(text))
                {
                    match = false;
                    for (int n = 0; n < _options.Count; n++)
                    {
                        if (string.Compare(_options[n].Text, text, true) == 0)
                        {
                            match = true;
                            break;
                        }
                    }
                }

                if (!match)
                {
                    // A "{0}" placeholder in the message is filled with the typed text; for
                    // example, typing "xyz" puts xyz in its place.
                    if (_mismatchValueErrorText.IndexOf("{0}") >= 0)
                    {
                        ErrorText = string.Format(CultureInfo.CurrentCulture, _mismatchValueErrorText, text);
                    }
                    else
                    {
                        ErrorText = _mismatchValueErrorText;
                    }
                    ErrorTextShowing = true;
                }
            }
            return match;
        }

        /// <summary>
        /// Always closes the list. Only when the text has changed does it clear the flag, record
        /// the new baseline value and text, and, when fireEvent is true, raise ChangeCommitted.
        /// </summary>
        internal void OnCommitChanges(bool fireEvent)
        {
            IsDroppedDown = false;

            if (TextChanged)
            {
                TextChanged = false;
                if (InputComboBox.UseDataMapping)
                {
                    InputComboBox.UpdatePreviousValue();
                }
                _previousText = TextBoxControl.Text;

                if (fireEvent)
                {
                    InputComponent.RaiseChangeCommitted();
                }
            }
            ClearTypedKeys();
        }

        /// <summary>
        /// Reverts to the baseline recorded at focus or at the last commit. With data mapping the
        /// combo box restores the value itself; otherwise the text is put back and the selection is
        /// recomputed.
        /// </summary>
        internal override void OnCancelChanges()
        {
            ClearMismatchError();

            if (TextChanged)
            {
                if (InputComboBox.UseDataMapping)
                {
                    InputComboBox.RestorePreviousValue();
                }
                else
                {
                    if (TextBoxControl.Text != _previousText)
                    {
                        SetTextInternal(_previousText);
                        InputComponent.RaiseTextChanged();
                    }
                    UpdateSelectedOption();
                }
                TextChanged = false;
                TextUpdated = true;
                InputComponent.RaiseChangeCanceled();
                _textBoxElement.UpdateSelection();

                // If an earlier validation failed, validation is run again on the restored text
                // without committing, so the failed state can clear.
                if (ValidationFailed)
                {
                    RaiseValidation(false, false);
                }
            }

            ClearTypedKeys();
        }

        /// <summary>
        /// Runs only when the text has changed since the last commit or a previous validation
        /// failed. A data-mapping mismatch cancels before the base handlers run, and a cancelled
        /// result keeps ValidationFailed set so the next attempt validates again.
        /// </summary>
        public override void OnValidating(CancelEventArgs e)
        {
            Validated = true;

            if (TextChanged || ValidationFailed)
            {
                // DataMapping
                if (Editable && !CheckMismatch())
                {
                    e.Cancel = true;
                }

                ValidationFailed = false;

                base.OnValidating(e);

                if (e.Cancel)
                {
                    ValidationFailed = true;
                    Validated = false;
                }
                else
                {
                    if (TextChanged)
                    {
                        OnCommitChanges(true);
                    }
                }
            }
        }

        public override bool IsInputKey(Keys keyData)
        {
            // Return and Escape are claimed only while there is something to confirm or cancel;
            // otherwise they go to the base class decision.
            if (IsDroppedDown || TextChanged)
            {
                if (keyData == Keys.Return || keyData == Keys.Escape)
                {
                    return true;
                }
            }

            // In non-editable mode the arrow keys step through options, so they are claimed as
            // input keys.
            if (!ReadOnly && !Editable)
            {
                if (keyData == Keys.Up || keyData == Keys.Down)
                {
                    return true;
                }
            }

            return base.IsInputKey(keyData);
        }

        public override void OnGotFocus(EventArgs e)
        {
            // Without a text box, focus is shown by making the drop-down part hot.
            if (!Editable)
            {
                DropDownElement.IsHot = true;
            }

            base.OnGotFocus(e);

            // Focus moving back from the popup, or returning during close-up, is not a new focus
            // session, so the baseline and the GotFocus event are left alone.
            if (!ClosingUp)
            {
                if (PopupForm == null || !PopupForm.InternalFocusMovement)
                {
                    ClearTypedKeys();
                    if (InputComboBox.UseDataMapping)
                    {
                        InputComboBox.UpdatePreviousValue();
                    }
                    _previousText = TextBoxControl.Text;
                    EnsureOptionsRefreshed(true);

                    // A panel with pending focus suppresses the GotFocus event here.
                    GaldaZoPanel panel = HostControl as GaldaZoPanel;
                    if (panel == null || !panel.PendingFocus)
                    {
                        InputComponent.RaiseGotFocus();
                    }
                }
            }

            // Element focus is forwarded to the real TextBox whenever the text box element is
            // visible.
            if (_textBoxElement.Visible)
            {
                _textBoxElement.TextBox.Focus();
            }
        }

        public override void OnLostFocus(EventArgs e)
        {
            if (!Editable)
            {
                DropDownElement.IsHot = false;
            }

            // Focus moving into the popup does not count as losing focus.
            if (PopupForm == null || !PopupForm.InternalFocusMovement)
            {
                InputComponent.RaiseLostFocus();
            }
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // Key and key-press events reach the element itself only in non-editable mode; in
            // editable mode the TextBox handlers do this work.
            if (!Editable)
            {
                InputComponent.RaiseKeyDown(e);
                if (!e.Handled) ProcessKeyDown(e);
            }
        }

        public override void OnKeyUp(KeyEventArgs e)
        {
            if (!Editable)
            {
                InputComponent.RaiseKeyUp(e);
            }
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!Editable)
            {
                InputComponent.RaiseKeyPress(e);
                if (!e.Handled) ProcessKeyPress(e);
            }
        }

        internal override bool HandleMouseWheel(MouseEventArgs e)
        {
            // A negative wheel delta moves to the next option, a positive one to the previous
            // option, and a zero delta is ignored.
            if (e.Delta < 0)
            {
                return NextOption();
            }
            else if (e.Delta > 0)
            {
                return PreviousOption();
            }
            return false;
        }

        internal override System.Windows.Forms.Control GetFocusableControl()
        {
            // The TextBox takes keyboard focus only in editable mode.
            if(Editable)
            {
                return TextBoxControl;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #endregion

        //------------------------------------------------------------------------
        #region ** internal properties

        internal XInputComboBoxPane ComboBoxPane
        {
            get
            {
                // These casts assume the pane and popup were made by CreateDropDownPane and
                // CreatePopupForm.
                return (XInputComboBoxPane)DropDownPane;
            }
        }

        private ComboBoxPopupForm ComboBoxPopupForm
        {
            get
            {
                return (ComboBoxPopupForm)PopupForm;
            }
        }

        private InputComboBox InputComboBox
        {
            get
            {
                return (InputComboBox)InputComponent;
            }
        }

        internal long DeadMouseEnterTime
        {
            get
            {
                return _deadMouseEnterTime;
            }
            set
            {
                _deadMouseEnterTime = value;
            }
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** public methods

        private void UpdateSuggestMode()
        {
            // Suggest autocomplete is on only when it is enabled, not paused, and the TextBox has
            // a parent. SuggestActive records what was last applied, so the TextBox settings are
            // rewritten only on a real change.
            TextBox textBox = _textBoxElement.TextBox;
            bool enable = SuggestEnabled && !SuggestPaused && textBox.Parent != null;
            if (enable != SuggestActive)
            {
                if (enable)
                {
                    SuggestActive = true;
                    textBox.AutoCompleteCustomSource = _acsc;
                    textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    textBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
                }
                else
                {
                    SuggestActive = false;
                    textBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
                    textBox.AutoCompleteSource = AutoCompleteSource.None;
                    textBox.AutoCompleteCustomSource = null;
                }
            }
        }

        /// <summary>
        /// Pause and resume stack with enable and disable: suggestions run only while enabled and
        /// not paused.
        /// </summary>
        private void PauseSuggestMode()
        {
            if (!SuggestPaused)
            {
                SuggestPaused = true;
                UpdateSuggestMode();
            }
        }

        private void ResumeSuggestMode()
        {
            if (SuggestPaused)
            {
                SuggestPaused = false;
                UpdateSuggestMode();
            }
        }

        private void EnableSuggestMode()
        {
            // Enabling only takes effect in Suggest mode; other modes keep suggestions off.
            if (!SuggestEnabled && (_autoCompleteMode == InputAutoCompleteMode.Suggest))
            {
                SuggestEnabled = true;
                UpdateSuggestMode();
            }
        }

        private void DisableSuggestMode()
        {
            if (SuggestEnabled)
            {
                SuggestEnabled = false;
                UpdateSuggestMode();
            }
        }

        /// <summary>
        /// Sets the TextBox and the drawn text together. InternalTextChange stays set around the
        /// assignment, so TextBox_TextChanged ignores this change and does not mark the text as
        /// user-edited.
        /// </summary>
        internal void SetTextInternal(string text)
        {
            ClearMismatchError();
            InternalTextChange = true;
            TextBoxControl.Text = text;
            _textElement.Text = text;
            InternalTextChange = false;
        }

        internal void EnsureOptionsRefreshed(bool updateSelectedOption)
        {
            // Re-entry is blocked while a refresh is running. If the panel is missing,
            // initializing or in design mode, nothing is rebuilt and OptionsRefreshed stays false,
            // so the next call tries again.
            if (!InRefreshOptions && !OptionsRefreshed)
            {
                InRefreshOptions = true;

                GaldaZoPanel panel = InputComponent.InputPanel;

                if (panel != null && !panel.Initializing && !panel.InDesignMode)
                {
                    // UpdateItems may itself mark options as refreshed, so the option list is
                    // rebuilt only if that flag is still false afterwards.
                    InputComboBox.UpdateItems();

                    if (!OptionsRefreshed)
                    {
                        RefreshOptions();
                    }

                    if (updateSelectedOption)
                    {
                        UpdateSelectedOption();
                    }

                    panel.Invalidate();
                }

                InRefreshOptions = false;
                ClearTypedKeys();
            }
        }

        /// <summary>
        /// Rebuilds the option cache in pane order. Any visible element counts for the first and
        /// last bounds, but only visible, enabled XInputOption elements become options and
        /// suggestions. Suggest mode is off while the autocomplete collection is emptied and
        /// refilled.
        /// </summary>
        internal void RefreshOptions()
        {
            _firstElement = null;
            _lastElement = null;
            _options.Clear();

            DisableSuggestMode();
            _acsc.Clear();

            ElementList elements = ComboBoxPane.GetElements();
            foreach (XInputElement element in elements)
            {
                if (element.Visible)
                {
                    if (_firstElement == null)
                    {
                        _firstElement = element;
                    }
                    _lastElement = element;

                    if (element.Enabled)
                    {
                        XInputOption option = element as XInputOption;
                        if (option != null)
                        {
                            _options.Add(option);
                            _acsc.Add(option.Text);
                        }
                    }
                }
            }

            EnableSuggestMode();

            OptionsRefreshed = true;
        }

        internal void SetSelectedOption(XInputOption option, bool commitChanges)
        {
            SetSelectedOption(option, commitChanges, false);
        }

        /// <summary>
        /// Refreshes options and clears typed keys unless the call comes from incremental search. A
        /// new option also takes the highlight while the list is open, rewrites the text and raises
        /// the selection events. The same option only rewrites text that has been edited away from
        /// its item text.
        /// </summary>
        internal void SetSelectedOption(XInputOption option, bool commitChanges, bool validate)
        {
            EnsureOptionsRefreshed(false);

            if (!AutoSearching)
            {
                ClearTypedKeys();
            }

            if (_selectedOption != option)
            {
                InputComboBox comboBox = InputComboBox;

                if (IsDroppedDown && _highlightedOption != option)
                {
                    if (_highlightedOption != null)
                    {
                        _highlightedOption.SetHighlighted(false);
                    }
                    HighlightOption(option, true);
                    comboBox.RaiseHighlightedIndexChanged();
                }

                _selectedOption = option;
                TextUpdated = false;
                // The text is committed here only when the caller asks for a commit without
                // validation, because RaiseValidation commits on its own.
                UpdateText(commitChanges && !validate, true);

                comboBox.RaiseSelectedIndexChanged();
                comboBox.RaiseSelectedValueChanged();
                comboBox.UpdateManagerPosition();

                if (validate)
                {
                    RaiseValidation(true, false);
                }
            }
            else
            {
                string text = option != null ? option.Text : string.Empty;
                string oldText = TextBoxControl.Text;
                if (oldText != text)
                {
                    TextUpdated = false;
                    UpdateText(commitChanges && !validate, true);
                }
                // Reselecting the current option still validates when there is an uncommitted
                // edit.
                if (validate && TextChanged)
                {
                    RaiseValidation(true, false);
                }
            }
        }

        /// <summary>
        /// Derives the selected and highlighted options from the current text, then raises events
        /// only for what changed. The highlight is cleared first and set again only on a match.
        /// </summary>
        internal void UpdateSelectedOption()
        {
            XInputOption previousSelectedOption = _selectedOption;
            XInputOption previousHighlightedOption = _highlightedOption;

            if (_highlightedOption != null)
            {
                _highlightedOption.SetHighlighted(false);
                _highlightedOption = null;
            }

            string text = TextBoxControl.Text;
            InputComboBox comboBox = InputComboBox;

            // With data mapping only an exact, case-sensitive match changes the selection.
            // Unmatched text keeps the previous selection and highlights it again, while empty
            // text clears it.
            if (comboBox.UseDataMapping)
            {
                if (string.IsNullOrEmpty(text))
                {
                    _selectedOption = null;
                }
                else
                {
                    bool match = false;
                    foreach (XInputOption option in _options)
                    {
                        if (option.Text == text)
                        {
                            match = true;
                            HighlightOption(option, true);
                            _selectedOption = option;
                            break;
                        }
                    }
                    if(!match && _selectedOption != null)
                    {
                        HighlightOption(_selectedOption, true);
                    }
                }
            }
            else
            {
                // Without data mapping the search tries an exact match, then a same-length match
                // ignoring case, then a prefix match ignoring case. For text "app" with options
                // "Apple" and "App", the second pass picks "App" before the prefix pass could pick
                // "Apple".
                _selectedOption = null;

                if (!string.IsNullOrEmpty(text))
                {
                    foreach (XInputOption option in _options)
                    {
                        if (option.Text == text)
                        {
                            HighlightOption(option, true);
                            _selectedOption = option;
                            break;
                        }
                    }

                    // search similar option
                    if (_selectedOption == null)
                    {
                        int len = text.Length;

                        // search same length option ignore case
                        foreach (XInputOption option in _options)
                        {
                            if (option.Text.Length == len && string.Compare(option.Text, 0, text, 0, len, true) == 0)
                            {
                                HighlightOption(option, true);
                                _selectedOption = option;
                                break;
                            }
                        }

                        // search Partial option ignore case
                        if (_selectedOption == null)
                        {
                            foreach (XInputOption option in _options)
                            {
                                // This compares the first len characters of each option; an option
                                // shorter than the text does not match.
                                if (string.Compare(option.Text, 0, text, 0, len, true) == 0)
                                {
                                    HighlightOption(option, true);
                                    _selectedOption = option;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (previousHighlightedOption != _highlightedOption)
            {
                comboBox.RaiseHighlightedIndexChanged();
            }

            if (previousSelectedOption != _selectedOption)
            {
                comboBox.RaiseSelectedIndexChanged();
                comboBox.RaiseSelectedValueChanged();
                comboBox.UpdateManagerPosition();
            }
        }

        /// <summary>
        /// Moves the highlight to the given option, or clears it when passed null. When the list is
        /// open and scrolling is requested, the scroll target is widened to include a group header
        /// that directly precedes the option.
        /// </summary>
        internal void HighlightOption(XInputOption option, bool scrollIntoView)
        {
            if (_highlightedOption != null)
            {
                _highlightedOption.SetHighlighted(false);
            }

            _highlightedOption = option;

            if (option != null)
            {
                if (IsDroppedDown & scrollIntoView)
                {
                    ScrollablePanel panel = ComboBoxPane.ScrollablePanel;
                    Rectangle rc = option.GetBounds(panel);
                    ElementList elements = ComboBoxPane.GetElements();
                    // Only the nearest visible element before the option is checked; the loop
                    // stops after it whether or not it is a header.
                    int index = elements.IndexOf(option);
                    while (index > 0)
                    {
                        index--;
                        Element prevElement = elements[index];
                        if (!prevElement.Visible)
                        {
                            continue;
                        }
                        if (prevElement is XInputGroupHeader)
                        {
                            rc = Rectangle.Union(rc, prevElement.GetBounds(panel));
                            break;
                        }
                        break;
                    }
                    panel.ScrollIntoView(rc);
                }
                option.SetHighlighted(true);
            }
        }

        /// <summary>
        /// Copies the selected option's text into the box once per change cycle, guarded by
        /// TextUpdated. When there is no selection, the text is cleared only when forced, and a
        /// commit follows if requested.
        /// </summary>
        private void UpdateText(bool commitChanges, bool forced)
        {
            if (!TextUpdated)
            {
                TextUpdated = true;
                if (_selectedOption != null)
                {
                    string text = _selectedOption.Text;
                    if (TextBoxControl.Text != text)
                    {
                        SetTextInternal(text);
                        TextChanged = true;
                        InputComponent.RaiseTextChanged();
                    }
                }
                else if (forced && TextBoxControl.Text != string.Empty)
                {
                    SetTextInternal(string.Empty);
                    TextChanged = true;
                    InputComponent.RaiseTextChanged();
                }
            }

            if (commitChanges)
            {
                OnCommitChanges(true);
            }
        }

        internal void ClearTypedKeys()
        {
            _typedKeys = string.Empty;
        }

        /// <summary>
        /// Finds the first option whose text starts with the given text, ignoring case. When
        /// startFromCursor is set, the search starts at the selected option itself, so repeated
        /// typing keeps a still-matching selection.
        /// </summary>
        private XInputOption FindOption(string text, bool startFromCursor)
        {
            if (!string.IsNullOrEmpty(text))
            {
                EnsureOptionsRefreshed(true);

                int start = 0;
                if (startFromCursor && _selectedOption != null)
                {
                    start = _options.IndexOf(_selectedOption);
                }
                for (int i = start; i < _options.Count; i++)
                {
                    XInputOption option = _options[i];
                    if (string.Compare(option.Text, 0, text, 0, text.Length, true) == 0)
                    {
                        return option;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Runs after a typed character in Append mode. It first searches from the current
        /// selection, then from the top. A found option replaces the text, and the part after the
        /// typed characters is selected; typing "ap" to get "Apple" selects "ple".
        /// </summary>
        private bool AutoSearch()
        {
            string text = TextBoxControl.Text;
            XInputOption option = FindOption(text, true);
            if (option == null)
            {
                option = FindOption(text, false);
            }

            if (option != null)
            {
                int len = text.Length;
                SetSelectedOption(option, false);
                TextBoxControl.Select(len, TextBoxControl.Text.Length - len);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches with the whole typed buffer, such as "be" after typing b then e. On a match the
        /// buffer is kept, and AutoSearching stops SetSelectedOption from clearing it. Suggest mode
        /// also opens the list.
        /// </summary>
        private void AutoSearchNonEditable(string text)
        {
            XInputOption option = FindOption(text, false);
            if (option != null)
            {
                _typedKeys = text;
                AutoSearching = true;
                SetSelectedOption(option, false);
                AutoSearching = false;

                if (_autoCompleteMode == InputAutoCompleteMode.Suggest)
                {
                    IsDroppedDown = true;
                }
                _deadMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// The list height runs from the top of the first visible element to the bottom of the last
        /// element, or to the bottom of the row at the MaxDropDownItems position when there are
        /// more options. With 8 and 20 options, the eighth option ends the list.
        /// </summary>
        internal int GetPreferableItemListHeight()
        {
            XView view = PopupForm.XView;

            if (_firstElement != null && _lastElement != null)
            {
                int top = view.GetBounds(_firstElement).Top;
                int bottom;
                if (_maxDropDownItems > 0 && _maxDropDownItems < _options.Count)
                {
                    bottom = view.GetBounds(_options[_maxDropDownItems - 1]).Bottom;
                }
                else
                {
                    bottom = view.GetBounds(_lastElement).Bottom;
                }

                return bottom - top;
            }
            return 0;
        }

        /// <summary>
        /// Full height of every visible element in the pane, from the top of the first to the
        /// bottom of the last, or 0 when nothing is visible.
        /// </summary>
        internal int GetMaxItemListHeight()
        {
            XView view = PopupForm.XView;

            if (_firstElement != null && _lastElement != null)
            {
                int top = view.GetBounds(_firstElement).Top;
                int bottom = view.GetBounds(_lastElement).Bottom;

                return bottom - top;
            }
            return 0;
        }

        /// <summary>
        /// Steps the highlight by direction within the cached options and returns the option that
        /// ends up highlighted. When the step would leave the list, the given option is highlighted
        /// again.
        /// </summary>
        internal XInputOption MoveHighlight(XInputOption option, int direction)
        {
            bool highlighted = false;
            if (_options.Count > 0)
            {
                int index = _options.IndexOf(option) + direction;
                if (index >= 0 && index < _options.Count)
                {
                    option = _options[index];
                    HighlightedOption = option;
                    highlighted = true;
                }
            }

            if (!highlighted)
            {
                option.SetHighlighted(true);
            }
            return option;
        }

        internal void FirstOption()
        {
            EnsureOptionsRefreshed(false);
            // Keyboard navigation does nothing in read-only mode or with no options.
            if (!ReadOnly && _options.Count > 0)
            {
                SetSelectedOption(_options[0], false);
                _textBoxElement.UpdateSelection();
                _deadMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        internal void LastOption()
        {
            EnsureOptionsRefreshed(false);
            if (!ReadOnly && _options.Count > 0)
            {
                SetSelectedOption(_options[_options.Count - 1], false);
                _textBoxElement.UpdateSelection();
                _deadMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        internal bool NextOption()
        {
            bool changed = false;
            EnsureOptionsRefreshed(true);
            if (!ReadOnly && _options.Count > 0)
            {
                int index = 0;
                // While the list is open, stepping starts from the highlight; otherwise it starts
                // from the selection. With no current option it goes to the first option, and at
                // the last option it stays there: with 5 options, index 4 plus one equals the
                // count and stays at 4.
                XInputOption option = IsDroppedDown ? _highlightedOption : _selectedOption;
                if (option != null)
                {
                    int newIndex = _options.IndexOf(option) + 1;
                    if (newIndex < _options.Count)
                    {
                        index = newIndex;
                    }
                    else if (newIndex == _options.Count)
                    {
                        index = _options.Count - 1;
                    }
                }
                SetSelectedOption(_options[index], false);
                _textBoxElement.UpdateSelection();
                _deadMouseEnterTime = DateTime.UtcNow.Ticks;
                changed = true;
            }
            return changed;
        }

        internal bool PreviousOption()
        {
            bool changed = false;
            EnsureOptionsRefreshed(true);
            if (!ReadOnly && _options.Count > 0)
            {
                int index = 0;
                XInputOption option = IsDroppedDown ? _highlightedOption : _selectedOption;
                if (option != null)
                {
                    // With no current option, or at the first option, the selection lands on index
                    // 0.
                    int newIndex = _options.IndexOf(option) - 1;
                    if (newIndex >= 0)
                    {
                        index = newIndex;
                    }
                }
                SetSelectedOption(_options[index], false);
                _textBoxElement.UpdateSelection();
                _deadMouseEnterTime = DateTime.UtcNow.Ticks;
                changed = true;
            }
            return changed;
        }

        internal void NextPage()
        {
            EnsureOptionsRefreshed(true);
            if (!ReadOnly && _options.Count > 0)
            {
                int index = 0;
                XInputOption option = IsDroppedDown ? _highlightedOption : _selectedOption;
                if (option != null)
                {
                    // Moves by one page and is clamped to the last option. With 20 options and a
                    // page of 8, index 3 goes to 11 and index 15 goes to 19.
                    int newIndex = _options.IndexOf(option) + _maxDropDownItems;

                    if (newIndex < _options.Count)
                    {
                        index = newIndex;
                    }
                    else if (newIndex >= _options.Count)
                    {
                        index = _options.Count - 1;
                    }
                }
                SetSelectedOption(_options[index], false);
                _textBoxElement.UpdateSelection();
                _deadMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        internal void PreviousPage()
        {
            EnsureOptionsRefreshed(true);
            if (!ReadOnly && _options.Count > 0)
            {
                int index = 0;
                XInputOption option = IsDroppedDown ? _highlightedOption : _selectedOption;
                if (option != null)
                {
                    // Moves back one page and is clamped to 0: index 5 with a page of 8 would give
                    // -3 and lands on 0.
                    int newIndex = _options.IndexOf(option) - _maxDropDownItems;
                    if (newIndex >= 0)
                    {
                        index = newIndex;
                    }
                }
                SetSelectedOption(_options[index], false);
                _textBoxElement.UpdateSelection();
                _deadMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Shared key handling for both modes. Keys without modifiers are handled through the
        /// switch, which marks them handled unless a case returns early. Alt+Up closes an open list
        /// and Alt+Down opens a closed one.
        /// </summary>
        internal void ProcessKeyDown(KeyEventArgs e)
        {
            if (e.Modifiers == Keys.None)
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        // Syncs the text to the selection without clearing it. Changed text is
                        // then validated, and a data-mapping mismatch is passed in as the initial
                        // cancel value.
                        UpdateText(false, false);
                        if (TextChanged)
                        {
                            RaiseValidation(true, !CheckMismatch());
                        }
                        else
                        {
                            IsDroppedDown = false;
                            ClearTypedKeys();
                        }
                        break;
                    case Keys.Escape:
                        IsDroppedDown = false;
                        OnCancelChanges();
                        break;
                    case Keys.Up:
                        PreviousOption();
                        break;
                    case Keys.Down:
                        NextOption();
                        break;
                    case Keys.Prior:
                        PreviousPage();
                        break;
                    case Keys.Next:
                        NextPage();
                        break;
                    case Keys.Home:
                        // Home and End pick the first or last option only in non-editable mode; in
                        // editable mode they are left unhandled for the TextBox caret.
                        if (!Editable)
                        {
                            FirstOption();
                            e.Handled = true;
                        }
                        return;
                    case Keys.End:
                        if (!Editable)
                        {
                            LastOption();
                            e.Handled = true;
                        }
                        return;
                    case Keys.F4:
                        if (ReadOnly)
                        {
                            return;
                        }
                        IsDroppedDown = !IsDroppedDown;
                        break;
                    default:
                        return;
                }
                e.Handled = true;
            }
            else if (e.Modifiers == Keys.Alt)
            {
                if (IsDroppedDown)
                {
                    if (e.KeyCode == Keys.Up)
                    {
                        IsDroppedDown = false;
                        e.Handled = true;
                    }
                }
                else
                {
                    if (e.KeyCode == Keys.Down && !ReadOnly)
                    {
                        // FromKeyboard is set only for the duration of the open, so OnDroppedDown
                        // can tell this came from Alt+Down.
                        FromKeyboard = true;
                        IsDroppedDown = true;
                        FromKeyboard = false;
                        e.Handled = true;
                    }
                }
            }
        }

        internal void ProcessKeyPress(KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // In non-editable mode Backspace removes the last buffered character and searches
                // again; an emptied buffer jumps to the first option.
                case '\b':
                    if (!ReadOnly && !Editable && _typedKeys.Length > 0)
                    {
                        _typedKeys = _typedKeys.Substring(0, _typedKeys.Length - 1);

                        if (_typedKeys.Length == 0)
                        {
                            FirstOption();
                        }
                        else
                        {
                            AutoSearchNonEditable(_typedKeys);
                        }
                        e.Handled = true;
                    }
                    break;
                // This character is marked handled and never reaches the text box.
                case '\u263B':
                    e.Handled = true;
                    break;
                default:
                    if (!ReadOnly)
                    {
                        // A space starts an incremental search only when the buffer already has
                        // characters; as the first key it opens the list.
                        if (e.KeyChar == ' ' && !Editable && _typedKeys.Length == 0)
                        {
                            // convert space to click
                            if (!IsDroppedDown)
                            {
                                IsDroppedDown = true;
                            }
                            e.Handled = true;
                        }
                        else if (e.KeyChar >= ' ')
                        {
                            if (Editable)
                            {
                                // In editable mode any selected text, such as an appended
                                // completion, is removed first so the typed character replaces it.
                                // AutoSearching then makes the coming TextChanged run AutoSearch
                                // in Append mode.
                                InternalTextChange = true;
                                TextBoxControl.SelectedText = string.Empty;
                                InternalTextChange = false;
                                AutoSearching = _autoCompleteMode == InputAutoCompleteMode.Append;
                            }
                            else
                            {
                                AutoSearchNonEditable(_typedKeys + e.KeyChar);
                                e.Handled = true;
                            }
                        }
                    }
                    break;
            }
        }

        #endregion

        //------------------------------------------------------------------------
        #region ** event subscription

        private void TextBox_Click(object sender, EventArgs e)
        {
            InputComponent.RaiseClick(true);
        }

        private void TextBox_DoubleClick(object sender, EventArgs e)
        {
            InputComponent.RaiseDoubleClick(true);
        }

        /// <summary>
        /// A parent is required for suggest autocomplete, so parent changes recheck it.
        /// </summary>
        private void TextBox_ParentChanged(object sender, EventArgs e)
        {
            UpdateSuggestMode();
        }

        /// <summary>
        /// Handles only user edits; changes made through SetTextInternal are skipped. If
        /// auto-search matched an option, that path has already synced the text and events;
        /// otherwise TextChanged is raised and the selection is derived from the typed text.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!InternalTextChange)
            {
                bool searched = false;
                if (AutoSearching)
                {
                    AutoSearching = false;
                    searched = AutoSearch();
                }

                if (!searched)
                {
                    InputComponent.RaiseTextChanged();
                    UpdateSelectedOption();
                    TextUpdated = false;
                }

                _textElement.Text = TextBoxControl.Text;
                TextChanged = true;
            }
        }

        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            // Focus returning during close-up, from the popup, or during OnGotFocus is not treated
            // as a new entry.
            if (InGotFocus || ClosingUp ||
                (PopupForm != null && PopupForm.InternalFocusMovement))
            {
                return;
            }

            // When this reports true, focus handling stops here.
            if (FocusNotValidatedElementIfNecessary())
            {
                return;
            }

            HasFocus = true;

            OnHotChanged();

            if (InFocusIfAvailable || IsDroppedDown)
            {
                JustFocused = false;
                return;
            }

            // If the focus came from a mouse press in the box, the text selection is applied on
            // mouse-up instead, so the click does not overwrite it.
            if (InputUtil.IsMouseDownInControl(_textBoxElement.TextBox))
            {
                JustFocused = true;
            }
            else
            {
                _textBoxElement.UpdateSelection();
            }
        }

        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            if (ClosingUp || (PopupForm != null && PopupForm.InternalFocusMovement))
            {
                return;
            }

            // The focus is lost while no form of the application is active.
            bool realFocusLost = false;
            // With no active form, focus has left the application. An open popup is closed without
            // activating it, and LostFocus is raised from here.
            if (Form.ActiveForm == null)
            {
                if (IsDroppedDown)
                {
                    PopupForm.ClosePopupWithoutActivation();
                }
                realFocusLost = true;
            }

            // unselect text
            _textBoxElement.TextBox.Select(0, 0);

            if (HasFocus)
            {
                HasFocus = false;

                OnHotChanged();

                if (realFocusLost)
                {
                    InputComponent.RaiseLostFocus();
                }
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            InputComponent.RaiseKeyDown(e);
            if (!e.Handled)
            {
                // When nothing is selected and the caret is before the end, Delete first selects
                // the next character, so it removes a one-character selection.
                if (Editable && e.KeyData == Keys.Delete)
                {
                    TextBox textBox = TextBoxControl;
                    if (textBox.SelectionLength == 0 && textBox.SelectionStart < textBox.Text.Length)
                    {
                        textBox.Select(textBox.SelectionStart, 1);
                    }
                }
                ProcessKeyDown(e);
            }
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            InputComponent.RaiseKeyPress(e);
            if (!e.Handled)
            {
                ProcessKeyPress(e);
                switch (e.KeyChar)
                {
                    // Return and Escape were processed as keys in ProcessKeyDown, so their
                    // characters are marked handled and not passed to the TextBox.
                    case '\r':
                    case '\x001b':
                        e.Handled = true;
                        break;
                }
            }
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            InputComponent.RaiseKeyUp(e);
        }

        internal void TextBox_MouseWheel(object sender, MouseEventArgs e)
        {
            ComboBoxPopupForm popupForm = ComboBoxPopupForm;
            if (popupForm != null && popupForm.Visible && _options.Count > 0)
            {
                // Scrolls the open list by 20 units per wheel event, and by 20 times
                // MaxDropDownItems with Ctrl held, for example 160 with the default of 8. The sign
                // follows the wheel delta.
                int factor = (e.Delta < 0) ? -20 : 20;
                if ((Form.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    factor *= _maxDropDownItems;
                }
                ScrollablePanel panel = ComboBoxPane.ScrollablePanel;
                panel.ScrollPosition = new Point(0, panel.ScrollPosition.Y + factor);
            }
        }

        private void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            RaisePanelMouseDown(e, TextBoxControl);
        }

        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            RaisePanelMouseMove(e, TextBoxControl);
        }

        private void TextBox_MouseUp(object sender, MouseEventArgs e)
        {
            RaisePanelMouseUp(e, TextBoxControl);

            // Finishes the deferred selection from TextBox_GotFocus after a left click.
            // JustFocused is cleared after every mouse-up.
            if (e.Button == MouseButtons.Left && JustFocused)
            {
                _textBoxElement.UpdateSelection();
            }
            JustFocused = false;
        }

        #endregion
    }

    #endregion
}
