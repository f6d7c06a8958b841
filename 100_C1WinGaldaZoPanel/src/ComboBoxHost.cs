/*
 * Hosts an editable or list-style combo box inside a panel element, built from dock and row panels
 * around an editor's TextBox and a separate text element that SetEditableMode rearranges according
 * to br(). Items come from the items panel: RebuildItemList copies the visible, enabled
 * ComboBoxItem children into _items and the auto-complete source. The code tracks a selected item
 * and a highlighted item, and MatchTextToItem maps typed text onto them. Key and mouse input
 * arrive through overridden element handlers or TextBox event handlers; both end in HandleKeyDown
 * and HandleKeyPress. CompleteEdit records _committedText and RestoreCommittedText puts it back,
 * while ApplyStyle or ApplyThemeStyle picks element styles on the same br() branch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using C1.Framework;
using System.ComponentModel;

using System.Drawing;
using System.Drawing.Text;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// GetComboBox casts cf() to InputComboBox, and most notifications (RaiseTextChanged, q, p, k,
	/// r) go through that object.
	/// </summary>
	internal class ComboBoxHost : MenuElementBase
	{
		private DockPanel _outerPanel;
		private DockPanel _menuPanel;
		private EditorHost _editor;
		private RowPanel _textCell;
		private TextElement _textElement;
		private RowPanel _dropDownCell;
		private RowPanel _dropDownArrow;
		private HorizontalAlignment _textAlignment;
		/// <summary>
		/// Text recorded by CompleteEdit and OnGotFocus; RestoreCommittedText writes it back into
		/// the box when UseDataMapping is false.
		/// </summary>
		private string _committedText;
		/// <summary>
		/// Characters gathered by HandleKeyPress when br() is false. SelectByPrefix stores a new
		/// prefix only when some item matches, so with "b" stored, typing "x" with no "bx" item
		/// leaves the prefix at "b".
		/// </summary>
		private string _typedPrefix = String.Empty;
		/// <summary>
		/// Page size for SelectNextPage and SelectPreviousPage, row limit in GetDropDownHeight and
		/// multiplier for Ctrl+wheel scrolling; SetVisibleItemCount stores any value without a
		/// range check.
		/// </summary>
		private int _visibleItemCount = 8;
		private InputAutoCompleteMode _autoCompleteMode = InputAutoCompleteMode.Append;
		/// <summary>
		/// _selectedItem drives the displayed text, while _highlightedItem is the one marked in the
		/// list; navigation starts from the highlighted one when a8() is true and from the selected
		/// one otherwise.
		/// </summary>
		private ComboBoxItem _selectedItem;
		private ComboBoxItem _highlightedItem;
		/// <summary>
		/// Holds only visible, enabled ComboBoxItem elements in items panel order, so every index
		/// used for navigation refers to this list and not to the panel children.
		/// </summary>
		private List<ComboBoxItem> _items = new List<ComboBoxItem>();
		/// <summary>
		/// Holds the text of each item in _items; UpdateAutoComplete assigns it to the TextBox as
		/// its custom source.
		/// </summary>
		private AutoCompleteStringCollection _autoCompleteSource = new AutoCompleteStringCollection();
		/// <summary>
		/// First and last visible elements of any type, so group headers and disabled items count
		/// here; the height methods measure between them.
		/// </summary>
		private Element _firstVisible;
		private Element _lastVisible;
		private string _noMatchMessage;
		/// <summary>
		/// UTC ticks stamped on each keyboard-driven selection and on activation, exposed through
		/// GetLastInputTicks and SetLastInputTicks.
		/// </summary>
		private long _lastInputTicks;

		internal ComboBoxHost(InputComboBox owner)
			: base(owner)
		{
		}

		// ----------------------------------------------------------------------

		protected override void InitializeElements()
		{
			base.InitializeElements();
			ao(true);
			ah(true);
			w(true);

			// All elements are created once here; SetEditableMode later only moves them between
			// containers and never recreates them.
			_outerPanel = new RootDockPanel(this);
			_menuPanel = new RootDockPanel(this);
			_editor = new EditorHost(this);
			_textCell = new RowPanel();
			_textElement = new MenuTextElement(this);
			_textElement.Text = string.Empty;
			_dropDownCell = new RowPanel();
			_dropDownArrow = new RowPanel();

			// Standard mode: drop-down button on the right side of the text box.
			Children.Add(_outerPanel);
			// This is the same tree that SetEditableMode builds in its br() true branch: a9()
			// docked on the right holding the drop-down cell, and the editor filling the rest.
			_outerPanel.AddChild(a9(), DockStyle.Right);
			_outerPanel.AddChild(_editor, DockStyle.Fill);
			a9().Children.Add(_dropDownCell);
			// _textCell gets its text element now but joins the tree only in the br() false branch
			// of SetEditableMode.
			_textCell.Children.Add(_textElement);
			_dropDownCell.Children.Add(_dropDownArrow);

			_noMatchMessage = InputPanelDefaults.ValueOutOfScopeMessage;

			#region Setup Text element

			// The TextBox is single-line and does not accept Return or Tab, so those keys reach
			// the key handlers below; MaxLength caps typing at 250 characters, though in WinForms
			// it does not limit text assigned in code.
			TextBox tb = _editor.TextBox;
			tb.MaxLength = 250;
			tb.Multiline = false;
			tb.AcceptsReturn = false;
			tb.AcceptsTab = false;
			tb.TabStop = false;
			tb.Click += OnHostedControlClick;
			tb.DoubleClick += OnHostedControlDoubleClick;
			tb.KeyDown += OnHostedControlKeyDown;
			tb.KeyPress += OnHostedControlKeyPress;
			tb.KeyUp += OnHostedControlKeyUp;
			tb.GotFocus += OnHostedControlGotFocus;
			tb.LostFocus += OnHostedControlLostFocus;
			tb.TextChanged += OnHostedControlTextChanged;
			tb.MouseWheel += HandleMouseWheel;
			tb.MouseDown += OnHostedControlMouseDown;
			tb.MouseMove += OnHostedControlMouseMove;
			tb.MouseUp += OnHostedControlMouseUp;
			tb.ParentChanged += OnHostedControlParentChanged;

			#endregion
		}

		/// <summary>
		/// Returns the TextBox only when br() is true; in the other layout the text is drawn by
		/// _textElement and no control is hosted.
		/// </summary>
		protected override Control HostedControl
		{
			get
			{
				if (br())
				{
					return _editor.TextBox;
				}
				else
				{
					return null; // TextElement is not a Windows control
				}
			}
		}

		// ----------------------------------------------------------------------
		internal void SetEditableMode(bool editable)
		{
			// Nothing happens when the requested value already matches br(); w(editable) must run
			// before the rebuild because the branch below reads br() again.
			if (br() != editable)
			{
				w(editable);

				// Every container is emptied first, since each element can belong to only one
				// parent and the two layouts nest them differently.
				_outerPanel.Children.Clear();
				_menuPanel.Children.Clear();
				a9().Children.Clear();
				Children.Clear();

				if (br())
				{
					Children.Add(_outerPanel);
					_outerPanel.AddChild(a9(), DockStyle.Right);
					_outerPanel.AddChild(_editor, DockStyle.Fill);
					a9().Children.Add(_dropDownCell);

					_outerPanel.HitTestable = true;
				}
				else
				{
					// In this layout a9() fills the menu panel and wraps _outerPanel, which holds
					// the arrow cell on the right and the text cell; _outerPanel stops being
					// hit-testable.
					Children.Add(_menuPanel);
					_menuPanel.AddChild(a9(), DockStyle.Fill);
					a9().Children.Add(_outerPanel);
					_outerPanel.AddChild(_dropDownCell, DockStyle.Right);
					_outerPanel.AddChild(_textCell, DockStyle.Fill);
					_outerPanel.HitTestable = false;

					// Any typed prefix from before the switch is dropped, and the text element is
					// marked dirty so it draws the current text again.
					ClearTypedPrefix();
					_textElement.SetDirty();
				}

				bt();
			}
		}

		// ----------------------------------------------------------------------
		// Public properties

		internal int GetVisibleItemCount()
		{
			return _visibleItemCount;
		}

		internal void SetVisibleItemCount(int value)
		{
			_visibleItemCount = value;
		}

		// ----------------------------------------------------------------------

		internal InputAutoCompleteMode GetAutoCompleteMode()
		{
			return _autoCompleteMode;
		}

		/// <summary>
		/// DisableSuggest runs before the change and EnableSuggest after it; EnableSuggest acts
		/// only for Suggest, so leaving Suggest detaches the suggestion source and entering it
		/// attaches one.
		/// </summary>
		internal void SetAutoCompleteMode(InputAutoCompleteMode value)
		{
			if (_autoCompleteMode != value)
			{
				DisableSuggest();
				_autoCompleteMode = value;
				EnableSuggest();
			}
		}

		// ----------------------------------------------------------------------
		// Text

		internal string GetText()
		{
			// Always reads the TextBox, even when _textElement is the visible part;
			// SetDisplayedText and OnHostedControlTextChanged keep both holding the same text.
			return GetTextBox().Text;
		}

		internal void SetText(string text)
		{
			GaldaZoPanel panel = cf().InputPanel;
			// While there is no panel or it is initializing, the text is shown without loading
			// items, matching or raising events.
			if (panel == null || panel.Initializing)
			{
				SetDisplayedText(text);
				return;
			}

			EnsureItemsLoaded(false);

			// TextChanged is raised only when the text really differs; matching and committing
			// still run for an unchanged value.
			if (GetText() != text)
			{
				SetDisplayedText(text);

				ap(true);
				ak(false);
				cf().RaiseTextChanged();
			}

			MatchTextToItem();

			// When br() is false the box must show an item's text, so it is overwritten by the
			// selected item's text, or cleared if nothing matched (clearIfNone is true), unless
			// b3() returns true.
			if (!br())
				UpdateTextFromSelection(false, true);

			// Commits the new value as the committed text without raising the commit notification
			// (notify is false).
			CompleteEdit(false);
		}

		// ----------------------------------------------------------------------
		// Alignment

		internal HorizontalAlignment GetTextAlignment()
		{
			return _textAlignment;
		}

		internal void SetTextAlignment(HorizontalAlignment value)
		{
			if (_textAlignment != value)
			{
				_textAlignment = value;
				bt();
			}
		}

		// ----------------------------------------------------------------------
		// Items

		internal List<ComboBoxItem> GetItems()
		{
			return _items;
		}

		// ----------------------------------------------------------------------
		// Selection

		internal int GetSelectedIndex()
		{
			// The index is taken from GetComboBox().Items using the item's cf() object, so it is
			// an index in that collection and not in _items; -1 when nothing is selected.
			EnsureItemsLoaded(true);
			if (_selectedItem != null)
				return GetComboBox().Items.IndexOf(_selectedItem.cf());
			return -1;
		}

		internal ComboBoxItem GetSelectedItem()
		{
			EnsureItemsLoaded(true);
			return _selectedItem;
		}

		internal void SetSelectedItem(ComboBoxItem item)
		{
			// Assigns the field only: no highlight, text update or notification follows.
			_selectedItem = item;
		}

		internal int GetHighlightedIndex()
		{
			EnsureItemsLoaded(false);
			if (_highlightedItem != null)
			{
				return GetComboBox().Items.IndexOf(_highlightedItem.cf());
			}
			return -1;
		}

		internal ComboBoxItem GetHighlightedItem()
		{
			EnsureItemsLoaded(false);
			return _highlightedItem;
		}

		internal void SetHighlightedItem(ComboBoxItem item)
		{
			// Scrolls the list to the new item through HighlightItem and then calls r(), only when
			// the item actually changes.
			if (_highlightedItem != item)
			{
				HighlightItem(item, true);
				GetComboBox().r();
			}
		}

		// ----------------------------------------------------------------------

		internal string GetNoMatchMessage()
		{
			return _noMatchMessage;
		}

		internal void SetNoMatchMessage(string value)
		{
			_noMatchMessage = value;
		}

		// ----------------------------------------------------------------------
		// Editing

		internal TextBox GetTextBox()
		{
			return _editor.TextBox;
		}

		internal bool ComboMessages()
		{
			return _editor.f();
		}

		internal void SetEditorEnabled(bool value)
		{
			// a9() is disabled and made non-hit-testable exactly when the editor is enabled, and
			// the reverse.
			a9().Enabled = !value;
			a9().HitTestable = !value;
			_editor.a(value);
		}

		internal string GetEditorText()
		{
			return _editor.b();
		}

		internal void SetEditorText(string value)
		{
			_editor.a(value);
		}

		// ----------------------------------------------------------------------

		internal override int GetContentHeight()
		{
			// -1 means the outer panel sizes itself automatically; otherwise its fixed height is
			// returned.
			if (!_outerPanel.AutoHeight)
				return _outerPanel.Height;
			return -1;
		}

		internal override void SetContentHeight(int value)
		{
			_outerPanel.Height = value;
		}

		internal override int GetContentWidth()
		{
			if (!_outerPanel.AutoWidth)
				return _outerPanel.Width;
			return -1;
		}

		internal override void SetContentWidth(int value)
		{
			_outerPanel.Width = value;
		}

		internal override Element GetMainElement()
		{
			return _outerPanel;
		}

		internal override MenuItemLayoutBehavior CreateLayout()
		{
			return new ItemsLayout(this);
		}

		internal override MenuItemPainter CreateRenderer()
		{
			return new DropDownListPanel(this);
		}

		// ----------------------------------------------------------------------
		// Style/theming

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			// Picks colors from the active input style by dynamic style name and returns true for
			// each name it handles; any other name returns false and leaves ds unchanged.
			InputStyle sty = ((InputPanelStyles)ds.Owner).ActiveInputStyle();
			StyleColorSet colors = sty.ColorSet;
			HotPressElementAdapter elem = a9();

			switch (ds.Name)
			{
				#region Editable mode
				case "BoxElement":
					{
						ds.Border = new Thickness(1, 1, 1, 1);

						if (!IsEnabled)
						{
							ds.BorderBrush = colors.GetBrush(StyleColor.BoxDisabledBorder);
							ds.BackBrushProvider = colors.a(StyleColor.BoxDisabledBackground);
						}
						else
						{
							// The box uses its hot border while the outer panel is hot, bg() is
							// true or a8() is true; the background is the same in every enabled
							// case.
							if (_outerPanel.IsHot || bg() || a8())
							{
								ds.BorderBrush = colors.GetBrush(StyleColor.BoxHotBorder);
								ds.BackBrushProvider = colors.a(StyleColor.BoxBackground);
							}
							else
							{
								ds.BorderBrush = colors.GetBrush(StyleColor.BoxBorder);
								ds.BackBrushProvider = colors.a(StyleColor.BoxBackground);
							}
						}
					}
					return true;

				case "ComboTextBox":
					{
						if (!IsEnabled)
						{
							ds.ForeColor = colors[StyleColor.BoxDisabledText];
							ds.BackBrushProvider = colors.a(StyleColor.BoxDisabledBackground);
						}
						else
						{
							ds.ForeColor = cf().Style.ResolveForeColor(colors[StyleColor.BoxText]);
							ds.BackBrushProvider = colors.a(StyleColor.BoxBackground);
						}
					}
					return true;

				case "ComboDropDown":
					{
						// Pressed takes priority over hot; when neither holds, the drop-down keeps
						// whatever ds already had.
						if (a8())
							ds.BackBrushProvider = sty.BrushSet.a(StyleBrush.ButtonPressed);
						else if (elem.IsHot)
						{
							ds.Border = new Thickness(1, 0, 0, 0);
							ds.BorderBrush = colors.GetBrush(StyleColor.BoxHotBorder);
							ds.BackBrushProvider = sty.BrushSet.a(StyleBrush.ButtonHot);
						}
					}
					return true;

				#endregion

				#region Drop-down list mode
				case "MenuDockPanel":
					{
						ds.Border = new Thickness(1, 1, 1, 1);
						if (a8())
						{
							ds.BorderBrush = colors.GetBrush(StyleColor.ButtonPressedBorder);
							ds.BackBrushProvider = sty.BrushSet.a(StyleBrush.ButtonPressed);
						}
						else if (IsHot)
						{
							ds.BorderBrush = colors.GetBrush(StyleColor.ButtonHotBorder);
							ds.BackBrushProvider = sty.BrushSet.a(StyleBrush.ButtonHot);
						}
						else if (IsEnabled)
						{
							ds.BorderBrush = colors.GetBrush(StyleColor.ButtonBorder);
							ds.BackBrushProvider = sty.BrushSet.a(StyleBrush.Button);
						}
						else
						{
							ds.BorderBrush = colors.GetBrush(StyleColor.ButtonDisabledBorder);
							ds.BackBrushProvider = sty.BrushSet.a(StyleBrush.ButtonDisabled);
						}
					}
					return true;

				case "NormalText":
					{
						if (a8())
						{
							ds.ForeColor = cf().Style.ResolveForeColor(colors[StyleColor.ButtonPressedText]);
						}
						else if (IsHot)
						{
							ds.ForeColor = cf().Style.ResolveForeColor(colors[StyleColor.ButtonHotText]);
						}
						else if (IsEnabled)
						{
							ds.ForeColor = cf().Style.ResolveForeColor(colors[StyleColor.ButtonText]);
						}
						else
						{
							ds.ForeColor = colors[StyleColor.ButtonDisabledText];
						}
					}
					return true;

				#endregion

				#region Common to all modes
				case "DropDownArrow":
					{
						// The arrow color follows this order: a8() gives pressed text, then a
						// disabled a9() gives disabled text, then hot or normal text depending on
						// whether a9() is hot.
						ds.BackImage = sty.GlyphSet.GetColored(
							StyleGlyph.SmallArrowDown,
							colors[a8() ? StyleColor.ButtonPressedText : elem.IsEnabled ? elem.IsHot ? StyleColor.ButtonHotText : StyleColor.ButtonText : StyleColor.ButtonDisabledText],
							false);
					}
					return true;

				#endregion
			}

			return false;
		}

		internal override void ApplyStyle(InputPanelStyles styles)
		{
			// Done only while ck() is false: ac(true) is set and the drop-down cell gets the Root2
			// flag.
			if (!ck())
			{
				ac(true);
				_dropDownCell.SetFlags(ElementFlags.Root2, true);
			}

			b7();

			InputStyle inpStyle = styles.ActiveInputStyle();
			InputStyle rs = cf().Style;

			// Root layout settings
			Style = rs.ApplyLayout(this, styles.a(XCoreStyles.TopAlignedContents));

			Style newStyle;
			if (br())
			{
				#region Editable mode

				_outerPanel.Style = styles.a(XCoreStyles.BoxElement);

				// Style for TextElement
				newStyle = rs.ApplyFontOverrides(styles.a(XElementStyles.ComboTextBox), true);
				// Left maps to Near and Right to Far; Center and any other value map to Center.
				switch (_textAlignment)
				{
					case HorizontalAlignment.Left:
						newStyle.HorizontalAlignment = Alignment.Near;
						break;
					case HorizontalAlignment.Right:
						newStyle.HorizontalAlignment = Alignment.Far;
						break;
					default:
						newStyle.HorizontalAlignment = Alignment.Center;
						break;
				}
				_editor.Style = newStyle;

				// Style for left hand cell
				a9().Style = styles.a(XCoreStyles.SpreadContents);

				// Style for right hand cell
				_dropDownCell.Style = styles.a(XElementStyles.ComboDropDown);

				#endregion
			}
			else
			{
				#region Drop-down list mode

				// Style for spreadpanel
				a9().Style = styles.a(XCoreStyles.SpreadContents);

				// Style for dock panel
				_outerPanel.Style = styles.a(XElementStyles.MenuDockPanel);

				// Style for left hand cell
				_textCell.Style = styles.a(XElementStyles.MenuTextCell);

				// Style for text element
				newStyle = rs.ApplyFontOverrides(styles.a(XCoreStyles.NormalText), true);
				// Ampersands in item text are drawn as plain characters and not as mnemonic
				// markers.
				newStyle.HotkeyPrefix = HotkeyPrefix.Hide;
				switch (_textAlignment)
				{
					case HorizontalAlignment.Left:
						newStyle.HorizontalAlignment = Alignment.Near;
						break;
					case HorizontalAlignment.Right:
						newStyle.HorizontalAlignment = Alignment.Far;
						break;
					default:
						newStyle.HorizontalAlignment = Alignment.Center;
						break;
				}
				_textElement.Style = newStyle;

				// Style for right hand cell
				_dropDownCell.Style = styles.a(XElementStyles.MenuDropDownCell);

				#endregion
			}

			// Style for dropdown arrow
			_dropDownArrow.Style = styles.a(XCoreStyles.DropDownArrow);
			// The arrow size is the scaled glyph size grown by the arrow style's own padding or
			// border through Inflate.
			_dropDownArrow.Size = _dropDownArrow.Style.Inflate(styles.ScaleSize(inpStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));
		}

		internal override void ApplyThemeStyle(ThemeStyleSet themeStyles)
		{
			// Reverses ApplyStyle's ac(true), so RefreshStyles takes its theme image path
			// afterwards, not the Invalidate-only path.
			ac(false);
			b7();

			InputStyle rs = cf().Style;

			// Root layout settings
			Style = rs.ApplyToAllStates(themeStyles.GetCoreStyle(CoreStyles.TopAlignedElement));

			bk();

			if (br())
			{
				#region Editable mode

				_outerPanel.Style = themeStyles.GetCoreStyle(CoreStyles.OuterElement);

				InputStyle textStyle = rs.CreateSnapshot();
				textStyle.SetVerticalAlignment(InputContentAlignment.Near);
				// This switch has no default branch, so any other value keeps the alignment
				// carried in the snapshot of rs.
				switch (_textAlignment)
				{
					case HorizontalAlignment.Left:
						textStyle.SetHorizontalAlignment(InputContentAlignment.Near);
						break;
					case HorizontalAlignment.Center:
						textStyle.SetHorizontalAlignment(InputContentAlignment.Center);
						break;
					case HorizontalAlignment.Right:
						textStyle.SetHorizontalAlignment(InputContentAlignment.Far);
						break;
				}

				// Style for TextElement
				C1.Framework.Style newStyle = textStyle.ApplyToAllStates(themeStyles.GetComboBoxStyle(ComboBoxStyles.TextArea));
				// The normal, disabled and hot states each get their own text-area image, and
				// RefreshStyles later swaps the normal image in place.
				newStyle.BackImage = themeStyles.GetTheme().GetTextAreaNormalAlternateImage();
				newStyle.Disabled.BackImage = themeStyles.GetTheme().GetTextAreaDisabledAlternateImage();
				newStyle.Hot.BackImage = themeStyles.GetTheme().GetTextAreaActiveAlternateImage();
				_editor.Style = newStyle;

				// Style for right hand cell
				newStyle = themeStyles.GetComboBoxStyle(ComboBoxStyles.DropDownEditable).Clone();
				newStyle.BackImage = themeStyles.GetTheme().GetComboBoxDropDownNormalImage();
				newStyle.Hot.BackImage = themeStyles.GetTheme().GetComboBoxDropDownHotImage();
				newStyle.Pressed.BackImage = themeStyles.GetTheme().GetComboBoxDropDownPressedImage();
				newStyle.Disabled.BackImage = themeStyles.GetTheme().GetComboBoxDropDownDisabledImage();
				a9().Style = newStyle;

				#endregion
			}
			else
			{
				#region Drop-down list mode

				// Style for spreadpanel
				C1.Framework.Style newStyle = themeStyles.GetComboBoxStyle(ComboBoxStyles.DropDownNotEditable);
				a9().Style = newStyle;

				// Style for dock panel
				_outerPanel.Style = themeStyles.GetComboBoxStyle(ComboBoxStyles.DockPanel);

				// Style for left hand cell
				_textCell.Style = themeStyles.GetComboBoxStyle(ComboBoxStyles.TextCell);

				// Style for text element
				Alignment newAlignment;
				switch (_textAlignment)
				{
					case HorizontalAlignment.Left:
						newAlignment = Alignment.Near;
						break;
					case HorizontalAlignment.Right:
						newAlignment = Alignment.Far;
						break;
					default:
						newAlignment = Alignment.Center;
						break;
				}
				_textElement.Style = rs.CreateTextStyle(themeStyles, this, false);
				_textElement.Style.HotkeyPrefix = HotkeyPrefix.None;
				_textElement.Style.HorizontalAlignment = newAlignment;
				// The disabled style has to be set too, or it will not match when disabled.
				if (_textElement.Style.Disabled != null)
				{
					_textElement.Style.Disabled.HotkeyPrefix = HotkeyPrefix.None;
					_textElement.Style.Disabled.HorizontalAlignment = newAlignment;
				}

				#endregion
			}

			// Style for right hand cell
			_dropDownCell.Style = themeStyles.GetComboBoxStyle(ComboBoxStyles.DropDownCell);

			// The arrow cell keeps a fixed width of 16 units, scaled for the display;
			// DrawFocusRectangle subtracts this width.
			_dropDownCell.Width = themeStyles.ScaleInteger(16);

			// Style for dropdown arrow
			_dropDownArrow.Style = themeStyles.GetComboBoxStyle(ComboBoxStyles.DropDownArrow);
			_dropDownArrow.Size = themeStyles.ScaleSize(_dropDownArrow.Style.BackImage.Size);
		}

		internal override void DrawFocusRectangle(Graphics graphics, GaldaZoPanel panel)
		{
			// A focus rectangle is drawn only when br() is false; in the other layout the TextBox
			// shows its own caret.
			if (!br())
			{
				// Example: outer bounds 0,0,100,20 with a 16-wide cell give width 84, and
				// Inflate(-2,-2) then gives 2,2,80,16; when cq() is true the rectangle first moves
				// right by 16.
				Rectangle r = panel.GetBounds(_outerPanel);
				r.Width -= _dropDownCell.Width;
				if (cq())
					r.Offset(_dropDownCell.Width, 0);
				r.Inflate(-2, -2);
				ControlPaint.DrawFocusRectangle(graphics, r, Color.Black, Color.White);
			}
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// Text field
			if (_editor != null)
			{
				// The comparison is true only when the enabled state flipped compared with oldFlags,
				// so repaints happen on enable and disable changes only.
				if (Enabled == ((oldFlags & ElementFlags.Disabled) == ElementFlags.Disabled))
				{
					Invalidate();
				}
			}
		}

		internal override void RefreshStyles()
		{
			// When ck() is true the styles are fixed and only a repaint is needed; otherwise, with
			// br() true, the theme images are swapped in place.
			if (ck())
			{
				Invalidate();
			}
			else
			{
				if (br())
				{
					#region Editable mode

					// Theme style changes
					Style cell = a9().Style;
					Style textArea = _editor.Style;

					GaldaZoPanel inputPanel = cf().InputPanel;
					if (inputPanel != null && cell != null && textArea != null)
					{
						ThemeStyleSet ts = inputPanel.ThemeStyleSet;
						C1.Framework.Style cebStyle = ts.GetComboBoxStyle(ComboBoxStyles.TextArea);

						// The images and text-area brush switch between hot and normal depending
						// on whether the outer panel is hot or bg() is true; these style objects
						// are the ones ApplyThemeStyle assigned, changed in place.
						if (_outerPanel.IsHot || bg())
						{
							cell.BackImage = ts.GetTheme().GetComboBoxDropDownEditorHotImage();
							textArea.BackImage = ts.GetTheme().GetTextAreaActiveAlternateImage();
							textArea.BackBrush = cebStyle.Hot.BackBrush;
						}
						else
						{
							cell.BackImage = ts.GetTheme().GetComboBoxDropDownNormalImage();
							textArea.BackImage = ts.GetTheme().GetTextAreaNormalAlternateImage();
							textArea.BackBrush = cebStyle.BackBrush;
						}

						Invalidate();
					}

					#endregion
				}
			}
		}

		internal override void ResetState()
		{
			base.ResetState();
			// Items are loaded again after the base reset, without matching them to the current
			// text.
			EnsureItemsLoaded(false);
		}


		internal override void OnActivate()
		{
			base.OnActivate();

			// Timeout
			_lastInputTicks = DateTime.UtcNow.Ticks;

			// Auto-complete is turned off while the element is active and turned back on by
			// OnDeactivate, then the current text is matched to an item.
			SuspendAutoComplete();
			MatchTextToItem();

			// _editor.c() runs only when cj() and ComboMessages() are both false.
			if (!cj() && !ComboMessages())
			{
				_editor.c();
			}
		}

		internal override void OnDeactivate()
		{
			base.OnDeactivate();
			ResumeAutoComplete();
		}

		internal override void SelectChild(Element child)
		{
			ComboBoxItem cso = child as ComboBoxItem;
			// Only children present in _items are accepted, and validate is true, so a change ends
			// in RaiseValidation.
			if (cso != null && _items.IndexOf(cso) >= 0)
				ChangeSelection(cso, false, true);
		}

		private void RaiseValidation(bool complete, bool cancel)
		{
			// Validated is set before the event so handlers see it; it goes back to false if they
			// leave Cancel true.
			Validated = true;

			// The cancel argument seeds e.Cancel, so a caller passing true (invalid text from
			// HandleKeyDown) stops here unless a handler clears it.
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(cancel);
			cf().b(e);
			if (e.Cancel)
			{
				Validated = false;
				return;
			}

			// With complete, the edit is committed with notification and _editor.c() runs before
			// the final f() event.
			if (complete)
			{
				CompleteEdit(true);
				_editor.c();
			}

			cf().f(EventArgs.Empty);
		}

		private void ClearErrorText()
		{
			// The error text is cleared only when bo() is true.
			if (bo())
				g(string.Empty);
		}

		private bool ValidateText()
		{
			ClearErrorText();

			bool validText = true;

			// Checked only when br() is true and data mapping is on; empty text always counts as
			// valid.
			if (br() && GetComboBox().UseDataMapping)
			{
				// Validate the text against the items list
				string curText = GetTextBox().Text;
				if (!string.IsNullOrEmpty(curText))
				{
					validText = false;
					for (int i = 0; i < _items.Count; i++)
					{
						// Case-insensitive comparison, so "APPLE" is valid when an item's text is
						// "Apple".
						if (string.Compare(_items[i].h(), curText, true) == 0)
						{
							validText = true;
							break;
						}
					}
				}

				if (!validText)
				{
					// A message with a {0} placeholder gets the rejected text inserted, using the
					// current culture's formatting; a message without one is shown as it stands.
					if (_noMatchMessage.IndexOf("{0}") >= 0)
						g(string.Format(CultureInfo.CurrentCulture, _noMatchMessage, curText));
					else
						g(_noMatchMessage);
					ag(true);
				}
			}

			return validText;
		}

		// ----------------------------------------------------------------------
		// Editing

		internal void CompleteEdit(bool notify)
		{
			// i(false) always runs first; the commit steps below run only when b8() is true.
			i(false);

			if (b8())
			{
				ap(false);

				if (GetComboBox().UseDataMapping)
				{
					GetComboBox().j();
				}
				// The text as it is now becomes the value RestoreCommittedText returns to later.
				_committedText = GetTextBox().Text;

				if (notify)
				{
					cf().ab();
				}
			}

			// The typed prefix is cleared in every case, committed or not.
			ClearTypedPrefix();
		}

		internal override void RestoreCommittedText()
		{
			ClearErrorText();

			if (b8())
			{
				// With data mapping, reverting is handed to the combo box's i(); otherwise the
				// saved text is written back and matched to an item again.
				if (GetComboBox().UseDataMapping)
				{
					GetComboBox().i();
				}
				else
				{
					if (GetTextBox().Text != _committedText)
					{
						SetDisplayedText(_committedText);
						cf().RaiseTextChanged();
					}

					MatchTextToItem();
				}

				ap(false);
				ak(true);

				// After reverting, cf().w() and _editor.c() run, and validation events follow only
				// when bf() is true, with no commit and no initial cancel.
				cf().w();

				_editor.c();

				if (bf())
				{
					RaiseValidation(false, false);
				}
			}

			ClearTypedPrefix();
		}

		public override void OnValidating(CancelEventArgs e)
		{
			Validated = true;

			// Nothing is checked unless b8() or bf() is true; an item-list mismatch marks e as
			// cancelled before the base handler runs.
			if (b8() || bf())
			{
				if (br())
				{
					// Validate the text against the items list
					if (!ValidateText())
					{
						e.Cancel = true;
					}
				}

				// ae(false) before the base call, and ae(true) plus Validated = false when e ends
				// cancelled; otherwise a pending edit (b8()) is committed with notification.
				ae(false);
				base.OnValidating(e);
				if (e.Cancel)
				{
					ae(true);
					Validated = false;
					return;
				}

				if (b8())
				{
					CompleteEdit(true);
				}
			}
		}

		public override bool IsInputKey(Keys keyData)
		{
			// Return and Escape are claimed while a8() or b8() is true; Up and Down are claimed
			// when br() is false and ComboMessages() is false; other keys go to the base.
			if (a8() || b8())
			{
				if (keyData == Keys.Return || keyData == Keys.Escape)
					return true;
			}

			if (!ComboMessages() && !br())
			{
				if (keyData == Keys.Up || keyData == Keys.Down)
					return true;
			}

			return base.IsInputKey(keyData);
		}

		// ----------------------------------------------------------------------
		// Focus

		public override void OnGotFocus(EventArgs e)
		{
			// When br() is false there is no TextBox, so a9() is marked hot to show focus.
			if (!br())
			{
				a9().IsHot = true;
			}

			base.OnGotFocus(e);

			if (!bc())
			{
				// Editing setup is skipped when bc() is true or the drop-down reports y();
				// otherwise the prefix is cleared, the current text is saved as committed, and
				// items are loaded and matched.
				if (ba() == null || !ba().y())
				{
					// Editing
					ClearTypedPrefix();

					if (GetComboBox().UseDataMapping)
					{
						GetComboBox().j();
					}
					_committedText = GetTextBox().Text;

					EnsureItemsLoaded(true);

					GaldaZoPanel panel = HostControl as GaldaZoPanel;
					// cf().y() is skipped while the host panel has PendingFocus set.
					if (panel == null || !panel.PendingFocus)
					{
						cf().y();
					}
				}
			}

			// Focus is passed on to the TextBox whenever the editor is visible.
			if (_editor.Visible)
				_editor.TextBox.Focus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			if (!br())
				a9().IsHot = false;

			// cf().v() is skipped while the drop-down reports y().
			if (ba() == null || !ba().y())
				cf().v();
		}

		// ----------------------------------------------------------------------
		// Keyboard events

		public override void OnKeyDown(KeyEventArgs e)
		{
			// These element handlers act only when br() is false; otherwise the TextBox handlers
			// further down receive the keys. The owner's handler runs first and can mark the event
			// handled.
			if (!br())
			{
				cf().a(e);
				if (!e.Handled)
				{
					HandleKeyDown(e);
				}
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			if (!br())
				cf().b(e);
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!br())
			{
				cf().a(e);
				if (!e.Handled)
				{
					HandleKeyPress(e);
				}
			}
		}

		// ----------------------------------------------------------------------

		internal override bool OnMouseWheel(MouseEventArgs e)
		{
			// A negative delta selects the next item and a positive one the previous item; a zero
			// delta does nothing and returns false.
			if (e.Delta < 0)
				return SelectNextItem();
			if (e.Delta > 0)
				return SelectPreviousItem();
			return false;
		}

		// ----------------------------------------------------------------------

		internal override Control GetInputControl()
		{
			if (br())
				return GetTextBox();
			else
				return null;
		}

		// ----------------------------------------------------------------------
		// Private properties and methods

		internal ItemsLayout GetItemsPanel()
		{
			return (ItemsLayout)a7();
		}

		private DropDownListPanel GetDropDown()
		{
			return (DropDownListPanel)ba();
		}

		private InputComboBox GetComboBox()
		{
			return (InputComboBox)cf();
		}

		internal void SetLastInputTicks(long value)
		{
			_lastInputTicks = value;
		}

		internal long GetLastInputTicks()
		{
			return _lastInputTicks;
		}

		// ----------------------------------------------------------------------
		// Text auto completion

		private void UpdateAutoComplete()
		{
			TextBox tb = _editor.TextBox;
			// Auto-complete is on only when bw() is true, bl() is false and the TextBox has a
			// parent; TextBox properties change only when this differs from cs(), and an() records
			// the new state.
			bool enable = bw() && !bl() && tb.Parent != null;
			if (enable != cs())
			{
				if (enable)
				{
					// When enabling, the custom source is assigned before AutoCompleteSource and
					// AutoCompleteMode; when disabling, the mode is turned off before the source
					// is cleared.
					an(true);
					tb.AutoCompleteCustomSource = _autoCompleteSource;
					tb.AutoCompleteSource = AutoCompleteSource.CustomSource;
					tb.AutoCompleteMode = AutoCompleteMode.Suggest;
				}
				else
				{
					an(false);
					tb.AutoCompleteMode = AutoCompleteMode.None;
					tb.AutoCompleteSource = AutoCompleteSource.None;
					tb.AutoCompleteCustomSource = null;
				}
			}
		}

		private void SuspendAutoComplete()
		{
			// Sets t(true) and recomputes, only when bl() is not already true; ResumeAutoComplete
			// undoes it.
			if (!bl())
			{
				t(true);
				UpdateAutoComplete();
			}
		}

		private void ResumeAutoComplete()
		{
			if (bl())
			{
				t(false);
				UpdateAutoComplete();
			}
		}

		private void EnableSuggest()
		{
			// Acts only in Suggest mode and only when bw() is false, so repeated calls change
			// nothing.
			if (!bw() && _autoCompleteMode == InputAutoCompleteMode.Suggest)
			{
				aa(true);
				UpdateAutoComplete();
			}
		}

		private void DisableSuggest()
		{
			if (bw())
			{
				aa(false);
				UpdateAutoComplete();
			}
		}

		// ----------------------------------------------------------------------
		// Updating items

		internal void SetDisplayedText(string text)
		{
			// The assignment runs between v(true) and v(false), and the TextBox and _textElement
			// both receive the same text.
			ClearErrorText();
			v(true);
			GetTextBox().Text = text;
			_textElement.Text = text;
			v(false);
		}

		internal void EnsureItemsLoaded(bool matchText)
		{
			// Nothing happens while b4() or bi() is true; am(true) stays set while loading runs.
			if (!b4() && !bi())
			{
				am(true);
				GaldaZoPanel panel = cf().InputPanel;
				// Items are fetched only with a live panel that is neither initializing nor in
				// design mode; otherwise the method only resets am and the typed prefix.
				if (panel != null && !panel.Initializing && !panel.InDesignMode)
				{
					GetComboBox().l();

					// bi() is checked again after l(), because l() may set it, in which case the
					// list is not rebuilt.
					if (!bi())
						RebuildItemList();

					if (matchText)
						MatchTextToItem();

					// Make sure everything visual is correct
					panel.Invalidate();
				}
				am(false);
				ClearTypedPrefix();
			}
		}

		internal void RebuildItemList()
		{
			_firstVisible = null;
			_lastVisible = null;

			_items.Clear();
			// Suggestion is detached before the source is cleared and attached again after it is
			// refilled, so the TextBox is not bound to the source while it changes.
			DisableSuggest();
			_autoCompleteSource.Clear();

			foreach (Element crn in GetItemsPanel().a())
			{
				// Hidden elements are skipped entirely; visible but disabled ones still set the
				// first and last bounds but never enter _items.
				if (crn.Visible)
				{
					if (_firstVisible == null)
						_firstVisible = crn;
					_lastVisible = crn;

					if (crn.Enabled)
					{
						ComboBoxItem cso = crn as ComboBoxItem;
						if (cso != null)
						{
							_items.Add(cso);
							_autoCompleteSource.Add(cso.h());
						}
					}
				}
			}

			EnableSuggest();
			z(true);
		}

		// ----------------------------------------------------------------------

		internal void SelectItem(ComboBoxItem item, bool complete)
		{
			ChangeSelection(item, complete, false);
		}

		internal void ChangeSelection(ComboBoxItem item, bool complete, bool validate)
		{
			// Items are loaded first; the typed prefix is kept only when ca() is true.
			EnsureItemsLoaded(false);

			if (!ca())
			{
				ClearTypedPrefix();
			}

			if (_selectedItem != item)
			{
				InputComboBox inputCombo = GetComboBox();

				// While a8() is true the list highlight follows the new selection and scrolls to
				// it before the selection field changes.
				if (a8() && _highlightedItem != item)
				{
					if (_highlightedItem != null)
						_highlightedItem.a(false);
					HighlightItem(item, true);
					inputCombo.r();
				}

				_selectedItem = item;
				ak(false);
				// The edit is committed here only when complete is set and validate is not,
				// because RaiseValidation(true, ...) commits on its own.
				UpdateTextFromSelection(complete && !validate, true);

				inputCombo.q();
				inputCombo.p();
				inputCombo.k();
				if (validate)
					RaiseValidation(true, false);
			}
			else
			{
				// The same item was chosen again, so the text is rewritten only when the box shows
				// something else, and validation runs only when b8() is true.
				String s = (item != null) ? item.h() : String.Empty;
				if (GetTextBox().Text != s)
				{
					ak(false);
					UpdateTextFromSelection(complete && !validate, true);
				}

				if (validate && b8())
					RaiseValidation(true, false);
			}
		}

		internal void MatchTextToItem()
		{
			ComboBoxItem oldSelection = _selectedItem;
			ComboBoxItem oldOnHold = _highlightedItem;
			// Any highlight is cleared before matching; a match sets it again through
			// HighlightItem.
			if (oldOnHold != null)
			{
				oldOnHold.a(false);
				_highlightedItem = null;
			}

			String s = GetTextBox().Text;
			InputComboBox inputCombo = GetComboBox();

			if (inputCombo.UseDataMapping)
			{
				// With data mapping, empty text clears the selection, and only an exact,
				// case-sensitive match replaces it; if none is found the previous selection stays
				// and is highlighted again.
				if (string.IsNullOrEmpty(s))
				{
					_selectedItem = null;
				}
				else
				{
					bool foundText = false;

					// Exact match
					foreach (ComboBoxItem crs in _items)
					{
						if (crs.h() == s)
						{
							foundText = true;
							HighlightItem(crs, true);
							_selectedItem = crs;
							break;
						}
					}

					if (!foundText && _selectedItem != null)
						HighlightItem(_selectedItem, true);
				}
			}
			else
			{
				// Without data mapping the selection always resets and three passes run in order:
				// exact case-sensitive, same length case-insensitive, then case-insensitive
				// prefix.
				_selectedItem = null;

				if (!string.IsNullOrEmpty(s))
				{
					foreach (ComboBoxItem crs in _items)
					{
						if (crs.h() == s)
						{
							HighlightItem(crs, true);
							_selectedItem = crs;
							break;
						}
					}

					if (_selectedItem == null)
					{
						int l = s.Length;

						// Exact starting string
						foreach (ComboBoxItem crs in _items)
						{
							// Example: with items "Apple" and "apple pie", text "APPLE" fails the
							// exact pass and matches "Apple" here, while "app" reaches the prefix
							// pass and picks "Apple" as the first in list order.
							if (crs.h().Length == l && string.Compare(crs.h(), 0, s, 0, l, true) == 0)
							{
								HighlightItem(crs, true);
								_selectedItem = crs;
								break;
							}
						}

						if (_selectedItem == null)
						{
							foreach (ComboBoxItem crs in _items)
							{
								if (string.Compare(crs.h(), 0, s, 0, l, true) == 0)
								{
									HighlightItem(crs, true);
									_selectedItem = crs;
									break;
								}
							}
						}
					}
				}
			}

			// Highlight and selection notifications are sent only when the value actually changed.
			if (oldOnHold != _highlightedItem)
			{
				inputCombo.r();
			}

			if (oldSelection != _selectedItem)
			{
				inputCombo.q();
				inputCombo.p();
				inputCombo.k();
			}
		}

		internal void HighlightItem(ComboBoxItem item, bool scroll)
		{
			// a(false) is called on the previous item and a(true) on the new one; passing null
			// only clears the highlight.
			if (_highlightedItem != null)
				_highlightedItem.a(false);

			_highlightedItem = item;

			if (item != null)
			{
				// Scroll the combo drop down to view the item
				if (a8() && scroll)
				{
					ScrollablePanel panel = GetItemsPanel().d();
					Rectangle r = item.GetBounds(panel);

					// The walk goes back to the nearest visible earlier sibling; if it is a group
					// header its bounds join the item's, so the header scrolls into view with the
					// first item of its group.
					ElementList children = GetItemsPanel().a();
					int x = children.IndexOf(item);
					while (x > 0)
					{
						x--;
						Element elem = children[x];
						if (elem.Visible)
						{
							if (!(elem is GroupHeaderElement))
								break;

							r = Rectangle.Union(r, elem.GetBounds(panel));
							break;
						}
					}

					panel.ScrollIntoView(r);
				}

				item.a(true);
			}
		}

		private void UpdateTextFromSelection(bool complete, bool clearIfNone)
		{
			// While b3() is true the text is left alone, but complete still commits.
			if (!b3())
			{
				ak(true);
				if (_selectedItem != null)
				{
					String s = _selectedItem.h();
					if (GetTextBox().Text != s)
					{
						SetDisplayedText(s);
						ap(true);
						cf().RaiseTextChanged();
					}
				}
				else if (clearIfNone && GetTextBox().Text != string.Empty)
				{
					SetDisplayedText(string.Empty);
					ap(true);
					cf().RaiseTextChanged();
				}
			}

			if (complete)
			{
				CompleteEdit(true);
			}
		}

		// ----------------------------------------------------------------------

		internal void ClearTypedPrefix()
		{
			_typedPrefix = string.Empty;
		}

		private ComboBoxItem FindItem(string prefix, bool fromSelection)
		{
			// A null or empty prefix returns null without loading items.
			if (!string.IsNullOrEmpty(prefix))
			{
				EnsureItemsLoaded(true);

				int startIndex = 0;
				// When searching from the selection, the selected item is included. Example: items
				// "Apple", "Apricot" and "Banana" with "Apricot" selected and prefix "ap" return
				// "Apricot" and not "Apple".
				if (fromSelection && _selectedItem != null)
				{
					startIndex = Math.Max(0, _items.IndexOf(_selectedItem));
				}
				for (int i = startIndex; i < _items.Count; i++)
				{
					ComboBoxItem crs = _items[i];
					String s = crs.h();
					// The case-insensitive compare is limited to the prefix length, so an item
					// shorter than the prefix never matches.
					if (string.Compare(s, 0, prefix, 0, prefix.Length, true) == 0)
					{
						return crs;
					}
				}
			}

			return null;
		}

		private bool AutoCompleteText()
		{
			String curText = GetTextBox().Text;

			// Match text after the selection
			ComboBoxItem crs = FindItem(curText, true);

			if (crs == null)
			{
				// Try to match the text from the start
				crs = FindItem(curText, false);
			}

			if (crs != null)
			{
				// Example: typed "Ap" matches "Apple"; once SelectItem puts "Apple" in the box,
				// Select(2, 3) selects "ple", so the next keystroke replaces the suggested tail.
				int oldLen = curText.Length;
				SelectItem(crs, false);
				GetTextBox().Select(oldLen, GetTextBox().Text.Length - oldLen);
				return true;
			}

			return false;
		}

		private void SelectByPrefix(string prefix)
		{
			ComboBoxItem crs = FindItem(prefix, false);

			if (crs != null)
			{
				// The prefix is stored only on a match, and the selection runs between aq(true)
				// and aq(false).
				_typedPrefix = prefix;

				aq(true);
				SelectItem(crs, false);
				aq(false);

				// In Suggest mode the list is opened with i(true) after each typed match.
				if (_autoCompleteMode == InputAutoCompleteMode.Suggest)
				{
					i(true);
				}

				// Timeout
				_lastInputTicks = DateTime.UtcNow.Ticks;

			}
		}

		internal int GetDropDownHeight()
		{
			XView panel = ba().s();

			if (_firstVisible != null && _lastVisible != null)
			{
				// Get the dropdown height for the current value list
				int start = panel.GetBounds(_firstVisible).Top;
				int end;
				// Example: 20 items each 20 high starting at 0, with a count of 8, end at the
				// bottom of item 8, giving 160; a count of 0 or one at least the item count
				// measures the whole list.
				if (_visibleItemCount > 0 && _visibleItemCount < _items.Count)
				{
					end = panel.GetBounds(_items[_visibleItemCount - 1]).Bottom;
				}
				else
				{
					end = panel.GetBounds(_lastVisible).Bottom;
				}

				// Start is the first visible element while the limiting row is indexed in _items,
				// which skips disabled and non-item elements.
				return end - start;
			}

			return 0;
		}

		internal int GetItemsHeight()
		{
			XView panel = ba().s();

			if (_firstVisible != null && _lastVisible != null)
			{
				// Get the dropdown height for the current value list
				int start = panel.GetBounds(_firstVisible).Top;
				int end = panel.GetBounds(_lastVisible).Bottom;

				return end - start;
			}

			return 0;
		}

		// ----------------------------------------------------------------------

		internal ComboBoxItem MoveSelection(ComboBoxItem item, int offset)
		{
			bool visited = false;
			if (_items.Count > 0)
			{
				// An item not in the list has index -1, so offset 1 lands on the first item.
				// Example: an item at index 0 with offset -1 gives -1, out of range, and the same
				// item is returned with a(true).
				int i = _items.IndexOf(item) + offset;
				if (i >= 0 && i < _items.Count)
				{
					item = _items[i];
					SetHighlightedItem(item);
					visited = true;
				}
			}
			if (!visited)
				item.a(true);
			return item;
		}

		internal void SelectFirstItem()
		{
			EnsureItemsLoaded(false);

			// Nothing happens when ComboMessages() is true or the list is empty; the same guard
			// applies to the other Select methods below.
			if (!ComboMessages() && _items.Count > 0)
			{
				SelectItem(_items[0], false);
				_editor.c();
				_lastInputTicks = DateTime.UtcNow.Ticks;
			}
		}

		internal void SelectLastItem()
		{
			EnsureItemsLoaded(false);

			if (!ComboMessages() && _items.Count > 0)
			{
				SelectItem(_items[_items.Count - 1], false);
				_editor.c();
				_lastInputTicks = DateTime.UtcNow.Ticks;
			}
		}

		internal bool SelectNextItem()
		{
			bool handled = false;

			EnsureItemsLoaded(true);

			if (!ComboMessages() && _items.Count > 0)
			{
				int nextIndex = 0;
				// Navigation starts from the highlighted item while a8() is true, otherwise from
				// the selected one; with neither, the first item is chosen.
				ComboBoxItem oldSelection = a8() ? _highlightedItem : _selectedItem;
				if (oldSelection != null)
				{
					int oldIndex = _items.IndexOf(oldSelection);
					// Example: 5 items with the current one at index 4 give 5, equal to the count,
					// so the last item stays selected; there is no wrap-around.
					int tmpIndex = oldIndex + 1;
					if (tmpIndex < _items.Count)
						nextIndex = tmpIndex;
					else if (tmpIndex == _items.Count)
						nextIndex = _items.Count - 1;
				}

				SelectItem(_items[nextIndex], false);
				_editor.c();
				_lastInputTicks = DateTime.UtcNow.Ticks;
				handled = true;
			}

			// Returns true whenever a selection was made, which OnMouseWheel passes on as handled.
			return handled;
		}

		internal bool SelectPreviousItem()
		{
			bool handled = false;

			EnsureItemsLoaded(true);

			if (!ComboMessages() && _items.Count > 0)
			{
				int prevIndex = 0;
				ComboBoxItem oldSelection = a8() ? _highlightedItem : _selectedItem;
				if (oldSelection != null)
				{
					int oldIndex = _items.IndexOf(oldSelection);
					// Index 0 minus one is negative, so the first item stays; with nothing current
					// the first item is chosen, not the last.
					int tmpIndex = oldIndex - 1;
					if (tmpIndex >= 0)
						prevIndex = tmpIndex;
				}

				SelectItem(_items[prevIndex], false);
				_editor.c();
				_lastInputTicks = DateTime.UtcNow.Ticks;
				handled = true;
			}

			return handled;
		}

		internal void SelectNextPage()
		{
			EnsureItemsLoaded(true);

			if (!ComboMessages() && _items.Count > 0)
			{
				int nextIndex = 0;
				ComboBoxItem oldSelection = a8() ? _highlightedItem : _selectedItem;
				if (oldSelection != null)
				{
					int oldIndex = _items.IndexOf(oldSelection);
					// Example: 20 items, current index 15, page size 8 give 23, clamped to the
					// last index 19.
					int tmpIndex = oldIndex + _visibleItemCount;
					if (tmpIndex < _items.Count)
						nextIndex = tmpIndex;
					else if (tmpIndex >= _items.Count)
						nextIndex = _items.Count - 1;
				}

				SelectItem(_items[nextIndex], false);
				_editor.c();
				_lastInputTicks = DateTime.UtcNow.Ticks;
			}
		}

		internal void SelectPreviousPage()
		{
			EnsureItemsLoaded(true);

			if (!ComboMessages() && _items.Count > 0)
			{
				int prevIndex = 0;
				ComboBoxItem oldSelection = a8() ? _highlightedItem : _selectedItem;
				if (oldSelection != null)
				{
					int oldIndex = _items.IndexOf(oldSelection);
					// Example: index 5 with page size 8 gives -3, so the first item is chosen.
					int tmpIndex = oldIndex - _visibleItemCount;
					if (tmpIndex >= 0)
						prevIndex = tmpIndex;
				}

				SelectItem(_items[prevIndex], false);
				_editor.c();
				_lastInputTicks = DateTime.UtcNow.Ticks;
			}
		}

		// ----------------------------------------------------------------------

		internal void HandleKeyDown(KeyEventArgs e)
		{
			// Only keys with no modifier or with Alt alone are handled; any other combination
			// passes through.
			if (e.Modifiers == Keys.None)
			{
				switch (e.KeyCode)
				{
					// Navigation keys
					case Keys.Return:
						{
							// Commit value to TextBox
							UpdateTextFromSelection(false, false);
							if (!b8())
							{
								i(false);
								ClearTypedPrefix();
							}
							else
							{
								// Validate
								RaiseValidation(true, !ValidateText());
							}
						}
						break;

					case Keys.Escape:
						{
							i(false);
							RestoreCommittedText();
						}
						break;

					case Keys.Up:
						SelectPreviousItem();
						break;

					case Keys.Down:
						SelectNextItem();
						break;

					case Keys.Prior:
						SelectPreviousPage();
						break;

					case Keys.Next:
						SelectNextPage();
						break;

					case Keys.Home:
						{
							// When br() is true Home and End return unhandled so the TextBox moves
							// its caret.
							if (br())
							{
								return;
							}
							SelectFirstItem();
						}
						break;

					case Keys.End:
						{
							if (br())
							{
								return;
							}
							SelectLastItem();
						}
						break;

					case Keys.F4:
						{
							if (ComboMessages())
							{
								return;
							}
							// F4 toggles with i(!a8()) unless ComboMessages() is true.
							i(!a8());
						}
						break;

					default:
						{
							// Unlisted keys return without setting Handled, so other handlers
							// still receive them.
							return;
						}
				}

				e.Handled = true;
			}
			else if (e.Modifiers == Keys.Alt)
			{
				if (a8())
				{
					if (e.KeyCode == Keys.Up)
					{
						i(false);
						e.Handled = true;
					}
				}
				else
				{
					if (e.KeyCode == Keys.Down && !ComboMessages())
					{
						// Alt+Down opens with i(true) between m(true) and m(false); Alt+Up closes
						// only while a8() is true.
						m(true);
						i(true);
						m(false);
						e.Handled = true;
					}
				}
			}
		}

		internal void HandleKeyPress(KeyPressEventArgs e)
		{
			int c = e.KeyChar;

			// Backspace
			if (c == 8)
			{
				// Backspace shortens the typed prefix only when br() is false and a prefix exists;
				// an emptied prefix selects the first item.
				if (!ComboMessages() && !br() && _typedPrefix.Length > 0)
				{
					_typedPrefix = _typedPrefix.Substring(0, _typedPrefix.Length - 1);
					if (_typedPrefix.Length == 0)
					{
						SelectFirstItem();
					}
					else
					{
						SelectByPrefix(_typedPrefix);
					}
					e.Handled = true;
					return;
				}
			}
			else if (c == 9787)
			{
				e.Handled = true;
				return;
			}

			if (!ComboMessages())
			{
				// Space with an empty prefix opens the list when br() is false; after a prefix has
				// been typed it is added to the prefix like any other character.
				if (e.KeyChar == ' ' && !br() && _typedPrefix.Length == 0)
				{
					if (!a8())
						i(true);
					e.Handled = true;
					return;
				}

				if (e.KeyChar >= 32)
				{
					// The selected text is removed in code between v(true) and v(false), and aq
					// records whether the mode is Append; the character is left unhandled, so the
					// TextBox inserts it.
					if (br())
					{
						v(true);
						GetTextBox().SelectedText = string.Empty;
						v(false);
						aq(_autoCompleteMode == InputAutoCompleteMode.Append);
					}
					else
					{
						SelectByPrefix(_typedPrefix + e.KeyChar.ToString());
						e.Handled = true;
					}
				}
			}
		}

		// ----------------------------------------------------------------------

		private void OnHostedControlClick(object sender, EventArgs e)
		{
			cf().a(true);
		}

		private void OnHostedControlDoubleClick(object sender, EventArgs e)
		{
			cf().b(true);
		}

		private void OnHostedControlParentChanged(object sender, EventArgs e)
		{
			// Having a parent is one of UpdateAutoComplete's conditions, so a parent change may
			// switch auto-complete on or off.
			UpdateAutoComplete();
		}

		private void OnHostedControlTextChanged(object sender, EventArgs e)
		{
			// Changes are ignored while bm() is true.
			if (!bm())
			{
				TextBox tb = GetTextBox();
				bool textSuggested = false;
				// When ca() is true, aq is reset and AutoCompleteText runs; if it selected an
				// item, the TextChanged raise and matching below are skipped because SelectItem
				// already set the selection.
				if (ca())
				{
					aq(false);
					textSuggested = AutoCompleteText();
				}

				if (!textSuggested)
				{
					cf().RaiseTextChanged();
					MatchTextToItem();
					ak(false);
				}
				// The text element copy and ap(true) happen whether or not a suggestion was
				// applied.
				_textElement.Text = tb.Text;
				ap(true);
			}
		}

		private void OnHostedControlGotFocus(object sender, EventArgs e)
		{
			// Focus handling stops when co() or cp() is true, when bc() is true, or when the
			// drop-down reports y().
			if (co())
			{
				return;
			}
			if (bc() || ba() != null && ba().y())
			{
				return;
			}

			if (cp())
			{
				return;
			}
			ab(true);

			RefreshStyles();

			// No select-all happens when cn() or a8() is true; a focus that came from a mouse
			// press sets y(true) and leaves the caret where clicked, while keyboard focus selects
			// the whole text.
			if (cn())
			{
				y(false);
			}
			else
			{
				if (a8())
				{
					y(false);
				}
				else
				{
					if (InputUtil.IsMouseDownInControl(_editor.TextBox))
					{
						y(true);
					}
					else
					{
						_editor.TextBox.SelectAll();
					}
				}
			}
		}

		private void OnHostedControlLostFocus(object sender, EventArgs e)
		{
			if (bc() || ba() != null && ba().y())
			{
				return;
			}

			bool wasFocused = false;
			// With no active form, the drop-down is closed with aj() if a8() is true, and cf().v()
			// runs later.
			if (Form.ActiveForm == null)
			{
				if (a8())
				{
					ba().aj();
				}
				wasFocused = true;
			}

			// Clear the selection
			_editor.TextBox.Select(0, 0);

			// Hot styling is cleared only when bg() is true.
			if (bg())
			{
				ab(false);
				RefreshStyles();

				if (wasFocused)
				{
					cf().v();
				}
			}
		}

		private void OnHostedControlKeyDown(object sender, KeyEventArgs e)
		{
			cf().a(e);
			if (!e.Handled)
			{
				if (br() && e.KeyData == Keys.Delete)
				{
					TextBox tb = GetTextBox();
					// Delete with no selection and the caret before the end selects the next
					// character, so the key removes exactly that selected character.
					if (tb.SelectionLength == 0 && tb.SelectionStart < tb.Text.Length)
					{
						tb.Select(tb.SelectionStart, 1);
					}
				}

				HandleKeyDown(e);
			}
		}

		private void OnHostedControlKeyPress(object sender, KeyPressEventArgs e)
		{
			cf().a(e);
			if (!e.Handled)
			{
				HandleKeyPress(e);

				// Return and Escape are marked handled after HandleKeyPress so the TextBox does
				// not receive them.
				switch (e.KeyChar)
				{
					case '\r': // return
					case '\x1b': // ESC
						e.Handled = true;
						break;
				}
			}
		}

		private void OnHostedControlKeyUp(object sender, KeyEventArgs e)
		{
			cf().b(e);
		}

		internal void HandleMouseWheel(object sender, MouseEventArgs e)
		{
			DropDownListPanel qv = GetDropDown();
			// Scrolling happens only when the drop-down exists and is visible and the list has
			// items.
			if (qv != null && qv.Visible && _items.Count > 0)
			{
				// Each wheel notch scrolls a fixed 20 px whatever the Delta size, and Ctrl
				// multiplies this by _visibleItemCount (8 gives 160 px). A negative Delta
				// decreases ScrollPosition.Y (0 at the top, negative below), so the list scrolls down.
				int direction = (e.Delta < 0) ? -20 : 20;
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					direction *= _visibleItemCount;
				}
				ScrollablePanel panel = GetItemsPanel().d();
				// The horizontal scroll position is reset to 0 on each wheel step.
				panel.ScrollPosition = new Point(0, panel.ScrollPosition.Y + direction);
			}
		}

		private void OnHostedControlMouseDown(object sender, MouseEventArgs e)
		{
			// Translate the mouse position on the TextBox to the element's client mouse position,
			// as the position on the TextBox doesn't correspond to the position on the hosting element.
			base.a(e, _editor.TextBox);
		}

		private void OnHostedControlMouseMove(object sender, MouseEventArgs e)
		{
			// Translate the mouse position on the TextBox to the element's client mouse position,
			// as the position on the TextBox doesn't correspond to the position on the hosting element.
			base.b(e, _editor.TextBox);
		}

		private void OnHostedControlMouseUp(object sender, MouseEventArgs e)
		{
			// Translate the mouse position on the TextBox to the element's client mouse position,
			// as the position on the TextBox doesn't correspond to the position on the hosting element.
			base.c(e, _editor.TextBox);

			if (e.Button == MouseButtons.Left)
			{
				// On a left-button release the whole text is selected when cb() is true; y(false)
				// then resets, whatever the button.
				if (cb())
				{
					_editor.TextBox.SelectAll();
				}
			}

			y(false);
		}
	}
}
