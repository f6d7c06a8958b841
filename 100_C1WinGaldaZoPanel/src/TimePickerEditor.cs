/*
 * Edits a time of day in a text box split into fields parsed from a .NET time format string, with
 * optional spin buttons beside it. InitFormat turns the format into a list of TimeField objects
 * that all share one TimeState. UpdateText asks each field to append its text and records where
 * each one sits, so clicks and arrow keys can pick the current field by those offsets. Key
 * presses, spin clicks and the mouse wheel go to the focused field, which changes its own working
 * value and writes it back into the shared state. CommitEdit then copies that state into the
 * committed _time and notifies the owner, while typed text that parses as a whole time replaces
 * the state directly.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// Editor element behind an InputTimePicker: it builds the box, text host and spin panel,
	/// applies both styling modes, and runs field-by-field editing through the handlers below.
	/// </summary>
	internal class TimePickerEditor : IElement
	{
		//======================================================================================

		#region ** fields

		private DockPanel _panel;
		/// <summary>
		/// Hosts the TextBox whose text UpdateText rebuilds from the fields; its Prompt backs
		/// GetText and SetText.
		/// </summary>
		private EditorHost _updPart;
		/// <summary>
		/// Spin panel docked to the right; its Visible flag decides spin styling, layout and
		/// whether IsSpinVisible reports true.
		/// </summary>
		private DockPanel _spnPanel;
		private SpinButtonElement _spnUp, _spnDown;
		private RowPanel _upArrow, _downArrow;
		/// <summary>
		/// Text alignment, mapped to Near, Center or Far in both ApplyInputStyle and
		/// ApplyThemeStyle.
		/// </summary>
		private HorizontalAlignment _align = HorizontalAlignment.Left;
		/// <summary>
		/// Committed value; SetValue and CommitEdit store only a time of day on DateTime.MinValue's
		/// day, and UpdateText() reloads _state from it.
		/// </summary>
		private DateTime _time;
		/// <summary>
		/// Working state shared by every field; while IsDirty is set it can differ from _time until
		/// CommitEdit or CancelEdit.
		/// </summary>
		private TimeState _state;
		/// <summary>
		/// Reason for the next TextChanged; it is set only around programmatic Text assignments and
		/// put back to Input, so OnTextChanged parses only text the user changed.
		/// </summary>
		private TextUpdateReason _change;
		/// <summary>
		/// Field now being edited, or null; _element holds its index in _elements and is -1 when no
		/// field has been focused.
		/// </summary>
		private TimeField _curElement;
		/// <summary>
		/// Format string; empty or "t" selects the culture's short time pattern and "T" the long
		/// one.
		/// </summary>
		private string _format = string.Empty;
		/// <summary>
		/// Fields in display order; InitFormat rebuilds them and every one points at _state.
		/// </summary>
		private List<TimeField> _elements = new List<TimeField>();
		private int _element = -1;

		#endregion

		//----------------------------------------------------------------------------------

		#region ** initialization

		internal TimePickerEditor(InputTimePicker owner)
			: base(owner)
		{
			_time = InputUtil.TimeAsDateTime;
			// A new TimeState starts empty with the current culture, so nothing shows until
			// UpdateText resets it from _time.
			_state = new TimeState();
		}

		/// <summary>
		/// Builds the tree: a root dock panel holding the spin panel on the right and the text host
		/// filling the rest. Both spin buttons start with Delay 500 and Interval 150; SetDelay and
		/// SetInterval later keep the two buttons equal.
		/// </summary>
		protected override void BuildControls()
		{
			base.BuildControls();
			_panel = new RootDockPanel(this);
			_updPart = new EditorHost(this);
			_spnPanel = new DockPanel();
			_spnUp = new SpinButtonElement();
			_spnUp.Click +=new EventHandler(OnSpinUpClick);
			_spnUp.Delay = 500;
			_spnUp.Interval = 150;
			_spnDown = new SpinButtonElement();
			_spnDown.Click +=new EventHandler(OnSpinDownClick);
			_spnDown.Delay = 500;
			_spnDown.Interval = 150;
			_upArrow = new RowPanel();
			_downArrow = new RowPanel();
			// Up button takes the top and down the bottom; LayoutChildren sets their heights.
			_spnPanel.AddChild(_spnUp, DockStyle.Top);
			_spnPanel.AddChild(_spnDown, DockStyle.Bottom);
			_spnUp.Children.Add(_upArrow);
			_spnDown.Children.Add(_downArrow);
			_panel.AddChild(_spnPanel, DockStyle.Right);
			_panel.AddChild(_updPart, DockStyle.Fill);
			Children.Add(_panel);
			// The TextBox is single line and takes no Tab or Return; its events are routed to the
			// handlers below, which carry out all field editing.
			TextBox tb = _updPart.TextBox;
			tb.AcceptsTab = false;
			tb.TabStop = false;
			tb.AcceptsReturn = false;
			tb.Multiline = false;
			tb.Click += new EventHandler(TextBox_Click);
			tb.DoubleClick += new EventHandler(TextBox_DoubleClick);
			tb.TextChanged += new EventHandler(OnTextChanged);
			tb.GotFocus += new EventHandler(OnTextBoxGotFocus);
			tb.LostFocus += new EventHandler(OnTextBoxLostFocus);
			tb.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
			tb.KeyUp += new KeyEventHandler(OnTextBoxKeyUp);
			tb.KeyPress += new KeyPressEventHandler(OnTextBoxKeyPress);
			tb.MouseDown += new MouseEventHandler(OnTextBoxMouseDown);
			tb.MouseMove += new MouseEventHandler(OnTextBoxMouseMove);
			tb.MouseUp += new MouseEventHandler(OnTextBoxMouseUp);
		}

		protected override Control HostedControl 
		{
			get { return _updPart.TextBox; }
		}

		#endregion

		//----------------------------------------------------------------------------------

		#region ** object model

		internal DateTime GetValue()
		{
			// Combines the date found by GetBoundDate with the edited time of day; with no date
			// source, 14:35:00 comes back as 14:35:00 on DateTime.MinValue's day.
			return GetBoundDate().Add(GetTimeOfDay());
		}

		internal void SetValue(DateTime value)
		{
			// Leaves any field edit without committing its typed digits, then drops the date, so
			// any day at 14:35:10 is stored as 14:35:10 on DateTime.MinValue's day before the text
			// is redrawn.
			EndEdit(false);
			DateTime dt = new DateTime(1, 1, 1, 0, 0, 0, 0);
			value = dt.Add(value.TimeOfDay);
			SetToNoTimeMode(false);
			_time = value;
			UpdateText();
		}

		internal TimeSpan GetTimeOfDay()
		{
			if (_curElement != null)
			{
				// Flushes a field's typed but uncommitted value into the state; passing false
				// keeps the field in edit mode, so a read during typing does not end the edit.
				_curElement.CommitValue(false);
			}
			// When the state is empty, ToDateTime returns MinValue, so this yields a zero time
			// span.
			return _state.ToDateTime().TimeOfDay;
		}

		internal bool IsNull()
		{
			// Unfocused and not holding a date value, the null answer comes from the bound value
			// being DBNull; otherwise the working state's IsNull decides.
			if (!IsBoundDateValue && !IsFocused)
			{
				return IsBoundDbNullValue;
			}
			return _state.IsNull;
		}

		internal void SetIsNull(bool value)
		{
			EndEdit(false);
			if (IsBoundDbNullValue && !value)
			{
				// Leaving null after a DBNull binding reloads _time from InputUtil.TimeAsDateTime
				// before the text is rebuilt from it.
				_time = InputUtil.TimeAsDateTime;
			}
			SetToNoTimeMode(value);
			UpdateText();
		}

		internal string GetFormat()
		{
			return _format;
		}

		internal void SetFormat(string value)
		{
			if (value == null)
			{
				// A null format is treated as empty, which InitFormat maps to the short time
				// pattern.
				value = string.Empty;
			}
			if (value != _format)
			{
				_format = value;
				// During owner initialization parsing is skipped, but the format-changed event is
				// still raised.
				if (!Owner.Initializing)
				{
					InitFormat();
				}
				GetInputPanel().RaiseFormatChanged();
			}
		}

		internal bool IsSpinVisible()
		{
			return _spnPanel.Visible;
		}

		internal void SetSpinVisible(bool value)
		{
			// Layout is notified only on a real change of visibility.
			if (_spnPanel.Visible != value)
			{
				_spnPanel.Visible = value;
				NotifyLayoutChanged();
			}
		}

		internal int GetDelay()
		{
			return _spnUp.Delay;
		}

		internal void SetDelay(int value)
		{
			// Both buttons get the same value; the getter reads only the up button.
			_spnUp.Delay = value;
			_spnDown.Delay = value;
		}

		internal int GetInterval()
		{
			return _spnUp.Interval;
		}

		internal void SetInterval(int value)
		{
			_spnUp.Interval = value;
			_spnDown.Interval = value;
		}

		internal HorizontalAlignment GetAlignment()
		{
			return _align;
		}

		internal void SetAlignment(HorizontalAlignment value)
		{
			if (_align != value)
			{
				_align = value;
				NotifyLayoutChanged();
			}
		}

		internal DateTimeFormatInfo GetFormatInfo()
		{
			return _state.GetFormatInfo();
		}

		internal TextBox GetTextBox()
		{
			return _updPart.TextBox;
		}

		internal bool IsEditing()
		{
			// Returns the host's read-only flag; FocusNext, FocusPrev, the arrow, Home, End and
			// Delete keys, and key presses all skip value changes while it is true.
			return _updPart.IsReadOnly;
		}

		internal void SetReadOnly(bool value)
		{
			// Read-only also disables the spin panel so spin clicks cannot change the value.
			_spnPanel.Enabled = !value;
			_updPart.IsReadOnly = value;
		}

		internal string GetText()
		{
			return _updPart.Prompt;
		}

		internal void SetText(string value)
		{
			_updPart.Prompt = value;
		}

		#endregion

		//----------------------------------------------------------------------------------

		#region ** overrides

		internal override int GetHeight()
		{
			// Returns -1 while the panel sizes itself automatically, otherwise its fixed height;
			// GetWidth below follows the same rule.
			return _panel.AutoHeight ? -1 : _panel.Height;
		}

		internal override void SetHeight(int value)
		{
			_panel.Height = value;
		}

		internal override int GetWidth()
		{
			return _panel.AutoWidth ? -1 : _panel.Width;
		}

		internal override void SetWidth(int value)
		{
			_panel.Width = value;
		}

		internal override Element GetOuterPanel() { return _panel; }

		/// <summary>
		/// Supplies dynamic style values by element name in input style mode and returns true for
		/// each name it handles, false for any other. The box uses disabled first, then hot or
		/// focused, then normal colors; spin buttons use disabled, then pressed, then hot, then
		/// normal.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			InputStyle style = ((InputPanelStyles)ds.Owner).ActiveInputStyle();
			StyleColorSet cs = style.ColorSet;
			switch(ds.Name)
			{
				case "BoxElement":
					ds.Border = new Thickness(1, 1, 1, 1);
					if (!IsEnabled)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.BoxDisabledBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else if (_panel.IsHot || IsFocused)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.BoxHotBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					else
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.BoxBorder);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					return true;

				case "UpDownTextBox":
					if (!IsEnabled)
					{
						ds.ForeColor = cs[StyleColor.BoxDisabledText];
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else
					{
						ds.ForeColor = Owner.Style.ResolveForeColor(cs[StyleColor.BoxText]);
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					return true;

				case "SpinPanel":
					if (_spnPanel.IsEnabled && _spnPanel.IsHot)
					{
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxHotBorder);
					}
					return true;

				case "SpinUpButton":
					if (!_spnUp.IsEnabled)
					{
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else if (_spnUp.IsPressed)
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
					}
					else if (_spnUp.IsHot)
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
					}
					else
					{
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					return true;

				case "SpinDownButton":
					if (!_spnDown.IsEnabled)
					{
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					else if (_spnDown.IsPressed)
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
					}
					else if (_spnDown.IsHot)
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
					}
					else
					{
						ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					}
					return true;

				case "SpinUpArrow":
					// The arrow glyph is tinted by the same state order as its button: disabled,
					// pressed, hot, then normal.
					ds.BackImage = style.GlyphSet.GetColored(
						StyleGlyph.SmallArrowUp,
						cs[(!_spnUp.IsEnabled) ? StyleColor.SpinPanelButtonDisabled :
							(_spnUp.IsPressed ? StyleColor.SpinPanelButtonPressed :
							(_spnUp.IsHot ? StyleColor.SpinPanelButtonHot :
							StyleColor.SpinPanelButton))], false);
					return true;

				case "SpinDownArrow":
					ds.BackImage = style.GlyphSet.GetColored(
						StyleGlyph.SmallArrowDown,
						cs[(!_spnDown.IsEnabled) ? StyleColor.SpinPanelButtonDisabled :
							(_spnDown.IsPressed ? StyleColor.SpinPanelButtonPressed :
							(_spnDown.IsHot ? StyleColor.SpinPanelButtonHot :
							StyleColor.SpinPanelButton))], false);
					return true;
			}
			return false;
		}

		/// <summary>
		/// Input style mode: assigns class styles to each part; spin parts are styled and sized
		/// only while the panel is visible.
		/// </summary>
		internal override void ApplyInputStyle(InputPanelStyles source)
		{
			GetStyleClass();
			InputStyle style = source.ActiveInputStyle();
			var ownerStyle = Owner.Style;
			Style = ownerStyle.ApplyLayout(this, source.GetClassStyle(XCoreStyles.TopAlignedContents));
			_panel.Style = source.GetClassStyle(XCoreStyles.BoxElement);
			if (_spnPanel.Visible)
			{
				_spnPanel.Style = source.GetClassStyle(XElementStyles.SpinPanel);
				_spnUp.Width = -1;
				_spnUp.Style = source.GetClassStyle(XElementStyles.SpinUpButton);
				_spnDown.Width = -1;
				_spnDown.Style = source.GetClassStyle(XElementStyles.SpinDownButton);
				_upArrow.Style = source.GetClassStyle(XElementStyles.SpinUpArrow);
				// Arrow size is the glyph size scaled by the source, then inflated by the arrow
				// style.
				_upArrow.Size = _upArrow.Style.Inflate(source.ScaleSize(
					style.GlyphSet.GetSize(StyleGlyph.SmallArrowUp)));
				_downArrow.Style = source.GetClassStyle(XElementStyles.SpinDownArrow);
				_downArrow.Size = _downArrow.Style.Inflate(source.ScaleSize(
					style.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));
			}
			Style updStyle = ownerStyle.ApplyFontOverrides(
				source.GetClassStyle(XElementStyles.UpDownTextBox), true);
			// Maps the WinForms alignment onto the text style; other values leave the class
			// style's alignment in place.
			switch(GetAlignment())
			{
				case HorizontalAlignment.Left:
					updStyle.HorizontalAlignment = Alignment.Near;
					break;
				case HorizontalAlignment.Center:
					updStyle.HorizontalAlignment = Alignment.Center;
					break;
				case HorizontalAlignment.Right:
					updStyle.HorizontalAlignment = Alignment.Far;
					break;
			}
			_updPart.Style = updStyle;
		}

		/// <summary>
		/// Theme mode: takes core styles from the theme set and sizes the spin buttons from the
		/// theme's hot images.
		/// </summary>
		internal override void ApplyThemeStyle(InputPanelTheme.ThemeStyleSet source)
		{
			GetStyleClass();
			var ownerStyle = Owner.Style;
			Style = ownerStyle.ApplyToAllStates(source.GetCoreStyle(CoreStyles.TopAlignedElement));
			ResetElementState();
			_panel.Style = source.GetCoreStyle(CoreStyles.UpDownTextBox).Clone();
			var r = ownerStyle.CreateSnapshot();
			r.SetVerticalAlignment(InputContentAlignment.Near);
			switch(GetAlignment()) {
				case HorizontalAlignment.Left:
					r.SetHorizontalAlignment(InputContentAlignment.Near);
					break;
				case HorizontalAlignment.Center:
					r.SetHorizontalAlignment(InputContentAlignment.Center);
					break;
				case HorizontalAlignment.Right:
					r.SetHorizontalAlignment(InputContentAlignment.Far);
					break;
			}
			// Without the spin panel the text part uses the NoUpDown style and the spin parts keep
			// their old styles.
			if(!_spnPanel.Visible)
			{
				_updPart.Style = r.ApplyToAllStates(source.GetCoreStyle(CoreStyles.UpDownTextBoxElementNoUpDown));
			}
			else
			{
				_updPart.Style = r.ApplyToAllStates(source.GetCoreStyle(CoreStyles.UpDownTextBoxElement));
				_spnPanel.Style = source.GetCoreStyle(CoreStyles.OuterElement);
				// Styles are cloned before their Hot and Pressed images are set, so the changes
				// land only on these copies.
				_spnUp.Style = source.GetCoreStyle(CoreStyles.SpinUpButton).Clone();
				_spnUp.Style.Hot.BackImage = source.GetTheme().GetSpinUpButtonHotImage();
				_spnUp.Style.Pressed.BackImage = source.GetTheme().GetSpinUpButtonPressedImage();
				_spnUp.Size = source.ScaleSize(source.GetTheme().GetSpinUpButtonHotImage().Size);
				_spnDown.Style = source.GetCoreStyle(CoreStyles.SpinDownButton).Clone();
				_spnDown.Style.Hot.BackImage = source.GetTheme().GetSpinDownButtonHotImage();
				_spnDown.Style.Pressed.BackImage = source.GetTheme().GetSpinDownButtonPressedImage();
				_spnDown.Size = source.ScaleSize(source.GetTheme().GetSpinDownButtonHotImage().Size);
				// top arrow
				_upArrow.Style = source.GetCoreStyle(CoreStyles.SpinUpArrow);
				_upArrow.Size = source.ScaleSize(_upArrow.Style.BackImage.Size);
				// bottom
				_downArrow.Style = source.GetCoreStyle(CoreStyles.SpinDownArrow);
				_downArrow.Size = source.ScaleSize(_downArrow.Style.BackImage.Size);
			}
		}

		protected override void LayoutChildren(Graphics g)
		{
			// ignore vertical alignment on spin buttons
			if (_spnPanel.Visible)
			{
				// Flags are set before base layout so the spin parts ignore vertical alignment.
				_spnUp.SetFlags(Element.ElementFlags.VertAlignOverride, true);
				_spnDown.SetFlags(Element.ElementFlags.VertAlignOverride, true);
				_spnPanel.SetFlags(Element.ElementFlags.VertAlignOverride, true);
			}
			base.LayoutChildren (g);
			if (_spnPanel.Visible)
			{
				int ht;
				if (IsInputStyleMode)
				{
					// Input style mode: panel height minus the box style, then minus the spin
					// panel style and one more pixel, split with the up button taking any odd
					// pixel; 21 gives up 11 and down 10.
					ht = _panel.Height;
					ht = _panel.Style.DeflateHeight(ht);
					_spnPanel.Height = ht; 
					ht = _spnPanel.Style.DeflateHeight(ht) - 1;
					_spnUp.Height = ht - (ht >> 1);
					_spnDown.Height = (ht >> 1);
				}
				else
				{
					// Theme mode gives each button half the spin panel height; 21 gives 10 each.
					ht = _spnPanel.Height >> 1;
					_spnDown.Height = ht; 
					_spnUp.Height = ht; 
				}
			}
		}

		/// <summary>
		/// Input style mode only repaints, since UpdateStyle computes state colors on demand. Theme
		/// mode copies the hot or normal box background onto the panel and text part, and sets the
		/// spin buttons' editor-hot images or clears them; it does nothing until the panel and text
		/// style exist.
		/// </summary>
		internal override void RefreshStyle()
		{
			if (IsInputStyleMode)
			{
				Invalidate();
				return;
			}
			GaldaZoPanel panel = Owner.InputPanel;
			if (panel != null && _updPart.Style != null)
			{
				InputPanelTheme.ThemeStyleSet styles = panel.ThemeStyleSet;
				Style boxStyle = styles.GetCoreStyle(CoreStyles.UpDownTextBox);
				bool spinVisible = _spnPanel.Visible;
				if (_panel.IsHot || IsFocused)
				{
					_panel.Style.BackImage = boxStyle.Hot.BackImage;
					_panel.Style.BackBrush = boxStyle.Hot.BackBrush;
					_updPart.Style.BackBrush = boxStyle.Hot.BackBrush;
					if (spinVisible)
					{
						_spnUp.Style.BackImage = styles.GetTheme().GetSpinUpButtonUpEditorHotImage();
						_spnDown.Style.BackImage = styles.GetTheme().GetSpinDownButtonEditorHotImage();
					}
				}
				else
				{
					_panel.Style.BackImage = boxStyle.BackImage;
					_panel.Style.BackBrush = boxStyle.BackBrush;
					_updPart.Style.BackBrush = boxStyle.BackBrush;
					if (spinVisible)
					{
						_spnUp.Style.BackImage = null;
						_spnDown.Style.BackImage = null;
					}
				}
				Invalidate();
			}
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			// Repaints only when the Enabled flag actually flipped; the null check covers calls
			// made before BuildControls created the host.
			if (_updPart != null && Enabled ^ ((oldFlags & Element.ElementFlags.Enabled) == Element.ElementFlags.Enabled))
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Commits the current field first. Validation runs only when there is an uncommitted
		/// change or NeedsValidation is set; AllowCommit stays false during base validation, a
		/// cancel restores it and clears Validated, and otherwise a dirty state is committed.
		/// </summary>
		public override void OnValidating(CancelEventArgs e)
		{
			EndEdit(true);
			Validated = true;
			if (_state.IsDirty || NeedsValidation)
			{
				AllowCommit = false;
				base.OnValidating(e);
				if (e.Cancel)
				{
					AllowCommit = true;
					Validated = false;
				}
				else 
				{
					if(_state.IsDirty)
						CommitEdit();
				}
			}
		}

		public override bool IsInputKey(Keys keyData)
		{
			// When editable, arrows, Delete, Home and End are claimed so they reach the TextBox
			// handlers.
			if (!IsEditing())
			{
				switch(keyData)
				{
					case Keys.Up:
					case Keys.Down:
					case Keys.Left:
					case Keys.Right:
					case Keys.Delete:
					case Keys.Home:
					case Keys.End:
						return true;
				}
			}
			// Enter and Escape are claimed only while focused with an uncommitted change;
			// otherwise the base decides.
			if(IsFocused && _state.IsDirty)
			{
				if(keyData == Keys.Enter || keyData == Keys.Escape)
					return true;
			}

			return base.IsInputKey(keyData);
		}

		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			// Focus is passed on to the inner TextBox, where all key and mouse handling lives.
			_updPart.TextBox.Focus();
		}

		internal override bool HandleMouseWheel(MouseEventArgs e)
		{
			// Wheel down steps the current field down and wheel up steps it up; a zero delta is
			// not handled.
			if (e.Delta < 0)
			{
				return FocusPrev();
			}
			else if (e.Delta > 0)
			{
				return FocusNext();
			}
			return false;
		}

		internal override void OnFormatChanged() { InitFormat(); }

		#endregion

		//----------------------------------------------------------------------------------

		#region ** heper methods

		private InputTimePicker GetInputPanel() { return (InputTimePicker)Owner; }

		internal void SpinUp()
		{
			// Raises the spin event with +1; a handler can set Handled to stop the default
			// increment.
			SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(1);
			GetInputPanel().OnSpinButtonClick(args);
			if (!args.Handled && SetUpDownFocus(false))
			{
				FocusNext();
			}
		}

		internal void SpinDown()
		{
			// Same as SpinUp with -1, leading to a decrement.
			SpinButtonClickEventArgs args = new SpinButtonClickEventArgs(-1);
			GetInputPanel().OnSpinButtonClick(args);
			if (!args.Handled && SetUpDownFocus(false))
			{
				FocusPrev();
			}
		}

		/// <summary>
		/// Steps the current field up rather than moving focus. On an empty value ValidateValue
		/// fills in the current time and returns true, so the first press only shows the time; with
		/// no field focused the first selectable one is focused. Empty box, Up twice: the current
		/// time appears with the hour selected, then the hour goes up by one.
		/// </summary>
		private bool FocusNext()
		{
			bool handled = false;
			if (!IsEditing())
			{
				bool enterTimePart = ValidateValue();
				if (_curElement == null)
				{
					FocusFirstEditablePart();
				}
				if (!enterTimePart && _curElement != null)
				{
					_curElement.Increment();
				}
				UpdateText(TextUpdateReason.ValueChange);
				handled = true;
			}
			return handled;
		}

		private bool FocusPrev()
		{
			bool handled = false;
			if (!IsEditing())
			{
				bool enterTimePart = ValidateValue();
				if (_curElement == null)
				{
					FocusFirstEditablePart();
				}
				if (!enterTimePart && _curElement != null)
				{
					_curElement.Decrement();
				}
				UpdateText(TextUpdateReason.ValueChange);
				handled = true;
			}
			return handled;
		}

		/// <summary>
		/// Order matters: null mode follows the state, the state becomes the committed _time,
		/// IsDirty is cleared, and the redraw uses Refresh so no ValueChanged is raised before the
		/// owner is told of the commit.
		/// </summary>
		private void CommitEdit()
		{
			SetToNoTimeMode(_state.IsNull);
			_time = _state.ToDateTime();
			_state.IsDirty = false;
			UpdateText(TextUpdateReason.Refresh);
			Owner.OnValueCommitted();
		}

		private void CancelEdit()
		{
			// UpdateText() reloads the state from _time, which drops the changes and clears
			// IsDirty, and reports the redraw as a value change.
			UpdateText();
			Owner.OnEditCanceled();
			GetTextBox().SelectAll();
		}

		/// <summary>
		/// Looks for an active binding of BoundValue on the owner, then for an InputDatePicker in
		/// the same panel bound by BoundValue or Value to the same source and member. The first
		/// match supplies its date, or today's date when its value is null. Without one, a DateTime
		/// current item of the binding manager supplies its date; otherwise the date is
		/// DateTime.MinValue's day.
		/// </summary>
		private DateTime GetBoundDate()
		{
			object dataSource = null;
			string dataMember = null;
			foreach (Binding binding in Owner.DataBindings)
			{
				if (binding.PropertyName == "BoundValue" && binding.IsBinding)
				{
					dataSource = binding.DataSource;
					dataMember = binding.BindingMemberInfo.BindingMember;
					break;
				}
			}
			if (dataSource != null && dataMember != null)
			{
				GaldaZoPanel panel = Owner.InputPanel;
				if (panel != null)
				{
					for (int i = 0; i < panel.Items.Count; i++)
					{
						InputDatePicker picker = panel.Items[i] as InputDatePicker;
						if (picker != null)
						{
							bool found = false;
							foreach (Binding binding in picker.DataBindings)
							{
								if (binding.IsBinding && (binding.PropertyName == "BoundValue" || binding.PropertyName == "Value"))
								{
									if (binding.DataSource == dataSource && binding.BindingMemberInfo.BindingMember == dataMember)
									{
										found = true;
										break;
									}
								}
							}
							if (found)
							{
								if (picker.ValueIsNull)
								{
									return DateTime.Now.Date;
								}
								return picker.XInputDatePicker.GetDate();
							}
						}
					}
					BindingManagerBase manager = panel.BindingContext[dataSource, dataMember];
					if (manager != null && manager.Current is DateTime)
					{
						return ((DateTime)manager.Current).Date;
					}
				}
			}
			return new DateTime(1, 1, 1, 0, 0, 0, 0);
		}

		private bool ValidateValue()
		{
			// begin edit on empty value
			if (_state.IsNull && !IsEditing())
			{
				// Only an empty value in an editable editor is filled with the current time and
				// marked dirty; the return value tells callers a value was just created.
				_state.SetDateTime(DateTime.Now);
				_state.IsNull = false;
				_state.IsDirty = true;
				return true;
			}
			return false;
		}

		private void UpdateText()
		{
			// Reloads the state from the committed time, with the null flag taken from
			// IsBoundDbNullValue and IsDirty cleared.
			_state.Reset(_time, IsBoundDbNullValue);
			UpdateText(TextUpdateReason.ValueChange);
		}

		private void UpdateText(TextUpdateReason reason)
		{
			// An empty state shows no text; _change still wraps the assignment so OnTextChanged
			// sees the reason.
			if (_state.IsNull)
			{
				_change = reason;
				_updPart.Text = string.Empty;
				_change = TextUpdateReason.Input;
				return;
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < _elements.Count; i++)
			{
				// Each field appends its text and records its start and length, which drive
				// selection and mouse hit-testing.
				_elements[i].AppendTo(sb);
			}
			_change = reason;
			_updPart.Text = sb.ToString();
			_change = TextUpdateReason.Input;
			if (_curElement != null)
			{
				// Selects the current field's span so it shows as the active part, or leaves a
				// caret at 0 when none is focused.
				GetTextBox().Select(_curElement.selectionStart, _curElement.selectionLength);
				return;
			}
			GetTextBox().Select(0, 0);
		}

		private void InitFormat()
		{
			// Reloads a fresh copy of the current culture's format info and raises the prepare
			// event before the pattern is read.
			_state.SetCulture(CultureInfo.CurrentCulture);
			GetInputPanel().RaisePrepareTimeFormat();
			string format = _format;
			if (format.Length == 0 || format == "t")
			{
				format = _state.GetFormatInfo().ShortTimePattern;
			}
			else if (format == "T")
			{
				format = _state.GetFormatInfo().LongTimePattern;
			}
			_elements.Clear();
			StringBuilder pattern = new StringBuilder(format);
			StringBuilder literal = new StringBuilder(30);
			int length = pattern.Length;
			while (length > 0)
			{
				// Only a '%' before 't' or 'T' is removed here, so a pattern such as "%t" is read
				// as a single t.
				if (pattern[0] == '%' && length > 1)
				{
					if (pattern[1] == 't' || pattern[1] == 'T')
					{
						pattern.Remove(0, 1);
						length--;
					}
				}
				int count = 1;
				TimeField field;
				switch (pattern[0])
				{
					// Runs of one letter form one field: h is a 12-hour and H a 24-hour hour, m
					// minutes, s seconds, padded with two or more letters; t is AM/PM, abbreviated
					// only when exactly one t. "hh:mm tt" gives padded 12-hour hour, separator,
					// padded minute, literal " " and full AM/PM.
					case 'h':
						while (count < length && pattern[count] == 'h') count++;
						field = new HourField(false, count > 1);
						break;
					case 'H':
						while (count < length && pattern[count] == 'H') count++;
						field = new HourField(true, count > 1);
						break;
					case 'm':
						while (count < length && pattern[count] == 'm') count++;
						field = new MinuteField(count > 1);
						break;
					case 's':
						while (count < length && pattern[count] == 's') count++;
						field = new SecondField(count > 1);
						break;
					case 't':
						while (count < length && pattern[count] == 't') count++;
						field = new AmPmField(count == 1);
						break;
					case ':':
						field = new SeparatorField();
						break;
					// Collects literal text up to the next pattern letter, ':' or '%'; a backslash
					// escapes the next character and quoted text is copied without its quotes, up
					// to the closing quote or the end. "H 'h' mm" yields a literal " h " between
					// hour and minutes.
					default:
						literal.Length = 0;
						count = 0;
						while (count < length)
						{
							char ch = pattern[count];
							if (count > 0 && (ch == 'h' || ch == 'H' || ch == 'm' || ch == 's' || ch == 't' || ch == ':' || ch == '%'))
							{
								break;
							}
							count++;
							if (ch == '\\' && count < length)
							{
								literal.Append(pattern[count]);
								count++;
							}
							else if (ch == '"')
							{
								for (; count < length && pattern[count] != '"'; count++)
								{
									literal.Append(pattern[count]);
								}
								if (count < length)
								{
									count++;
								}
							}
							else if (ch == '\'')
							{
								for (; count < length && pattern[count] != '\''; count++)
								{
									literal.Append(pattern[count]);
								}
								if (count < length)
								{
									count++;
								}
							}
							else
							{
								literal.Append(ch);
							}
						}
						field = new LiteralField(literal.ToString());
						break;
				}
				// Every field shares the same state; the consumed characters are then removed from
				// the pattern.
				field.state = _state;
				_elements.Add(field);
				pattern.Remove(0, count);
				length -= count;
			}
			// The old field objects are gone, so no field stays focused.
			_element = -1;
			_curElement = null;
			UpdateText(TextUpdateReason.Refresh);
		}

		/// <summary>
		/// With finished true the field's working value is written to the state, with false it is
		/// dropped; either way no field stays current.
		/// </summary>
		private void EndEdit(bool finished)
		{
			if (_curElement != null)
			{
				_curElement.Exit(finished);
				_curElement = null;
			}
		}

		private void FocusFirstEditablePart()
		{
			// Separator and literal fields never mark themselves selected, so only hour, minute,
			// second and AM/PM fields can receive focus; if none exists, both current field and
			// index are cleared.
			for (int i = 0; i < _elements.Count; i++)
			{
				_curElement = _elements[i];
				if (_curElement.IsSelected())
				{
					_element = i;
					_curElement.Focus();
					return;
				}
			}
			_element = -1;
			_curElement = null;
		}

		private void FocusLastEditablePart()
		{
			for (int i = _elements.Count - 1; i >= 0; i--)
			{
				_curElement = _elements[i];
				if (_curElement.IsSelected())
				{
					_element = i;
					_curElement.Focus();
					return;
				}
			}
			_element = -1;
			_curElement = null;
		}

		/// <summary>
		/// Commits the current field and moves right to the next selectable one. At the end, wrap
		/// commits and returns to the first field; with nothing focused, wrap focuses the last
		/// field.
		/// </summary>
		private void FocusNextEditablePart(bool wrap)
		{
			if (_curElement != null)
			{
				// go all right until editable element
				for (int i = _element + 1; i < _elements.Count; i++)
				{
					if (_elements[i].IsSelected())
					{
						EndEdit(true);
						_curElement = _elements[i];
						_element = i;
						_curElement.Focus();
						return;
					}
				}
			}
			if (wrap)
			{
				if (_curElement != null)
				{
					EndEdit(true);
					FocusFirstEditablePart();
					return;
				}
				FocusLastEditablePart();
			}
		}

		/// <summary>
		/// Mirror of FocusNextEditablePart moving left; at the start wrap goes to the last field,
		/// and with nothing focused it focuses the first.
		/// </summary>
		private void FocusPrevEditablePart(bool wrap)
		{
			if (_curElement != null)
			{
				// go all left until editable element
				for (int i = _element - 1; i >= 0; i--)
				{
					if (_elements[i].IsSelected())
					{
						EndEdit(true);
						_curElement = _elements[i];
						_element = i;
						_curElement.Focus();
						return;
					}
				}
			}
			if (wrap)
			{
				if (_curElement != null)
				{
					EndEdit(true);
					FocusLastEditablePart();
					return;
				}
				FocusFirstEditablePart();
			}
		}

		private void FocusElementAtPos(int mousePos)
		{
			// Walks the running end offsets of the fields and picks the first selectable field
			// ending at or after the caret. In "09:05 AM" a caret at 4 passes hour (ends at 2) and
			// separator (3) and lands on minutes (5); the Refresh redraw then selects that field's
			// span.
			int pos = 0;
			for (int i = 0; i < _elements.Count; i++)
			{
				TimeField el = _elements[i];
				pos += el.selectionLength;
				if (mousePos <= pos && el.IsSelected())
				{
					if (el == _curElement) break;
					EndEdit(true);
					_curElement = el;
					_element = i;
					_curElement.Focus();
					break;
				}
			}
			UpdateText(TextUpdateReason.Refresh);
		}

		/// <summary>
		/// Validation path for Enter and Escape: a cancel leaves Validated false and skips commit;
		/// otherwise endEdit commits and selects all before Validated is raised.
		/// </summary>
		private void OnValidating(bool endEdit)
		{
			Validated = true;
			CancelEventArgs args = new CancelEventArgs(false);
			Owner.InternalOnValidating(args);
			if (args.Cancel)
			{
				Validated = false; return;
			}
			if (endEdit)
			{
				CommitEdit();
				GetTextBox().SelectAll();
			}
			Owner.InternalOnValidated(EventArgs.Empty);
		}

		private void OnSpinUpClick(object sender, EventArgs e)
		{
			SpinUp();
		}

		private void OnSpinDownClick(object sender, EventArgs e)
		{
			SpinDown();
		}

		#endregion

		//----------------------------------------------------------------------------------

		#region ** text box events

		private void OnTextBoxGotFocus(object sender, EventArgs e)
		{
			// Ignored while mouse or keyboard input is disabled; the first focus updates the style
			// and raises Enter.
			if (IsMouseDisabled || IsKeyboardDisabled)
				return;
			if (!IsFocused)
			{
				SetIsFocused(true);
				RefreshStyle();
				Owner.InternalOnEnter();
			}
			// While a mouse press is selecting, the selection is left for mouse up; focus from the
			// keyboard selects all text.
			if (ContinueSelectingElement)
			{
				IsMouseDown = true;
				return;
			}
			if (!InputUtil.IsMouseDownInControl(GetTextBox()))
			{
				GetTextBox().SelectAll();
			}
			else
			{
				IsMouseDown = true;
			}
		}

		private void OnTextBoxLostFocus(object sender, System.EventArgs e)
		{
			// Commits the current field and clears the selection before raising Leave.
			EndEdit(true);
			GetTextBox().Select(0, 0);
			if (IsFocused)
			{
				SetIsFocused(false);
				RefreshStyle();
				Owner.InternalOnLeave();
			}
		}

		private void TextBox_Click(object sender, EventArgs e)
		{
			Owner.InternalOnClick(true);
		}

		private void TextBox_DoubleClick(object sender, EventArgs e)
		{
			Owner.InternalOnDoubleClick(true);
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			// TextChanged is always forwarded; a programmatic change raises ValueChanged only when
			// its reason is ValueChange.
			Owner.RaiseTextChanged();
			if (_change != TextUpdateReason.Input)
			{
				if (_change == TextUpdateReason.ValueChange)
				{
					GetInputPanel().RaiseValueChanged();
				}
				return;
			}
			// User text is parsed as a whole: empty means null, a culture-parsable time replaces
			// the state, anything else is redrawn from the fields. Unfocused, the result is
			// committed at once through SetIsNull or SetValue; focused, it is only marked dirty
			// until Enter or validation. NoCurrentDateDefault makes a text without a date fall on
			// DateTime.MinValue's day.
			DateTime dt;
			string input = GetTextBox().Text;
			if (input.Length == 0)
			{
				if (!IsFocused)
				{
					SetIsNull(true);
					return;
				}
				EndEdit(false);
				_state.IsNull = true;
				_state.IsDirty = true;
				GetInputPanel().RaiseValueChanged();
			}
			else if (DateTime.TryParse(input, GetFormatInfo(), DateTimeStyles.NoCurrentDateDefault, out dt))
			{
				if (!IsFocused)
				{
					SetValue(dt);
					return;
				}
				EndEdit(false);
				_state.Reset(dt, false);
				_state.IsDirty = true;
				GetInputPanel().RaiseValueChanged();
				GetTextBox().SelectAll();
			}
			else UpdateText(TextUpdateReason.Refresh);
		}

		#endregion

		//----------------------------------------------------------------------------------

		#region ** key events

		private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			// The owner sees keys first; only unhandled keys reach the editing rules below.
			Owner.InternalOnKeyDown(e);
			if (!e.Handled)
			{
				switch(e.KeyData)
				{
					case Keys.Enter:
						// Enter commits the field and, if the value changed, validates and commits
						// it.
						EndEdit(true);
						if (_state.IsDirty)
							OnValidating(true);
						e.Handled = true;
						break;
					case Keys.Escape:
						// Escape drops the field's typed digits; a changed value is restored from
						// _time and then validated without committing when NeedsValidation is set.
						EndEdit(false);
						if (_state.IsDirty)
						{
							CancelEdit();
							if(NeedsValidation)
							{
								OnValidating(false);
							}
						}
						e.Handled = true;
						break;
					case Keys.A | Keys.Control:
						EndEdit(true);
						GetTextBox().SelectAll();
						e.Handled = true;
						break;
					case Keys.Up:
						// Up and Down step the current field, not the caret.
						FocusNext(); 
						e.Handled = true;
						break;
					case Keys.Down:
						FocusPrev(); 
						e.Handled = true;
						break;
					case Keys.Left:
						// Left and Right move between selectable fields with wrap, redrawing so
						// the new field is selected.
						if (!IsEditing())
						{
							FocusPrevEditablePart(true);
							UpdateText(TextUpdateReason.ValueChange);
							e.Handled = true;
						}
						break;
					case Keys.Right:
						if (!IsEditing())
						{
							FocusNextEditablePart(true);
							UpdateText(TextUpdateReason.ValueChange);
							e.Handled = true;
						}
						break;
					case Keys.Home:
						if(!IsEditing())
						{
							// Home and End commit the field, fill an empty value with the current
							// time, and focus the first or last field.
							EndEdit(true);
							ValidateValue();
							FocusFirstEditablePart();
							UpdateText(TextUpdateReason.ValueChange);
							e.Handled = true;
						}
						break;
					case Keys.End:
						if(!IsEditing())
						{
							EndEdit(true);
							ValidateValue();
							FocusLastEditablePart();
							UpdateText(TextUpdateReason.ValueChange);
							e.Handled = true;
						}
						break;
					case Keys.Delete:
						// Delete clears the value only when the whole text is selected; it is
						// always marked handled so the TextBox never deletes part of it.
						if (!IsEditing() && GetTextBox().SelectionStart == 0)
						{
							int len = GetTextBox().Text.Length;
							if (len > 0 && GetTextBox().SelectionLength == len)
							{
								EndEdit(false);
								_state.IsNull = true;
								_state.IsDirty = true;
								UpdateText(TextUpdateReason.ValueChange);
							}
						}
						e.Handled = true;
						break;
				}
			}
		}

		private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			// The owner sees the character first; Ctrl+A, Enter and Escape characters are
			// swallowed since KeyDown already acted on them.
			Owner.InternalOnKeyPress(e);
			if (!e.Handled)
			{
				// Ctrl+C reaches the TextBox unchanged. On an empty value control characters are
				// ignored, and otherwise the character goes to the current field after an empty
				// value is filled and the first field focused.
				int keyChar = e.KeyChar;
				switch (keyChar)
				{
					case '\u0001': // Ctrl+A
					case '\r':
					case '\u001b': // Escape
						e.Handled = true;
						return;
				}
				// Ctrl+C passes through
				if (keyChar != '\u0003' && !IsEditing() && (!_state.IsNull || !char.IsControl(e.KeyChar)))
				{
					ValidateValue();
					if (_curElement == null)
					{
						FocusFirstEditablePart();
					}
					if (_curElement != null)
					{
						ParseChangeReason reason = _curElement.HandleKeyPress(e);
						switch (reason)
						{
							// Input means the field took the character and waits for more; Change
							// means the field is complete, so focus moves on. Typing 9 in the hour
							// gives Change and jumps to minutes.
							case ParseChangeReason.Input:
								_state.IsDirty = true;
								e.Handled = true;
								break;
							case ParseChangeReason.Change:
								_state.IsDirty = true;
								FocusNextEditablePart(false);
								e.Handled = true;
								break;
							default:
								// A rejected backspace is swallowed; other control characters pass
								// on.
								if (char.IsControl(e.KeyChar))
								{
									if (keyChar == '\b')
									{
										e.Handled = true;
									}
									return;
								}
								// A rejected printable character that the following separator or
								// literal accepts moves focus past it; typing ':' after a
								// one-digit hour jumps to minutes.
								if (_element + 1 < _elements.Count)
								{
									TimeField el = _elements[_element + 1];
									if (el.AcceptsChar(e.KeyChar))
									{
										FocusNextEditablePart(false);
										e.Handled = true;
									}
								}
								break;
						}
					}
					UpdateText(TextUpdateReason.ValueChange);
				}
			}
		}

		private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
		{
			Owner.InternalOnKeyUp(e);
		}

		#endregion

		//----------------------------------------------------------------------------------

		#region ** mouse events

		private void OnTextBoxMouseDown(object sender, MouseEventArgs e)
		{
			// A left double click commits the field, fills an empty value, selects all and keeps
			// that selection on mouse up; a single click focuses the field at the TextBox's
			// current SelectionStart.
			InternalOnMouseDown(e, GetTextBox());
			SelectAllOnMouseUp = false;
			if (e.Button == MouseButtons.Left)
			{
				ContinueSelectingElement = true;
				if (!IsSelectAllMode)
				{
					if (e.Clicks > 1) // double click
					{
						// select all textbox, enter in edit mode
						EndEdit(true);
						if (ValidateValue())
						{
							UpdateText(TextUpdateReason.ValueChange);
						}
						GetTextBox().SelectAll();
						SelectAllOnMouseUp = true;
					}
					else if (!_state.IsNull)
					{
						FocusElementAtPos(GetTextBox().SelectionStart);
					}
				}
			}
		}

		private void OnTextBoxMouseMove(object sender, MouseEventArgs e)
		{
			InternalOnMouseMove(e, GetTextBox());
		}

		private void OnTextBoxMouseUp(object sender, MouseEventArgs e)
		{
			InternalOnMouseUp(e, GetTextBox());
			// On left release the selection is restored to all text or snapped to the current
			// field's span by a Refresh redraw; the mouse-down flag is always cleared.
			if (IsMouseDown && e.Button == MouseButtons.Left)
			{
				ContinueSelectingElement = false;
				if (IsSelectAllMode || SelectAllOnMouseUp)
				{
					GetTextBox().SelectAll();
					SelectAllOnMouseUp = false;
				}
				else if (!_state.IsNull)
				{
					UpdateText(TextUpdateReason.Refresh);
				}
			}
			IsMouseDown = false;
		}
		#endregion

		#region ** TimeState

		/// <summary>
		/// Holds the edited time, its culture information and the empty and changed flags.
		/// </summary>
		private class TimeState
		{
			/// <summary>
			/// Culture text info, used for case-insensitive character matching.
			/// </summary>
			private TextInfo _ti;
			/// <summary>
			/// A clone of the culture's format info, so changes made to it stay with this editor.
			/// </summary>
			private DateTimeFormatInfo _dtFormat;

			/// <summary>
			/// Last valid time, used by TimeField.CommitValue when the components do not form a
			/// valid time.
			/// </summary>
			internal DateTime CurrentValue;
			/// <summary>
			/// Components written by the fields; Hour is 0 to 23 in both 12-hour and 24-hour
			/// formats.
			/// </summary>
			internal int Hour, Minute, Second;
			internal bool IsNull, IsDirty;

			internal TimeState()
			{
				SetCulture(CultureInfo.CurrentCulture);
				Reset(DateTime.MinValue, true);
			}

			internal TextInfo GetTextInfo() { return _ti; }
			internal DateTimeFormatInfo GetFormatInfo() { return _dtFormat; }

			internal void SetCulture(CultureInfo ci)
			{
				_ti = ci.TextInfo;
				_dtFormat = (DateTimeFormatInfo)ci.DateTimeFormat.Clone();
			}

			internal void Reset(DateTime time, bool empty)
			{
				SetDateTime(time);
				IsNull = empty;
				IsDirty = false;
			}

			internal void SetDateTime(DateTime time)
			{
				Hour = time.Hour; Minute = time.Minute; Second = time.Second;
				CurrentValue = time;
			}

			internal DateTime ToDateTime()
			{
				// Building the DateTime throws ArgumentOutOfRangeException for an out-of-range
				// component; an empty state returns MinValue.
				return !IsNull ? 
					new DateTime(1, 1, 1, Hour, Minute, Second, 0) : DateTime.MinValue;
			}

			internal bool CharsEqualIgnoreCase(char c1, char c2)
			{
				// Equal characters match directly; others match when their upper-case forms in the
				// culture agree.
				return c1 == c2 || GetTextInfo().ToUpper(c1) == GetTextInfo().ToUpper(c2);
			}
		}
		#endregion

		#region ** TimeField

		/// <summary>
		/// Base time field with string presentation and input handling.
		/// </summary>
		private abstract class TimeField
		{
			//----------------------------------------------------------------------------------

			#region ** fields

			internal TimeState state;
			/// <summary>
			/// Span of this field in the text, written by AppendTo and read for selection and
			/// hit-testing.
			/// </summary>
			internal int selectionStart, selectionLength;
			/// <summary>
			/// Per-field flags packed into one BitVector32; each constant is a single bit mask.
			/// </summary>
			private BitVector32 _flags;
			private const int SelectedFlag = 0x0001;
			private const int FocusedFlag = 0x0002;
			private const int EditingFlag = 0x0004;
			private const int LeadingZeroFlag = 0x0008;
			private const int Hour24Flag = 0x0010;
			private const int PaddedFlag = 0x0020;
			private const int PmFlag = 0x0040;
			private const int AbbreviatedFlag = 0x0080;

			#endregion

			//----------------------------------------------------------------------------------

			#region ** overridable methods

			internal abstract void AppendTo(StringBuilder sbuild);

			/// <summary>
			/// Selected marks a field that can take focus; only the constructors of editable fields
			/// set it.
			/// </summary>
			internal bool IsSelected() { return _flags[SelectedFlag]; }
			internal void SetSelected(bool value) { _flags[SelectedFlag] = value; }
			internal bool IsFocused() { return _flags[FocusedFlag]; }
			internal void SetFocused(bool value) { _flags[FocusedFlag] = value; }
			internal bool IsEditing() { return _flags[EditingFlag]; }
			internal void SetEditing(bool value) { _flags[EditingFlag] = value; }
			internal bool IsLeadingZero() { return _flags[LeadingZeroFlag]; }
			internal void SetLeadingZero(bool value) { _flags[LeadingZeroFlag] = value; }
			internal bool Is24Hour() { return _flags[Hour24Flag]; }
			internal void Set24Hour(bool value) { _flags[Hour24Flag] = value; }
			internal bool IsPadded() { return _flags[PaddedFlag]; }
			internal void SetPadded(bool value) { _flags[PaddedFlag] = value; }
			internal bool IsPm() { return _flags[PmFlag]; }
			internal void SetPm(bool value) { _flags[PmFlag] = value; }
			internal bool IsAbbreviated() { return _flags[AbbreviatedFlag]; }
			internal void SetAbbreviated(bool value) { _flags[AbbreviatedFlag] = value; }

			/// <summary>
			/// Focusing starts with no pending input; subclasses then reload their working value
			/// from the state.
			/// </summary>
			internal virtual void Focus()
			{
				SetFocused(true);
				SetEditing(false);
				SetLeadingZero(false);
			}

			/// <summary>
			/// Leaving a field optionally commits it, then clears the focused, editing and
			/// leading-zero flags.
			/// </summary>
			internal void Exit(bool commit)
			{
				if (commit)
				{
					CommitValue(true);
				}
				SetFocused(false);
				SetEditing(false);
				SetLeadingZero(false);
			}

			/// <summary>
			/// Checks the state's components by building a DateTime; if they are out of range the
			/// state reverts to CurrentValue, and otherwise CurrentValue becomes the new time. True
			/// ends the editing flag; false keeps it so typing can continue.
			/// </summary>
			internal virtual void CommitValue(bool noEditOwerride)
			{
				if (noEditOwerride)
				{
					SetEditing(false);
				}
				DateTime dt;
				try
				{
					dt = state.ToDateTime();
				}
				catch (ArgumentOutOfRangeException)
				{
					dt = state.CurrentValue;
				}
				state.SetDateTime(dt);
				SetLeadingZero(false);
			}
			/// <summary>
			/// Non-editable fields ignore stepping, return Focus for any key to mean not consumed,
			/// and accept no characters.
			/// </summary>
			internal virtual void Increment() {}
			internal virtual void Decrement() {}
			internal virtual ParseChangeReason HandleKeyPress(KeyPressEventArgs e)
			{
				return ParseChangeReason.Focus;
			}
			internal virtual bool AcceptsChar(char c) { return false; }

			protected TimeField() {}

			#endregion
		}
		#endregion

		#region ** AmPmField

		/// <summary>
		/// Am / Pm time field identified by 't' symbol.
		/// </summary>
		private class AmPmField : TimeField
		{
			/// <summary>
			/// Working hour 0 to 23 used for the AM/PM choice; it follows the state except while
			/// the field is focused, so a pending choice stays on screen.
			/// </summary>
			private int Dd;
			internal AmPmField(bool abbreviated) 
			{
				SetAbbreviated(abbreviated);
				SetSelected(true);
			}

			internal override void AppendTo(StringBuilder sbuild)
			{
				selectionStart = sbuild.Length;
				if (!IsFocused())
				{
					Dd = state.Hour;
				}
				DateTimeFormatInfo cfo = state.GetFormatInfo();
				// With no AM designator nothing is written and the span is empty; abbreviated mode
				// writes only the designator's first character.
				if (!string.IsNullOrEmpty(cfo.AMDesignator))
				{
					string str = (Dd < 12) ? cfo.AMDesignator : cfo.PMDesignator;
					if (IsAbbreviated())
					{
						sbuild.Append(str[0]);
					}
					else
					{
						sbuild.Append(str);
					}
				}
				selectionLength = sbuild.Length - selectionStart;
			}

			internal override void Focus()
			{
				base.Focus();
				Dd = state.Hour;
			}

			internal override void CommitValue(bool noEditOwerride)
			{
				if (IsEditing())
				{
					// Writes the chosen hour into the state only after a change, then rereads it
					// in case CommitValue reverted it.
					state.Hour = Dd; base.CommitValue(noEditOwerride);
					Dd = state.Hour;
				}
			}

			internal override void Increment()
			{
				// Toggles between halves of the day by adding or subtracting 12: 9 becomes 21 and
				// 21 becomes 9; Decrement toggles the same way.
				Dd += (Dd < 12) ? 12 : -12;
				SetEditing(true);
				state.IsDirty = true;
				CommitValue(true);
			}
			internal override void Decrement()
			{
				Dd += (Dd < 12) ? 12 : -12;
				SetEditing(true);
				state.IsDirty = true;
				CommitValue(true);
			}

			internal override ParseChangeReason HandleKeyPress(KeyPressEventArgs e)
			{
				// Matches the first character of each designator, or 'A' and 'P' when the culture
				// has none, ignoring case. A match moves the hour into that half and returns
				// Change so focus moves on; a backspace during editing restores the state's hour.
				char amChar = 'A', pmChar = 'P';
				DateTimeFormatInfo cfo = state.GetFormatInfo();
				// AM designator can be empty symbol => pm is also empty
				if (!string.IsNullOrEmpty(cfo.AMDesignator))
				{
					amChar = cfo.AMDesignator[0];
					pmChar = cfo.PMDesignator[0];
				}
				ParseChangeReason reason = ParseChangeReason.Focus;
				if (state.CharsEqualIgnoreCase(e.KeyChar, amChar))
				{
					if (Dd >= 12)
					{
						Dd -= 12;
					}
					SetEditing(true);
					reason = ParseChangeReason.Change;
				}
				else if (state.CharsEqualIgnoreCase(e.KeyChar, pmChar))
				{
					if (Dd < 12)
					{
						Dd += 12;
					}
					SetEditing(true);
					reason = ParseChangeReason.Change;
				}
				else if (e.KeyChar == '\b' && IsEditing())
				{
					SetEditing(false);
					Dd = state.Hour;
					reason = ParseChangeReason.Input;
				}
				return reason;
			}
		}
		#endregion

		#region ** HourField

		/// <summary>
		/// Hours time field (12-11 / 0-23) identified by 'h' / 'H' symbol.
		/// </summary>
		private class HourField : TimeField
		{
			/// <summary>
			/// Dd is the working hour 0 to 23 as typed or stepped; CheckHr is the hour shown, 1 to
			/// 12 in 12-hour mode.
			/// </summary>
			private int Dd, CheckHr;
			
			internal HourField(bool dig24, bool parsePad) 
			{
				Set24Hour(dig24);
				SetPadded(parsePad);
				SetSelected(true);
			}

			private void ValidateHourRange()
			{
				// In 24-hour mode the shown hour equals the working one. In 12-hour mode 0 shows
				// as 12 AM, 12 as 12 PM and 13 as 1 PM, with the PM flag recorded for typing.
				if (Is24Hour())
				{
					CheckHr = Dd;
					return;
				}
				if (Dd < 12)
				{
					SetPm(false); CheckHr = Dd;
				}
				else
				{
					SetPm(true); CheckHr = Dd - 12;
				}
				if (CheckHr == 0) CheckHr = 12;
			}

			internal override void AppendTo(StringBuilder sbuild)
			{
				selectionStart = sbuild.Length;
				if (!IsFocused())
				{
					Dd = state.Hour;
					ValidateHourRange();
				}
				// Padding is skipped while editing so typed digits appear as typed.
				if (!IsEditing() && IsPadded() && CheckHr < 10)
				{
					sbuild.Append('0');
				}
				sbuild.Append(CheckHr);
				selectionLength = sbuild.Length - selectionStart;
			}

			internal override void Focus()
			{
				base.Focus();
				Dd = state.Hour;
				ValidateHourRange();
			}

			internal override void CommitValue(bool noEditOwerride)
			{
				if (IsEditing())
				{
					state.Hour = Dd;
					base.CommitValue(noEditOwerride);
					Dd = state.Hour;
					ValidateHourRange();
				}
			}

			internal override void Increment()
			{
				// Steps run over 0 to 23 and wrap at the ends, so in 12-hour mode stepping past 11
				// PM reaches 12 AM.
				if (Dd < 23)
				{
					++Dd;
				}
				else
				{
					Dd = 0;
				}
				SetEditing(true);
				state.IsDirty = true;
				CommitValue(true);
			}

			internal override void Decrement()
			{
				if (Dd > 0)
				{
					--Dd;
				}
				else
				{
					Dd = 23;
				}
				SetEditing(true);
				state.IsDirty = true;
				CommitValue(true);
			}

			internal override ParseChangeReason HandleKeyPress(KeyPressEventArgs e)
			{
				ParseChangeReason reason = ParseChangeReason.Input;
				bool typed = false;
				bool update = true;
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					// In 12-hour mode a PM working hour is first reduced by 12 so new digits
					// append to the shown value.
					int c = e.KeyChar - '0';
					if (!Is24Hour() && Dd > 12)
					{
						Dd -= 12;
					}
					// A digit appends while editing if the result stays under 24, else starts a
					// new hour; a leading 0 waits for a second digit. The field completes once the
					// hour exceeds 2 or after that leading 0. 24-hour: 1 then 5 gives 15 and moves
					// on; 0 then 7 gives 7 and moves on.
					int _tmpTrg = Dd * 10 + c;
					bool incr = IsLeadingZero();
					if (IsEditing() && _tmpTrg < 24)
					{
						Dd = _tmpTrg;
					}
					else
					{
						Dd = c;
						if (c == 0)
						{
							incr = false; SetLeadingZero(true);
						}
					}
					SetEditing(true);
					if (incr || Dd > 2)
					{
						SetLeadingZero(false);
						reason = ParseChangeReason.Change;
					}
					typed = true;
				}
				else if (e.KeyChar == '\b' && IsEditing())
				{
					// Backspace removes the last digit of a value over 10, so 15 becomes 1; a
					// smaller value cancels the edit and restores the state's hour.
					SetLeadingZero(false);
					if (!Is24Hour())
					{
						Dd = CheckHr;
					}
					if (Dd > 10)
					{
						Dd = Dd / 10;
						typed = true;
					}
					else
					{
						SetEditing(false); Dd = state.Hour;
					}
				}
				else
				{
					update = false;
					reason = ParseChangeReason.Focus;
				}
				// In 12-hour mode a PM hour stays PM: typing 1 and 1 while at 2 PM gives 23, shown
				// as 11.
				if (typed && !Is24Hour() && IsPm() && Dd < 12) Dd += 12;
				if (update) ValidateHourRange();
				return reason;
			}
		}
		#endregion

		#region ** MinuteField

		/// <summary>
		/// Minutes time field (0-59) identified by 'm' symbol.
		/// </summary>
		private class MinuteField : TimeField
		{
			/// <summary>
			/// Working minute value; it follows the state except while the field is focused.
			/// </summary>
			private int Mm;
			internal MinuteField(bool pad)
			{
				SetPadded(pad);
				SetSelected(true);
			}

			internal override void AppendTo(StringBuilder sbuild)
			{
				selectionStart = sbuild.Length;
				if (!IsFocused())
				{
					Mm = state.Minute;
				}
				if (!IsEditing() && IsPadded() && Mm < 10)
				{
					sbuild.Append('0');
				}
				sbuild.Append(Mm);
				selectionLength = sbuild.Length - selectionStart;
			}

			internal override void Focus()
			{
				base.Focus();
				Mm = state.Minute;
			}

			internal override void CommitValue(bool noEditOwerride)
			{
				if (IsEditing())
				{
					state.Minute = Mm; base.CommitValue(noEditOwerride);
					Mm = state.Minute;
				}
			}
			
			internal override void Increment()
			{
				// Steps wrap between 59 and 0 without carrying into the hour.
				if (Mm < 59)
				{
					++Mm;
				}
				else
				{
					Mm = 0;
				}
				SetEditing(true);
				state.IsDirty = true;
				CommitValue(true);
			}
			
			internal override void Decrement()
			{
				if (Mm > 0)
				{
					--Mm;
				}
				else
				{
					Mm = 59;
				}
				SetEditing(true);
				state.IsDirty = true;
				CommitValue(true);
			}

			internal override ParseChangeReason HandleKeyPress(KeyPressEventArgs e)
			{
				ParseChangeReason reason = ParseChangeReason.Input;
				int c;
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					c = e.KeyChar - '0';
					// A digit appends while editing if the result stays under 60, else starts a
					// new value; the field completes above 5 or after a leading 0. 4 then 5 gives
					// 45; a lone 7 completes at once.
					int _tmpMin = Mm * 10 + c;// add new char
					bool incr = IsLeadingZero();
					if (IsEditing() && _tmpMin < 60)
					{
						Mm = _tmpMin;
					}
					else
					{
						Mm = c;
						if (c == 0)
						{
							incr = false; SetLeadingZero(true);
						}
					}
					SetEditing(true);
					if (incr || Mm > 5)
					{
						SetLeadingZero(false);
						reason = ParseChangeReason.Change;
					}
				}
				else if (e.KeyChar == '\b' && IsEditing())
				{
					// Backspace drops the last digit of a value over 10, so 45 becomes 4;
					// otherwise the edit is cancelled and the state's minute restored.
					SetLeadingZero(false);
					if (Mm > 10)
					{
						Mm = Mm / 10;
					}
					else
					{
						SetEditing(false);
						Mm = state.Minute;
					}
				}
				else
				{
					reason = ParseChangeReason.Focus;
				}
				return reason;
			}
		}
		#endregion

		#region ** SecondField

		/// <summary>
		/// Seconds time field (0-59) identified by 's' symbol.
		/// </summary>
		private class SecondField : TimeField
		{
			/// <summary>
			/// Working second value, handled exactly like MinuteField's minutes with the same 0 to
			/// 59 range and completion rules.
			/// </summary>
			private int Ss;
			internal SecondField(bool pad)
			{
				SetPadded(pad);
				SetSelected(true);
			}

			internal override void AppendTo(StringBuilder sbuild)
			{
				selectionStart = sbuild.Length;
				if (!IsFocused())
				{
					Ss = state.Second;
				}
				if (!IsEditing() && IsPadded() && Ss < 10)
				{
					sbuild.Append('0');
				}
				sbuild.Append(Ss);
				selectionLength = sbuild.Length - selectionStart;
			}

			internal override void Focus()
			{
				base.Focus();
				Ss = state.Second;
			}

			internal override void CommitValue(bool noEditOwerride)
			{
				if (IsEditing())
				{
					state.Second = Ss; base.CommitValue(noEditOwerride);
					Ss = state.Second;
				}
			}

			internal override void Increment()
			{
				// Steps wrap between 59 and 0 without carrying into the minute.
				if (Ss < 59)
				{
					++Ss;
				}
				else
				{
					Ss = 0;
				}
				SetEditing(true);
				state.IsDirty = true;
				CommitValue(true);
			}
			
			internal override void Decrement()
			{
				if (Ss > 0)
				{
					--Ss;
				}
				else
				{
					Ss = 59;
				}
				SetEditing(true);
				state.IsDirty = true;
				CommitValue(true);
			}

			internal override ParseChangeReason HandleKeyPress(KeyPressEventArgs e)
			{
				ParseChangeReason reason = ParseChangeReason.Input;
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					int c = e.KeyChar - '0';
					// Digits follow the minute rules: appended under 60, complete above 5 or after
					// a leading 0.
					int _tmpSec = Ss * 10 + c;// add new char
					bool incr = IsLeadingZero();
					if (IsEditing() && _tmpSec < 60)
					{
						Ss = _tmpSec;
					}
					else
					{
						Ss = c;
						if (c == 0)
						{
							incr = false; SetLeadingZero(true);
						}
					}
					SetEditing(true);
					if (incr || Ss > 5)
					{
						SetLeadingZero(false);
						reason = ParseChangeReason.Change;
					}
				}
				else if (e.KeyChar == '\b' && IsEditing())
				{
					SetLeadingZero(false);
					// Backspace drops the last digit above 10, otherwise restores the state's
					// second.
					if (Ss > 10)
					{
						Ss = Ss / 10;
					}
					else
					{
						SetEditing(false);
						Ss = state.Second;
					}
				}
				else
				{
					reason = ParseChangeReason.Focus;
				}
				return reason;
			}
		}
		#endregion

		#region ** SeparatorField

		/// <summary>
		/// Time separator field identified by ':' symbol.
		/// </summary>
		private class SeparatorField : TimeField
		{
			internal override void AppendTo(StringBuilder sbuild)
			{
				selectionStart = sbuild.Length;
				// Writes the culture's time separator, which can be longer than one character.
				sbuild.Append(state.GetFormatInfo().TimeSeparator);
				selectionLength = sbuild.Length - selectionStart;
			}

			internal override bool AcceptsChar(char c)
			{
				// Matching the separator's first character lets typing it jump to the next
				// editable field.
				string ch = state.GetFormatInfo().TimeSeparator;
				return !string.IsNullOrEmpty(ch) && state.CharsEqualIgnoreCase(c, ch[0]);
			}
		}
		#endregion

		#region ** LiteralField

		/// <summary>
		/// Time field holding a literal string.
		/// </summary>
		private class LiteralField : TimeField
		{
			String str;
			internal LiteralField(String s) 
			{
				// Literal text from the format, already stripped of escapes and quotes.
				str = s;
			}

			internal override void AppendTo(StringBuilder sbuild)
			{
				selectionStart = sbuild.Length;
				sbuild.Append(str);
				selectionLength = sbuild.Length - selectionStart;
			}

			internal override bool AcceptsChar(char c)
			{
				// Matches the first character, or the first character after any leading
				// whitespace; a literal " h " accepts a space or 'h'.
				if (string.IsNullOrEmpty(str)) return false;
				if (state.CharsEqualIgnoreCase(c, str[0]))
					return true;
				if (char.IsWhiteSpace(str, 0))
				{
					int i = 1, e = str.Length;
					for (; i < e && char.IsWhiteSpace(str, i); i++) {}
					if (i < e && state.CharsEqualIgnoreCase(c, str[i]))
					{
						return true;
					}
				}
				return false;
			}
		}
		#endregion
	}
}
