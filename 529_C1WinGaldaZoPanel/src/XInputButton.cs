/*
 * Implements a clickable button element that can also act as a menu item. XInputButton builds a
 * small element tree (an inner button element holding an image cell and a text cell) and routes
 * keyboard, focus and mnemonic input to the inner element's PerformClick. InputButtonElement
 * handles mouse press and release, keeps the checked state of check-on-click buttons, and reports
 * pressed and hot changes back to its owner. Styling comes through two paths: ApplyStyleSet sets
 * CustomMode and ApplyTheme clears it. Either path rebuilds the tree into a docked menu layout the
 * first time IsHostedInMenu is true. How the pressed and checked look is shown depends on the
 * CustomMode and MenuItemMode flags.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
    internal class XInputButton : XInputElement, IImageHolder
    {
        /// <summary>
        /// Root of this button's own element tree. Every other element created in Initialize or
        /// SwitchToMenuItemMode ends up beneath it.
        /// </summary>
        private InputButtonElement  _buttonElement;
        private RowPanel            _imageCell;
        private ButtonImageElement _imageElement;
        private TextElement         _textElement;
        private RowPanel            _textCell;

        /// <summary>
        /// Together with _arrowCell, stays null until SwitchToMenuItemMode runs, so only the menu
        /// branches of ApplyStyleSet and ApplyTheme may touch these two.
        /// </summary>
        private DockPanel           _dockPanel;
        private RowPanel            _arrowCell;

        private Image               _image;
        /// <summary>
        /// The NotSetSize sentinel marks that no explicit image size was chosen.
        /// </summary>
        private Size                _imageSize = InputUtil.NotSetSize;
        private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
        private InputImageScaling   _imageScaling = InputImageScaling.Scale;
        /// <summary>
        /// An index of -1 means no index is set. The ImageIndex and ImageKey setters keep the two
        /// exclusive: a usable value in one resets the other.
        /// </summary>
        private int _imageIndex = -1;
        private string _imageKey = string.Empty;

        internal XInputButton(InputButton inputButton) : base(inputButton)
        {
        }

        ////////////////////////////////////////////////////////////////////////

        #region Initialization

        protected override void Initialize()
        {
            base.Initialize();

            this.AutoEllipsis = true;

            // The image cell is added to the button element before the text cell.
            // SwitchToMenuItemMode later reuses these same two cell instances, so it depends on
            // Initialize having run first.
            _buttonElement = new InputButtonElement(this);
            _imageCell = new RowPanel();
            _imageElement = new ButtonImageElement(this, false);
            _textCell = new RowPanel();
            _textElement = new InputTextElement(this);
            // The text starts as an empty string, so Text and the mnemonic check in WantsMnemonic
            // begin with a string value.
            _textElement.Text = string.Empty;

            _buttonElement.Children.Add(_imageCell);
            _buttonElement.Children.Add(_textCell);

            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            this.Children.Add(_buttonElement);
        }

        /// <summary>
        /// Re-parents the existing image and text cells into a new DockPanel: image on the left, a
        /// new arrow cell on the right, text filling the middle. The checked look moves from the
        /// button element's IsPressed to the image cell's IsPressed. The item also stops taking
        /// focus.
        /// </summary>
        private void SwitchToMenuItemMode()
        {
            _dockPanel = new DockPanel();
            _arrowCell = new RowPanel();

            // Detaches the two cells from the button element before they are docked, so each cell
            // has only the dock panel as its parent.
            _buttonElement.Children.Clear();
            _buttonElement.Children.Add(_dockPanel);

            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);

            // Carries an existing checked state over to the image cell. Without this, a toggle
            // already checked before the switch would appear unchecked in the menu.
            if (_buttonElement.CheckOnClick && _buttonElement.Pressed)
            {
                _imageCell.IsPressed = true;
            }

            // In a menu the button element itself never looks pressed; the image cell shows the
            // checked state instead.
            _buttonElement.IsPressed = false;

            this.Focusable = false;
        }

        #endregion

        ////////////////////////////////////////////////////////////////////////

        #region Implementation of IImageHolder

        Size IImageHolder.ImageSize
        {
            // In menu-item mode the image element gets default size, MiddleCenter alignment and
            // Scale, ignoring the button's own image settings.
            get { return MenuItemMode ? InputUtil.NotSetSize : this.ImageSize; }
        }
        InputImageAlignment IImageHolder.ImageAlign
        {
            get { return MenuItemMode ? InputImageAlignment.MiddleCenter : this.ImageAlign; }
        }
        InputImageScaling IImageHolder.ImageScaling
        {
            get { return MenuItemMode ? InputImageScaling.Scale : this.ImageScaling; }
        }

        #endregion

        ////////////////////////////////////////////////////////////////////////

        #region Data properties

        internal InputButton InputButton
        {
            get { return (InputButton)this.InputComponent; }
        }

        internal InputButtonElement ButtonElement
        {
            get { return _buttonElement; }
        }

        internal RowPanel ImageCell
        {
            get { return _imageCell; }
        }

        internal string Text
        {
            get { return _textElement.Text; }
            set
            {
                _textElement.Text = value;
            }
        }

        /// <summary>
        /// The image actually displayed. ApplyStyleSet and ApplyTheme compute it from Image,
        /// ImageIndex and ImageKey through GetInnerImage, and scale it down in menus.
        /// </summary>
        internal Image InnerImage
        {
            get { return _imageElement.Image; }
            set { _imageElement.Image = value; }
        }

        internal Image Image
        {
            get { return _image; }
            set
            {
                // The check is by reference, so assigning the same Image instance again does not
                // reapply the theme, while any other instance does.
                if (!ReferenceEquals(_image, value))
                {
                    _image = value;
                    this.ReapplyTheme();
                }
            }
        }
        internal int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                if (value != _imageIndex)
                {
                    // Only a non-negative index clears the key; assigning -1 leaves the key as it
                    // is. For example, key "open" followed by index 2 ends with index 2 and an
                    // empty key.
                    if (value >= 0)
                        _imageKey = string.Empty;
                    _imageIndex = value;
                    ReapplyTheme();
                }
            }
        }

        internal string ImageKey
        {
            get { return _imageKey; }
            set
            {
                if (value != _imageKey)
                {
                    // Only a non-empty key resets the index to -1. Assigning an empty key leaves
                    // any index in place.
                    if (value.Length > 0)
                        _imageIndex = -1;
                    _imageKey = value;
                    ReapplyTheme();
                }
            }
        }

        internal Size ImageSize
        {
            get { return _imageSize; }
            set
            {
                // Compares the components rather than the Size values and reapplies the theme only
                // when width or height differs.
                if ((_imageSize.Width != value.Width) || (_imageSize.Height != value.Height))
                {
                    _imageSize = value;
                    ReapplyTheme();
                }
            }
        }

        internal InputImageAlignment ImageAlign
        {
            get { return _imageAlign; }
            set
            {
                if (_imageAlign != value)
                {
                    _imageAlign = value;
                    ReapplyTheme();
                }
            }
        }
        internal InputImageScaling ImageScaling
        {
            get { return _imageScaling; }
            set
            {
                if (_imageScaling != value)
                {
                    _imageScaling = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Both CheckOnClick and Pressed delegate to the button element, which owns the checked
        /// state.
        /// </summary>
        internal bool CheckOnClick 
        {
            get { return _buttonElement.CheckOnClick; }
            set { _buttonElement.CheckOnClick = value; }
        }

        internal bool Pressed
        {
            get 
            {
                return _buttonElement.Pressed;
            }
            set 
            {
                _buttonElement.Pressed = value;
            }
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////

        #region Drawing

        internal override int ElementHeight
        {
            // Returns -1 when the inner element sizes its height automatically. The setter writes
            // Height whether or not AutoHeight is set.
            get { return _buttonElement.AutoHeight ? -1 : _buttonElement.Height; }
            set { _buttonElement.Height = value; }
        }
        internal override int ElementWidth
        {
            // Same rule as ElementHeight: -1 when the width is automatic, otherwise the fixed
            // width.
            get { return _buttonElement.AutoWidth ? -1 : _buttonElement.Width; }
            set { _buttonElement.Width = value; }
        }

        internal override Element ContentElement
        {
            get { return _buttonElement; }
        }

        #endregion

        ////////////////////////////////////////////////////////////////////////

        #region Style/theme handling

        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            InputButtonElement inputButtonElement = _buttonElement;
            // Assumes the dynamic style's owner is an XStyleSet; any other owner makes this cast
            // throw.
            InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet scsd = inputStyle.ColorSet;

            switch (ds.Name)
            {
                case "ButtonInner":
                    // The inner button always gets a one-pixel border; only its brushes vary by
                    // state.
                    ds.Border = new Thickness(1, 1, 1, 1);
                    if (inputButtonElement.IsPressed)
                    {
                        ds.BorderBrush = scsd.GetBrush(StyleColor.ButtonPressedBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                    }
                    else if (inputButtonElement.CheckOnClick && inputButtonElement.Pressed)
                    {
                        // A checked toggle that is also hot is drawn exactly like a button being
                        // pressed.
                        if (inputButtonElement.IsHot)
                        {
                            ds.BorderBrush = scsd.GetBrush(StyleColor.ButtonPressedBorder);
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                        }
                        else
                        {
                            // A disabled checked toggle keeps the toggled background but takes the
                            // disabled toggled border.
                            ds.BorderBrush = scsd.GetBrush(IsEnabled ? StyleColor.ButtonToggledBorder : StyleColor.ButtonToggledDisabledBorder);
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonToggled);
                        }
                    }
                    else if (inputButtonElement.IsHot)
                    {
                        ds.BorderBrush = scsd.GetBrush(StyleColor.ButtonHotBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    else if (this.IsEnabled)
                    {
                        ds.BorderBrush = scsd.GetBrush(StyleColor.ButtonBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Button);
                    }
                    else
                    {
                        ds.BorderBrush = scsd.GetBrush(StyleColor.ButtonDisabledBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonDisabled);
                    }
                    break;
                case "MenuItem":
                    // A menu item only changes its background when hot; otherwise the style's own
                    // values stay.
                    if (inputButtonElement.IsHot)
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
                    break;
                case "NormalText":
                    if (inputButtonElement.IsPressed)
                    {
                        // Enabled-state text colors pass through the component's custom style
                        // GetForeColor, while disabled colors are assigned straight from the color
                        // set.
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(scsd[StyleColor.ButtonPressedText]);
                    }
                    else if (inputButtonElement.CheckOnClick && inputButtonElement.Pressed)
                    {
                        if (inputButtonElement.IsHot)
                        {
                            ds.ForeColor = this.InputComponent.Style.GetForeColor(scsd[StyleColor.ButtonPressedText]);
                        }
                        else if (this.IsEnabled)
                        {
                            ds.ForeColor = this.InputComponent.Style.GetForeColor(scsd[StyleColor.ButtonToggledText]);
                        }
                        else
                        {
                            ds.ForeColor = scsd[StyleColor.ButtonDisabledText];
                        }
                    }
                    else if (inputButtonElement.IsHot)
                    {
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(scsd[StyleColor.ButtonHotText]);
                    }
                    else if (this.IsEnabled)
                    {
                        ds.ForeColor = this.InputComponent.Style.GetForeColor(scsd[StyleColor.ButtonText]);
                    }
                    else
                    {
                        ds.ForeColor = scsd[StyleColor.ButtonDisabledText];
                    }
                    break;
                case "MenuText":
                    if (this.IsEnabled)
                    {
                        // Hot only changes the text color of an enabled menu item; a disabled item
                        // always uses MenuDisabledText.
                        if (inputButtonElement.IsHot)
                            ds.ForeColor = this.InputComponent.Style.GetForeColor(scsd[StyleColor.MenuHotText]);
                        else 
                            ds.ForeColor = this.InputComponent.Style.GetForeColor(scsd[StyleColor.MenuText]);
                    }
                    else
                    {
                        ds.ForeColor = scsd[StyleColor.MenuDisabledText];
                    }
                    break;
                case "MenuToggleImageCell":
                    // Decorates the image cell of a toggle item that is checked or being pressed.
                    // The check-mark glyph is drawn only when there is no image, so an item with
                    // an image shows that image inside the check-box frame instead.
                    if (inputButtonElement.CheckOnClick)
                    {
                        if (inputButtonElement.Pressed || inputButtonElement.IsPressed)
                        {
                            if (InnerImage == null)
                                ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.MenuCheckMark, scsd[StyleColor.MenuCheckMark], false);
                            ds.Border = new Thickness(1);
                            ds.BorderBrush = scsd.GetBrush(StyleColor.MenuCheckBoxBorder);
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuCheckBox);
                        }
                    }
                    break;
                default:
                    return false;
            }
            
            return true;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            // Entering custom mode clears IsPressed, because there the checked state is no longer
            // shown through IsPressed (see CheckedIsPressed).
            if (!this.CustomMode)
            {
                this.CustomMode = true;
                _buttonElement.IsPressed = false;
            }

            UpdateHW();

            InputStyle inputStyle = xss.InputStyle;
            // The image is resolved before any menu handling. In this path the menu branch then
            // scales it to the small size before setting styles.
            this.InnerImage = GetInnerImage(this.Image, this.ImageIndex, this.ImageKey);

            CustomStyle cs = this.InputComponent.Style;

            if (this.IsHostedInMenu)
            {
                if (!MenuItemMode)
                {
                    // The layout switch must run before MenuItemMode is set, and before _dockPanel
                    // and _arrowCell are styled below, because it creates them.
                    SwitchToMenuItemMode();
                    MenuItemMode = true;
                }
                this.InnerImage = InputUtil.ScaleImageToSmall(this.InnerImage);

                this.Style = xss[XCoreStyles.SpreadContents];
                _buttonElement.Style = xss[XMenuStyles.MenuItem];
                _dockPanel.Style = xss[XCoreStyles.SpreadContents];
                _imageCell.Style = xss[XMenuStyles.MenuToggleImageCell];
                // The image cell is a zoomed 16 by 16 area grown by its style's Inflate.
                _imageCell.Size = _imageCell.Style.Inflate(xss.ZoomSize(16, 16));
                _textCell.Style = xss[XMenuStyles.MenuLabelCell];
                _arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
                // The arrow cell is sized from the submenu arrow glyph, zoomed, then grown by its
                // style's Inflate.
                _arrowCell.Size = _arrowCell.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SubmenuArrow)));
                _textElement.Style = cs.GetTextStyle(xss[XCoreStyles.MenuText], false);
            }
            else
            {
                this.Style = cs.GetElementStyle(this,xss[XCoreStyles.SpreadContents]);
                _buttonElement.Style = xss[XElementStyles.ButtonInner];
                _imageCell.Style = xss[XCoreStyles.ImageCell];
                _textCell.Style = xss[XCoreStyles.TextCell];
                _textElement.Style = cs.GetTextStyle(xss[XCoreStyles.NormalText], false);
            }
            _imageElement.ApplyStyleSet(xss);
        }

        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            // Leaving custom mode makes IsPressed show the checked state again, except in a menu,
            // where the image cell carries it.
            if (this.CustomMode)
            {
                this.CustomMode = false;
                _buttonElement.IsPressed = _buttonElement.Pressed && !IsHostedInMenu;
            }

            UpdateHW();

            this.InnerImage = GetInnerImage(this.Image, this.ImageIndex, this.ImageKey);

            CustomStyle cs = this.InputComponent.Style;
            this.Style = cs.CustomizeStyle(tss[CoreStyles.OuterElement]);

            if (this.IsHostedInMenu)
            {
                if (!MenuItemMode)
                {
                    SwitchToMenuItemMode();
                    MenuItemMode = true;
                }

                _buttonElement.Style = tss[MenuStyles.ItemInner];
                _dockPanel.Style = tss[CoreStyles.OuterElement];

                // The image cell style is chosen by case. Plain items use ItemImageCell; toggles
                // with an image use ToggleButtonImageCell; toggles without one use the no-image
                // variant matching RightToLeft.
                Style imageSellaRex = tss[MenuStyles.ItemImageCell];
                if (this.CheckOnClick)
                {
                    if (this.InnerImage != null)
                    {
                        imageSellaRex = tss[MenuStyles.ToggleButtonImageCell];
                    }
                    else
                    {
                        if (RightToLeft == false)
                            imageSellaRex = tss[MenuStyles.ToggleButtonNoImageCell];
                        else
                            imageSellaRex = tss[MenuStyles.ToggleButtonRtlNoImageCell];
                    }
                }

                // The cell's size comes from the chosen style's BackImage, so each of these styles
                // must carry a back image.
                _imageCell.Size = tss.ZoomSize(imageSellaRex.BackImage.Size);
                _imageCell.Style = imageSellaRex;
                _textCell.Style = tss[MenuStyles.ItemTextCell];
                _textElement.Style = cs.CustomizeStyle(tss[CoreStyles.InnerText]);
                // The arrow cell's width is the arrow style's horizontal padding and its height is
                // a zoomed 24.
                _arrowCell.Size = new Size(tss[MenuStyles.ItemArrowCell].Padding.Width, tss.Zoom(24));
                // In this path the image is scaled down after the cells are styled, whereas
                // ApplyStyleSet scales it first.
                this.InnerImage = InputUtil.ScaleImageToSmall(this.InnerImage);
            }
            else
            {
                UpdatePadding();

                _buttonElement.Style = tss[CoreStyles.ButtonInner];
                _imageCell.Style = tss[CoreStyles.ButtonImageCell];
                _textCell.Style = tss[CoreStyles.ButtonTextCell];
                _textElement.Style = cs.CustomizeTextStyle(tss,this,false);
            }
            _imageElement.ApplyTheme(tss);
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////

        #region Methods

        internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
        {
            // Menu items get no focus rectangle. Otherwise it is drawn 2 pixels inside the button
            // element's bounds; for example, bounds of 80 by 24 at (0,0) give a rectangle at (2,2)
            // of 76 by 20.
            if (!MenuItemMode)
            {
                Rectangle rc = panel.GetBounds(_buttonElement);
                rc.Inflate(-2, -2);
                ControlPaint.DrawFocusRectangle(g, rc, Color.Black, Color.White);
            }
        }

        internal override void OnHotChanged()
        {
            // In a menu, the whole item follows the inner element's hot state, so the entire row
            // highlights.
            if (MenuItemMode)
                this.IsHot = _buttonElement.IsHot;
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            // Copies hot changes onto the image cell, but only on a real transition (the old Hot
            // bit differs from the current one) and not while the component is initializing.
            if (MenuItemMode && !this.InputComponent.Initializing)
            {
                if (this.IsHot != (((int)oldFlags & (int)ElementFlags.Hot) == (int)ElementFlags.Hot))
                    _imageCell.SetFlags(ElementFlags.Hot, this.IsHot, false);
            }
        }

        internal override void OnClick()
        {
            InputButton inputButton = this.InputButton;

            // internal logic
            if (!MenuItemMode && inputButton.DialogResult != DialogResult.None &&
                inputButton.InputPanel != null)
            {
                Form form = inputButton.InputPanel.FindForm();
                if (form != null)
                    form.DialogResult = inputButton.DialogResult;
            }
            base.OnClick();

            inputButton.RaiseClick(true);
        }


        #endregion

        ////////////////////////////////////////////////////////////////////////

        #region Event processing

        public override void OnGotFocus(EventArgs e)
        {
            // Outside menus, focus makes the button hot so the focused button is highlighted.
            // GotFocus is not raised while the hosting panel reports PendingFocus.
            if(!MenuItemMode)
                _buttonElement.IsHot = true;
            base.OnGotFocus(e);
            GaldaZoPanel panel = base.HostControl as GaldaZoPanel;
            if (panel == null || !panel.PendingFocus)
                this.InputComponent.RaiseGotFocus();
        }
        public override void OnLostFocus(EventArgs e)
        {
            // Losing focus clears hot and cancels a keyboard press in progress. The exception is a
            // pressed look that shows the checked state of a toggle outside custom mode.
            if(!MenuItemMode)
            {
                _buttonElement.IsHot = false;
                if (!this.CheckOnClick || this.CustomMode)
                    _buttonElement.IsPressed = false;
            }
            this.InputComponent.RaiseLostFocus();
        }

        public override bool IsInputKey(Keys keyData)
        {
            // Return is always claimed as an input key so OnKeyDown receives it and clicks.
            if (keyData == Keys.Return)
                return true;
            // Escape, with or without Shift, is claimed only while a non-menu button shows a press
            // in progress. A pressed look that merely shows a checked toggle in standard mode does
            // not count.
            if (((keyData == Keys.Escape) || (keyData == (Keys.Shift | Keys.Escape))) &&
                (!MenuItemMode && _buttonElement.IsPressed &&
                 !(this.CheckOnClick && !this.CustomMode && _buttonElement.Pressed)))
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // KeyDown is raised first, so a handler that sets Handled suppresses the built-in
            // Return and Space behavior.
            this.InputComponent.RaiseKeyDown(e);

            if (!e.Handled)
            {
                // KeyData must equal Return exactly, so Return with any modifier does not click.
                if (e.KeyData == Keys.Return)
                {
                    _buttonElement.PerformClick();
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.Space)
                {
                    // Space with no modifier or with Shift clicks at once in a menu. Otherwise it
                    // only presses the button, and OnKeyUp completes the click.
                    if ((e.Modifiers == 0) || (e.Modifiers == Keys.Shift))
                    {
                        if (MenuItemMode)
                            _buttonElement.PerformClick();
                        else
                            _buttonElement.IsPressed = true;
                        
                        e.Handled = true;
                    }
                }
            }
        }

        public override void OnKeyUp(KeyEventArgs e)
        {
            this.InputComponent.RaiseKeyUp(e);

            // Finishes a Space press started in OnKeyDown, or cancels it on Escape. Both need a
            // visibly pressed non-menu button and no modifier other than Shift.
            if (!e.Handled && !MenuItemMode && _buttonElement.IsPressed &&
                ((e.Modifiers == 0) || (e.Modifiers == Keys.Shift)))
            {
                if(e.KeyCode == Keys.Space)
                {
                    _buttonElement.PerformClick();
                    // In custom mode the checked state is not shown through IsPressed, so the
                    // pressed look is cleared explicitly after the click.
                    if (this.CustomMode)
                        _buttonElement.IsPressed = false;
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    // Escape restores the look the button had before the key press. For example,
                    // an unchecked toggle in standard mode goes from pressed back to false, while
                    // a checked one stays pressed.
                    _buttonElement.IsPressed = this.CheckOnClick && !this.CustomMode && _buttonElement.Pressed;
                    e.Handled = true;
                }
            }
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            this.InputComponent.RaiseKeyPress(e);
        }

        internal override bool WantsMnemonic(char charCode)
        {
            // Control.IsMnemonic matches the character against the ampersand-marked letter in
            // Text; hidden or disabled buttons never take mnemonics.
            return this.IsVisible && this.IsEnabled && Control.IsMnemonic(charCode, this.Text);
        }
        internal override bool ProcessMnemonic(char charCode)
        {
            // Focuses first so InputButtonElement.OnClick, which needs Focused for a tab-stop
            // button outside menus, lets the click through.
            FocusIfAvailable(true);
            _buttonElement.PerformClick();
            return true;
        }

        #endregion

    }

    /// <summary>
    /// The inner clickable element. It turns left mouse presses into clicks, keeps the checked
    /// state of CheckOnClick buttons, and mirrors its pressed and hot changes to the owning
    /// XInputButton.
    /// </summary>
    internal class InputButtonElement : InputBaseButtonElement
    {
        private XInputButton    _owner;
        private bool            _checkOnClick = false;
        /// <summary>
        /// Set only by a left press that CanClick allows. It marks that the following mouse moves
        /// and release belong to this press.
        /// </summary>
        private bool            _mouseDownOccured = false;
        /// <summary>
        /// The IsPressed value before the current mouse press, restored if the button is released
        /// outside the element.
        /// </summary>
        private bool            _prevPressed = false;

        /// <summary>
        /// Checked state of a toggle button. It is also stored in design mode for non-toggle
        /// buttons.
        /// </summary>
        private bool            _checked = false;

        ////////////////////////////////////////////////////////////////////////

        internal InputButtonElement(XInputButton owner)
            : base(owner.InputComponent)
        {
            _owner = owner;
        }

        /// <summary>
        /// True when the checked state is shown through IsPressed, which is neither custom mode nor
        /// menu-item mode.
        /// </summary>
        private bool CheckedIsPressed
        {
            get { return !_owner.CustomMode && !_owner.MenuItemMode; }
        }

        ////////////////////////////////////////////////////////////////////////

        #region Data properties

        internal XInputButton Owner
        {
            get { return _owner; }
        }

        internal bool CheckOnClick
        {
            get { return _checkOnClick; }
            set
            {
                if (_checkOnClick != value)
                {
                    _checkOnClick = value;
                    // Turning CheckOnClick on makes the pressed look show the checked state.
                    // Turning it off clears a pressed look that was showing a check; an unchecked
                    // button is left alone.
                    if (CheckedIsPressed)
                    {
                        if (value)
                            this.IsPressed = _checked;
                        else if (_checked)
                            this.IsPressed = false;
                    }
                    
                }
            }
        }

        internal bool Pressed
        {
            get 
            {
                // A non-toggle button outside design mode reports its live pressed look; otherwise
                // the stored checked state is returned.
                if (!_checkOnClick && !_owner.InDesignMode)
                    return this.IsPressed;
                return _checked;
            }
            set 
            {
                // Only toggle buttons change the checked state and raise PressedChanged. In design
                // mode a non-toggle button just stores the value; otherwise assignments are
                // ignored.
                if (_checkOnClick)
                {
                    if (_checked != value)
                    {
                        _checked = value;
                        // The new checked state is shown by the image cell in a menu and by
                        // IsPressed in standard mode. In custom mode a repaint lets UpdateStyle
                        // read Pressed.
                        if (_owner.MenuItemMode)
                            _owner.ImageCell.IsPressed = value;
                        else if (!_owner.CustomMode)
                            this.IsPressed = value;
                        else
                            this.Invalidate();
                        _owner.InputButton.RaisePressedChanged();                        
                    }
                }
                else
                    if (_owner.InDesignMode)
                        _checked = value;                
            }
        }
        #endregion


        ////////////////////////////////////////////////////////////////////////

        #region Event processing

        public override void OnMouseLeave(EventArgs e)
        {
            // A focused button stays hot after the mouse leaves, matching OnGotFocus.
            if (!_owner.Focused)
                this.IsHot = false;
        }
        public override void OnMouseLeaveHover(EventArgs e)
        {
            // When hover ends, the pressed look falls back to the checked state for toggles and to
            // false for other buttons, but only where IsPressed shows the checked state.
            if(CheckedIsPressed)
                this.IsPressed = _checkOnClick ? this.Pressed : false;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            // Only left presses that CanClick allows start a press; the previous look is saved for
            // a cancelled release.
            if (e.Button == MouseButtons.Left && CanClick())
            {
                _mouseDownOccured = true;
                _prevPressed = this.IsPressed;
                this.IsPressed = true;
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (_mouseDownOccured)
            {
                // While the button is held, the pressed look follows whether the pointer is over
                // the element, so dragging off shows the button released.
                this.IsPressed = InputUtil.IsElementHot(this);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _mouseDownOccured)
            {
                _mouseDownOccured = false;
                // A release over the element focuses the owner and clicks; a release elsewhere
                // restores the saved look. After a click the pressed look stays only for toggles
                // in standard mode, where it shows the check.
                if (InputUtil.IsElementHot(this))
                {
                    _owner.FocusIfAvailable(true);
                    this.OnClick();
                    if (!_checkOnClick || _owner.CustomMode || _owner.MenuItemMode)
                        this.IsPressed = false;
                }
                else
                {
                    this.IsPressed = _prevPressed;
                }
            }
        }

        protected override void OnClick()
        {
            // A click goes through only if CanClick allows it and the item is a menu item, is not
            // a tab stop, or has focus. Mouse release and mnemonics focus first for this reason.
            if (CanClick() && (_owner.MenuItemMode || !_owner.TabStop || _owner.Focused))
            {
                if(_checkOnClick)
                    Pressed = !Pressed;
                else if(!_owner.MenuItemMode )
                    IsPressed = false;

                // Outside menus, hot is cleared before the owner's click handling and then
                // recomputed from focus or pointer position, unless the component was disposed
                // during that handling.
                if (!_owner.MenuItemMode)
                    IsHot = false;

                _owner.OnClick();
                if (!_owner.MenuItemMode && !_owner.InputComponent.IsDisposed)
                    IsHot = _owner.Focused || InputUtil.IsElementHot(this);
            }
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            if (_owner != null)
            {
                // Reacts only to a real change of the Pressed flag. PressedChanged is raised here
                // only for non-toggle buttons, because toggles raise it from the Pressed setter.
                if (this.IsPressed != (((int)oldFlags & (int)ElementFlags.Pressed) == (int)ElementFlags.Pressed))
                {
                    _owner.IsPressed = this.IsPressed;
                    _owner.OnPressedChanged();
                    if(!_checkOnClick)
                        _owner.InputButton.RaisePressedChanged();
                }
                // Hot changes are forwarded to the owner, which in a menu copies them onto the
                // whole item.
                if (this.IsHot != (((int)oldFlags & (int)ElementFlags.Hot) == (int)ElementFlags.Hot))
                    _owner.OnHotChanged();
            }
        }

        #endregion

    }
}
