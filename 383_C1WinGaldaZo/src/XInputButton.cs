/*
 * Provides a button element that is drawn either as a push button or, when hosted in a menu, as a
 * menu item. XInputButton builds a tree in which an InputButtonElement holds an image cell and a
 * text cell. The first time it is themed inside a menu, it rebuilds that tree into a dock panel
 * with the image on the left, an arrow cell on the right and the text filling the rest. Its image
 * and check properties store the new value and call ReapplyTheme, and ApplyTheme then picks styles
 * and resolves the image. InputButtonElement handles clicks and check toggling and pushes its
 * pressed and hot state back to the owner, which forwards that state to its cells. The file also
 * holds a repeat button element that clicks only while the left button is held over it, and a dock
 * panel that reports hot changes to its owner.
 */
using System;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.GaldaZo
{
    internal class XInputButton : XInputElement, IImageHolder
    {
        #region constructor
        internal XInputButton(IDropDownItem dropDownItem)
            : base(dropDownItem)
        { }

        /// <summary>
        /// Builds the push-button layout: the button element stacks the image cell and the text
        /// cell horizontally, and each cell holds one content element.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            AutoEllipsis = true;

            _buttonElement = new InputButtonElement(this);
            _imageCell = new RowPanel();
            _imageElement = new ButtonImageElement(this);
            _textCell = new RowPanel();
            _textElement = new InputTextElement(this);
            _textElement.Text = String.Empty;

            _buttonElement.Children.Add(_imageCell);
            _buttonElement.Children.Add(_textCell);

            _imageCell.Children.Add(_imageElement);
            _textCell.Children.Add(_textElement);
            Children.Add(_buttonElement);
        }

        /// <summary>
        /// Reuses the dock panel across calls and clears its children, so a later right-to-left
        /// change can rebuild the layout; the arrow cell is recreated on every call. Pressed is
        /// cleared and the button stops taking focus.
        /// </summary>
        private void SwitchToMenuItemMode()
        {
            if (_dockPanel != null)
                _dockPanel.Children.Clear();
            else
                _dockPanel = new DockPanel();
            _arrowCell = new RowPanel();
            _buttonElement.Children.Clear();
            _buttonElement.Children.Add(_dockPanel);

            _dockPanel.AddChild(_imageCell, DockStyle.Left);
            _dockPanel.AddChild(_arrowCell, DockStyle.Right);
            _dockPanel.AddChild(_textCell, DockStyle.Fill);

            _buttonElement.IsPressed = false;            
            Focusable = false;
        }

        /// <summary>
        /// In menu mode the holder reports fixed defaults (unset size, centered, scaled) instead of
        /// the button's own image settings. ApplyTheme separately scales the menu image to 16x16.
        /// </summary>
        Size IImageHolder.ImageSize
        {
            get { return MenuItemMode ? InputUtil.NotSetSize : ImageSize; }
        }

        InputImageAlignment IImageHolder.ImageAlign
        {
            get { return MenuItemMode ? InputImageAlignment.MiddleCenter : ImageAlign; }
        }

        InputImageScaling IImageHolder.ImageScaling
        {
            get { return MenuItemMode ? InputImageScaling.Scale : ImageScaling; }
        }
        #endregion

        #region Data members

        private InputButtonElement _buttonElement;
        private RowPanel _imageCell;
        private ButtonImageElement _imageElement;
        private TextElement _textElement;
        private RowPanel _textCell;
        private DockPanel _dockPanel;
        private RowPanel _arrowCell;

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
            set { _textElement.Text = value; }
        }

        /// <summary>
        /// The image actually shown, which ApplyTheme resolves from Image, ImageIndex and ImageKey;
        /// Image keeps the value the caller set.
        /// </summary>
        internal Image InnerImage
        {
            get { return _imageElement.Image; }
            set { _imageElement.Image = value; }
        }

        private Image _image = null;

        internal Image Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// ImageIndex and ImageKey exclude each other: a non-negative index clears the key, and a
        /// non-empty key resets the index to -1. Setting -1 or an empty string leaves the other
        /// value as it is.
        /// </summary>
        private int _imageIndex = -1;
        internal int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                if (value != _imageIndex)
                {
                    if (value >= 0)
                        _imageKey = String.Empty;
                    _imageIndex = value;
                    ReapplyTheme();
                }
            }
        }

        private string _imageKey = String.Empty;
        internal string ImageKey
        {
            get { return _imageKey; }
            set
            {
                if (value != _imageKey)
                {
                    if (value.Length > 0)
                        _imageIndex = -1;
                    _imageKey = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Compared by width and height; any change re-themes the button.
        /// </summary>
        Size _imageSize = InputUtil.NotSetSize;
        internal Size ImageSize
        {
            get { return _imageSize; }
            set
            {
                if (_imageSize.Width != value.Width || _imageSize.Height != value.Height)
                {
                    _imageSize = value;
                    ReapplyTheme();
                }
            }
        }

        InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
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

        InputImageScaling _imageScaling = InputImageScaling.Scale;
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
        /// Both check properties are stored on the button element, which also updates the pressed
        /// state. Re-theming lets menu mode pick the toggle image cell style.
        /// </summary>
        internal bool CheckOnClick
        {
            get { return _buttonElement.CheckOnClick; }
            set
            {
                if (_buttonElement.CheckOnClick != value)
                {
                    _buttonElement.CheckOnClick = value;
                    ReapplyTheme();
                }
            }
        }

        internal bool Checked
        {
            get { return _buttonElement.Checked; }
            set
            {
                if (_buttonElement.Checked != value)
                {
                    _buttonElement.Checked = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Returns -1 to signal automatic sizing; the setter writes the height even while auto
        /// sizing is on.
        /// </summary>
        internal override int ElementHeight
        {
            get { return _buttonElement.AutoHeight ? -1 : _buttonElement.Height; }
            set { _buttonElement.Height = value; }
        }

        internal override int ElementWidth
        {
            get { return _buttonElement.AutoWidth ? -1 : _buttonElement.Width; }
            set { _buttonElement.Width = value; }
        }

        internal override Element ContentElement
        {
            get { return _buttonElement; }
        }
        #endregion

        #region Theme

        /// <summary>
        /// Resolves the displayed image first, because the menu branch chooses the image cell style
        /// according to whether InnerImage is null.
        /// </summary>
        internal override void ApplyTheme(InputTheme theme)
        {
            InnerImage = GetInnerImage(Image, ImageIndex, ImageKey);

            CustomStyle customStyle = InputComponent.Style;
            Style = customStyle.CustomizeStyle(theme[CoreStyles.OuterElement]);
            // Switches to the dock layout the first time the button is themed in a menu, and again
            // whenever the theme's right-to-left setting differs from the current one.
            if (IsHostedInMenu)
            {
                if (!MenuItemMode || RightToLeft != theme.RightToLeft)
                {
                    SwitchToMenuItemMode();
                    MenuItemMode = true;
                    RightToLeft = theme.RightToLeft;
                }

                _buttonElement.Style = theme[MenuStyles.ItemInner];
                _dockPanel.Style = theme[CoreStyles.OuterElement];
                // The image cell style is the plain item cell, or, for an enabled CheckOnClick
                // item, the toggle style with or without an image.
                Style imageSellaRex = theme[MenuStyles.ItemImageCell];
                if (CheckOnClick && Enabled)
                {
                    if (InnerImage != null)
                        imageSellaRex = theme[MenuStyles.ToggleButtonImageCell];
                    else
                        imageSellaRex = theme[MenuStyles.ToggleButtonNoImageCell];
                }
                // A non-negative SubmenuImageBarWidth fixes the image bar width, with a height of
                // 16, and styles the bar from the theme's submenu colors instead of a back image.
                // An empty color leaves that part of the style as the theme supplied it.
                if (theme.SubmenuImageBarWidth > -1)
                {
                    Size size = new Size(theme.SubmenuImageBarWidth, 16);
                    _imageCell.Size = size;

                    imageSellaRex.BackImage = null;
                    if (theme.SubmenuImageBarBackColor != Color.Empty)
                    {
                        imageSellaRex.BackColor = theme.SubmenuImageBarBackColor;
                        // Pressed keeps the bar color, while the hot and disabled states turn
                        // transparent.
                        imageSellaRex.Pressed.BackColor = imageSellaRex.BackColor;
                        imageSellaRex.Disabled.BackColor = Color.Transparent;
                        imageSellaRex.Hot.BackColor = Color.Transparent;
                    }
                    if (theme.SubmenuImageBarSeparatorColor != Color.Empty)
                    {
                        imageSellaRex.BorderEdges.Right = theme.SubmenuImageBarSeparatorColor;
                        // A one-pixel border on the right edge only draws the separator; the
                        // pressed and disabled states copy it so it shows in those states too.
                        imageSellaRex.Border = new Thickness(0, 0, 1, 0);
                        imageSellaRex.Pressed.Border = imageSellaRex.Border;
                        imageSellaRex.Pressed.BorderEdges = imageSellaRex.BorderEdges;
                        imageSellaRex.Disabled.Border = imageSellaRex.Border;
                        imageSellaRex.Disabled.BorderEdges = imageSellaRex.BorderEdges;
                    }
                }
                else
                {
                    // Otherwise the cell takes the back image's size if there is one, and the
                    // separator and background come from the theme's image bar brushes. The
                    // separator brush is cast to SolidBrush to read its color.
                    if (imageSellaRex.BackImage != null)
                    {
                        _imageCell.Size = imageSellaRex.BackImage.Size;
                    }
                    imageSellaRex.BorderEdges.Right = ((SolidBrush)theme.GetBrush(InputThemeBrush.ImageBarSeparator)).Color;
                    imageSellaRex.Border = new Thickness(0, 0, 1, 0);
                    imageSellaRex.Pressed.Border = imageSellaRex.Border;
                    imageSellaRex.Pressed.BorderEdges = imageSellaRex.BorderEdges;

                    imageSellaRex.Disabled.Border = imageSellaRex.Border;
                    imageSellaRex.Disabled.BorderEdges = imageSellaRex.BorderEdges;

                    imageSellaRex.BackBrush = theme.GetBrush(InputThemeBrush.ImageBarBackground);
                    imageSellaRex.Pressed.BackBrush = imageSellaRex.BackBrush;
                    imageSellaRex.Disabled.BackBrush = imageSellaRex.BackBrush;
                }
                _imageCell.Style = imageSellaRex;
                _textCell.Style = theme[MenuStyles.ItemTextCell];
                _textElement.Style = customStyle.CustomizeStyle(theme[CoreStyles.InnerText]);
                // The arrow cell's width is the theme arrow cell's horizontal padding, and its
                // height is 24.
                _arrowCell.Size = new Size(theme[MenuStyles.ItemArrowCell].Padding.Width, 24);

                // Menu images are always drawn at 16x16, whatever ImageSize says.
                InnerImage = InputUtil.ScaleImageTo16x16(this.InnerImage);
            }
            else
            {
                // In push-button mode, padding is refreshed and the text style comes from
                // CustomizeTextStyle rather than from the menu text cell style.
                UpdatePadding();
                _buttonElement.Style = theme[CoreStyles.ButtonInner];
                _imageCell.Style = theme[CoreStyles.ButtonImageCell];
                _textCell.Style = theme[CoreStyles.ButtonTextCell];
                _textElement.Style = customStyle.CustomizeTextStyle(theme, this, false);
            }
            _imageElement.ApplyTheme(theme);
        }
        #endregion

        #region Overridden members

        /// <summary>
        /// In menu mode the whole item shows as hot whenever the button element is hot.
        /// </summary>
        internal override void OnHotChanged()
        {
            if (MenuItemMode)
                // TFS 109275
                IsHot = _buttonElement.IsHot;
        }

        /// <summary>
        /// Each test reads as IsHot ^ ((oldFlags &amp; Hot) == Hot), because == binds tighter than
        /// ^, so it is true only when that flag changed. The new state is then copied to the image
        /// cell, text cell and text element so they draw hot or pressed together with the button.
        /// </summary>
        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            // TFS 109275
            if ((IsHot ^ (oldFlags & Element.ElementFlags.Hot) == Element.ElementFlags.Hot))
            {
                _imageCell.SetFlags(Element.ElementFlags.Hot, IsHot, false);
                _textCell.SetFlags(Element.ElementFlags.Hot, IsHot, false);
                _textElement.SetFlags(Element.ElementFlags.Hot, IsHot, false);
            }
            if ((IsPressed ^ (oldFlags & Element.ElementFlags.Pressed) == Element.ElementFlags.Pressed))
            {
                _imageCell.SetFlags(Element.ElementFlags.Pressed, IsPressed, false);
                _textCell.SetFlags(Element.ElementFlags.Pressed, IsPressed, false);
                _textElement.SetFlags(Element.ElementFlags.Pressed, IsPressed, false);
            }
        }

        /// <summary>
        /// Keeps the component's Checked in step with the element's check state before the press is
        /// processed.
        /// </summary>
        internal override void OnBeforePressed()
        {
            base.OnBeforePressed();
            IDropDownItem item = InputComponent;
            if (item.Checked != Checked)
                item.Checked = Checked;
        }

        /// <summary>
        /// For a button inside a split button, sets the DialogResult of the form hosting that split
        /// button's control to this item's DialogResult before raising Click. If no form is found,
        /// the click is still raised.
        /// </summary>
        internal override void OnClick()
        {
            IDropDownItem item = InputComponent;
            if (item.SplitButton != null)
            {
                Form form = item.SplitButton.Control.FindForm();
                if (form != null)
                    form.DialogResult = InputComponent.DialogResult;
            }
            InputComponent.RaiseClick(true);
            base.OnClick();
        }

        /// <summary>
        /// Outside menu mode, focus is shown as hot; in menu mode, focus leaves the hot state
        /// alone.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            if (!MenuItemMode)
            {
                _buttonElement.IsHot = true;
            }
            base.OnGotFocus(e);
            InputComponent.RaiseGotFocus();
        }

        /// <summary>
        /// Losing focus releases a pressed push button unless CheckOnClick is set, in which case
        /// pressed shows the checked state and is kept.
        /// </summary>
        public override void OnLostFocus(EventArgs e)
        {
            if (!MenuItemMode)
            {
                _buttonElement.IsHot = false;
                if (!CheckOnClick)
                    _buttonElement.IsPressed = false;
            }
            base.OnLostFocus(e);
            InputComponent.RaiseLostFocus();
        }

        /// <summary>
        /// Return is always claimed as an input key. Escape and Space are claimed only while a push
        /// button is pressed, so the Space key-up and an Escape cancel reach OnKeyUp.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Return || ((keyData == Keys.Escape || keyData == Keys.Space)
                && !MenuItemMode && _buttonElement.IsPressed))
                return true;
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Component KeyDown handlers run first and can suppress the built-in behavior by setting
        /// Handled. Return clicks at once. Space with no modifier, or with Shift only, clicks a
        /// menu item at once but only presses a push button, whose click waits for key-up.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            InputComponent.RaiseKeyDown(e);
            if (!e.Handled)
            {
                if (e.KeyData == Keys.Return)
                {
                    _buttonElement.PerformClick();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Space && (e.Modifiers == Keys.None || (e.Modifiers == Keys.Shift)))
                {
                    if (MenuItemMode)
                        _buttonElement.PerformClick();
                    else
                        _buttonElement.IsPressed = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Completes a Space press started in OnKeyDown: Space clicks, and Escape releases the
        /// button without clicking. Nothing happens unless the push button is still pressed.
        /// </summary>
        public override void OnKeyUp(KeyEventArgs e)
        {
            InputComponent.RaiseKeyUp(e);
            if (!e.Handled && !MenuItemMode && _buttonElement.IsPressed && (e.Modifiers == Keys.None || (e.Modifiers == Keys.Shift)))
            {
                if (e.KeyCode == Keys.Space)
                {
                    _buttonElement.PerformClick();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    _buttonElement.IsPressed = false;
                    e.Handled = true;
                }
            }
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            InputComponent.RaiseKeyPress(e);
        }

        /// <summary>
        /// True when the button is visible and enabled and Control.IsMnemonic finds charCode as the
        /// ampersand-marked character in Text.
        /// </summary>
        internal override bool WantsMnemonic(char charCode)
        {
            if (IsVisible && IsEnabled && Control.IsMnemonic(charCode, Text))
                return true;
            return false;
        }

        /// <summary>
        /// Focuses the button if possible, then clicks it; the mnemonic is always reported as
        /// processed.
        /// </summary>
        internal override bool ProcessMnemonic(char charCode)
        {
            FocusIfAvailable(true);
            _buttonElement.PerformClick();
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Button element that holds the check state, toggles it on click when CheckOnClick is set, and
    /// pushes pressed and hot changes to the owning XInputButton.
    /// </summary>
    internal class InputButtonElement : InputBaseButtonElement
    {
        #region constructor
        private XInputButton _owner;
        private bool _checkOnClick;
        private bool _checked;

        internal InputButtonElement(XInputButton owner)
        {
            _owner = owner;
        }

        internal XInputButton Owner
        {
            get { return _owner; }
        }
        #endregion
        #region Properties

        /// <summary>
        /// Outside menu mode, pressed mirrors checked: turning CheckOnClick on presses a checked
        /// button, and turning it off releases one.
        /// </summary>
        internal bool CheckOnClick
        {
            get { return _checkOnClick; }
            set
            {
                if (_checkOnClick != value)
                {
                    _checkOnClick = value;
                    if (!_owner.MenuItemMode)
                    {
                        if (value)
                            IsPressed = _checked;
                        else if (_checked)
                            IsPressed = false;
                    }
                }
            }
        }

        /// <summary>
        /// Hides the base Checked. While CheckOnClick is on, the owner's image cell is pressed
        /// exactly when the button is checked.
        /// </summary>
        internal new bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    if (_checkOnClick)
                        _owner.ImageCell.IsPressed = value;
                }
            }
        }
        #endregion

        #region Events Handling
        /// <summary>
        /// A focused owner stays hot after the mouse leaves, which matches OnGotFocus setting hot
        /// on focus.
        /// </summary>
        public override void OnMouseLeave(EventArgs e)
        {
            // TFS 99572
            if (!_owner.Focused)
                IsHot = false;
        }

        /// <summary>
        /// For push buttons, restores pressed to the checked state for toggle buttons or releases
        /// it otherwise; menu items are left alone.
        /// </summary>
        public override void OnMouseLeaveHover(EventArgs e)
        {
            if (!_owner.MenuItemMode)
                IsPressed = _checkOnClick ? Checked : false;
        }

        /// <summary>
        /// Menu items click on left mouse up and are then released.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _owner.MenuItemMode)
            {
                OnClick();
                this.IsPressed = false;
            }
        }

        /// <summary>
        /// Clicks are ignored for a push button that is a tab stop but does not have focus; menu
        /// items, and buttons that are not tab stops, always click. The check state toggles before
        /// the owner raises Click, so Click handlers see the new state.
        /// </summary>
        protected override void OnClick()
        {
            if (_owner.MenuItemMode || !_owner.TabStop || _owner.Focused)
            {
                if (_checkOnClick)
                    Checked = !Checked;
                if (!_owner.MenuItemMode)
                    IsHot = false;
                _owner.OnClick();
            }
        }

        /// <summary>
        /// Uses the same precedence as XInputButton.OnStateChanged, so each test is true only when
        /// that flag changed. Pressed is copied to the owner and announced, while hot is only
        /// announced; in menu mode XInputButton copies hot itself.
        /// </summary>
        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            if (_owner != null)
            {
                if (IsPressed ^ (oldFlags & Element.ElementFlags.Pressed) == Element.ElementFlags.Pressed)
                {
                    _owner.IsPressed = IsPressed;
                    _owner.OnPressedChanged();
                }
                if ((IsHot ^ (oldFlags & Element.ElementFlags.Hot) == Element.ElementFlags.Hot))
                    _owner.OnHotChanged();
            }
        }
        #endregion
    }

    /// <summary>
    /// Hit-testable horizontal stack whose PerformClick, used for keyboard and mnemonic clicks,
    /// runs the subclass's OnClick. Mouse entry marks it hot.
    /// </summary>
    internal abstract class InputBaseButtonElement : StackPanel
    {
        internal InputBaseButtonElement()
        {
            HitTestable = true;
            Orientation = System.Windows.Forms.Orientation.Horizontal;
        }

        protected abstract void OnClick();

        internal virtual void PerformClick()
        {
            OnClick();
        }

        public override void OnMouseEnter(EventArgs e)
        {
            IsHot = true;
        }
    }

    internal class InputRepeatButtonElement : RepeatButtonElement
    {
        internal InputRepeatButtonElement()
        {
        }

        /// <summary>
        /// True only while the base mouse-down handling runs, so OnClick can recognize a click
        /// raised from inside it.
        /// </summary>
        private bool _inMouseDown;

        public override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.IsHot = true;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            _inMouseDown = true;
            base.OnMouseDown(e);
            _inMouseDown = false;
        }

        /// <summary>
        /// As if no repeater...
        /// </summary>
        protected override void OnClick()
        {
            // A click passes to the base only while the left button is down and the element is
            // still hot, either during mouse-down or while pressed. Otherwise a pressed element is
            // released without clicking.
            if (_inMouseDown || IsPressed)
            {
                if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left
                    && InputUtil.IsElementHot(this))
                {
                    base.OnClick();
                    return;
                }
                IsPressed = false;
            }
        }
    }

    /// <summary>
    /// Dock panel that can be hit-tested and reports each change of its hot state to the owning
    /// element's OnHotChanged.
    /// </summary>
    internal class HitTestableDockPanel : DockPanel
    {
        internal HitTestableDockPanel(XInputElement owner)
        {
            _owner = owner;
            HitTestable = true;
        }

        private XInputElement _owner;

        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);

            if (IsHot ^ (oldFlags & Element.ElementFlags.Hot) == Element.ElementFlags.Hot)
                _owner.OnHotChanged();
        }
    }
}
