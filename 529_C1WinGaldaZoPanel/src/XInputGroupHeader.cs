/*
 * Draws a group header as nested row panels: an outer panel holds an inner panel of three cells
 * for a collapse glyph, an image and the text. Property setters store values and, when a value
 * changes, mostly call ReapplyTheme, so styling happens in one of two routes. ApplyStyleSet styles
 * from an XStyleSet and switches the element into custom mode, while ApplyTheme styles from an
 * InputTheme style set and switches custom mode off. Hosting in a menu or combo box uses menu
 * styles and turns collapsing off. A collapse toggles on a press and release both inside the glyph
 * cell, or on a double click. A mnemonic key passes focus to the next focusable sibling.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	internal class XInputGroupHeader : XInputElement, IImageHolder, IBrushProvider
	{
		/// <summary>
		/// _outerElement contains _innerElement, which holds the collapse, image and text cells in
		/// an order set by TextAlign.
		/// </summary>
		private RowPanel _outerElement;
		private RowPanel _innerElement;
		private RowPanel _collapseCell;
		private ImageElement _collapseElement;
		private RowPanel _imageCell;
		private ButtonImageElement _imageElement;
		private RowPanel _textCell;
		private TextElement _textElement;
		private Color _backColor = Color.Empty;
		/// <summary>
		/// The brush is created from _backColor whenever that color is not empty, and this element
		/// owns it: BackColor and Dispose release it.
		/// </summary>
		private Brush _backBrush;
		private HotkeyPrefix _hotkeyPrefix = HotkeyPrefix.Show;
		private HorizontalAlignment _textAlign;
		private Size _imageSize = InputUtil.NotSetSize;
		private InputImageAlignment _imageAlign = InputImageAlignment.MiddleCenter;
		private InputImageScaling _imageScaling = InputImageScaling.Scale;
		private Image _image;
		/// <summary>
		/// ImageIndex and ImageKey exclude each other: a non-negative index clears the key, and a
		/// non-empty key resets the index to -1.
		/// </summary>
		private int _imageIndex = -1;
		private string _imageKey = string.Empty;
		private bool _collapsible;
		private bool _collapsed;
		/// <summary>
		/// The press position is kept so that OnMouseUp can require both press and release inside
		/// the collapse cell; it is reset to Point.Empty after each release.
		/// </summary>
		private Point _mouseDown;

		internal XInputGroupHeader(InputGroupHeader inputGroupHeader)
			: base(inputGroupHeader)
		{}

		/// <summary>
		/// The header itself is not focusable. The collapse and image cells start hidden, and
		/// Collapsible or a non-null InnerImage shows them later.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			Focusable = false;

			_outerElement = new RowPanel();
			_innerElement = new RowPanel();
			_collapseCell = new RowPanel();
			_collapseElement = new ImageElement();
			_imageCell = new RowPanel();
			_imageElement = new ButtonImageElement(this, false);
			_textCell = new RowPanel();
			_textElement = new TextElement();
			_textElement.Text = string.Empty;

			_collapseCell.Children.Add(_collapseElement);
			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);
			_innerElement.Children.Add(_collapseCell);
			_innerElement.Children.Add(_imageCell);
			_innerElement.Children.Add(_textCell);
			_outerElement.Children.Add(_innerElement);
			this.Children.Add(_outerElement);

			_collapseCell.Visible = false;
			_imageCell.Visible = false;
		}

		internal override void Dispose()
		{
			if (_backBrush != null)
			{
				_backBrush.Dispose();
				_backBrush = null;
			}
		}

		/// <summary>
		/// Returns false because the brush belongs to this element and is disposed here, not by the
		/// code that paints with it.
		/// </summary>
		bool IBrushProvider.DisposeBrushAfterUse {
			get { return false; }
		}

		Brush IBrushProvider.GetBrush(Rectangle brushRect)
		{
			return _backBrush;
		}

		Color IBrushProvider.GetBrushColor()
		{
			return _backColor;
		}

		Size IImageHolder.ImageSize
		{
			get { return ImageSize; }
		}

		InputImageAlignment IImageHolder.ImageAlign
		{
			get { return ImageAlign; }
		}

		InputImageScaling IImageHolder.ImageScaling
		{
			get { return ImageScaling; }
		}

		internal string Text
		{
			get { return _textElement.Text; }
			set { _textElement.Text = value; }
		}

		internal HotkeyPrefix HotkeyPrefix
		{
			get { return _hotkeyPrefix; }
			set
			{
				if (_hotkeyPrefix != value)
				{
					_hotkeyPrefix = value;
					ReapplyTheme();
				}
			}
		}

		internal HorizontalAlignment TextAlign
		{
			get { return _textAlign; }
			set
			{
				if (_textAlign != value)
				{
					_textAlign = value;

					// The cells are re-added rather than moved, so Right alignment puts the
					// collapse cell last, after the text, and every other alignment puts it first.
					_innerElement.Children.Clear();
					if (value == HorizontalAlignment.Right)
					{
						_innerElement.Children.Add(_imageCell);
						_innerElement.Children.Add(_textCell);
						_innerElement.Children.Add(_collapseCell);
					}
					else
					{
						_innerElement.Children.Add(_collapseCell);
						_innerElement.Children.Add(_imageCell);
						_innerElement.Children.Add(_textCell);
					}

					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Holds the image actually shown, resolved in both styling routes from Image, ImageIndex
		/// and ImageKey; the image cell is visible only when the result is not null.
		/// </summary>
		internal Image InnerImage
		{
			get { return _imageElement.Image; }
			set
			{
				_imageElement.Image = value;
				_imageCell.Visible = value != null;
			}
		}

		internal Image Image
		{
			get { return _image; }
			set
			{
				if (this._image != value)
				{
					this._image = value;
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
			get { return _imageKey; }
			set
			{
				if (value != _imageKey)
				{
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
				// Width and height are compared separately, so a change to either one restyles the
				// header.
				if (_imageSize.Width != value.Width || _imageSize.Height != value.Height)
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
		/// The old brush is disposed before the new one is made, and Color.Empty leaves no brush,
		/// so the GroupHeaderOuter style falls back to the style set's header brush.
		/// </summary>
		internal Color BackColor
		{
			get { return _backColor; }
			set
			{
				if (_backColor != value)
				{
					if (_backBrush != null)
					{
						_backBrush.Dispose();
						_backBrush = null;
					}

					_backColor = value;
					
					if (!value.IsEmpty)
					{
						_backBrush = new SolidBrush(value);
					}

					ReapplyTheme();
					
					InputGroupHeader.RaiseBackColorChanged();
				}
			}
		}

		internal bool Collapsible
		{
			get { return _collapsible; }
			set
			{
				if (_collapsible != value)
				{
					_collapsible = value;
					_collapseCell.Visible = value;
					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Collapsing clears the panel's focus through Focus(null), and the whole input panel, not
		/// only this header, is restyled before CollapsedChanged is raised.
		/// </summary>
		internal bool Collapsed
		{
			get { return _collapsed; }
			set
			{
				if (_collapsed != value)
				{
					_collapsed = value;

					var inputPanel = this.InputComponent.InputPanel;
					if (inputPanel != null)
					{
						if (value)
						{
							inputPanel.Focus(null);
						}

						inputPanel.ReapplyTheme();
					}

					InputGroupHeader.RaiseCollapsedChanged();
				}
			}
		}

		/// <summary>
		/// A return of -1 means the outer panel sizes its height automatically; any other value is
		/// its fixed height.
		/// </summary>
		internal override int ElementHeight
		{
			get
			{
				if (!_outerElement.AutoHeight)
				{
					return _outerElement.Height;
				}
				else
				{
					return -1;
				}
			}
			set
			{
				_outerElement.Height = value;
			}
		}

		internal override Element ContentElement
		{
			get { return _outerElement; }
		}

		/// <summary>
		/// Handles four dynamic style names and returns false for any other, leaving those to the
		/// caller. A collapsed header shows the ExpandGroup glyph, otherwise CollapseGroup, tinted
		/// Primary when enabled and Dark when not.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			var inputStyle = ((XStyleSet)ds.Owner).InputStyle;
			var colorSet = inputStyle.ColorSet;

			switch (ds.Name)
			{
				case "CollapsingGlyph":
					var glyph = _collapsed ? StyleGlyph.ExpandGroup : StyleGlyph.CollapseGroup;
					var color = this.IsEnabled ? StyleColor.Primary : StyleColor.Dark;
					ds.BackImage = inputStyle.GlyphSet.GetColored(glyph, colorSet[color], ds.RightToLeft);
					break;
				
				case "HeaderText":
					if (IsEnabled)
					{
						ds.ForeColor = this.InputComponent.Style.GetForeColor(colorSet[StyleColor.HeaderText]);
					}
					else
					{
						ds.ForeColor = colorSet[StyleColor.HeaderDisabledText];
					}
					break;
				
				case "MenuHeaderText":
					if (IsEnabled)
					{
						ds.ForeColor = this.InputComponent.Style.GetForeColor(colorSet[StyleColor.MenuHeaderText]);
					}
					else
					{
						ds.ForeColor = colorSet[StyleColor.MenuDisabledText];
					}
					break;
				
				case "GroupHeaderOuter":
					// With a custom back color, this element acts as the brush provider, handing
					// out its own brush and color.
					if (_backBrush != null)
					{
						ds.BackBrushProvider = this;
					}
					else
					{
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(MenuItemMode ? StyleBrush.MenuHeaderBackground : StyleBrush.HeaderBackground);
					}
					break;
				
				default:
					return false;
			}
			
			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// Entering custom mode drops any collapse image from a theme, since in this mode the
			// glyph comes from the CollapsingGlyph dynamic style.
			if (!CustomMode)
			{
				CustomMode = true;
				_collapseElement.Image = null;
			}

			UpdateHW();

			var inputStyle = xss.InputStyle;

			this.InnerImage = GetInnerImage(this.Image, this.ImageIndex, this.ImageKey);

			var style = this.InputComponent.Style;
			
			Style outerStyle;

			// Inside a menu or combo box the header uses menu styles and is forced to be not
			// collapsible, whatever Collapsible was set to.
			if (IsHostedInComboBox || IsHostedInMenu)
			{
				MenuItemMode = true;

				_collapseCell.Visible = false;
				_collapsible = false;

				this.Style = xss[XMenuStyles.GroupHeader];
				_innerElement.Style = xss[XMenuStyles.GroupHeaderInner];
				_textCell.Style = xss[XMenuStyles.HeaderTextCell];

				var textStyle = style.GetTextStyle(xss[XCoreStyles.MenuHeaderText], true);
				textStyle.HotkeyPrefix = _hotkeyPrefix;
				_textElement.Style = textStyle;

				outerStyle = xss[XMenuStyles.GroupHeaderOuter];
			}
			else
			{
				MenuItemMode = false;

				this.Style = style.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);
				_innerElement.Style = xss[XElementStyles.GroupHeaderInner];
				_textCell.Style = xss[XElementStyles.HeaderTextCell];

				var textStyle = style.GetTextStyle(xss[XCoreStyles.HeaderText], true);
				textStyle.HotkeyPrefix = _hotkeyPrefix;
				_textElement.Style = textStyle;

				outerStyle = xss[XElementStyles.GroupHeaderOuter];
			}

			// The shared style is cloned before its alignment is changed, so the entry in the
			// style set stays as it was; left alignment uses it unchanged.
			if (_textAlign != HorizontalAlignment.Left)
			{
				outerStyle = outerStyle.Clone();
				outerStyle.HorizontalAlignment = (_textAlign == HorizontalAlignment.Right ? Alignment.TopRight : Alignment.TopCenter);
			}

			_outerElement.Style = outerStyle;

			if (_collapsible)
			{
				_collapseCell.Style = xss[XElementStyles.CollapsingCell];
				_collapseElement.Style = xss[XElementStyles.CollapsingGlyph];

				var size = inputStyle.GlyphSet.GetSize(StyleGlyph.CollapseGroup);
				// The glyph size is zoomed and then inflated by the glyph style, so the element's
				// size includes that style's own spacing.
				_collapseElement.Size = _collapseElement.Style.Inflate(xss.ZoomSize(size));
			}

			_imageCell.Style = xss[XCoreStyles.ImageCell];
			_imageElement.ApplyStyleSet(xss);
		}

		internal override void ApplyTheme(InputTheme.StyleSet tss)
		{
			// Leaving custom mode sets two flag masks on the collapse element and removes its
			// style-set style before the theme styles are applied.
			if (CustomMode)
			{
				CustomMode = false;
				_collapseElement.SetFlags(XInputElement.FlagXsMask, true);
				_collapseElement.SetFlags(XInputElement.FlagYsMask, true);
				_collapseElement.Style = null;
			}

			UpdateHW();

			this.InnerImage = this.GetInnerImage(this.Image, this.ImageIndex, this.ImageKey);

			var style = this.InputComponent.Style;

			this.Style = style.CustomizeStyle(tss[CoreStyles.TopAlignedElement]);

			var menuMode = IsHostedInComboBox || IsHostedInMenu;

			Style outerStyle;

			if (menuMode)
			{
				// The theme style is cloned on every call, because the back color and alignment
				// set below modify it; it is assigned first and changed afterwards through the
				// same reference.
				outerStyle = tss[GroupStyles.MenuGroupHeader].Clone();
			}
			else
			{
				outerStyle = tss[GroupStyles.GroupHeader].Clone();
			}

			_outerElement.Style = outerStyle;

			if (!_backColor.IsEmpty)
			{
				outerStyle.BackColor = _backColor;
			}

			switch (this._textAlign)
			{
				case HorizontalAlignment.Left:
					outerStyle.HorizontalAlignment = Alignment.TopLeft;
					break;
				case HorizontalAlignment.Center:
					outerStyle.HorizontalAlignment = Alignment.TopCenter;
					break;
				case HorizontalAlignment.Right:
					outerStyle.HorizontalAlignment = Alignment.TopRight;
					break;
			}

			if (menuMode)
			{
				_collapsible = false;
				_collapseCell.Visible = false;
			}
			else
			{
				UpdatePadding();
			}

			_innerElement.Style = tss[CoreStyles.CenterAlignedElement];
			_textCell.Style = tss[GroupStyles.TextCell];

			var textStyle = style.CustomizeTextStyle(tss, this, false);
			_textElement.Style = textStyle;
			textStyle.HotkeyPrefix = _hotkeyPrefix;
			if (textStyle.Disabled != null)
				textStyle.Disabled.HotkeyPrefix = _hotkeyPrefix;

			// When the component style gives no font, the text and its disabled style both use a
			// bold version of the element's font.
			if (style.Font == null)
			{
				var font = GetFont(this);
				font = new Font(font, font.Style | FontStyle.Bold);
				textStyle.Font = font;
				if (textStyle.Disabled != null)
					textStyle.Disabled.Font = font;
			}

			if (!_collapsible)
			{
				_imageCell.Style = tss[GroupStyles.ImageCell];
			}
			else
			{
				_collapseCell.Style = tss[GroupStyles.CollapseCell];
				_collapseElement.Style = tss[GroupStyles.CollapseElement];

				// The collapse image follows the current state, collapsed or expanded, and its
				// size is the zoomed image size.
				_collapseElement.Image = _collapsed ? tss.Theme.GroupCollapsed : tss.Theme.GroupExpanded;

				_collapseElement.Size = tss.ZoomSize(_collapseElement.Image.Size);

				_imageCell.Style = tss[GroupStyles.ImageCellCollapsible];
			}

			_imageElement.ApplyTheme(tss);
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			_mouseDown = e.Location;
		}
		
		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);	
			
			// A collapse toggles only when both the press and the release fall inside the collapse
			// cell's bounds, so pressing on the glyph and releasing elsewhere does nothing.
			if (Collapsible)
			{
				var inputPanel = this.InputComponent.InputPanel;
				if (inputPanel != null)
				{
					var r = inputPanel.GetBounds(_collapseCell);
					if (r.Contains(_mouseDown) && r.Contains(e.Location))
					{
						Collapsed = !Collapsed;
					}
				}
			}
			
			_mouseDown = Point.Empty;
		}
		
		public override void OnClick(System.EventArgs e)
		{
			this.InputComponent.RaiseClick(true);
		}

		/// <summary>
		/// A double click anywhere on a collapsible header toggles it, not only on the glyph.
		/// </summary>
		public override void OnDoubleClick(System.EventArgs e)
		{
			if (Collapsible)
			{
				Collapsed = !Collapsed;
			}
		}

		internal override bool WantsMnemonic(char charCode)
		{
			// A collapsed, hidden or disabled header does not take its mnemonic.
			return this.IsEnabled && this.IsVisible && !this.Collapsed && Control.IsMnemonic(charCode, this.Text);
		}

		/// <summary>
		/// The header cannot hold focus, so a mnemonic moves focus to the first later sibling
		/// XInputElement that accepts it, and returns false if none does.
		/// </summary>
		internal override bool ProcessMnemonic(char charCode)
		{
			// focus the first following sibling that can take the focus

			var siblings = base.Parent.Children;
			var index = siblings.IndexOf(this);
			if (index >= 0)
			{
				index++;
				while (index < siblings.Count)
				{
					var ixe = siblings[index] as XInputElement;
					if (ixe != null && ixe.FocusIfAvailable(false))
					{
						return true;
					}
					index++;
				}
			}
			return false;
		}

		private InputGroupHeader InputGroupHeader
		{
			// Casts through object to reach the owning component as an InputGroupHeader, which
			// raises BackColorChanged and CollapsedChanged.
			get { return (InputGroupHeader)(object)this.InputComponent; }
		}
	}
}
