/*
 * A check box input element that shows a check image and a text label inside a dock panel and
 * keeps its own check state. Initialize builds the element tree: an inner button element holds a
 * dock panel, and that panel holds an image cell and a text cell. Styling takes one of two paths.
 * ApplyStyleSet uses a plain image element that UpdateStyle paints. ApplyTheme swaps in a theme
 * image element that picks a themed bitmap from the current state. Keyboard, mouse and mnemonic
 * input all end in a click on the inner element, which moves the state forward and notifies the
 * owning InputCheckBox.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Imaging;

using C1.Win.GaldaZoPanel.Events;
using C1.Win.GaldaZoPanel.Util;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	internal class XInputCheckBox : XInputElement
	{



		#region Declaration

		/// <summary>
		/// The inner button element that stores the check state and the pressed and hot flags; the
		/// dock panel and everything under it are its children.
		/// </summary>
		private InputCheckBoxElement _checkBoxElement;

			private DockPanel _dockPanel;
			private RowPanel _imageCell;
			private RowPanel _textCell;
			/// <summary>
			/// Replaced with a new instance whenever the element moves between custom-style mode
			/// and theme mode, so CheckBoxImageElement returns whichever instance is current.
			/// </summary>
			private Element _checkBoxImage;

			private TextElement _textElement;

		/// <summary>
		/// Starts as HorizontalAlignment.Left, the enum's zero value, which matches the left dock
		/// given to the image cell in Initialize.
		/// </summary>
		private HorizontalAlignment _checkAlign;
		/// <summary>
		/// Read only by InputCheckBoxElement.OnClick to choose between a two-state toggle and a
		/// three-state cycle; setting CheckState to Indeterminate directly works either way.
		/// </summary>
		private bool _threeState;

		#endregion

		#region Constructor

		internal XInputCheckBox(InputCheckBox inputCheckBox)
			: base(inputCheckBox)
		{
		}

		protected override void Initialize()
		{
			base.Initialize ();

			this.AutoEllipsis = true;

			_checkBoxElement = new InputCheckBoxElement(this);
			_dockPanel = new DockPanel();
			_imageCell = new RowPanel();
			_checkBoxImage = new Element();
			_textCell = new RowPanel();

			_textElement = new InputTextElement(this);
			_textElement.Text = string.Empty;

			_imageCell.Children.Add(_checkBoxImage);
			_textCell.Children.Add(_textElement);
			// The image is docked left here; ApplyStyleSet and ApplyTheme redock it to follow
			// CheckAlign.
			_dockPanel.AddChild(_imageCell, DockStyle.Left);
			_dockPanel.AddChild(_textCell, DockStyle.Fill);
			_checkBoxElement.Children.Add(_dockPanel);

			base.Children.Add(_checkBoxElement);
			// Starting in custom mode means the first ApplyTheme call replaces the plain image
			// element with the theme image element, while the first ApplyStyleSet call keeps it.
			CustomMode = true;
		}

		#endregion

		#region Properties

		internal InputCheckBox InputCheckBox
		{
			get { return (InputCheckBox)this.InputComponent; }
		}

		internal bool ReadOnly
		{
			get
			{
				GaldaZoPanel galdaZoPanel = this.InputComponent.InputPanel;
				// With no host panel the element is treated as editable.
				if (galdaZoPanel == null) return false;
				return galdaZoPanel.ReadOnly;
			}
		}

		internal bool ThreeState
		{
			set { _threeState = value; }
			get { return _threeState; }
		}

		internal bool Checked
		{
			get { return _checkBoxElement.Checked; }
			set { _checkBoxElement.Checked = value; }
		}

		internal CheckState CheckState
		{
			set { _checkBoxElement.CheckState = value; }
			get { return _checkBoxElement.CheckState; }
		}

		internal string Text
		{
			get { return _textElement.Text; }
			set { _textElement.Text = value; }
		}

		internal Element CheckBoxImageElement
		{
			get { return _checkBoxImage; }
		}

		/// <summary>
		/// A change only records the value and calls ReapplyTheme; CheckAlign is read in
		/// ApplyStyleSet and ApplyTheme, where the dock side and padding are set. Assigning the
		/// current value does nothing.
		/// </summary>
		internal HorizontalAlignment CheckAlign
		{
			set
			{
				if (value == _checkAlign) return;
				_checkAlign = value;
				ReapplyTheme();
			}
			get { return _checkAlign; }
		}

		/// <summary>
		/// Returns -1 when the inner element sizes itself, instead of a fixed height; ElementWidth
		/// follows the same rule.
		/// </summary>
		internal override int ElementHeight
		{
			get { return _checkBoxElement.AutoHeight ? -1 : _checkBoxElement.Height; }
			set { _checkBoxElement.Height = value; }
		}

		internal override int ElementWidth
		{
			get { return _checkBoxElement.AutoWidth ? -1 : _checkBoxElement.Width; }
			set { _checkBoxElement.Width = value; }
		}

		/// <summary>
		/// The content element is the check image, not the text.
		/// </summary>
		internal override Element ContentElement
		{
			get { return _checkBoxImage; }
		}

		internal override Element ToolTippedElement
		{
			get { return _checkBoxElement; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Fills named dynamic styles and returns false for any name it does not handle. For the
		/// image, state takes precedence in this order: disabled, then pressed, then hot, then
		/// normal; the mark colour follows the same choice. Unchecked sets no BackImage, so only
		/// the border and background are drawn.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet csNtve = inputStyle.ColorSet;

			switch (ds.Name)
			{
				case "CheckImage":
					ds.Border = new Thickness(1, 1, 1, 1);
					StyleColor markColor;
					if (!_checkBoxElement.IsEnabled)
					{
						ds.BorderBrush = csNtve.GetBrush(StyleColor.ButtonDisabledBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.CheckBoxDisabled);
						markColor = StyleColor.CheckMarkDisabled;
					}
					else if (_checkBoxElement.IsPressed)
					{
						ds.BorderBrush = csNtve.GetBrush(StyleColor.ButtonPressedBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
						markColor = StyleColor.CheckMarkPressed;
					}
					else if (_checkBoxElement.IsHot)
					{
						ds.BorderBrush = csNtve.GetBrush(StyleColor.ButtonHotBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
						markColor = StyleColor.CheckMarkHot;
					}
					else
					{
						ds.BorderBrush = csNtve.GetBrush(StyleColor.ButtonBorder);
						ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.CheckBox);
						markColor = StyleColor.CheckMark;
					}
					switch (_checkBoxElement.CheckState)
					{
						case CheckState.Checked:
							ds.BackImage = inputStyle.GlyphSet.GetColored(
								StyleGlyph.CheckMark, csNtve[markColor], false);
							break;
						case CheckState.Indeterminate:
							ds.BackImage = inputStyle.GlyphSet.GetColored(
								StyleGlyph.IndeterminateMark, csNtve[markColor], false);
							break;
					}
					break;
				case "NormalText":
					// The text colour follows this element's enabled state, while the image above
					// follows the inner element's state.
					if (!this.IsEnabled)
						ds.ForeColor = csNtve[StyleColor.DisabledText];
					else ds.ForeColor = this.InputComponent.Style.GetForeColor(csNtve[StyleColor.Text]);
					break;
				default:
					return false;
			}
			return true;
		}

		/// <summary>
		/// Custom-style path. If the last apply was a theme, the theme image element is swapped
		/// back for a plain one before anything is sized.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			if (!CustomMode)
			{
				_checkBoxImage = new Element();
				_imageCell.Children.Clear();
				_imageCell.Children.Add(_checkBoxImage);
				CustomMode = true;
			}
			UpdateHW();

			InputStyle inputStyle = xss.InputStyle;
			CustomStyle customStyle = this.InputComponent.Style;

			this.Style = customStyle.GetElementStyle(this, xss[XElementStyles.CheckRadio]);
			_checkBoxElement.Style = xss[XCoreStyles.SpreadContents];
			_dockPanel.Style = xss[XCoreStyles.SpreadContents];
			_imageCell.Style = xss[XCoreStyles.ImageCell];

			Style imgStyle = xss[XElementStyles.CheckImage];
			_checkBoxImage.Style = imgStyle;
			// The box is the zoomed style constant plus the style margins. For example, a zoomed
			// size of 20 with margins totalling 2 gives a width of 22.
			_checkBoxImage.Width = xss.Zoom(inputStyle.ConstSet[StyleConst.CheckBoxSize]) + imgStyle.Margins.Width;
			_checkBoxImage.Height = xss.Zoom(inputStyle.ConstSet[StyleConst.CheckBoxSize]) + imgStyle.Margins.Height;

			GaldaZoPanel inputPanel = this.InputComponent.InputPanel;
			Size cs = xss.ZoomSize(inputPanel.ChildSpacing);
			// The child spacing becomes padding on the side of the text that faces the image: left
			// padding for Left, right padding for Right, and top padding for Center, where the
			// image docks above the text. Cloning keeps this padding off the style held in the
			// set.
			switch (_checkAlign)
			{
				case HorizontalAlignment.Left:
					_textCell.Style = xss[XElementStyles.CheckRadioLeft].Clone();
					_textCell.Style.Padding = new Thickness(cs.Width, 0, 0, 0);
					// SetDock is called only when the side actually changes.
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Left)
						_dockPanel.SetDock(_imageCell, DockStyle.Left);
					break;
				case HorizontalAlignment.Right:
					_textCell.Style = xss[XElementStyles.CheckRadioRight].Clone();
					_textCell.Style.Padding = new Thickness(0, 0, cs.Width, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Right)
						_dockPanel.SetDock(_imageCell, DockStyle.Right);
					break;
				case HorizontalAlignment.Center:
					_textCell.Style = xss[XElementStyles.CheckRadioTop].Clone();
					_textCell.Style.Padding = new Thickness(0, cs.Height, 0, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Top)
						_dockPanel.SetDock(_imageCell, DockStyle.Top);
					break;
			}

			_textElement.Style = customStyle.GetTextStyle(xss[XCoreStyles.NormalText], false);
		}

		/// <summary>
		/// Theme path, the mirror of ApplyStyleSet. If the last apply was custom style, the image
		/// element is replaced with one that draws themed bitmaps.
		/// </summary>
		internal override void ApplyTheme(InputTheme.StyleSet tss)
		{
			if (CustomMode)
			{
				_checkBoxImage = new InputCheckBoxImageElement();
				_imageCell.Children.Clear();
				_imageCell.Children.Add(_checkBoxImage);
				CustomMode = false;
			}
			UpdateHW();

			CustomStyle customStyle = this.InputComponent.Style;

			this.Style = customStyle.CustomizeStyle(tss[CoreStyles.CheckRadio]);
			UpdatePadding();
			_checkBoxElement.Style = tss[CoreStyles.OuterElement];
			_dockPanel.Style = tss[CoreStyles.OuterElement];
			_imageCell.Style = tss[CoreStyles.ImageCell];
			
			// In theme mode the box is a fixed 13 by 13 before zoom, regardless of the style
			// constant used in custom mode.
			_checkBoxImage.Size = tss.ZoomSize(13, 13);
			_checkBoxImage.Style = tss[CoreStyles.CheckRadioImage];

			GaldaZoPanel inputPanel = this.InputComponent.InputPanel;
			Size cs = tss.ZoomSize(inputPanel.ChildSpacing);
			switch (_checkAlign)
			{
				case HorizontalAlignment.Left:
					_textCell.Style = tss[CoreStyles.CheckRadioLeft].Clone();
					_textCell.Style.Padding = new Thickness(cs.Width, 0, 0, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Left)
						_dockPanel.SetDock(_imageCell, DockStyle.Left);
					break;
				case HorizontalAlignment.Right:
					_textCell.Style = tss[CoreStyles.CheckRadioRight].Clone();
					_textCell.Style.Padding = new Thickness(0, 0, cs.Width, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Right)
						_dockPanel.SetDock(_imageCell, DockStyle.Right);
					break;
				case HorizontalAlignment.Center:
					_textCell.Style = tss[CoreStyles.CheckRadioTop].Clone();
					_textCell.Style.Padding = new Thickness(0, cs.Height, 0, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Top)
						_dockPanel.SetDock(_imageCell, DockStyle.Top);
					break;
			}

			_textElement.Style = customStyle.CustomizeTextStyle(tss, this, true);
		}

		/// <summary>
		/// The focus rectangle surrounds only the text, with colours taken from the custom style or
		/// the theme. It is widened 2 pixels on each side and made 1 pixel taller; for example,
		/// text bounds of (10,5,40,14) become (8,5,44,15).
		/// </summary>
		internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
		{
			Color foreColor, backColor;
			if (panel.CustomStyle)
			{
				InputStyle inputStyle = panel.InputStyle;
				foreColor = inputStyle.ColorSet[StyleColor.Text];
				backColor = inputStyle.BrushSet.GetBrushProvider(StyleBrush.Panel).GetBrushColor();
			}
			else
			{
				InputTheme.StyleSet tss = panel.ThemeStyleSet;
				foreColor = tss[CoreStyles.OuterText].ForeColor;
				backColor = tss[CoreStyles.InputPanel].BackColor;
			}
			Rectangle rectangle = panel.GetBounds(_textElement);
			rectangle.Inflate(2, 0);
			rectangle.Height += 1;
			ControlPaint.DrawFocusRectangle(g, rectangle, foreColor, backColor);

		}

		public override void OnGotFocus(EventArgs e)
		{
			// Keyboard focus gives the box its hot look, so it stays highlighted without the
			// mouse.
			_checkBoxElement.IsHot = true;
			base.OnGotFocus(e);
			GaldaZoPanel galdaZoPanel = this.HostControl as GaldaZoPanel;
			// The component's GotFocus is not raised while the host panel has PendingFocus set; if
			// the host is not a GaldaZoPanel it is always raised.
			if (galdaZoPanel == null || galdaZoPanel.PendingFocus == false)
				this.InputComponent.RaiseGotFocus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			_checkBoxElement.IsHot = false;
			GaldaZoPanel inputPanel = this.InputComponent.InputPanel;
			if (inputPanel != null)
			{
				// This area is wider than the rectangle drawn in DrawFocusRectangle, one pixel
				// higher at the top and one more pixel lower at the bottom, so the old focus
				// dashes are fully repainted.
				Rectangle rectangle = inputPanel.GetBounds(_textElement);
				rectangle.Inflate(2, 1);
				rectangle.Height += 1;
				inputPanel.Invalidate(rectangle);
			}
			this.InputComponent.RaiseLostFocus();
		}

		public override bool IsInputKey(Keys keyData)
		{
			// Escape counts as an input key only while the box is pressed, so it can cancel a
			// press begun with Space instead of going to the form.
			if (keyData == Keys.Escape || keyData == (Keys.Shift | Keys.Escape))
			{
				if (_checkBoxElement.IsPressed) return true;
			}
			return base.IsInputKey(keyData);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// Component handlers see the key first; if they mark it handled, Space does not press
			// the box.
			this.InputComponent.RaiseKeyDown(e);
			if (!e.Handled)
			{
				// Space alone or Shift+Space only presses the box here; the click happens on
				// key-up.
				if (e.KeyCode == Keys.Space)
				{
					if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
					{
						_checkBoxElement.IsPressed = true;
						e.Handled = true;
					}
				}
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			this.InputComponent.RaiseKeyUp(e);
			// Release only counts if the box is still pressed. Space completes the click, while
			// Escape cancels the press without changing the state.
			if (!e.Handled && _checkBoxElement.IsPressed)
			{
				if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
				{
					if (e.KeyCode == Keys.Space)
					{
						_checkBoxElement.IsPressed = false;
						_checkBoxElement.PerformClick();
						e.Handled = true;
					}
					else if (e.KeyCode == Keys.Escape)
					{
						_checkBoxElement.IsPressed = false;
						e.Handled = true;
					}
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
			// Text.
			return this.IsVisible && this.IsEnabled &&
				Control.IsMnemonic(charCode, Text);
		}

		internal override bool ProcessMnemonic(char charCode)
		{
			// Focus comes first because OnClick ignores clicks on a tab-stop element that is not
			// focused; the mnemonic is always reported as processed.
			this.FocusIfAvailable(true);
			_checkBoxElement.PerformClick();
			return true;
		}

		#endregion // Methods



		#region InputCheckBoxElement
		private class InputCheckBoxElement : InputBaseButtonElement
		{

			#region Declaration

			private XInputCheckBox _owner;
			private CheckState _checkState;
			/// <summary>
			/// Set only when a left-button press starts on this element, so moves and releases that
			/// did not start here do nothing.
			/// </summary>
			private bool _mouseDownOccured;

			#endregion

			#region Constructor

			internal InputCheckBoxElement(XInputCheckBox owner)
				: base(owner.InputComponent)
			{
				_owner = owner;
			}

			#endregion

			#region Properties

			internal bool Checked
			{
				set
				{
					this.CheckState = value ? CheckState.Checked : CheckState.Unchecked;
				}
				// Indeterminate reads as false here; only Checked reads as true.
				get { return _checkState == CheckState.Checked; }
			}

			internal CheckState CheckState
			{
				set
				{
					// While the component is initializing, the new state is stored silently with
					// no notification or repaint.
					if (value == _checkState) return;
					_checkState = value;
					if (!_owner.InputComponent.Initializing)
					{
						// Hot is cleared around the change notification and put back only if the
						// owner has focus. When the owner is not focused, the image is invalidated
						// directly so the new glyph is painted.
						this.IsHot = false;
						_owner.InputCheckBox.HandleCheckedChanged(EventArgs.Empty);
						if (_owner.Focused)
							this.IsHot = true;
						else InvalidateCheckBoxImage();
					}
				}
				get { return _checkState; }
			}

			#endregion



			#region Methods
			internal Image GetCheckboxImage(CheckBoxState state)
			{
				GaldaZoPanel inputPanel = _owner.InputComponent.InputPanel;
				if (inputPanel != null)
				{
					// Returns null when there is no host panel.
					return inputPanel.ThemeStyleSet.Theme.GetCheckBoxImage(state);
				}
				return null;
			}

			protected override void OnClick()
			{
				if (CanClick())
				{
					// Clicks are ignored on a read-only panel and on a tab-stop element that has
					// not been focused yet; mouse-up and mnemonic handling focus first for this
					// reason.
					if (_owner.ReadOnly) return;
					if (_owner.TabStop && !_owner.Focused) return;
					// Two-state mode toggles. Three-state mode cycles Checked to Indeterminate to
					// Unchecked and back to Checked. The click is raised after the state has
					// changed.
					if (_owner.ThreeState == false)
						Checked = !Checked;
					else switch (this.CheckState)
						{
							case CheckState.Checked:
								CheckState = CheckState.Indeterminate;
								break;
							case CheckState.Indeterminate:
								CheckState = CheckState.Unchecked;
								break;
							case CheckState.Unchecked:
							default:
								CheckState = CheckState.Checked;
								break;
						}
					_owner.InputCheckBox.RaiseClick(true);
				}
			}

			protected override void OnStateChanged(ElementFlags oldFlags)
			{
				// _owner is still null while the base constructor runs, before this constructor
				// assigns it. Pressed and hot changes are copied to the owner and announced, and
				// the image is repainted on every state change.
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
						_owner.OnHotChanged();
					}
					InvalidateCheckBoxImage();
				}
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				if ((e.Button == MouseButtons.Left) && CanClick())
				{
					_mouseDownOccured = true;
					this.IsPressed = true;
				}
			}

			public override void OnMouseMove(MouseEventArgs e)
			{
				// While a press is in progress, the pressed look follows whether the pointer is
				// over the element.
				if (_mouseDownOccured)
					IsPressed = InputUtil.IsElementHot(this);
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				if ((e.Button == MouseButtons.Left) && _mouseDownOccured)
				{
					_mouseDownOccured = false;
					// The click fires only if the button is released over the element; the pressed
					// flag is cleared either way.
					if (InputUtil.IsElementHot(this))
					{
						_owner.FocusIfAvailable(true);
						this.OnClick();
					}
					this.IsPressed = false;
				}
			}

			public override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);
				// A focused box keeps its hot look when the mouse leaves.
				if (!_owner.Focused)
					this.IsHot = false;
			}

			private void InvalidateCheckBoxImage()
			{
				if (_owner.CheckBoxImageElement != null)
					_owner.CheckBoxImageElement.Invalidate();
			}

			#endregion
		}
		#endregion // InputCheckBoxElement



		#region InputCheckBoxImageElement
		/// <summary>
		/// Maps the state to a CheckBoxState: a base of 1 to 4 for normal, hot, pressed and
		/// disabled, plus 4 for checked or 8 for indeterminate. For example, a hot, checked box
		/// gives 2 + 4 = 6, which is CheckedHot, and a disabled, indeterminate box gives 4 + 8 =
		/// 12, which is MixedDisabled.
		/// </summary>
		private class InputCheckBoxImageElement : ContentElement
		{
			public override object GetValue()
			{
				InputCheckBoxElement checkBoxElement = (InputCheckBoxElement)GetParentOfType(typeof(InputCheckBoxElement));
				int flags = 1; // Unchecked
				if (!checkBoxElement.IsEnabled)
					flags = 4;
				else if (checkBoxElement.IsPressed)
					flags = 3;
				else if (checkBoxElement.IsHot)
					flags = 2;
				if (checkBoxElement.CheckState == CheckState.Checked)
					flags += 4;
				else if (checkBoxElement.CheckState == CheckState.Indeterminate)
					flags += 8;
				return checkBoxElement.GetCheckboxImage((CheckBoxState)flags);
			}
		}
		#endregion // InputCheckBoxImageElement
	}
}
