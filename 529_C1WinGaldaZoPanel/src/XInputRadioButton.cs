/*
 * Implements a radio button input element: a pressable inner element holds a dock panel with an
 * image cell for the round mark and a text cell, and the mark's dock side follows CheckAlign.
 * Checking one button unchecks the others in the group given by UpdateGroup and Buttons, then
 * raises CheckedChanged and, on every group member, SelectedIndexChanged. There are two visual
 * modes tracked by CustomMode. ApplyStyleSet draws the mark as a bordered panel with an inner dot
 * coloured by UpdateStyle. ApplyTheme swaps in an element that draws a theme bitmap for the
 * current state. Focus, Up/Down keys and mnemonics all end in checking a button, so keyboard use
 * behaves the same as clicking.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	#region XInputRadioButton

	internal class XInputRadioButton : XInputElement
	{
		#region fields

		InputRadioButtonElement _radioButtonElement;
		DockPanel _dockPanel;
		RowPanel _imageCell, _textCell;
		Element _radioButtonImage;
		Element _radioInnerImage;
		TextElement _textElement;
		/// <summary>
		/// Kept non-null; the setter turns null into an empty string.
		/// </summary>
		string _groupName = string.Empty;
		bool _tabStop = true;
		HorizontalAlignment _checkAlign;

		#endregion

		#region ctors

		internal XInputRadioButton(InputRadioButton inputRadioButton)
			: base(inputRadioButton)
		{
		}

		/// <summary>
		/// Initializes this element.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			AutoEllipsis = true;
			// The Disableable flag starts cleared and is later set by the TabStop setter and by
			// every Checked change of the inner element.
			SetFlags(XInputElement.FlagDisableable, false);
			_radioButtonElement = new InputRadioButtonElement(this);
			_dockPanel = new DockPanel();
			_imageCell = new RowPanel();
			_textCell = new RowPanel();
			// In custom mode the mark is a panel with an inner dot; ApplyTheme may replace this
			// field with a themed image element, and ApplyStyleSet rebuilds it.
			_radioButtonImage = new RowPanel();
			_radioInnerImage = new Element();
			_textElement = new InputTextElement(this);
			_textElement.Text = string.Empty;
			_radioButtonImage.Children.Add(_radioInnerImage);
			_imageCell.Children.Add(_radioButtonImage);
			_textCell.Children.Add(_textElement);
			_dockPanel.AddChild(_imageCell, DockStyle.Left);
			_dockPanel.AddChild(_textCell, DockStyle.Fill);
			_radioButtonElement.Children.Add(_dockPanel);
			Children.Add(_radioButtonElement);
			// The tree built above is the custom-mode layout, so ApplyStyleSet will not rebuild it
			// and ApplyTheme knows it has to swap it out.
			CustomMode = true;
		}

		#endregion

		#region properties

		internal bool ReadOnly
		{
			get
			{
				var ip = InputComponent.InputPanel;
				// An element outside a panel is treated as editable.
				return ip == null ? false : ip.ReadOnly;
			}
		}

		internal bool Checked
		{
			get { return _radioButtonElement.Checked; }
			set { _radioButtonElement.Checked = value; }
		}

		internal string GroupName
		{
			get { return _groupName; }
			set
			{
				if (value == null)
					value = string.Empty;
				_groupName = value;
			}
		}

		internal string Text
		{
			get { return _textElement.Text; }
			set { _textElement.Text = value; }
		}

		internal Element RadioButtonImageElement
		{
			get { return _radioButtonImage; }
		}

		internal override bool TabStop
		{
			get { return _tabStop; }
			set
			{
				SetFlags(XInputElement.FlagDisableable, value);
				_tabStop = value;
			}
		}

		internal HorizontalAlignment CheckAlign
		{
			get { return _checkAlign; }
			set
			{
				if (value != _checkAlign)
				{
					_checkAlign = value;
					ReapplyTheme();
				}
			}
		}

		internal override int ElementHeight
		{
			get { return _radioButtonElement.AutoHeight ? -1 : _radioButtonElement.Height; }
			set { _radioButtonElement.Height = value; }
		}

		internal override int ElementWidth
		{
			get { return _radioButtonElement.AutoWidth ? -1 : _radioButtonElement.Width; }
			set { _radioButtonElement.Width = value; }
		}

		internal override C1.Framework.Element ContentElement
		{
			// Returns whichever mark element the current visual mode has installed.
			get { return _radioButtonImage; }
		}

		internal override C1.Framework.Element ToolTippedElement
		{
			get { return _radioButtonElement; }
		}

		#endregion

		#region overrides

		protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element te)
		{
			InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet cs = inputStyle.ColorSet;
			StyleColor borderColor, checkColor;
			StyleBrush checkBrush;
			switch (ds.Name)
			{
				case "RadioInnerImage":
					// The dot only gets a brush while checked. Colour priority is disabled, then
					// pressed, then hot, then normal.
					if (_radioButtonElement.Checked)
					{
						if (!_radioButtonElement.IsEnabled)
							checkColor = StyleColor.CheckMarkDisabled;
						else
						{
							if (_radioButtonElement.IsPressed)
								checkColor = StyleColor.CheckMarkPressed;
							else if (_radioButtonElement.IsHot)
								checkColor = StyleColor.CheckMarkHot;
							else
								checkColor = StyleColor.CheckMark;
						}
						ds.BackBrushProvider = cs.GetBrushProvider(checkColor);
					}
					break;
				case "RadioButtonImage":
					ds.Border = new Thickness(1);
					// Border and fill follow the same priority as the dot: disabled, pressed, hot,
					// normal.
					if (!_radioButtonElement.IsEnabled)
					{
						borderColor = StyleColor.ButtonDisabledBorder;
						checkBrush = StyleBrush.CheckBoxDisabled;
					}
					else
					{
						if (_radioButtonElement.IsPressed)
						{
							borderColor = StyleColor.ButtonPressedBorder;
							checkBrush = StyleBrush.ButtonPressed;
						}
						else if (_radioButtonElement.IsHot)
						{
							borderColor = StyleColor.ButtonHotBorder;
							checkBrush = StyleBrush.ButtonHot;
						}
						else
						{
							borderColor = StyleColor.ButtonBorder;
							checkBrush = StyleBrush.CheckBox;
						}
					}
					ds.BorderBrush = cs.GetBrush(borderColor);
					ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(checkBrush);
					break;
				case "NormalText":
					if (!IsEnabled)
						ds.ForeColor = cs[StyleColor.DisabledText];
					else
						ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.Text]);
					break;
				default:
					return false;
			}
			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// Coming back from theme mode: a fresh panel is built around the kept inner dot, which
			// ApplyTheme detached from the old panel.
			if (!CustomMode)
			{
				_radioButtonImage = new RowPanel();
				_radioButtonImage.Children.Add(_radioInnerImage);
				_imageCell.Children.Clear();
				_imageCell.Children.Add(_radioButtonImage);
				CustomMode = true;
			}
			UpdateHW();
			InputStyle inputStyle = xss.InputStyle;
			CustomStyle cs = InputComponent.Style;
			Style = cs.GetElementStyle(this, xss[XElementStyles.CheckRadio]);
			_radioButtonElement.Style = xss[XCoreStyles.SpreadContents];
			_dockPanel.Style = xss[XCoreStyles.SpreadContents];
			_imageCell.Style = xss[XCoreStyles.ImageCell];
			_radioButtonImage.Style = xss[XElementStyles.RadioButtonImage];
			_radioButtonImage.Width = xss.Zoom(inputStyle.ConstSet[StyleConst.RadioBoxSize]);
			_radioButtonImage.Height = xss.Zoom(inputStyle.ConstSet[StyleConst.RadioBoxSize]);
			_radioInnerImage.Style = xss[XElementStyles.RadioInnerImage];
			_radioInnerImage.Width = xss.Zoom(inputStyle.ConstSet[StyleConst.RadioMarkSize]);
			_radioInnerImage.Height = xss.Zoom(inputStyle.ConstSet[StyleConst.RadioMarkSize]);
			// When box minus dot is odd, the dot cannot sit centred on whole pixels, so it grows
			// by one. Example: box 13, dot 6 gives 7, so the dot becomes 7 and leaves 3 pixels on
			// each side. The width check skips sizes of zero or less.
			if (_radioButtonImage.Width > 0 && _radioInnerImage.Width > 0 &&
				(_radioButtonImage.Width - _radioInnerImage.Width) % 2 == 1)
			{
				_radioInnerImage.Width++;
				_radioInnerImage.Height++;
			}
			GaldaZoPanel ip = xss.InputPanel;
			System.Drawing.Size sp = ip.ZoomSize(ip.ChildSpacing);
			switch (_checkAlign)
			{
				case HorizontalAlignment.Left:
					// The style is cloned before its padding is changed, so the shared style-set
					// entry is left as it was. The zoomed child spacing goes on the text side
					// facing the mark.
					_textCell.Style = xss[XElementStyles.CheckRadioLeft].Clone();
					_textCell.Style.Padding = new Thickness(sp.Width, 0, 0, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Left)
						_dockPanel.SetDock(_imageCell, DockStyle.Left);
					break;
				case HorizontalAlignment.Right:
					_textCell.Style = xss[XElementStyles.CheckRadioRight].Clone();
					_textCell.Style.Padding = new Thickness(0, 0, sp.Width, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Right)
						_dockPanel.SetDock(_imageCell, DockStyle.Right);
					break;
				// Center puts the mark above the text, with the vertical spacing as top padding on
				// the text.
				case HorizontalAlignment.Center:
					_textCell.Style = xss[XElementStyles.CheckRadioTop].Clone();
					_textCell.Style.Padding = new Thickness(0, sp.Height, 0, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Top)
						_dockPanel.SetDock(_imageCell, DockStyle.Top);
					break;
			}
			_textElement.Style = cs.GetTextStyle(xss[XCoreStyles.NormalText], false);
		}

		internal override void ApplyTheme(InputTheme.StyleSet tss)
		{
			if (CustomMode)
			{
				// The old panel's children are cleared so the inner dot is detached and can be
				// reused if ApplyStyleSet rebuilds the custom mark.
				_radioButtonImage.Children.Clear();
				_radioButtonImage = new InputRadioButtonImageElement();
				_imageCell.Children.Clear();
				_imageCell.Children.Add(_radioButtonImage);
				CustomMode = false;
			}
			UpdateHW();
			CustomStyle cs = InputComponent.Style;
			Style = cs.CustomizeStyle(tss[CoreStyles.CheckRadio]);
			UpdatePadding();
			_radioButtonElement.Style = tss[CoreStyles.OuterElement];
			_dockPanel.Style = tss[CoreStyles.OuterElement];
			_imageCell.Style = tss[CoreStyles.ImageCell];
			// Theme images use a fixed 13x13 box, scaled by the zoom.
			_radioButtonImage.Size = tss.ZoomSize(13, 13);
			_radioButtonImage.Style = tss[CoreStyles.CheckRadioImage];
			GaldaZoPanel ip = tss.InputPanel;
			System.Drawing.Size sp = ip.ZoomSize(ip.ChildSpacing);
			switch (_checkAlign)
			{
				case HorizontalAlignment.Left:
					_textCell.Style = tss[CoreStyles.CheckRadioLeft].Clone();
					_textCell.Style.Padding = new Thickness(sp.Width, 0, 0, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Left)
						_dockPanel.SetDock(_imageCell, DockStyle.Left);
					break;
				case HorizontalAlignment.Right:
					_textCell.Style = tss[CoreStyles.CheckRadioRight].Clone();
					_textCell.Style.Padding = new Thickness(0, 0, sp.Width, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Right)
						_dockPanel.SetDock(_imageCell, DockStyle.Right);
					break;
				case HorizontalAlignment.Center:
					_textCell.Style = tss[CoreStyles.CheckRadioTop].Clone();
					_textCell.Style.Padding = new Thickness(0, sp.Height, 0, 0);
					if (_dockPanel.GetDock(_imageCell) != DockStyle.Top)
						_dockPanel.SetDock(_imageCell, DockStyle.Top);
					break;
			}
			_textElement.Style = cs.CustomizeTextStyle(tss, this, true);
		}

		internal override void DrawFocusRectangle(System.Drawing.Graphics g, GaldaZoPanel panel)
		{
			System.Drawing.Color foreColor, backColor;
			if (panel.CustomStyle)
			{
				var s = panel.InputStyle;
				foreColor = s.ColorSet[StyleColor.Text];
				backColor = s.BrushSet.GetBrushProvider(StyleBrush.Panel).GetBrushColor();
			}
			else
			{
				var s = panel.ThemeStyleSet;
				foreColor = s[CoreStyles.OuterText].ForeColor;
				backColor = s[CoreStyles.InputPanel].BackColor;
			}
			// The focus rectangle surrounds the text only, widened by 2 pixels on each side and
			// made 1 pixel taller; OnLostFocus invalidates a slightly larger area to erase it.
			var rect = panel.GetBounds(_textElement);
			rect.Inflate(2, 0);
			rect.Height += 1;
			ControlPaint.DrawFocusRectangle(g, rect, foreColor, backColor);
		}

		public override void OnGotFocus(EventArgs e)
		{
			// Moving focus onto an unchecked button checks it and reports a click, as Windows
			// radio buttons do, unless the panel is read-only.
			if (!this.Checked && !ReadOnly)
			{
				this.Checked = true;
				this.InputRadioButton.RaiseClick(true);
			}
			_radioButtonElement.IsHot = true;
			base.OnGotFocus(e);
			var panel = HostControl as GaldaZoPanel;
			// While the panel has a focus change pending, the component's GotFocus event is not
			// raised here.
			if (panel == null || !panel.PendingFocus)
				InputComponent.RaiseGotFocus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			_radioButtonElement.IsHot = false;
			var panel = InputComponent.InputPanel;
			if (panel != null)
			{
				var rect = panel.GetBounds(_textElement);
				// Inflated by (2,1) plus one pixel in height, this covers the rectangle painted by
				// DrawFocusRectangle.
				rect.Inflate(2, 1);
				rect.Height += 1;
				panel.Invalidate(rect);
			}
			InputComponent.RaiseLostFocus();
		}

		public override bool IsInputKey(Keys keyData)
		{
			// Up and Down are claimed as input keys so that they reach OnKeyDown to move the
			// selection within the group.
			if (keyData == Keys.Up || keyData == Keys.Down)
				return true;
			return base.IsInputKey(keyData);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// Component handlers run first; if one sets Handled, arrow navigation is skipped.
			InputComponent.RaiseKeyDown(e);
			if (!e.Handled)
			{
				if (e.KeyData == Keys.Up)
				{
					PreviousRadioButton();
					e.Handled = true;
					return;
				}
				if (e.KeyData == Keys.Down)
				{
					NextRadioButton();
					e.Handled = true;
					return;
				}
			}
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			InputComponent.RaiseKeyPress(e);
			base.OnKeyPress(e);
		}

		internal override bool WantsMnemonic(char charCode)
		{
			// Control.IsMnemonic matches charCode against the character after an ampersand in
			// Text.
			return IsVisible && IsEnabled && Control.IsMnemonic(charCode, Text);
		}

		internal override bool ProcessMnemonic(char charCode)
		{
			// Goes through the same click path as the mouse, so the button is focused and checked.
			_radioButtonElement.PerformClick();
			return true;
		}

		#endregion

		#region private

		internal InputRadioButton InputRadioButton
		{
			get { return (InputRadioButton)InputComponent; }
		}

		void PreviousRadioButton()
		{
			if (!ReadOnly)
			{
				var rb = this.InputRadioButton;
				// UpdateGroup refreshes ButtonIndex and Buttons before they are read.
				rb.UpdateGroup();
				int i = rb.ButtonIndex - 1;
				var lst = rb.Buttons;
				XInputElement elt = null;
				// Scans backwards for the nearest visible, enabled button. There is no
				// wrap-around: on the first button, or with none found, i ends at -1 and nothing
				// happens.
				for (; i >= 0; i--)
				{
					elt = lst[i].XInputElement;
					if (elt.IsVisible && elt.IsEnabled)
						break;
				}
				if (i >= 0)
					((XInputRadioButton)elt)._radioButtonElement.PerformClick();
			}
		}

		void NextRadioButton()
		{
			if (!ReadOnly)
			{
				var rb = this.InputRadioButton;
				rb.UpdateGroup();
				int i = rb.ButtonIndex + 1;
				var lst = rb.Buttons;
				XInputElement elt = null;
				// Forward counterpart of the previous scan; it stops at the end of the list
				// without wrapping.
				for (; i < lst.Count; i++)
				{
					elt = lst[i].XInputElement;
					if (elt.IsVisible && elt.IsEnabled)
						break;
				}
				if (i < lst.Count)
					((XInputRadioButton)elt)._radioButtonElement.PerformClick();
			}
		}
		#endregion

		#region nested

		private class InputRadioButtonImageElement : C1.Framework.ContentElement
		{
			public override object GetValue()
			{
				// Assumes the element sits under an InputRadioButtonElement. The unchecked state
				// is chosen with priority disabled, pressed, hot, normal.
				var rbe = (InputRadioButtonElement)GetParentOfType(typeof(InputRadioButtonElement));
				int state = (int)RadioButtonState.UncheckedNormal;
				if (!rbe.IsEnabled)
					state = (int)RadioButtonState.UncheckedDisabled;
				else if (rbe.IsPressed)
					state = (int)RadioButtonState.UncheckedPressed;
				else if (rbe.IsHot)
					state = (int)RadioButtonState.UncheckedHot;
				if (rbe.Checked)
					state += 4;
				return rbe.GetRadioButtonImage((RadioButtonState)state);
			}
		}

		private class InputRadioButtonElement : InputBaseButtonElement
		{
			XInputRadioButton _owner;
			bool _checked;
			internal InputRadioButtonElement(XInputRadioButton owner)
				: base(owner.InputComponent)
			{
				_owner = owner;
			}

			internal bool Checked
			{
				get { return _checked; }
				set
				{
					// Only real changes do anything, and the Disableable flag always follows the
					// new value.
					if (value != _checked)
					{
						_checked = value;
						_owner.SetFlags(XInputElement.FlagDisableable, value);
						if (value && HostView != null && _owner != HostView.FocusedElement)
							HostView.Focus(null);
						// During component initialization the value is stored without unchecking
						// others, raising events or repainting.
						if (_owner.InputComponent.Initializing)
							return;
						var rb = _owner.InputRadioButton;
						if (!value)
						{
							rb.RaiseCheckedChanged();
							InvalidateRadioButtonImage();
							return;
						}
						rb.UpdateGroup();
						int i = rb.ButtonIndex;
						var lst = rb.Buttons;
						// Every other member is set to false. Only the previously checked one
						// actually changes, and it raises its own CheckedChanged through this
						// setter before this button raises its own.
						for (int j = 0; j < lst.Count; j++)
							if (j != i)
								lst[j].Checked = false;
						// Hot is cleared, then set again only if the button is focused or under
						// the mouse; otherwise the mark is repainted directly.
						IsHot = false;
						rb.RaiseCheckedChanged();
						for (int j = 0; j < lst.Count; j++)
							lst[j].RaiseSelectedIndexChanged();
						if (_owner.Focused || InputUtil.IsElementHot(this))
							IsHot = true;
						else
							InvalidateRadioButtonImage();
					}
				}
			}

			protected override void OnClick()
			{
				if (CanClick())
				{
					if (!_owner.ReadOnly)
					{
						// A button with TabStop off is checked without taking focus. Otherwise it
						// is checked only if FocusIfAvailable(false) succeeds.
						if (!Checked && (!_owner.TabStop ||
							_owner.FocusIfAvailable(false)))
						{
							Checked = true;
							_owner.InputRadioButton.RaiseClick(true);
						}
					}
					else if (Checked)
						_owner.FocusIfAvailable(true);
				}
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				// A click needs a left-button release that follows a press on this element.
				// IsPressed is cleared after the click runs.
				if (IsPressed && e.Button == MouseButtons.Left)
				{
					OnClick();
					IsPressed = false;
				}
			}

			public override void OnMouseLeave(EventArgs e)
			{
				// The focused button keeps its hot look after the mouse leaves.
				if (!_owner.Focused)
					IsHot = false;
			}

			protected override void OnStateChanged(Element.ElementFlags oldFlags)
			{
				if (_owner != null)
				{
					// Pressed and hot changes are copied to the owner and reported to it. The mark
					// is then repainted on any state change.
					if ((IsPressed ^ (((int)oldFlags & (int)ElementFlags.Pressed) == (int)ElementFlags.Pressed)))
					{
						_owner.IsPressed = IsPressed;
						_owner.OnPressedChanged();
					}
					if ((IsHot ^ (((int)oldFlags & (int)ElementFlags.Hot) == (int)ElementFlags.Hot)))
					{
						_owner.IsHot = IsHot;
						_owner.OnHotChanged();
					}
					InvalidateRadioButtonImage();
				}
			}

			internal System.Drawing.Image GetRadioButtonImage(RadioButtonState state)
			{
				var panel = _owner.InputComponent.InputPanel;
				// Returns null when the component is not placed in a panel.
				return panel != null ?
					panel.ThemeStyleSet.Theme.GetRadioButtonImage(state) : null;
			}

			void InvalidateRadioButtonImage()
			{
				if (_owner.RadioButtonImageElement != null)
					_owner.RadioButtonImageElement.Invalidate();
			}
		}

		#endregion
	}

	#endregion
}
