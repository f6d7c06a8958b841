/*
 * Implements a menu button input: a dock panel with an image cell, a text cell and a drop-down
 * arrow cell, which opens a menu popup when clicked or keyed. It draws in one of two layouts. As a
 * stand-alone button, the image and text cells show only when they have content, and state brushes
 * come from UpdateStyle. When hosted in a menu it switches for good to menu-item mode, where every
 * cell shows and menu styles and a submenu arrow are used. Image, ImageIndex and ImageKey are
 * stored and ReapplyTheme is called. ApplyStyleSet or ApplyTheme then resolves them into
 * InnerImage.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.GaldaZoPanel
{
	internal partial class XInputMenu : XInputDropDown, IImageHolder
	{
		protected C1.Framework.DockPanel _dockPanel;
		protected C1.Framework.RowPanel _imageCell;
		protected ButtonImageElement _imageElement;
		protected C1.Framework.RowPanel _textCell;
		protected C1.Framework.TextElement _textElement;
		protected C1.Framework.RowPanel _dropDownCell;
		protected C1.Framework.RowPanel _arrowElement;
		private int _maxDropDownItems;

		private Image _image;
		/// <summary>
		/// Requested image size; NotSetSize is the default, and IImageHolder reports it instead
		/// while in menu-item mode.
		/// </summary>
		private Size _imageSize = InputUtil.NotSetSize;
		private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
		private InputImageScaling _imageScaling = InputImageScaling.Scale;
		/// <summary>
		/// -1 means no list index; ImageIndex and ImageKey setters keep only one of index or key
		/// active.
		/// </summary>
		private int _imageIndex = -1;
		private string _imageKey = string.Empty;

		internal XInputMenu(InputMenu inputMenu)
			: base(inputMenu)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			// CreateButtons then builds the element tree under DropDownElement.
			AutoEllipsis = true;
			CreateButtons();
		}

		protected virtual void CreateButtons()
		{
			_dockPanel = new C1.Framework.DockPanel();
			_imageCell = new C1.Framework.RowPanel();
			_imageElement = new ButtonImageElement(this, false);
			_textCell = new C1.Framework.RowPanel();
			_textElement = new InputTextElement(this);
			_textElement.Text = string.Empty;
			_dropDownCell = new C1.Framework.RowPanel();
			_arrowElement = new C1.Framework.RowPanel();

			Children.Add(DropDownElement);
			DropDownElement.Children.Add(_dockPanel);

			// The image cell docks left and the arrow cell docks right before the text cell is
			// added with Fill.
			_dockPanel.AddChild(_imageCell, DockStyle.Left);
			_dockPanel.AddChild(_dropDownCell, DockStyle.Right);
			_dockPanel.AddChild(_textCell, DockStyle.Fill);

			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);
			_dropDownCell.Children.Add(_arrowElement);

			// Both cells start hidden; the Text and InnerImage setters show them once they get
			// content, unless menu-item mode has made them always visible.
			_imageCell.Visible = false;
			_textCell.Visible = false;
		}

		/// <summary>
		/// One-way switch: nothing here clears MenuItemMode, so once hosted in a menu both cells
		/// stay visible even when empty.
		/// </summary>
		protected override void SwitchToMenuItemMode()
		{
			if (!MenuItemMode)
			{
				_textCell.Visible = true;
				_imageCell.Visible = true;
				MenuItemMode = true;
			}
		}

		#region IImageHolder members

		/// <summary>
		/// In menu-item mode the user's size, alignment and scaling are ignored and fixed defaults
		/// are reported, matching the image already scaled by ScaleImageToSmall.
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

		#region Public interface

		internal int MaxDropDownItems
		{
			get { return _maxDropDownItems; }
			set { _maxDropDownItems = value; }
		}
		internal string Text
		{
			get { return _textElement.Text; }
			set
			{
				_textElement.Text = value;
				// Outside menu-item mode an empty string hides the text cell so the image and
				// arrow get its space.
				if (!MenuItemMode)
					_textCell.Visible = (value.Length > 0);
				SetDirty();
			}
		}
		/// <summary>
		/// The image actually drawn, derived from Image, ImageIndex and ImageKey in ApplyStyleSet
		/// and ApplyTheme; it is not meant to be set directly by users.
		/// </summary>
		internal Image InnerImage
		{
			get { return _imageElement.Image; }
			set
			{
				if (_imageElement.Image != value)
				{
					_imageElement.Image = value;
					if (!MenuItemMode)
						_imageCell.Visible = (value != null);
					SetDirty();
				}
			}
		}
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
		internal int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				if (value != _imageIndex)
				{
					// A non-negative index clears the key. Setting -1 leaves the key alone, so
					// setting index 3 then key "a" ends with index -1 and key "a".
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
					// A non-empty key resets the index to -1; an empty key leaves the index
					// unchanged.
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
				// Compares components so that assigning an equal Size does not trigger a theme
				// reapply.
				if (_imageSize.Width != value.Width
					|| _imageSize.Height != value.Height)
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

		internal InputMenu InputMenu
		{
			get { return (InputMenu)InputComponent; }
		}

		/// <summary>
		/// Menu items attach their popup to the side of the item, like a submenu, rather than below
		/// it.
		/// </summary>
		internal override bool StickPopupToSideBorder
		{
			get { return MenuItemMode; }
		}

		#endregion

		#region Provider overrides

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

		#endregion

		#region Internal overrides

		/// <summary>
		/// Returns true when the style name is handled here and false so the caller falls back for
		/// other names. For most styles the state priority is dropped down, then hot, then enabled,
		/// then disabled.
		/// </summary>
		protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
		{
			InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet cs = inputStyle.ColorSet;

			switch (ds.Name)
			{
				/* Border around the drag panel, colored by the current state */
				case XElementStyles.MenuDockPanel:
					ds.Border = new C1.Framework.Thickness(1, 1, 1, 1);
					if (IsDroppedDown)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonPressedBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
					}
					else if (IsHot)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonHotBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
					}
					else if (IsEnabled)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Button);
					}
					else
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonDisabledBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonDisabled);
					}
					break;

				case XMenuStyles.MenuItem:
					// With neither dropped down nor hot, the back brush is left as the style
					// already has it.
					if (IsDroppedDown)
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuPressed);
					else if (IsHot)
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
					break;

				case XCoreStyles.NormalText:
					if (IsDroppedDown)
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.ButtonPressedText]);
					else if (IsHot)
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.ButtonHotText]);
					else if (IsEnabled)
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.ButtonText]);
					else ds.ForeColor = cs[StyleColor.ButtonDisabledText];
					break;
				case XCoreStyles.MenuText:
					if (IsDroppedDown)
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.MenuPressedText]);
					else if (IsHot)
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.MenuHotText]);
					else if (IsEnabled)
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.MenuText]);
					else ds.ForeColor = cs[StyleColor.MenuDisabledText];
					break;

				case XCoreStyles.DropDownArrow:
					// Example: enabled, not hot, not dropped → EnabledTransparent; disabled →
					// DisabledTransparent even while hot; dropped down wins over both.
					ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowDown,
						cs[IsDroppedDown ? StyleColor.PressedTransparent : IsEnabled ? (IsHot ? StyleColor.HotTransparent : StyleColor.EnabledTransparent) : StyleColor.DisabledTransparent],
						false);
					break;

				case "SubmenuArrowElement":
					StyleColor arrow;
					// Here disabled is tested before hot, so a disabled item under the mouse gets
					// the disabled arrow.
					if (IsDroppedDown)
						arrow = StyleColor.PressedSubmenuArrow;
					else if (!IsEnabled)
						arrow = StyleColor.DisabledSubmenuArrow;
					else if (IsHot)
						arrow = StyleColor.HotSubmenuArrow;
					else
						arrow = StyleColor.SubmenuArrow;
					ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SubmenuArrow, cs[arrow], ds.RightToLeft);
					break;

				default:
					return false;
			}
			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// Runs once per switch into custom mode: the arrow cell gets an absolute width only
			// then, and ApplyTheme clears CustomMode again.
			if (!CustomMode)
			{
				CustomMode = true;
				_dropDownCell.SetFlags(XInputElement.FlagAbsWidth, true);
			}

			UpdateHW();

			InputStyle inputStyle = xss.InputStyle;
			InnerImage = GetInnerImage(Image, ImageIndex, ImageKey);
			CustomStyle cs = InputComponent.Style;
			if (IsHostedInMenu)
			{
				SwitchToMenuItemMode();
				// Scaling is applied after GetInnerImage, so the hosted item always draws the
				// small version of the resolved image.
				InnerImage = InputUtil.ScaleImageToSmall(InnerImage);

				Style = xss[XCoreStyles.SpreadContents];
				DropDownElement.Style = xss[XMenuStyles.MenuItem];
				_dockPanel.Style = xss[XCoreStyles.SpreadContents];

				_imageCell.Style = xss[XMenuStyles.MenuImageCell];
				// The image cell is a zoomed 16×16 inflated by its style's spacing, so it grows
				// with zoom.
				_imageCell.Size = _imageCell.Style.Inflate(xss.ZoomSize(16, 16));
				_textCell.Style = xss[XMenuStyles.MenuLabelCell];
				_dropDownCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
				_arrowElement.Size = xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
				_textElement.Style = cs.GetTextStyle(xss[XCoreStyles.MenuText], false);
			}
			else
			{
				Style = cs.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);
				DropDownElement.Style = xss[XCoreStyles.SpreadContents];
				_dockPanel.Style = xss[XElementStyles.MenuDockPanel];
				_imageCell.Style = xss[XElementStyles.MenuImageCell];
				_textCell.Style = xss[XElementStyles.MenuTextCell];
				_dropDownCell.Style = xss[XElementStyles.MenuDropDownCell];
				_arrowElement.Style = xss[XCoreStyles.DropDownArrow];
				_arrowElement.Size = _arrowElement.Style.Inflate(xss.ZoomSize(inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));
				_textElement.Style = cs.GetTextStyle(xss[XCoreStyles.NormalText], false);
			}

			_imageElement.ApplyStyleSet(xss);
		}

		internal override void ApplyTheme(InputTheme.StyleSet tss)
		{
			CustomMode = false;
			UpdateHW();

			InnerImage = GetInnerImage(Image, ImageIndex, ImageKey);
			CustomStyle cs = InputComponent.Style;
			Style = cs.CustomizeStyle(tss[CoreStyles.OuterElement]);
			if (IsHostedInMenu)
			{
				SwitchToMenuItemMode();
				DropDownElement.Style = tss[MenuStyles.ItemInner];
				_dockPanel.Style = tss[CoreStyles.OuterElement];
				_imageCell.Style = tss[MenuStyles.ItemImageCell];
				// Themed menu items use a fixed zoomed 25×24 image cell instead of the 16×16 used
				// by ApplyStyleSet.
				_imageCell.Size = tss.ZoomSize(new Size(25, 24));
				_textCell.Style = tss[MenuStyles.ItemTextCell];
				_textElement.Style = cs.CustomizeStyle(tss[CoreStyles.InnerText]);
				_dropDownCell.Style = tss[MenuStyles.ItemArrowCell];
				C1.Framework.Style arrowStyle = tss[MenuStyles.ArrowElement];
				_arrowElement.Style = arrowStyle;
				// Arrow size follows the theme's glyph image, so the style must supply a
				// BackImage.
				_arrowElement.Size = tss.ZoomSize(arrowStyle.BackImage.Size);

				InnerImage = InputUtil.ScaleImageToSmall(InnerImage);
			}
			else
			{
				UpdatePadding();
				C1.Framework.Style ds = tss[MenuStyles.DropDownElement];
				DropDownElement.Style = ds;
				_dockPanel.Style = tss[MenuStyles.DockPanel];
				_imageCell.Style = tss[MenuStyles.ImageCell];
				_textCell.Style = tss[MenuStyles.TextCell];
				_textElement.Style = cs.CustomizeTextStyle(tss, this, false);
				_dropDownCell.Style = tss[ComboBoxStyles.DropDownCell];
				// The arrow cell is fixed at 16 pixels scaled by the theme zoom.
				_dropDownCell.Width = tss.Zoom(16);

				C1.Framework.Style arrowStyle = tss[MenuStyles.DropDownArrow];
				_arrowElement.Style = arrowStyle;
				_arrowElement.Size = tss.ZoomSize(arrowStyle.BackImage.Size);
			}

			_imageElement.ApplyTheme(tss);
		}

		internal override void OnHotChanged()
		{
			// In themed menu-item mode the control's hot state mirrors the inner drop-down
			// element.
			if (!CustomMode && MenuItemMode)
				IsHot = DropDownElement.IsHot;
		}

		protected override void OnStateChanged(C1.Framework.Element.ElementFlags oldFlags)
		{
			// The XOR is true only when IsHot differs from the Hot bit in oldFlags, so the image
			// cell is updated just on real hot changes and not during initialization.
			if (!CustomMode && MenuItemMode && !InputComponent.Initializing &&
				(IsHot ^ (oldFlags & C1.Framework.Element.ElementFlags.Hot) == C1.Framework.Element.ElementFlags.Hot))		// state has changed
				_imageCell.SetFlags(C1.Framework.Element.ElementFlags.Hot, IsHot, false);
		}

		internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
		{
			if (!MenuItemMode)
			{
				// The focus rectangle excludes the arrow cell. Example: dock bounds 100 wide and
				// arrow cell 16 gives width 84, shifted right by 16 in right-to-left layout, then
				// shrunk by 2 on each side to 80 wide.
				Rectangle r = panel.GetBounds(_dockPanel);
				r.Width -= _dropDownCell.Width;
				if (Rtl)
					r.Offset(_dropDownCell.Width, 0);
				r.Inflate(-2, -2);
				ControlPaint.DrawFocusRectangle(g, r, Color.Black, Color.White);
			}
		}

		#region Event handling

		public override void OnGotFocus(EventArgs e)
		{
			// Highlighting is set before base handling and event raising so handlers see the hot
			// state.
			HighlightOnFocusMovement(true);
			base.OnGotFocus(e);

			GaldaZoPanel panel = (HostControl as GaldaZoPanel);		// compatible with VB6: do not raised when we're still dropped down

			// Focus moves inside the open popup are not reported as focus changes.
			if (PopupForm == null || !PopupForm.InternalFocusMovement)
			{
				if (panel != null && panel.PendingFocus)			// do not raise, pending focus change
					return;
				InputComponent.RaiseGotFocus();
			}
		}

		public override void OnLostFocus(EventArgs e)
		{
			HighlightOnFocusMovement(false);

			if (PopupForm == null || !PopupForm.InternalFocusMovement)
				InputComponent.RaiseLostFocus();

		}

		public override bool IsInputKey(Keys keyData)
		{
			// Claiming Return as an input key lets it reach OnKeyDown, where it opens the menu,
			// instead of being handled as a dialog key.
			if (keyData == Keys.Return)
				return true;

			return base.IsInputKey(keyData);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// User handlers run first; setting Handled there stops the default opening behaviour.
			InputComponent.RaiseKeyDown(e);
			if (!e.Handled)
				ProcessKeyDown(e);
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			InputComponent.RaiseKeyUp(e);
			if (!e.Handled)
				ProcessKeyUp(e);
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			InputComponent.RaiseKeyPress(e);
		}

		#endregion

		#region Drop down handling

		internal override void OnDroppedDown()
		{
			base.OnDroppedDown();
			// Repaint needed because UpdateStyle picks pressed colors from IsDroppedDown.
			Invalidate();
		}

		internal override void OnCloseUp()
		{
			base.OnCloseUp();
			Invalidate();
		}

		#endregion

		#endregion

		#region Internal members

		internal XInputMenuPane MenuPane
		{
			// The casts match the types returned by CreateDropDownPane and CreatePopupForm.
			get { return (XInputMenuPane)DropDownPane; }
		}
		internal MenuPopupForm MenuPopupForm
		{
			get { return (MenuPopupForm)PopupForm; }
		}

		#endregion

		#region Helpers

		protected virtual void HighlightOnFocusMovement(bool gotFocus)
		{
			// Menu items get their hot state from OnHotChanged instead.
			if (!MenuItemMode)
				DropDownElement.IsHot = gotFocus;
		}

		protected virtual void ProcessKeyDown(KeyEventArgs e)
		{
			// KeyData must match exactly, so Shift+Space or Ctrl+F4 do not open the menu; Alt+Down
			// is checked by key code and an exact Alt modifier.
			if (e.KeyData == Keys.Return
				|| e.KeyData == Keys.Space
				|| e.KeyData == Keys.F4
				|| (e.KeyCode == Keys.Down && e.Modifiers == Keys.Alt))
			{
				DropDownElement.PerformClick();
				e.Handled = true;
			}
		}

		protected virtual void ProcessKeyUp(KeyEventArgs e)
		{ }

		internal override bool WantsMnemonic(char charCode)
		{
			// Control.IsMnemonic matches the character against an ampersand-marked letter in Text.
			return IsVisible && IsEnabled && Control.IsMnemonic(charCode, Text);
		}
		internal override bool ProcessMnemonic(char charCode)
		{
			// Opens the menu by clicking the drop-down element; WantsMnemonic has already filtered
			// the character.
			DropDownElement.PerformClick();
			return true;
		}

		#endregion
	}

	internal class InputMenuElement : InputDropDownElement
	{
		internal InputMenuElement(XInputMenu owner)
			: base(owner)
		{ }

		internal XInputMenu Owner
		{
			get { return (XInputMenu)_owner; }
		}

		/// <summary>
		/// After the base click, if the popup is open, selection moves to its first item, so
		/// opening by keyboard or mnemonic lands on an item.
		/// </summary>
		internal override void PerformClick()
		{
			base.PerformClick();

			if (_owner.IsDroppedDown)
				Owner.MenuPopupForm.FirstItem();
		}
	}
}
