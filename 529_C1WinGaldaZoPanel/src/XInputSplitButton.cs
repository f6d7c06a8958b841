/*
 * Builds and runs a split button: one part clicks, the other opens a drop-down, and the whole can
 * sit in a toolbar or be hosted inside a menu. XInputSplitButton creates an element tree of a dock
 * panel holding a click part and a drop-down part. It styles that tree either from a custom style
 * set (dynamic styles resolved by name) or from a theme (styles swapped on state changes). It also
 * handles keyboard, mnemonic and focus drawing. InputSplitButtonElement tracks the mouse on the
 * click part and mirrors its pressed and hot state to the owner, which restyles in response.
 */
namespace C1.Win.GaldaZoPanel
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Framework;

    #region XInputSplitButton

    /// <summary>
    /// Control-side element for an InputSplitButton. Its state is split between the element itself,
    /// the click part (_buttonElement) and the inherited DropDownElement, and most of its logic
    /// keeps those three hot and pressed flags consistent.
    /// </summary>
    internal class XInputSplitButton : XInputMenu
    {
        /// <summary>
        /// Click part of the split. It is created in CreateButtons and fills the dock panel beside
        /// DropDownElement.
        /// </summary>
        private InputSplitButtonElement _buttonElement;

        internal XInputSplitButton(InputSplitButton inputSplitButton)
            : base(inputSplitButton)
        {
        }

        /// <summary>
        /// Builds the tree: _dockPanel holds DropDownElement docked right and _buttonElement
        /// filling the rest. _buttonElement holds the image and text cells, and DropDownElement
        /// holds the arrow. Fields are created before they are linked, so every later style method
        /// can assume all of them exist.
        /// </summary>
        protected override void CreateButtons()
        {
            _dockPanel = new DockPanel();
            _buttonElement = new InputSplitButtonElement(this);
            _imageCell = new RowPanel();
            _imageElement = new ButtonImageElement(this, false);
            _textCell = new RowPanel();
            _textElement = new InputTextElement(this);
            // Text starts empty rather than null.
            _textElement.Text = String.Empty;
            _arrowElement = new RowPanel();

            Children.Add(_dockPanel);
            _dockPanel.AddChild(DropDownElement, DockStyle.Right);
            _dockPanel.AddChild(_buttonElement, DockStyle.Fill);
            _buttonElement.Children.Add(_imageCell);
            _buttonElement.Children.Add(_textCell);
            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            DropDownElement.Children.Add(_arrowElement);

            //special cases
            _imageCell.Visible = false;
            // Both cells start hidden, and no code in this class makes them visible again.
            _textCell.Visible = false;
        }

        internal InputSplitButtonElement ButtonElement
        {
            get { return _buttonElement; }
        }

        /// <summary>
        /// A result of -1 means the dock panel auto-sizes its height and has no fixed value. The
        /// setter writes straight to the dock panel.
        /// </summary>
        internal override int ElementHeight
        {
            get { return _dockPanel.AutoHeight ? -1 : _dockPanel.Height; }
            set { _dockPanel.Height = value; }
        }
        /// <summary>
        /// Works the same as ElementHeight, but for width.
        /// </summary>
        internal override int ElementWidth
        {
            get { return _dockPanel.AutoWidth ? -1 : _dockPanel.Width; }
            set { _dockPanel.Width = value; }
        }
        /// <summary>
        /// Content is the dock panel rather than this element, so sizing and layout act on the part
        /// that holds both halves.
        /// </summary>
        internal override Element ContentElement
        {
            get { return _dockPanel; }
        }

        /// <summary>
        /// Resolves dynamic styles by name in custom mode. It returns true when the name is handled
        /// here and false otherwise. Most cases check state in a fixed priority: dropped down
        /// first, then hot, then enabled, then disabled.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element e)
        {
            InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet ccs = inputStyle.ColorSet;
            switch (ds.Name)
            {
                // The outer frame always gets a 1-pixel border. A hot click part or a hot
                // drop-down part both light the whole frame.
                case "SplitOuter":
                    ds.Border = new Thickness(1);
                    if (IsDroppedDown)
                    {
                        ds.BorderBrush = ccs.GetBrush(StyleColor.ButtonPressedBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                    }
                    else
                        if (_buttonElement.IsHot || DropDownElement.IsHot)
                        {
                            ds.BorderBrush = ccs.GetBrush(StyleColor.ButtonHotBorder);
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                        }
                        else
                            if (IsEnabled)
                            {
                                ds.BorderBrush = ccs.GetBrush(StyleColor.ButtonBorder);
                                ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Button);
                            }
                            else
                            {
                                ds.BorderBrush = ccs.GetBrush(StyleColor.ButtonDisabledBorder);
                                ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonDisabled);
                            }
                    return true;
                // The background changes only when the control is closed and enabled, and then
                // only when some part is pressed or hot. Otherwise the brush is left as the style
                // set gave it. When only the drop-down is hot, the click part gets the plain
                // Button brush, so it shows as a button rather than flat.
                case "SplitButton":
                    if (!IsDroppedDown && IsEnabled)
                    {
                        if (_buttonElement.IsPressed)
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                        else
                            if (_buttonElement.IsHot)
                                ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                            else
                                if (DropDownElement.IsHot)
                                    ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Button);
                    }
                    return true;
                // Draws a 1-pixel left edge as the divider. A hot drop-down gets the hot fill. A
                // hot click part leaves the drop-down with the normal fill but still draws the
                // hot-colored divider.
                case "SplitDropDown":
                    if (!IsDroppedDown && IsEnabled)
                    {
                        if (DropDownElement.IsHot)
                        {
                            ds.Border = new Thickness(1, 0, 0, 0);
                            ds.BorderBrush = ccs.GetBrush(StyleColor.ButtonHotBorder);
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                        }
                        else
                            if (_buttonElement.IsHot)
                            {
                                ds.Border = new Thickness(1, 0, 0, 0);
                                ds.BorderBrush = ccs.GetBrush(StyleColor.ButtonHotBorder);
                                ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Button);
                            }
                    }
                    return true;
                // Only the click part's hot state counts here; hovering the drop-down does not
                // change the text color. The disabled color is used as is, without passing through
                // GetForeColor, so a custom fore color does not override it.
                case "NormalText":
                    if (IsDroppedDown)
                        ds.ForeColor = InputComponent.Style.GetForeColor(ccs[StyleColor.ButtonPressedText]);
                    else
                        if (_buttonElement.IsHot)
                            ds.ForeColor = InputComponent.Style.GetForeColor(ccs[StyleColor.ButtonHotText]);
                        else
                            if (IsEnabled)
                                ds.ForeColor = InputComponent.Style.GetForeColor(ccs[StyleColor.ButtonText]);
                            else
                                ds.ForeColor = ccs[StyleColor.ButtonDisabledText];
                    return true;
                // Unlike NormalText, this case uses the whole element's IsHot, which UpdateIsHot
                // keeps set while either part is hot in menu mode.
                case "MenuText":
                    if (IsDroppedDown)
                        ds.ForeColor = InputComponent.Style.GetForeColor(ccs[StyleColor.MenuPressedText]);
                    else
                        if (IsHot)
                            ds.ForeColor = InputComponent.Style.GetForeColor(ccs[StyleColor.MenuHotText]);
                        else
                            if (IsEnabled)
                                ds.ForeColor = InputComponent.Style.GetForeColor(ccs[StyleColor.MenuText]);
                            else
                                ds.ForeColor = ccs[StyleColor.MenuDisabledText];
                    return true;
                // Arrow color priority: dropped down, then disabled, then drop-down hot, then
                // normal. For example, a disabled control that is open still gets the pressed
                // color, because the open check comes first.
                case "DropDownArrow":
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowDown,
                        ccs[IsDroppedDown ? StyleColor.PressedDropdownArrow :
                            !IsEnabled ? StyleColor.DisabledDropdownArrow :
                                DropDownElement.IsHot ? StyleColor.HotDropdownArrow :
                                    StyleColor.DropdownArrow], false);
                    return true;

                // Nothing is set when the item is neither open nor hot, so the style set's own
                // background stays.
                case "MenuSplit":
                    if (IsDroppedDown)
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuPressed);
                    else
                        if (IsHot)
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
                    return true;
                // The border has no left side, so the drop-down joins the click part without a
                // double line.
                case "MenuSplitDropDown":
                    if (!IsDroppedDown && IsEnabled)
                    {
                        ds.Border = new Thickness(0, 1, 1, 1);
                        if (DropDownElement.IsHot)
                        {
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
                        }
                        else
                        {
                            ds.BackBrushProvider = ccs.GetBrushProvider(StyleColor.DropDownBackground);
                        }

                    }
                    return true;
                // The submenu arrow glyph is colored and mirrored by the style's RightToLeft flag.
                case "SubmenuArrowElement":
                    StyleColor arrowColor;
                    if (IsDroppedDown)
                        arrowColor = StyleColor.PressedSubmenuArrow;
                    else
                        if (!IsEnabled)
                            arrowColor = StyleColor.DisabledSubmenuArrow;
                        else
                            if (DropDownElement.IsHot)
                                arrowColor = StyleColor.HotSubmenuArrow;
                            else
                                arrowColor = StyleColor.SubmenuArrow;
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SubmenuArrow, ccs[arrowColor], ds.RightToLeft);
                    return true;
            }
            // Any other style name is left for other handlers.
            return false;
        }
        /// <summary>
        /// Switches to custom mode and assigns a style from the style set to every element in the
        /// tree. A hosted-in-menu control is first switched to menu item mode and uses the menu
        /// styles. Otherwise it uses the standalone split styles.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            CustomMode = true;
            UpdateHW();
            var inputStyle = xss.InputStyle;
            // The image is resolved from Image, ImageIndex and ImageKey before any menu scaling is
            // applied.
            InnerImage = GetInnerImage(Image, ImageIndex, ImageKey);
            var customStyle = InputComponent.Style;
            if (IsHostedInMenu)
            {
                SwitchToMenuItemMode();
                InnerImage = InputUtil.ScaleImageToSmall(InnerImage);
                Style = xss[XCoreStyles.SpreadContents]; //container
                _dockPanel.Style = xss[XMenuStyles.MenuSplit];
                _buttonElement.Style = xss[XMenuStyles.MenuSplitButton];
                DropDownElement.Style = xss[XMenuStyles.MenuSplitDropDown];

                _imageCell.Style = xss[XMenuStyles.MenuImageCell];
                // The image cell is the zoomed 16×16 size passed through the cell style's Inflate.
                // For example, at zoom 1 it is the Inflate result of 16×16.
                _imageCell.Size = _imageCell.Style.Inflate(xss.ZoomSize(16, 16));
                _textCell.Style = xss[XMenuStyles.MenuLabelCell];
                _arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
                // In menu mode the arrow size is the zoomed glyph size, with no style inflation,
                // unlike the standalone arrow below.
                _arrowElement.Size = xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
                _textElement.Style = customStyle.GetTextStyle(xss[XCoreStyles.MenuText], false);
            }
            else
            {
                // Only the standalone container style goes through the custom style's
                // GetElementStyle, so user overrides apply to it.
                Style = customStyle.GetElementStyle(this, xss[XCoreStyles.SpreadContents]); //container
                _dockPanel.Style = xss[XElementStyles.SplitOuter];
                _buttonElement.Style = xss[XElementStyles.SplitButton];
                DropDownElement.Style = xss[XElementStyles.SplitDropDown];
                _imageCell.Style = xss[XElementStyles.MenuImageCell];
                _textCell.Style = xss[XElementStyles.MenuTextCell];
                _arrowElement.Style = xss[XCoreStyles.DropDownArrow];
                _arrowElement.Size = _arrowElement.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));
                _textElement.Style = customStyle.GetTextStyle(xss[XCoreStyles.NormalText], false);
            }
            _imageElement.ApplyStyleSet(xss);
        }
        /// <summary>
        /// Switches to theme mode. UpdateStyles(tss) runs before the MenuItemMode check because it
        /// is where a hosted-in-menu control switches into menu item mode.
        /// </summary>
        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            CustomMode = false;
            UpdateHW();
            InnerImage = GetInnerImage(Image, ImageIndex, ImageKey);
            UpdateStyles(tss);

            var customStyle = InputComponent.Style;
            if (MenuItemMode)
            {
                Style = customStyle.CustomizeStyle(tss[MenuStyles.ItemSplitOuter]);
                _dockPanel.Style = tss[CoreStyles.OuterElement];
                _imageCell.Style = tss[MenuStyles.ItemImageCell];
                // The menu image cell has a fixed zoomed size of 25×24.
                _imageCell.Size = tss.ZoomSize(25, 24);
                _textCell.Style = tss[MenuStyles.ItemTextCell];
                _textElement.Style = customStyle.CustomizeStyle(tss[CoreStyles.InnerText]);
                var arrowStyle = tss[MenuStyles.ArrowElement];
                _arrowElement.Style = arrowStyle;
                // Arrow size comes from the arrow style's BackImage, so that theme style must
                // carry an image.
                _arrowElement.Size = tss.ZoomSize(arrowStyle.BackImage.Size);
                InnerImage = InputUtil.ScaleImageToSmall(InnerImage);
            }
            else
            {
                Style = customStyle.CustomizeStyle(tss[MenuStyles.SplitOuter]);
                UpdatePadding();
                _dockPanel.Style = tss[MenuStyles.SplitDockPanel];
                _imageCell.Style = tss[MenuStyles.ImageCell];
                _textCell.Style = tss[MenuStyles.TextCell];
                _textElement.Style = customStyle.CustomizeTextStyle(tss, this, false);
                var arrowStyle = tss[MenuStyles.DropDownArrow];
                _arrowElement.Style = arrowStyle;
                _arrowElement.Size = tss.ZoomSize(arrowStyle.BackImage.Size);
            }
            _imageElement.ApplyTheme(tss);
        }

        /// <summary>
        /// Refreshes the click part and drop-down styles from the current theme. In custom mode it
        /// does nothing, because dynamic styles in UpdateStyle handle state there. It also does
        /// nothing when there is no InputPanel.
        /// </summary>
        internal void UpdateStyles()
        {
            if (!CustomMode)
            {
                var inputPanel = InputComponent.InputPanel;
                if (inputPanel != null)
                    UpdateStyles(inputPanel.ThemeStyleSet);
            }
        }

        /// <summary>
        /// Chooses the styles for the click part and drop-down by mode. While the drop-down is hot
        /// or pressed, the click part gets a variant with the SplitButtonLightHot back image.
        /// </summary>
        private void UpdateStyles(InputTheme.StyleSet tss)
        {
            if (IsHostedInMenu)
                SwitchToMenuItemMode();
            Style buttonStyle = null;
            Style dropDownStyle = null;
            if (!MenuItemMode)
            {
                buttonStyle = tss[MenuStyles.SplitButton];
                dropDownStyle = tss[MenuStyles.SplitDropDown];
            }
            else
            {
                buttonStyle = tss[MenuStyles.ItemSplitButton];
                dropDownStyle = tss[MenuStyles.ItemSplitDropDown];
            }
            if (DropDownElement.IsHot || DropDownElement.IsPressed)
            {
                // The theme style is cloned, so setting BackImage changes only this button's copy
                // and not the shared theme entry.
                buttonStyle = buttonStyle.Clone() as Style;
                buttonStyle.BackImage = tss.Theme.SplitButtonLightHot;
            }
            ButtonElement.Style = buttonStyle;
            DropDownElement.Style = dropDownStyle;
        }

        #region focus rectangle
        /// <summary>
        /// Draws focus only in standalone mode and only around the click part. It is inset 2 pixels
        /// in theme mode and 1 pixel in custom mode.
        /// </summary>
        internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
        {
            if (!MenuItemMode)
            {
                var bounds = panel.GetBounds(_buttonElement);
                if (!CustomMode) bounds.Inflate(-2, -2);
                else bounds.Inflate(-1, -1);
                ControlPaint.DrawFocusRectangle(g, bounds, Color.Black, Color.White);
            }
        }
        #endregion focus rectangle

        #region Events.
        internal override void OnClick()
        {
            base.OnClick();
            // Raises the component's Click event after the base handling.
            InputSplitButton.RaiseClick(true);
        }

        /// <summary>
        /// Re-reads the click part's hot state from the pointer before the base opens the
        /// drop-down, so a stale highlight is not carried while it is open.
        /// </summary>
        internal override void OnDroppedDown()
        {
            //enforce normal hot state
            ButtonElement.IsHot = InputUtil.IsElementHot(ButtonElement);
            base.OnDroppedDown();
            UpdateStyles();
            UpdateIsHot(true);
        }
        /// <summary>
        /// After closing, StayHotOnCloseUp moves the highlight from the drop-down to the click part
        /// and clears the hovered element. Styles are then refreshed and the menu item hot state is
        /// recomputed as closed.
        /// </summary>
        internal override void OnCloseUp()
        {
            base.OnCloseUp();
            if (StayHotOnCloseUp)
            {
                DropDownElement.IsHot = false;
                ButtonElement.IsHot = true;
                XInputElement.UpdateHoveredElement(null);
            }
            UpdateStyles();
            UpdateIsHot(false);
        }

        /// <summary>
        /// Called when either part's hot state changes (see
        /// InputSplitButtonElement.OnStateChanged). Theme styles and the menu hot state are both
        /// recomputed.
        /// </summary>
        internal override void OnHotChanged()
        {
            base.OnHotChanged();
            UpdateStyles();
            UpdateIsHot(IsDroppedDown);
        }
        /// <summary>
        /// Used only in menu item mode: the item counts as hot while open or while either part is
        /// hot. In standalone mode IsHot is left alone.
        /// </summary>
        internal void UpdateIsHot(bool value)
        {
            if (MenuItemMode)
                IsHot = value || ButtonElement.IsHot || DropDownElement.IsHot;
        }

        #endregion
        #region state

        /// <summary>
        /// The part under the pointer keeps the highlight. If neither part is under it, the
        /// drop-down is cleared and the click part's highlight follows focus.
        /// </summary>
        protected override void HighlightOnFocusMovement(bool gotFocus)
        {
            if (InputUtil.IsElementHot(ButtonElement))
            {
                DropDownElement.IsHot = false;
                ButtonElement.IsHot = true;
            }
            else
            {
                if (InputUtil.IsElementHot(DropDownElement))
                {
                    ButtonElement.IsHot = false;
                    DropDownElement.IsHot = true;
                }
                else
                {
                    DropDownElement.IsHot = false;
                    ButtonElement.IsHot = gotFocus;
                }
            }
        }
        #endregion

        #region Input

        /// <summary>
        /// The OR of these flags has the same value as Shift+Escape. While the click part is held
        /// down in standalone mode, that key is claimed as input so ProcessKeyUp can use it to
        /// cancel the press.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (keyData == (Keys.LButton |
                    Keys.RButton |
                    Keys.Back |
                    Keys.Shift |
                    Keys.ShiftKey))
            {
                if (!MenuItemMode && ButtonElement.IsPressed)
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// KeyData equality matches unmodified Space and F4 only, so Shift+Space falls through to
        /// the second branch. Space, F4 and Alt+Down open the drop-down, and Enter clicks the click
        /// part.
        /// </summary>
        protected override void ProcessKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Space || e.KeyData == Keys.F4 ||
                (e.KeyCode == Keys.Down && e.Modifiers == Keys.Alt))
            {
                DropDownElement.PerformClick();
                e.Handled = true;
            }
            else
                if (e.KeyCode == Keys.Space && e.Modifiers == Keys.Shift)
                {
                    // In menu mode Shift+Space clicks immediately. In standalone mode it only
                    // presses, and ProcessKeyUp completes or cancels the press.
                    if (MenuItemMode)
                        ButtonElement.PerformClick();
                    else
                        ButtonElement.IsPressed = true;
                    e.Handled = true;
                }
                else
                    if (e.KeyData == Keys.Enter)
                    {
                        ButtonElement.PerformClick();
                        e.Handled = true;
                    }
        }

        /// <summary>
        /// Standalone only, and only while the click part is pressed with Shift held. Releasing
        /// Space clicks, and releasing Escape cancels the press without clicking.
        /// </summary>
        protected override void ProcessKeyUp(KeyEventArgs e)
        {
            if (!MenuItemMode)
            {
                if (ButtonElement.IsPressed && e.Modifiers == Keys.Shift)
                {
                    if (e.KeyCode == Keys.Space)
                    {
                        ButtonElement.PerformClick();
                        e.Handled = true;
                    }
                    else if (e.KeyCode == Keys.Escape)
                    {
                        ButtonElement.IsPressed = false;
                        e.Handled = true;
                    }
                }
            }
        }
        #endregion

        #region Mnemonic
        /// <summary>
        /// Accepts a mnemonic only when visible, enabled, and Text marks that character as a
        /// mnemonic.
        /// </summary>
        internal override bool WantsMnemonic(char charCode)
        {
            return IsVisible && IsEnabled && Control.IsMnemonic(charCode, Text);
        }
        /// <summary>
        /// A mnemonic opens the drop-down rather than clicking the click part, and always reports
        /// the key as handled.
        /// </summary>
        internal override bool ProcessMnemonic(char charCode)
        {
            DropDownElement.PerformClick();
            return true;
        }
        #endregion

        #region Public methods

        internal InputSplitButton InputSplitButton
        {
            // The cast throws if the component is not an InputSplitButton.
            get { return (InputSplitButton)InputComponent; }
        }

        #endregion
    }
    #endregion
    #region InputSplitButtonElement

    /// <summary>
    /// Click part of the split button. It tracks a left-button press and reports every pressed or
    /// hot change to its owner.
    /// </summary>
    internal class InputSplitButtonElement : InputBaseButtonElement
    {
        /// <summary>
        /// Set on left mouse down and cleared on left mouse up. While it is set, mouse moves keep
        /// IsPressed matching whether the pointer is over this part.
        /// </summary>
        private bool _mouseDownOccured;
        private XInputSplitButton _owner;

        internal InputSplitButtonElement(XInputSplitButton owner)
            : base(owner.InputComponent)
        {
            _owner = owner;
        }

        #region Internals
        internal XInputSplitButton Owner
        {
            get { return _owner; }
        }
        #endregion
        #region Input events
        /// <summary>
        /// The highlight is dropped only when the owner is not focused, so a focused button keeps
        /// its click part lit after the mouse leaves.
        /// </summary>
        public override void OnMouseLeave(EventArgs e)
        {
            if (_owner.Focused == false)
            {
                this.IsHot = false;             //external highlighting
                _owner.UpdateIsHot(_owner.IsDroppedDown);
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button starts a press, and only when CanClick allows it.
            if (e.Button == MouseButtons.Left && CanClick())
            {
                _mouseDownOccured = true;
                IsPressed = true;
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            // Dragging off the part un-presses it and dragging back presses it again, so releasing
            // outside does not click.
            if (_mouseDownOccured)
                IsPressed = InputUtil.IsElementHot(this);
        }
        /// <summary>
        /// A click happens only if the left button is released over this part. The owner is focused
        /// first, which lets the focus check in OnClick pass for tab-stop buttons.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _mouseDownOccured)
            {
                _mouseDownOccured = false;
                if (InputUtil.IsElementHot(this))
                {
                    _owner.FocusIfAvailable(true);
                    this.OnClick();
                }
                IsPressed = false;
            }
        }
        #endregion

        /// <summary>
        /// Clicks only in menu mode, when the owner is not a tab stop, or when the owner is
        /// focused. Pressed and, in standalone mode, hot are cleared before the owner's click runs.
        /// Hot is restored afterwards unless the click disposed the component.
        /// </summary>
        protected override void OnClick()
        {
            if (CanClick())
                if (_owner.MenuItemMode ||
                    !_owner.TabStop ||
                    _owner.Focused)
                {
                    IsPressed = false;
                    if (!_owner.MenuItemMode)
                        IsHot = false;

                    _owner.OnClick();
                    if (!_owner.MenuItemMode && !_owner.InputComponent.IsDisposed)
                        IsHot = _owner.Focused || InputUtil.IsElementHot(this);
                }
        }
        /// <summary>
        /// Compares the new pressed and hot flags with oldFlags and forwards each real change to
        /// the owner with its notification, so the owner restyles. The null check covers any state
        /// change reported before the constructor assigns _owner.
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            if (_owner != null)
            {
                if (this.IsPressed != ((oldFlags & ElementFlags.Pressed) == ElementFlags.Pressed))
                {
                    _owner.IsPressed = this.IsPressed;
                    _owner.OnPressedChanged();
                }
                if (this.IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
                {
                    _owner.IsHot = this.IsHot;
                    // The owner's OnHotChanged in turn refreshes theme styles and the menu hot
                    // state.
                    _owner.OnHotChanged();
                }
            }
        }
    }
    #endregion
}
