using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents the extended Menu element.
	/// </summary>
	internal class XInputMenu : XInputDropDown, IImageHolder
	{
		#region ** fields

		protected C1.Framework.DockPanel _dockPanel;
		protected C1.Framework.RowPanel _imageCell;
		protected ButtonImageElement _imageElement;
		protected C1.Framework.RowPanel _textCell;
		protected C1.Framework.TextElement _textElement;

		protected C1.Framework.RowPanel _dropDownCell;
		protected C1.Framework.RowPanel _arrowElement;

		private Image _image;
		private System.Drawing.Size _imageSize = InputUtil.NotSetSize;
		private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
		private InputImageScaling _imageScaling = InputImageScaling.Scale;
		private int _imageIndex = -1;
		private string _imageKey = string.Empty;

		#endregion

		#region ** ctor

		internal XInputMenu(IDropDownItem inputMenu) : base(inputMenu)
		{
		}

		#endregion

		#region ** initialization

		protected override void Initialize()
		{
			base.Initialize();
			this.AutoEllipsis = true;

			// create child nodes:
			this.CreateButtons();
		}

		/// <summary>
		/// Create the internal buttons.
		/// 
		/// [Override for custom ExInputMenu]
		/// </summary>
		protected virtual void CreateButtons()
		{
			this._dockPanel = new C1.Framework.DockPanel();
			this._imageCell = new C1.Framework.RowPanel();
			this._imageElement = new ButtonImageElement(this);
			this._textCell = new C1.Framework.RowPanel();
			this._textElement = new InputTextElement(this);
			this._textElement.Text = string.Empty;
			this._dropDownCell = new C1.Framework.RowPanel();
			this._arrowElement = new C1.Framework.RowPanel();
			
			// add nodes after initialization:
			this.Children.Add(this.DropDownElement);
			this.DropDownElement.Children.Add(this._dockPanel);
			this._dockPanel.AddChild(this._imageCell, DockStyle.Left);
			this._dockPanel.AddChild(this._dropDownCell, DockStyle.Right);
			this._dockPanel.AddChild(this._textCell, DockStyle.Fill);
			this._imageCell.Children.Add(this._imageElement);
			this._textCell.Children.Add(this._textElement);
			this._dropDownCell.Children.Add(this._arrowElement);

			// hide the templated elements:
			this._imageCell.Visible = false;
			this._textCell.Visible = false;
		}
		
		/// <summary>
		/// Switch the menu into the MenuItemMode (called from owner).
		/// 
		/// [Override for custom ExInputMenu]
		/// </summary>
		protected override void SwitchToMenuItemMode(bool rightToLeft)
		{
			// Rebuilds the dock layout only when entering menu-item mode or when the direction
			// changes, so repeated theme applications with the same direction leave the children
			// untouched.
			if (!this.MenuItemMode || this.RightToLeft != rightToLeft)
			{
				// switch it back to visible mode:
				this._textCell.Visible = true;
				this._imageCell.Visible = true;
				// Children are cleared and re-added in the order Left, Right, Fill, because the
				// fill cell takes whatever space the two docked cells leave.
				this._dockPanel.Children.Clear();
				this._dockPanel.AddChild(this._imageCell, DockStyle.Left);
				this._dockPanel.AddChild(this._dropDownCell, DockStyle.Right);
				this._dockPanel.AddChild(this._textCell, DockStyle.Fill);
				this.MenuItemMode = true;
				this.RightToLeft = rightToLeft;
			}
		}
		#endregion

		#region ** IImageHolder properties

		/// <summary>
		/// Cascade ImageSize to the internal image element.
		/// </summary>
		System.Drawing.Size IImageHolder.ImageSize
		{
			// In menu-item mode the image holder ignores the user's size, alignment and scaling;
			// the image is scaled to 16x16 in ApplyTheme instead.
			get	{ return this.MenuItemMode ? InputUtil.NotSetSize : this.ImageSize; }
		}

		/// <summary>
		/// Cascade ImageAlign to the internal image element.
		/// </summary>
		C1.Win.GaldaZo.Enums.InputImageAlignment IImageHolder.ImageAlign
		{
			get	{ return this.MenuItemMode ? InputImageAlignment.MiddleCenter : this.ImageAlign; }
		}

		/// <summary>
		/// Cascade ImageScaling to the internal image element.
		/// </summary>
		C1.Win.GaldaZo.Enums.InputImageScaling IImageHolder.ImageScaling
		{
			get	{ return this.MenuItemMode ? InputImageScaling.Scale : this.ImageScaling; }
		}
		#endregion
		
		#region ** properties

		/// <summary>
		/// Gets or sets the associated text.
		/// </summary>
		internal string Text
		{
			get	{ return this._textElement.Text; }
			set
			{ 
				this._textElement.Text = value;
				// Outside menu-item mode an empty or null text hides the text cell; inside a menu
				// both cells stay visible so items line up in columns.
				if (!this.MenuItemMode)
					this._textCell.Visible = value != null && value.Length > 0;
				this.SetDirty();
			}
		}

		/// <summary>
		/// Gets or sets the internal <see cref="System.Drawing.Image"/> to display.
		/// </summary>
		/// <value> The internal displayed image.</value>
		internal Image InnerImage
		{
			get	{ return this._imageElement.Image; }
			set
			{
				// The comparison is by reference, so assigning the same image object does not
				// trigger a relayout.
				if (this._imageElement.Image != value)
				{
					this._imageElement.Image = value;
					if (!this.MenuItemMode)
						this._imageCell.Visible = value != null;
					this.SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="System.Drawing.Image"/> associated with this
		/// <see cref="ExInputMenu"/>.
		/// </summary>
		internal Image Image
		{
			get	{ return this._image; }
			set
			{
				if (this._image != value)
				{
					this._image = value;
					// Image, ImageIndex, ImageKey and the image layout properties take effect
					// through ReapplyTheme, which resolves the displayed InnerImage in ApplyTheme.
					this.ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the associated
		/// <see cref="System.Drawing.Image"/>.
		/// </summary>
		internal int ImageIndex
		{
			get	{ return this._imageIndex; }
			set
			{
				if (value != this._imageIndex)
				{
					// A non-negative index clears the key, so index and key are never both in
					// effect after setting the index.
					if (value >= 0)
						this._imageKey = string.Empty;
					this._imageIndex = value;
					this.ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Gets or sets the key accessor for the associated
		/// <see cref="System.Drawing.Image"/>.
		/// </summary>
		/// <value>The key of the image to display.</value>
		internal string ImageKey
		{
			get	{ return this._imageKey; }
			set
			{
				if (value != this._imageKey)
				{
					// A non-empty key resets the index to -1; value must not be null here, since
					// its Length is read.
					if (value.Length > 0)
						this._imageIndex = -1;
					this._imageKey = value;
					this.ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the native size of the 
		/// associated <see cref="System.Drawing.Image"/>.
		/// </summary>
		[Editor("System.Drawing.Design.ImageSizeEditor, System.Drawing.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		internal System.Drawing.Size ImageSize
		{
			get	{ return this._imageSize; }
			set
			{
				// Width and height are compared separately so that only a real size change
				// reapplies the theme.
				if (this._imageSize.Width != value.Width ||
					this._imageSize.Height != value.Height)
				{
					this._imageSize = value;
					this.ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the alignment of the 
		/// associated <see cref="System.Drawing.Image"/>.
		/// </summary>
		internal InputImageAlignment ImageAlign
		{
			get	{ return this._imageAlign; }
			set
			{
				if (this._imageAlign != value)
				{
					this._imageAlign = value;
					this.ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the scaling mode of the 
		/// associated <see cref="System.Drawing.Image"/>.
		/// </summary>
		internal InputImageScaling ImageScaling	
		{
			get	{ return this._imageScaling; }
			set
			{
				if (this._imageScaling != value)
				{
					this._imageScaling = value;
					this.ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Gets the start menu item associated with the DropDown.
		/// </summary>
		internal DropDownItem InputMenu
		{
			get { return (DropDownItem)InputComponent; }
		}

		/// <summary>
		/// The popup sticks to the side border only when this element sits inside another menu, as
		/// a submenu item.
		/// </summary>
		internal override bool StickPopupToSideBorder
		{
			get { return this.MenuItemMode; }
		}

		#endregion

		#region ** overrides

		internal override C1.Win.GaldaZo.InputDropDownElement CreateDropDownElement()
		{
			return new InputMenuElement(this);
		}

		/// <summary>
		/// Creates the drop-down pane as soon as user clicks on the DropDown.
		/// </summary>
		/// <returns>XInputDropDownPane object.</returns>
		internal override C1.Win.GaldaZo.XInputDropDownPane CreateDropDownPane()
		{
			return new XInputMenuPane(this);
		}

		/// <summary>
		/// Creates the PopupForm as soon as user clicks on the DropDown.
		/// </summary>
		/// <returns>MenuPopupForm object.</returns>
		internal override BasePopupForm CreatePopupForm()
		{
			return new MenuPopupForm(this);
		}

		internal override void ApplyTheme(InputTheme theme)
		{
			// InnerImage is resolved before the styles are set, because the menu branch later
			// rescales it.
			this.InnerImage = this.GetInnerImage(this.Image, this.ImageIndex, this.ImageKey);

			CustomStyle customStyle = this.InputComponent.Style;
			this.Style = customStyle.CustomizeStyle(theme[CoreStyles.OuterElement]);
            Style s;
			if (this.IsHostedInMenu)
			{
				this.SwitchToMenuItemMode(theme.RightToLeft);

				// Menu-hosted items use the menu item styles; the standalone branch below uses
				// button-like styles and a fixed 16-pixel arrow cell.
				this.DropDownElement.Style = theme[MenuStyles.ItemInner];
				this._dockPanel.Style = theme[CoreStyles.OuterElement];
                Style s1 = theme[MenuStyles.ItemImageCell];
				// A non-negative SubmenuImageBarWidth makes the image cell a fixed bar, for
				// example 24 wide and 24 high when the theme gives 24, and drops any back image.
				if (theme.SubmenuImageBarWidth > -1)
				{
					Size size = new Size(theme.SubmenuImageBarWidth, 24);
					this._imageCell.Size = size;
					s1.BackImage = null;
                    
                    if (theme.SubmenuImageBarBackColor != Color.Empty)
                    {
                        s1.BackColor = theme.SubmenuImageBarBackColor;
                        s1.Pressed.BackColor = s1.BackColor;
                        // Disabled and hot states get a transparent back color, so only the normal
                        // and pressed states paint the bar color.
                        s1.Disabled.BackColor = Color.Transparent;
                        s1.Hot.BackColor = Color.Transparent;
                    }

					if (theme.SubmenuImageBarSeparatorColor != Color.Empty)
					{
                        s1.BorderEdges.Right = theme.SubmenuImageBarSeparatorColor;
                        // A one-pixel right border draws the separator line between the image bar
                        // and the text; the pressed and disabled states copy it so it does not
                        // disappear when state changes.
                        s1.Border = new C1.Framework.Thickness(0, 0, 1, 0);
                        s1.Pressed.Border = s1.Border;
                        s1.Pressed.BorderEdges = s1.BorderEdges;
                        s1.Disabled.Border = s1.Border;
                        s1.Disabled.BorderEdges = s1.BorderEdges;
					}
				}
				else
				{
					// With no bar width set, the cell takes the size of the style's back image
					// when one exists.
					if (s1.BackImage != null)
						this._imageCell.Size = s1.BackImage.Size;
					// This cast requires the theme's ImageBarSeparator brush to be a SolidBrush.
					s1.BorderEdges.Right = ((SolidBrush)theme.GetBrush(InputThemeBrush.ImageBarSeparator)).Color;
					s1.Border = new C1.Framework.Thickness(0, 0, 1, 0);
					s1.Pressed.Border = s1.Border;
					s1.Pressed.BorderEdges = s1.BorderEdges;
					s1.Disabled.Border = s1.Border;
					s1.Disabled.BorderEdges = s1.BorderEdges;

					s1.BackBrush = theme.GetBrush(InputThemeBrush.ImageBarBackground);
					s1.Pressed.BackBrush = s1.BackBrush;
					s1.Disabled.BackBrush = s1.BackBrush;
				}

				this._imageCell.Style = s1;
				this._textCell.Style = theme[MenuStyles.ItemTextCell];
				this._textElement.Style = customStyle.CustomizeStyle(theme[CoreStyles.InnerText]);
				this._dropDownCell.Style = theme[MenuStyles.ItemArrowCell];

				s = theme[MenuStyles.ArrowElement];
				this._arrowElement.Style = s;
				// The arrow style must carry a back image; its size fixes the arrow element size.
				this._arrowElement.Size = s.BackImage.Size;

				// Menu items always show images at 16x16, whatever the user's image settings.
				this.InnerImage = InputUtil.ScaleImageTo16x16(this.InnerImage);
			}
			else
			{
				this.UpdatePadding();

				s = theme[MenuStyles.DropDownElement];
				this.DropDownElement.Style = s;
				this._dockPanel.Style = theme[MenuStyles.DockPanel];
				this._imageCell.Style = theme[MenuStyles.ImageCell];
				this._textCell.Style = theme[MenuStyles.TextCell];
				this._textElement.Style = customStyle.CustomizeTextStyle(theme, this, false);
				this._dropDownCell.Style = theme[DropDownStyles.DropDownCell];
				this._dropDownCell.Width = 16;

				s = theme[MenuStyles.DropDownArrow];
				this._arrowElement.Style = s;
				this._arrowElement.Size = s.BackImage.Size;
			}

			this._imageElement.ApplyTheme(theme);
		}
		#endregion

		#region ** event trappings

		internal override void OnHotChanged()
		{
			if (this.MenuItemMode)
			{
				// In menu-item mode the hot state follows the inner drop-down element, and the
				// text element is kept in step with it.
				this.IsHot = this.DropDownElement.IsHot;
				this._textElement.IsHot = this.DropDownElement.IsHot;
			}
		}
		
		protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
		{
			// The image cell's hot flag is changed only when the Hot flag actually changed, and
			// not while the split button is initializing.
			if (this.MenuItemMode && !this.InputComponent.SplitButton.Initializing && 
				this.IsHot != ((oldFlags & C1.Framework.Element.ElementFlags.Hot) == C1.Framework.Element.ElementFlags.Hot))
			{
				this._imageCell.SetFlags(C1.Framework.Element.ElementFlags.Hot, this.IsHot, false);
			}
		}

		public override void OnGotFocus(EventArgs e)
		{
			this.HighlightOnFocusMovement(true);
			base.OnGotFocus(e);

			// Focus moving inside the popup form does not raise the component's focus events, so
			// user handlers see one got/lost pair per real focus change.
			if (this.PopupForm == null || !this.PopupForm.InternalFocusMovement)
				this.InputComponent.RaiseGotFocus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			this.HighlightOnFocusMovement(false);

			if (this.PopupForm == null || !this.PopupForm.InternalFocusMovement)
				this.InputComponent.RaiseLostFocus();
		}

		public override bool IsInputKey(Keys keyData)
		{
			// Return should be treated as an input key when we 
			// EnterMovesFocus: Return key should close the popup if the
			// menu is opened
			if (keyData == Keys.Return)
				return true;

			return base.IsInputKey(keyData);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// User key handlers run first; setting Handled there suppresses the built-in keys.
			this.InputComponent.RaiseKeyDown(e);

			if (!e.Handled)
				this.ProcessKeyDown(e);
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			this.InputComponent.RaiseKeyUp(e);

			if (!e.Handled)
				this.ProcessKeyUp(e);
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			this.InputComponent.RaiseKeyPress(e);
		}
		#endregion

		#region ** internal methods

		internal XInputMenuPane MenuPane
		{
			get { return (XInputMenuPane)this.DropDownPane; }
		}

		internal MenuPopupForm MenuPopupForm
		{
			get { return (MenuPopupForm)this.PopupForm; }
		}

		#endregion

		#region ** keyboard and focus management

		/// <summary>
		/// If the clicker is in the control up / down behavior(!ShowDropDown), we need 
		/// to manually highlight.
		/// </summary>
		protected virtual void HighlightOnFocusMovement(bool gotFocus)
		{
			this.DropDownElement.IsHot = gotFocus;
		}

		/// <summary>
		/// Default implementation for processing key presses.
		/// </summary>
		/// <param name="e"><see cref="KeyEventArgs"/> object.</param>
		protected virtual void ProcessKeyDown(KeyEventArgs e)
		{
			// Return, Space, F4 and Alt+Down open the menu; KeyData requires these keys with no
			// modifiers, while Alt+Down is checked through KeyCode and Modifiers.
			if (e.KeyData == Keys.Return ||
				e.KeyData == Keys.Space ||
				e.KeyData == Keys.F4 ||
				(e.KeyCode == Keys.Down &&
				e.Modifiers == Keys.Alt))
			{
				this.DropDownElement.PerformClick();
				e.Handled = true;				
			}
		}

		/// <summary>
		/// Default implementation for processing key up.
		/// </summary>
		/// <param name="e"><see cref="KeyEventArgs"/> object.</param>
		protected virtual void ProcessKeyUp(KeyEventArgs e)
		{
		}

		internal override bool WantsMnemonic(char charCode)
		{
			// Hidden or disabled menus do not claim a mnemonic, so the key can go to another
			// control.
			return this.IsVisible && 
				   this.IsEnabled && 
				   Control.IsMnemonic(charCode, this.Text);
		}
		
		internal override bool ProcessMnemonic(char charCode)
		{
			// A matched mnemonic opens the menu just like a click and always reports it handled.
			this.DropDownElement.PerformClick();
			return true;
		}

		#endregion
	}

	/// <summary>
	/// Represents the wrapper element around menu's DropDownElement.
	/// </summary>
	internal class InputMenuElement : InputDropDownElement
	{
		internal InputMenuElement(XInputMenu owner)
			: base(owner)
		{
		}

		internal new XInputMenu Owner
		{
			get { return (XInputMenu)this._owner; }
		}


		internal override void PerformClick()
		{
			base.PerformClick();
			// After opening, the first item of the popup is selected, so keyboard navigation can
			// start at once; this expects MenuPopupForm to exist after the base click.
			this.Owner.MenuPopupForm.FirstItem();
		}
	}
}
