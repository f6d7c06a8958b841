/*
 * Menu button element with an optional image, a text label and a drop-down arrow arranged in a
 * dock panel. The whole tree sits inside the drop-down element. ApplyTheme picks one of two
 * layouts: a standalone button, or a menu item when hosted in a menu, the second entered through
 * SwitchToMenuItemMode with image and arrow sides swapped for right-to-left. In menu-item mode
 * both cells stay visible and the image holder returns fixed defaults. The image properties each
 * call ReapplyTheme when changed, and that recomputes the displayed inner image from Image,
 * ImageIndex or ImageKey.
 */
using System;
using C1.Framework;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.GaldaZo
{
  internal class XInputMenu : XInputDropDown, IImageHolder
  {
    protected DockPanel _dockPanel;
    protected RowPanel _imageCell;
    protected ButtonImageElement _imageElement;
    protected RowPanel _textCell;
    protected TextElement _textElement;
    protected RowPanel _dropDownCell;
    protected RowPanel _arrowElement;
    private System.Drawing.Image _buttonImage;
    /// <summary>
    /// Starts as InputUtil.NotSetSize until a size is given.
    /// </summary>
    private System.Drawing.Size _imageSize = InputUtil.NotSetSize;
    private InputImageAlignment _imageAlignment = InputImageAlignment.MiddleCenter;
    private InputImageScaling _imageScaling = InputImageScaling.Scale;
    /// <summary>
    /// -1 means no index is used. ImageIndex and ImageKey clear each other when set.
    /// </summary>
    private int _imageIndex = -1;
    private string _imageKey = string.Empty;

    internal XInputMenu(IDropDownItem inputMenu) : base(inputMenu)
    {
    }

    protected override void Initialize()
    {
      base.Initialize();
      AutoEllipsis = true;
      CreateButtons();
    }

    protected virtual void CreateButtons()
    {
      _dockPanel = new DockPanel();
      _imageCell = new RowPanel();
      _imageElement = new ButtonImageElement(this);
      _textCell = new RowPanel();
      _textElement = new InputTextElement(this);
      _textElement.Text = string.Empty;
      _dropDownCell = new RowPanel();
      _arrowElement = new RowPanel();
      // The tree is this → DropDownElement → dock panel → image cell (left), arrow cell (right)
      // and text cell (fill). The fill cell is added last here and in SwitchToMenuItemMode.
      Children.Add(DropDownElement);
      DropDownElement.Children.Add(_dockPanel);
      _dockPanel.AddChild(_imageCell, System.Windows.Forms.DockStyle.Left);
      _dockPanel.AddChild(_dropDownCell, System.Windows.Forms.DockStyle.Right);
      _dockPanel.AddChild(_textCell, System.Windows.Forms.DockStyle.Fill);
      _imageCell.Children.Add(_imageElement);
      _textCell.Children.Add(_textElement);
      _dropDownCell.Children.Add(_arrowElement);
      // Both cells start hidden and become visible once the Text or InnerImage setters supply
      // content.
      _imageCell.Visible = false;
      _textCell.Visible = false;
    }

    protected override void SwitchToMenuItemMode(bool rightToLeft)
    {
      // Rebuilds only when first entering menu-item mode or when the direction changes.
      if (!MenuItemMode || RightToLeft != rightToLeft)
      {
        _textCell.Visible = true;
        _imageCell.Visible = true;
        _dockPanel.Children.Clear();
        if (!rightToLeft)
        {
          _dockPanel.AddChild(_imageCell, System.Windows.Forms.DockStyle.Left);
          _dockPanel.AddChild(_dropDownCell, System.Windows.Forms.DockStyle.Right);
          _dockPanel.AddChild(_textCell, System.Windows.Forms.DockStyle.Fill);
        }
        else
        {
          // Right-to-left mirrors the layout: image on the right, arrow on the left.
          _dockPanel.AddChild(_imageCell, System.Windows.Forms.DockStyle.Right);
          _dockPanel.AddChild(_dropDownCell, System.Windows.Forms.DockStyle.Left);
          _dockPanel.AddChild(_textCell, System.Windows.Forms.DockStyle.Fill);
        }
        MenuItemMode = true;
        RightToLeft = rightToLeft;
      }
    }

    #region IImageHolder Members

    Size IImageHolder.ImageSize
    {
      get
      {
        // In menu-item mode the user's size, alignment and scaling are ignored, and the holder
        // reports fixed defaults to ButtonImageElement.
        if (!MenuItemMode)
        {
          return ImageSize;
        }
        return InputUtil.NotSetSize;
      }
    }

    InputImageAlignment IImageHolder.ImageAlign
    {
      get
      {
        if (!MenuItemMode)
        {
          return ImageAlign;
        }
        return Win.GaldaZo.Enums.InputImageAlignment.MiddleCenter;
      }
    }

    InputImageScaling IImageHolder.ImageScaling
    {
      get
      {
        if (!MenuItemMode)
        {
          return ImageScaling;
        }
        return InputImageScaling.Scale;
      }
    }

    #endregion

    internal string Text
    {
      get { return _textElement.Text; }
      set
      {
        _textElement.Text = value;
        if (!MenuItemMode)
        {
          // Outside menu-item mode an empty or null text hides the text cell.
          _textCell.Visible = (value != null && value.Length > 0);
        }
        this.SetDirty();
      }
    }

    internal Image InnerImage
    {
      get
      {
        return _imageElement.Image;
      }
      set
      {
        // Assigning the same image again skips the relayout.
        if (_imageElement.Image != value)
        {
          _imageElement.Image = value;
          if (!MenuItemMode)
          {
            _imageCell.Visible = ((value != null));
          }
          this.SetDirty();
        }
      }
    }

    internal Image Image
    {
      get
      {
        return _buttonImage;
      }
      set
      {
        if (_buttonImage != value)
        {
          _buttonImage = value;
          // The displayed image is not changed here. ReapplyTheme resolves it again from Image,
          // ImageIndex and ImageKey.
          ReapplyTheme();
        }
      }
    }

    internal int ImageIndex
    {
      get
      {
        return _imageIndex;
      }
      set
      {
        if (value != _imageIndex)
        {
          // A non-negative index drops any key. A negative one leaves the key as it is.
          if (value >= 0)
          {
            _imageKey = string.Empty;
          }
          _imageIndex = value;
          ReapplyTheme();
        }
      }
    }

    internal string ImageKey
    {
      get
      {
        return _imageKey;
      }
      set
      {
        if (value != _imageKey)
        {
          // A non-empty key drops any index.
          if (value.Length > 0)
          {
            _imageIndex = -1;
          }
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
        if (_imageSize.Width != value.Width || _imageSize.Height != value.Height)
        {
          _imageSize = value;
          ReapplyTheme();
        }
      }
    }

    internal InputImageAlignment ImageAlign
    {
      get { return _imageAlignment; }
      set
      {
        if (_imageAlignment != value)
        {
          _imageAlignment = value;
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

    internal DropDownItem InputMenu
    {
      get { return (DropDownItem)InputComponent; }
    }

    internal override bool StickPopupToSideBorder
    {
      get
      {
        return MenuItemMode;
      }
    }

    internal override InputDropDownElement CreateDropDownElement()
    {
      return new InputMenuElement(this);
    }

    internal override XInputDropDownPane CreateDropDownPane()
    {
      return new XInputMenuPane(this);
    }

    internal override BasePopupForm CreatePopupForm()
    {
      return new MenuPopupForm(this);
    }
    
    internal override void ApplyTheme(InputTheme theme)
    {
      // Resolved first, so the inner image exists before the layout-specific styling below.
      InnerImage = GetInnerImage(Image, ImageIndex, ImageKey);
      CustomStyle inputStyle = this.InputComponent.Style;
      Style = inputStyle.CustomizeStyle(theme[CoreStyles.OuterElement]);
      if (IsHostedInMenu)
      {
        // Must run before _imageElement.ApplyTheme at the end, because the image holder values it
        // reads depend on MenuItemMode.
        SwitchToMenuItemMode(theme.RightToLeft);
        DropDownElement.Style = theme[MenuStyles.ItemInner];
        _dockPanel.Style = theme[CoreStyles.OuterElement];
        _imageCell.Style = theme[MenuStyles.ItemImageCell];
        // Fixed 25×24 image cell, with the image scaled to 16×16 at the end of this branch.
        _imageCell.Size = new Size(25, 24);
        _textCell.Style = theme[MenuStyles.ItemTextCell];
        _textElement.Style = inputStyle.CustomizeStyle(theme[CoreStyles.InnerText]);
        _dropDownCell.Style = theme[MenuStyles.ItemArrowCell];
        Style style = theme[MenuStyles.ArrowElement];
        _arrowElement.Style = theme[MenuStyles.ArrowElement];
        _arrowElement.Size = style.BackImage.Size;
        InnerImage = InputUtil.ScaleImageTo16x16(InnerImage);
      }
      else
      {
        UpdatePadding();
        Style style = theme[MenuStyles.DropDownElement];
        DropDownElement.Style = style;
        _dockPanel.Style = theme[MenuStyles.DockPanel];
        _imageCell.Style = theme[MenuStyles.ImageCell];
        _textCell.Style = theme[MenuStyles.TextCell];
        _textElement.Style = inputStyle.CustomizeTextStyle(theme, this, false);
        _dropDownCell.Style = theme[DropDownStyles.DropDownCell];
        // The standalone arrow cell is fixed at 16 pixels wide, and the arrow takes the size of
        // its theme image.
        _dropDownCell.Width = 16;
        style = theme[MenuStyles.DropDownArrow];
        _arrowElement.Style = style;
        _arrowElement.Size = style.BackImage.Size;
      }
      _imageElement.ApplyTheme(theme);
    }

    internal override void OnHotChanged()
    {
      if (MenuItemMode)
      {
        // In menu-item mode the whole item is highlighted together with its drop-down element.
        this.IsHot = DropDownElement.IsHot;
      }
    }

    protected override void OnStateChanged(ElementFlags oldFlags)
    {
      if (MenuItemMode && !InputComponent.SplitButton.Initializing)
      {
        // Passes hot changes to the image cell, except while the split button is initializing.
        if (this.IsHot ^ ((int)oldFlags & (int)ElementFlags.Hot) == (int)ElementFlags.Hot)
          _imageCell.SetFlags(ElementFlags.Hot, this.IsHot, false);
      }
    }

    public override void OnGotFocus(EventArgs e)
    {
      HighlightOnFocusMovement(true);
      base.OnGotFocus(e);
      // Focus moves inside the popup are not reported as focus events of the item.
      if (PopupForm == null || !PopupForm.InternalFocusMovement)
      {
        InputComponent.RaiseGotFocus();
      }
    }

    public override void OnLostFocus(EventArgs e)
    {
      HighlightOnFocusMovement(false);
      if (PopupForm == null || !PopupForm.InternalFocusMovement)
      {
        InputComponent.RaiseLostFocus();
      }
    }

    public override bool IsInputKey(Keys keyData)
    {
      // Marking Return as an input key makes it reach OnKeyDown instead of being handled as a
      // dialog key.
      if (keyData == Keys.Return)
      {
        return true;
      }
      return base.IsInputKey(keyData);
    }

    public override void OnKeyDown(KeyEventArgs e)
    {
      // The item's handlers run first and can mark the key handled to stop the default action.
      InputComponent.RaiseKeyDown(e);
      if (!e.Handled)
      {
        ProcessKeyDown(e);
      }
    }

    public override void OnKeyUp(KeyEventArgs e)
    {
      InputComponent.RaiseKeyUp(e);
      if (!e.Handled)
      {
        ProcessKeyUp(e);
      }
    }

    public override void OnKeyPress(KeyPressEventArgs e)
    {
      InputComponent.RaiseKeyPress(e);
    }

    internal XInputMenuPane MenuPane
    {
      get { return (XInputMenuPane)DropDownPane; }
    }

    internal MenuPopupForm MenuPopupForm
    {
      get { return (MenuPopupForm)PopupForm; }
    }

    protected virtual void HighlightOnFocusMovement(bool gotFocus)
    {
      DropDownElement.IsHot = gotFocus;
    }

    protected virtual void ProcessKeyDown(KeyEventArgs e)
    {
      // Return, Space and F4 match only with no modifiers, because KeyData includes them. Down
      // matches only with Alt alone.
      if (e.KeyData == Keys.Return || e.KeyData == Keys.Space || e.KeyData == Keys.F4 || (e.KeyCode == Keys.Down && e.Modifiers == Keys.Alt))
      {
        DropDownElement.PerformClick();
        e.Handled = true;
      }
    }

    protected virtual void ProcessKeyUp(KeyEventArgs e)
    {
    }

    internal override bool WantsMnemonic(char charCode)
    {
      // Uses the '&' prefix in the current Text, and only while the element is visible and
      // enabled.
      return IsVisible && IsEnabled && Control.IsMnemonic(charCode, Text);
    }

    internal override bool ProcessMnemonic(char charCode)
    {
      DropDownElement.PerformClick();
      return true;
    }
  }

  /// <summary>
  /// Drop-down element of XInputMenu that moves the popup's selection to its first item after a
  /// click.
  /// </summary>
  internal class InputMenuElement : InputDropDownElement
  {
    // Methods
    internal InputMenuElement(XInputMenu owner) : base(owner)
    {
    }

    // Properties
    internal XInputMenu Owner
    {
      get
      {
        return (XInputMenu)this._owner;
      }
    }

    internal override void PerformClick()
    {
      base.PerformClick();
      // Reads the popup through the owner's MenuPopupForm, which casts PopupForm.
      Owner.MenuPopupForm.FirstItem();
    }
  }

  /// <summary>
  /// Non-focusable separator line. In a menu it takes its height from the theme's separator image;
  /// otherwise it is centered with the input's custom style and padding.
  /// </summary>
  internal class XInputSeparator : XInputElement
  {
    private RowPanel _separatorLine;

    // Methods

    internal XInputSeparator(IDropDownItem inputSeparator)
      : base(inputSeparator)
    {
    }

    protected override void Initialize()
    {
      base.Initialize();
      Focusable = false;
      _separatorLine = new RowPanel();
      this.Children.Add(_separatorLine);
    }

    internal override int ElementHeight
    {
      get
      {
        if (!_separatorLine.AutoHeight)
        {
          return _separatorLine.Height;
        }
        return -1;
      }
      set { _separatorLine.Height = value; }
    }

    internal override int ElementWidth
    {
      get
      {
        if (!_separatorLine.AutoWidth)
        {
          return _separatorLine.Width;
        }
        return -1;
      }
      set
      {
        _separatorLine.Width = value;
      }
    }

    internal override Element ContentElement
    {
      get { return _separatorLine; }
    }

    internal override void ApplyTheme(InputTheme theme)
    {
      if (IsHostedInMenu)
      {
        this.Style = theme[CoreStyles.OuterElement];
        _separatorLine.Style = theme[MenuStyles.ItemSeparator];
        // In a menu the separator is as tall as its theme back image, with the line fixed at 50
        // pixels wide.
        Height = _separatorLine.Style.BackImage.Height;
        _separatorLine.Width = 50;
        Width = -1;
      }
      else
      {
        CustomStyle inputStyle = InputComponent.Style;
        Style = inputStyle.CustomizeStyle(theme[CoreStyles.CenterAlignedElement]);
        _separatorLine.Style = theme[CoreStyles.InputSeparator];
        UpdatePadding();
      }
    }

    public override void OnClick(EventArgs e)
    {
      InputComponent.RaiseClick(true);
    }
  }
}
