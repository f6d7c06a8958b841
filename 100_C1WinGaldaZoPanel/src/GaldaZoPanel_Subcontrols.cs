/*
 * Provides three elements for a panel of input controls. InputLabelElement draws a non-focusable
 * label that shortens its text with an ellipsis and shows the full text as a tooltip when it does
 * not fit. ContentLayoutPanel flows child elements into rows, columns and groups, stretches group
 * headers to the full width, mirrors positions for right-to-left and paints rounded backgrounds
 * behind grouped elements. MaskedInputElement hosts a MaskedTextBox, forwards its events to the
 * owning control, and keeps a snapshot of the text so Enter commits an edit and Escape reverts it.
 * Wrap, hotkey and alignment settings only take effect when ApplyStyle or ApplyCoreStyle copies
 * them into the inner element's style, so their setters call StyleHasChanged only when the value
 * actually changes.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// The label owns one inner text element; the size getters return -1 when that element sizes
	/// itself automatically, and an explicit size otherwise.
	/// </summary>
	internal class InputLabelElement : IElement
	{
		private TextElement _outerText;
		private HotkeyPrefix _hotkey = HotkeyPrefix.Show;
		private bool _wordWrap = true;

		internal InputLabelElement(InputLabel label)
			: base(label)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			// This flag turns on the shortening loop in LabelTextElement.RenderContent.
			ClippedFromBelow = true;

			SetBreak(BreakType.None);

			Focusable = false;

			_outerText = new LabelTextElement(this);
			_outerText.Text = string.Empty;
			Children.Add(_outerText);
		}

		internal override int GetHeight()
		{
			return _outerText.AutoHeight ? -1 : _outerText.Height;
		}

		internal override void SetHeight(int value)
		{
			_outerText.Height = value;
		}

		internal override int GetWidth()
		{
			return _outerText.AutoWidth ? -1 : _outerText.Width;
		}

		internal override void SetWidth(int value)
		{
			_outerText.Width = value;
		}

		internal override Element GetElement()
		{
			return _outerText;
		}

		internal string GetText()
		{
			return _outerText.Text;
		}

		internal void SetText(string value)
		{
			_outerText.Text = value;
		}

		internal HotkeyPrefix GetHotkeyPrefix()
		{
			return _hotkey;
		}

		internal void SetHotkeyPrefix(HotkeyPrefix value)
		{
			if (_hotkey != value)
			{
				_hotkey = value;
				StyleHasChanged();
			}
		}

		internal bool GetWordWrap()
		{
			return _wordWrap;
		}

		internal void SetWordWrap(bool value)
		{
			if (_wordWrap != value)
			{
				_wordWrap = value;
				StyleHasChanged();
			}
		}

		/// <summary>
		/// Only the dynamic style named "OuterText" is handled: disabled text gets the DisabledText
		/// color, and enabled text gets the Text color resolved through the owner's style. Any
		/// other name returns false.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			StyleColorSet colorSet = ((InputPanelStyles)ds.Owner).ActiveInputStyle().ColorSet;

			switch (ds.Name)
			{
				case "OuterText":
					if (!te.IsEnabled)
					{
						ds.ForeColor = colorSet[StyleColor.DisabledText];
					}
					else
					{
						ds.ForeColor = OwnerControl.Style.ResolveForeColor(colorSet[StyleColor.Text]);
					}
					return true;
			}
			return false;
		}

		internal override void ApplyStyle(InputPanelStyles styles)
		{
			InvalidateStyle();

			styles.ActiveInputStyle();

			InputStyle styleSet = OwnerControl.Style;
			Style = styleSet.ApplyLayout(this, styles.GetStyle(XCoreStyles.SpreadContents));

			// Word wrap and hotkey prefix live only in this style object, so a later change to
			// them needs the style applied again.
			Style outerText = styleSet.ApplyFontOverrides(styles.GetStyle(XCoreStyles.OuterText), true);
			outerText.WordWrap = _wordWrap;
			outerText.HotkeyPrefix = _hotkey;
			_outerText.Style = outerText;
		}

		internal override void ApplyCoreStyle(InputPanelTheme.ThemeStyleSet themeStyles)
		{
			InvalidateStyle();

			InputStyle styleSet = OwnerControl.Style;
			Style = styleSet.ApplyToAllStates(themeStyles.GetCoreStyle(CoreStyles.InputLabel));

			UpdateDynamicState();

			Style outerText = styleSet.CreateTextStyle(themeStyles, this, true);
			_outerText.Style = outerText;

			outerText.WordWrap = _wordWrap;
			outerText.HotkeyPrefix = _hotkey;

			// The disabled state style gets the same wrap and hotkey settings, so a disabled label
			// lays out exactly like an enabled one.
			if (outerText.Disabled != null)
			{
				outerText.Disabled.WordWrap = _wordWrap;
				outerText.Disabled.HotkeyPrefix = _hotkey;
			}
		}

		private InputLabel LabelControl
		{
			get
			{
				return (InputLabel)OwnerControl;
			}
		}

		/// <summary>
		/// Control.IsMnemonic checks whether the character follows an '&amp;' in the label text;
		/// hidden or disabled labels never match.
		/// </summary>
		internal override bool IsMnemonicMatch(char charCode)
		{
			return IsEnabled
				&& IsVisible
				&& Control.IsMnemonic(charCode, GetText());
		}

		/// <summary>
		/// The label itself cannot take focus, so a mnemonic is passed to the next sibling first
		/// and then to the previous one. Only these two direct neighbours are tried, and the first
		/// whose Activate(false) succeeds wins.
		/// </summary>
		internal override bool HasFocusableSibling(char charCode)
		{
			ElementList children = Parent.Children;
			int i = children.IndexOf(this);
			if (i > -1)
			{
				if (i < children.Count - 1)
				{
					IElement s = children[i + 1] as IElement;
					if (s != null && s.Activate(false))
					{
						return true;
					}
				}
				if (i > 0)
				{
					IElement s = children[i - 1] as IElement;
					if (s != null && s.Activate(false))
					{
						return true;
					}
				}
			}
			return false;
		}

		private class LabelTextElement : TextElement
		{
			private InputLabelElement _sub;

			internal LabelTextElement(InputLabelElement sub)
			{
				_sub = sub;
				HitTestable = true;
			}

			public override void OnClick(EventArgs e)
			{
				// Clicking the label text selects the owning control.
				_sub.OwnerControl.Select(true);
			}

			/// <summary>
			/// Shortens the text one character at a time until its measured size, inflated by the
			/// style, fits the element height, and also the width when wrapping is off. When
			/// wrapping is off the measure width is -1. The loop stops at one character even if
			/// that still overflows.
			/// </summary>
			public override void RenderContent(Graphics g, Rectangle r)
			{
				string text = this.Text;

				Style s = this.RenderStyle;

				bool tooltext = false;
				if (_sub.ClippedFromBelow)
				{
					StringBuilder sb = new StringBuilder(text);
					int length = text.Length;
					int maxwidth = _sub.GetWordWrap() ? this.ContentBounds.Width : -1;

					while (length > 1)
					{
						Rectangle contentR = Rectangle.Empty;
						contentR.Size = Measure(s, g, text, maxwidth);
						contentR = s.Inflate(contentR);

						if (contentR.Height <= this.Height
							&& (_sub.GetWordWrap() || contentR.Width <= this.Width))
						{
							break;
						}

						// The tooltip gets the full original text on the first overflow; a label
						// that fits has its tooltip cleared.
						if (!tooltext)
						{
							_sub.SetToolTip(InputUtil.StringToToolTip(text));
							tooltext = true;
						}

						length--;

						//Don't leave a dangling mnemonic prefix before the ellipsis
						bool isMnemonic = true;
						// The count of '&' just before the character that will become the ellipsis
						// decides the step. For "Ab&cd" cut to four characters, j reaches the
						// single '&' at index 2, the count is odd, and the text becomes "Ab…". An
						// even count such as "&&" is a literal ampersand and is kept.
						int j = length - 2;
						while (j >= 0 && sb[j] == '&')
						{
							j--;
							isMnemonic = !isMnemonic;
						}
						if (!isMnemonic)
						{
							length--;
						}

						sb.Length = length;
						sb[length - 1] = '…';

						text = sb.ToString();
					}
				}

				if (!tooltext)
				{
					_sub.SetToolTip(string.Empty);
				}

				base.RenderContent(s, g, text, r);
			}
		}
	}

	internal class ContentLayoutPanel : BasePanel
	{
		/// <summary>
		/// Host that supplies the input panel, the render padding and the vertical scroll bar.
		/// </summary>
		private PanelHost _owner;
		/// <summary>
		/// One radial-gradient style, reused for every group background; its color and corners are
		/// reset on each paint.
		/// </summary>
		private Style _groupStyle;

		internal ContentLayoutPanel(PanelHost owner)
		{
			_owner = owner;

			_groupStyle = new Style();
			_groupStyle.GradientMode = GradientMode.Radial;
			HitTestable = true;
		}

		/// <summary>
		/// After the children are placed, items sharing a row are centered vertically. None of this
		/// runs unless the panel is marked dirty.
		/// </summary>
		public override void UpdateLayout(Graphics g)
		{
			if (IsDirty)
			{
				LayoutChildren(g);
				EnsureBreaksSameHeight();
				SetDirty(false);
			}
		}

		/// <summary>
		/// Paints a background behind each visible element that has group members, inflated by
		/// LineIndent on every side. With CustomStyle off, the corners are rounded with radius
		/// LineIndent. Nothing is painted when the panel is hidden, in design mode, or when
		/// LineIndent is 0.
		/// </summary>
		public override void RenderContent(Graphics g, Rectangle r)
		{
			base.RenderContent(g, r);

			GaldaZoPanel c = _owner.GetInputPanel();
			int lib = c.LineIndent;

			if (!c.Visible || c.InDesignMode || lib == 0)
			{
				return;
			}

			_groupStyle.BackColor = c.LineColor;
			_groupStyle.Corners = c.CustomStyle ? Corners.Empty : new Corners(lib);
			foreach (Element fe in Children)
			{
				IElement sb = fe as IElement;
				if (sb != null && sb.Visible && sb.GroupMembers.Length > 0)
				{
					Rectangle br = sb.GetElement().GetBounds(null);
					br.Inflate(lib, lib);
					sb.RenderContent(_groupStyle, g, null, br);
				}
			}
		}

		protected override void LayoutChildren(Graphics g)
		{
			Size gap = RenderStyle.ChildSpacing;

			GaldaZoPanel c = _owner.GetInputPanel();
			// Non-header items are indented by the scaled GroupIndent; headers start at the bare
			// left edge.
			int libPlus = c.GetScaledSize(c.GroupIndent);
			bool inDesign = c.InDesignMode;

			// leftMargin is the current column's left edge, right is the widest edge in that
			// column, y is the column's top, bottom is the lowest edge so far, and lineTop is the
			// lowest edge in the current row.
			Rectangle bounds = ContentBounds;
			int leftMargin = bounds.X;
			int right = leftMargin;
			int y = bounds.Y;
			int bottom = y;
			int lineTop = y;
			bool isTop = true;
			bool inFullWidthRow = false;

			ElementList children = Children;
			Point p = new Point(leftMargin + libPlus, bounds.Y);
			for (int i = 0; i < children.Count; i++)
			{
				IElement s = (IElement)children[i];
				Visibility v = Visibility.Visible;
				// In design mode every child counts as Visible, so collapsed controls stay
				// editable.
				if (!inDesign)
				{
					v = s.OwnerControl.Visibility;
				}

				if (v != Visibility.Collapsed)
				{
					bool fw = false;
					// A group header starts at the left edge below everything placed so far, with
					// half the group indent added above unless it is the first item. If the header
					// is collapsed, the items after it are hidden until the next header.
					if (s is GroupHeaderElement)
					{
						fw = true;

						s.Width = -1;
						p.X = bounds.X;
						p.Y = bottom;
						if (!isTop)
						{
							p.Y += libPlus / 2;
						}

						y = bottom = p.Y;
						lineTop = y;

						leftMargin = bounds.X;
						right = leftMargin;

						inFullWidthRow = ((GroupHeaderElement)s).GetIsCollapsed();
					}
					else if (inFullWidthRow)
					{
						// Items under a collapsed header are hidden and skipped without being
						// positioned.
						s.Visible = false;
						continue;
					}
					else
					{
						// A Hidden item still takes its place in the flow but is not drawn.
						s.Visible = v == Visibility.Visible;
					}
					isTop = false;

					if (s.IsDirty)
					{
						s.Layout(g);
					}
					s.Location = p;
					bottom = Math.Max(bottom, p.Y + s.Height);
					lineTop = Math.Max(lineTop, p.Y + s.Height);

					BreakType bt = s.Break;
					if (!fw)
					{
						right = Math.Max(right, p.X + s.Width);

						// The item just before the next non-collapsed group header is forced to a
						// row break, so the header always starts on a fresh line.
						if (IsFollowedByGroupHeader(children, i, inDesign))
						{
							bt = BreakType.Row;
						}
					}

					switch (bt)
					{
						case BreakType.None:
							p.X += s.Width + gap.Width;
							break;
						case BreakType.Row:
							if (!fw)
							{
								right = Math.Max(right, p.X + s.Width);
							}
							p.X = leftMargin + libPlus;
							// With a vertical gap of 6 and items 20 and 24 tall placed at y=10,
							// lineTop becomes 34 and the next row starts at 40.
							p.Y = lineTop + gap.Height;
							bottom = Math.Max(bottom, p.Y);
							break;
						case BreakType.Column:
							// A new column starts to the right of the widest item in the current
							// column, at that column's top.
							leftMargin = right + gap.Width;
							bottom = Math.Max(bottom, lineTop + gap.Height);
							p = new Point(leftMargin + libPlus, y);
							lineTop = p.Y;
							break;
						case BreakType.Group:
							leftMargin = bounds.X;
							right = leftMargin;
							p.X = leftMargin + libPlus;
							p.Y = bottom;
							y = bottom;
							lineTop = p.Y;
							break;
					}

					// After a header, the column top moves below the header, so later column
					// breaks return under the header rather than above it.
					if (fw)
					{
						y = p.Y;
					}
				}
			}

			SizeToContent(g, false);

			bounds = ContentBounds;
			// The target width is the larger of the content width and the panel's client area
			// inside the host padding. When the vertical scroll bar shows, its width plus 2 is
			// taken from the client width, and 2 from the content width.
			Rectangle spreads = _owner.RenderStyle.Deflate(((Control)c).ClientRectangle);
			int spreadWidth = spreads.Width;
			int contentWidth = bounds.Width;
			if (_owner.ScrollBarVertical.Visible)
			{
				spreadWidth -= _owner.ScrollBarVertical.Width + 2;
				contentWidth -= 2;
			}
			bounds.Width = Math.Max(contentWidth, spreadWidth);

			// Every visible header gets the same width, computed once, and is laid out again at
			// that width.
			int ch = -1;
			foreach (IElement sb in children)
			{
				if (sb is GroupHeaderElement)
				{
					if (inDesign || sb.OwnerControl.Visibility != Visibility.Collapsed)
					{
						if (ch < 0)
						{
							ch = bounds.Width;
						}
						sb.Width = ch;
						sb.Layout(g);
					}
				}
			}

			SizeToContent(g, false);

			// Mirrors each item horizontally: with a total width of 300, an item at left 10 and
			// 100 wide moves to 190.
			if (c.Rtl)
			{
				spreads = this.Bounds;
				int right2 = spreads.Width + (_owner.ScrollBarVertical.Visible ? 2 : 0);
				foreach (IElement sb in children)
				{
					if (inDesign || sb.OwnerControl.Visibility != Visibility.Collapsed)
					{
						sb.Left = right2 - sb.Left - sb.Width;
					}
				}
			}

			foreach (Element e in Children)
			{
				e.Layout(g);
			}
		}

		/// <summary>
		/// With AutoSize on, measures the furthest right and bottom edges of the children that are
		/// visible or Hidden, then makes them relative to the content origin. With no such child,
		/// the size is empty.
		/// </summary>
		protected override void SizeToContent(Graphics g, bool update)
		{
			if (AutoSize)
			{
				Size s = Size.Empty;
				bool any = false;
				foreach (IElement e in Children)
				{
					if (e.Visible || e.OwnerControl.Visibility == Visibility.Hidden)
					{
						Rectangle r = e.Bounds;
						s.Width = Math.Max(s.Width, r.Right);
						s.Height = Math.Max(s.Height, r.Bottom);
						any = true;
					}
				}
				if (any)
				{
					Rectangle bounds = base.ContentBounds;
					s.Width -= bounds.X;
					s.Height -= bounds.Y;
				}
				base.SizeToContent(g, update, s);
			}
		}

		/// <summary>
		/// Groups consecutive items joined by None breaks into a row. The row ends at the first
		/// later item whose effective break is not None, or at the last child. Every item in the
		/// row is then centered in the row's vertical span: with heights 20 and 30 at top 10 the
		/// span is 10..40, so the 20-tall item moves to top 15. i jumps to the row end so no row is
		/// processed twice.
		/// </summary>
		private void EnsureBreaksSameHeight()
		{
			bool inDesign = _owner.GetInputPanel().InDesignMode;
			ElementList children = Children;
			for (int i = 0; i < children.Count - 1; i++)
			{
				IElement s = (IElement)children[i];
				if (inDesign || s.OwnerControl.Visibility != Visibility.Collapsed)
				{
					BreakType bt = s.Break;
					if (bt != BreakType.Row && IsFollowedByGroupHeader(children, i, inDesign))
					{
						bt = BreakType.Row;
					}

					if (bt == BreakType.None)
					{
						int j = i + 1;
						for (; j < children.Count - 1; j++)
						{
							s = (IElement)children[j];
							if (inDesign || s.OwnerControl.Visibility != Visibility.Collapsed)
							{
								bt = s.Break;
								if (bt != BreakType.Row && IsFollowedByGroupHeader(children, j, inDesign))
								{
									bt = BreakType.Row;
								}
								if (bt != BreakType.None)
								{
									break;
								}
							}
						}
						int top = children[i].Top;
						int bottom = top + children[i].Height;
						for (int k = i + 1; k <= j; k++)
						{
							s = (IElement)children[k];
							if (inDesign || s.OwnerControl.Visibility != Visibility.Collapsed)
							{
								top = Math.Min(top, s.Top);
								bottom = Math.Max(bottom, s.Top + s.Height);
							}
						}
						for (int k = i; k <= j; k++)
						{
							s = (IElement)children[k];
							if (inDesign || s.OwnerControl.Visibility != Visibility.Collapsed)
							{
								s.Top = top + (bottom - top - s.Height) / 2;
							}
						}
						i = j;
					}
				}
			}
		}

		/// <summary>
		/// Looks only at the next child that is not collapsed (or at any child in design mode);
		/// returns false at the end of the list.
		/// </summary>
		private static bool IsFollowedByGroupHeader(ElementList children, int i, bool inDesign)
		{
			for (int j = i + 1; j < children.Count; j++)
			{
				IElement s = (IElement)children[j];
				if (inDesign || s.OwnerControl.Visibility != Visibility.Collapsed)
				{
					return s is GroupHeaderElement;
				}
			}
			return false;
		}
	}

	internal class MaskedInputElement : IElement
	{
		/// <summary>
		/// Host element that owns the MaskedTextBox.
		/// </summary>
		private MaskedTextHostElement _te;
		private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
		/// <summary>
		/// The text taken on focus or on commit; Escape writes it back.
		/// </summary>
		private string _originalText;

		internal MaskedInputElement(InputMaskedTextBox ui)
			: base(ui)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			// The handlers below route every text box event to this element, which forwards most
			// of them to the owning control.
			_te = new MaskedTextHostElement(this);
			Children.Add(_te);

			MaskedTextBox te = _te.TextBox();
			te.MaskChanged += new EventHandler(te_MaskChanged);
			te.IsOverwriteModeChanged += new EventHandler(te_IsOverwriteModeChanged);
			te.MaskInputRejected += new MaskInputRejectedEventHandler(te_MaskInputRejected);
			te.TypeValidationCompleted += new TypeValidationEventHandler(te_TypeValidationCompleted);
			te.Click += new EventHandler(te_Click);
			te.DoubleClick += new EventHandler(te_DoubleClick);
			te.TextChanged += new EventHandler(te_TextChanged);
			te.GotFocus += new EventHandler(te_GotFocus);
			te.LostFocus += new EventHandler(te_LostFocus);
			te.KeyDown += new KeyEventHandler(te_KeyDown);
			te.KeyUp += new KeyEventHandler(te_KeyUp);
			te.KeyPress += new KeyPressEventHandler(te_KeyPress);
			te.MouseDown += new MouseEventHandler(te_MouseDown);
			te.MouseMove += new MouseEventHandler(te_MouseMove);
			te.MouseUp += new MouseEventHandler(te_MouseUp);
		}

		protected override Control HostedControl
		{
			get
			{
				return _te.TextBox();
			}
		}

		internal HorizontalAlignment GetTextAlignment()
		{
			return _textAlign;
		}

		internal void SetTextAlignment(HorizontalAlignment value)
		{
			if (_textAlign != value)
			{
				_textAlign = value;
				StyleHasChanged();
			}
		}

		internal MaskedTextBox GetMaskedTextBox()
		{
			return _te.TextBox();
		}

		internal bool IsOverwriteMode()
		{
			return _te.TextBox().IsOverwriteMode;
		}

		internal void SetOverwriteMode(bool value)
		{
			// IsOverwriteMode above reads the box's current effective mode, which is not
			// necessarily the InsertKeyMode set here.
			_te.TextBox().InsertKeyMode = value ? InsertKeyMode.Overwrite : InsertKeyMode.Insert;
		}

		internal override int GetHeight()
		{
			return _te.AutoHeight ? -1 : _te.Height;
		}

		internal override void SetHeight(int value)
		{
			_te.Height = value;
		}

		internal override int GetWidth()
		{
			return _te.AutoWidth ? -1 : _te.Width;
		}

		internal override void SetWidth(int value)
		{
			_te.Width = value;
		}

		internal override Element GetElement()
		{
			return _te;
		}

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			StyleColorSet colorSet = ((InputPanelStyles)ds.Owner).ActiveInputStyle().ColorSet;

			switch (ds.Name)
			{
				// The box gets a one-pixel border. Disabled boxes use the disabled colors; enabled
				// boxes switch the border to the focus color while focused or hot.
				case "TextBoxElement":
					ds.Border = new Thickness(1, 1, 1, 1);
					if (!IsEnabled)
					{
						ds.BackBrushProvider = colorSet.GetBrushProvider(StyleColor.BoxDisabledBackground);
						ds.ForeColor = colorSet[StyleColor.BoxDisabledText];
						ds.BorderBrush = colorSet.GetBrush(StyleColor.BoxDisabledBorder);
					}
					else
					{
						ds.BackBrushProvider = colorSet.GetBrushProvider(StyleColor.BoxBackground);
						ds.ForeColor = OwnerControl.Style.ResolveForeColor(colorSet[StyleColor.BoxText]);
						ds.BorderBrush = colorSet.GetBrush(HasFocus || IsHot ? StyleColor.BoxBorderOnFocus : StyleColor.BoxBorder);
					}
					return true;
			}
			return false;
		}

		internal override void ApplyStyle(InputPanelStyles styles)
		{
			InvalidateStyle();

			styles.ActiveInputStyle();

			InputStyle styleSet = OwnerControl.Style;
			Style = styleSet.ApplyLayout(this, styles.GetStyle(XCoreStyles.TopAlignedContents));

			Style te = styleSet.ApplyFontOverrides(styles.GetStyle(XElementStyles.TextBoxElement), true);
			switch (_textAlign)
			{
				case HorizontalAlignment.Left:
					te.HorizontalAlignment = Alignment.Near;
					break;
				case HorizontalAlignment.Center:
					te.HorizontalAlignment = Alignment.Center;
					break;
				case HorizontalAlignment.Right:
					te.HorizontalAlignment = Alignment.Far;
					break;
			}
			_te.Style = te;
		}

		internal override void ApplyCoreStyle(InputPanelTheme.ThemeStyleSet themeStyles)
		{
			InvalidateStyle();

			InputStyle styleSet = OwnerControl.Style;
			Style = styleSet.ApplyToAllStates(themeStyles.GetCoreStyle(CoreStyles.TopAlignedElement));

			UpdateDynamicState();

			InputStyle overrides = styleSet.CreateSnapshot();
			overrides.SetVerticalAlignment(InputContentAlignment.Near);
			// Left, Center and Right map to Near, Center and Far on a snapshot of the owner's
			// style, with vertical alignment fixed to Near.
			switch (_textAlign)
			{
				case HorizontalAlignment.Left:
					overrides.SetHorizontalAlignment(InputContentAlignment.Near);
					break;
				case HorizontalAlignment.Center:
					overrides.SetHorizontalAlignment(InputContentAlignment.Center);
					break;
				case HorizontalAlignment.Right:
					overrides.SetHorizontalAlignment(InputContentAlignment.Far);
					break;
			}
			_te.Style = overrides.ApplyToAllStates(themeStyles.GetCoreStyle(CoreStyles.TextBoxElement));
		}

		/// <summary>
		/// While updates are suppressed, only invalidates. Otherwise copies the back image and
		/// brush from the theme's TextBoxElement style, using its Hot variant when the box is hot
		/// or focused. Nothing changes when the panel or the style is null.
		/// </summary>
		internal override void RefreshBackground()
		{
			if (IsUpdateSuppressed)
			{
				Invalidate();
				return;
			}
			Style te = _te.Style;
			GaldaZoPanel panel = OwnerControl.InputPanel;
			if (panel != null && te != null)
			{
				Style style = panel.ThemeStyleSet.GetCoreStyle(CoreStyles.TextBoxElement);
				if (_te.IsHot || HasFocus)
				{
					te.BackImage = style.Hot.BackImage;
					te.BackBrush = style.Hot.BackBrush;
				}
				else
				{
					te.BackImage = style.BackImage;
					te.BackBrush = style.BackBrush;
				}
				Invalidate();
			}
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			// Repaints only when the Enabled flag differs from its old state.
			if (_te != null && Enabled ^ ((oldFlags & ElementFlags.Enabled) == ElementFlags.Enabled))
			{
				Invalidate();
			}
		}

		public override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// Base validation runs only when an edit is pending or the value is dirty. If it is
			// cancelled, NormalText and Validated are restored; if not, a pending edit is
			// committed.
			Validated = true;
			if (IsEditPending || Dirty)
			{
				NormalText = false;

				base.OnValidating(e);

				if (e.Cancel)
				{
					NormalText = true;
					Validated = false;
					return;
				}
				if (IsEditPending)
				{
					ChangeTextEditing();
				}
			}
		}

		public override bool IsInputKey(Keys keyData)
		{
			if (IsEditPending)
			{
				// While an edit is pending, Enter and Escape count as input keys, so they reach
				// te_KeyDown instead of being handled as dialog keys.
				if (keyData == Keys.Return || keyData == Keys.Escape)
				{
					return true;
				}
			}
			return base.IsInputKey(keyData);
		}

		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			_te.TextBox().Focus();
		}

		private InputMaskedTextBox InputMaskedTextBoxUI
		{
			get
			{
				return (InputMaskedTextBox)OwnerControl;
			}
		}

		private void ChangeTextEditing()
		{
			// Commits the edit: clears the editing flag and takes the current text as the new
			// original.
			TextEditing = false;
			_originalText = GetMaskedTextBox().Text;
			OwnerControl.FireIfLastValuePassword();
		}

		private void RestoreTextEditing()
		{
			// Writes through the owner only when the text actually differs, then selects all the
			// text.
			if (GetMaskedTextBox().Text != _originalText)
			{
				OwnerControl.Text = _originalText;
			}
			TextEditing = false;
			OwnerControl.FireIfLastValueNotPassword();
			_te.SelectAllText();
		}

		private void Ui_ValidatingSource(bool saveValues)
		{
			Validated = true;

			CancelEventArgs args = new CancelEventArgs(false);
			// If the Before event is cancelled, Validated stays false and nothing is committed.
			// When saveValues is false, the After event still fires but no commit takes place.
			OwnerControl.FireBeforeLastValue(args);
			if (args.Cancel)
			{
				Validated = false;
				return;
			}

			if (saveValues)
			{
				ChangeTextEditing();
				_te.SelectAllText();
			}
			OwnerControl.FireAfterLastValue(EventArgs.Empty);
		}

		internal void SetText(string s)
		{
			// Programmatic text becomes the new original. Suppression keeps the TextChanged
			// handler from marking it as a user edit, but the owner is still notified.
			_originalText = s;
			TextEditing = false;
			SuppressTextChanged = true;
			GetMaskedTextBox().Text = s;
			SuppressTextChanged = false;
		}

		private void te_MaskChanged(object sender, EventArgs e)
		{
			InputMaskedTextBoxUI.RaiseMaskChanged(e);
		}

		private void te_IsOverwriteModeChanged(object sender, EventArgs e)
		{
			InputMaskedTextBoxUI.RaiseIsOverwriteModeChanged(e);
		}

		private void te_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
		{
			InputMaskedTextBoxUI.RaiseMaskInputRejected(e);
		}

		private void te_TypeValidationCompleted(object sender, TypeValidationEventArgs e)
		{
			InputMaskedTextBoxUI.RaiseTypeValidationCompleted(e);
		}

		private void te_Click(object sender, EventArgs e)
		{
			OwnerControl.Select(true);
		}

		private void te_DoubleClick(object sender, EventArgs e)
		{
			OwnerControl.FireDoubleClick(true);
		}

		private void te_TextChanged(object sender, EventArgs e)
		{
			// Only user changes mark the text as being edited; the owner's TextChanged is raised
			// for every change.
			if (!SuppressTextChanged)
				TextEditing = true;
			OwnerControl.RaiseTextChanged();
		}

		private void te_KeyDown(object sender, KeyEventArgs e)
		{
			// The owner's key handlers run first. Enter and Escape are always marked handled;
			// Enter commits a pending edit, and Escape reverts it and then, if dirty, validates
			// without saving.
			OwnerControl.FireIfKeyDown(e);

			if (!e.Handled)
			{
				if (e.KeyData == Keys.Return)
				{
					e.Handled = true;
					if (IsEditPending)
					{
						Ui_ValidatingSource(true);
					}
				}
				else if (e.KeyData == Keys.Escape)
				{
					e.Handled = true;
					if (IsEditPending)
					{
						RestoreTextEditing();
						if (Dirty)
						{
							Ui_ValidatingSource(false);
						}
					}
				}
			}
		}

		private void te_KeyPress(object sender, KeyPressEventArgs e)
		{
			OwnerControl.FireIfKeyPress(e);

			if (!e.Handled)
			{
				int ch = e.KeyChar;
				// Swallowing these characters keeps them out of the text box as typed input.
				if (ch == 13 || ch == 27)  //return / escape
				{
					e.Handled = true;
				}
			}
		}

		private void te_KeyUp(object sender, KeyEventArgs e)
		{
			OwnerControl.FireIfKeyUp(e);
		}

		private void te_GotFocus(object sender, EventArgs e)
		{
			// Focus changes during UI updates or while on another page are ignored.
			if (IsUpdatingUI || IsInAnotherPage)
			{
				return;
			}
			if (!HasFocus)
			{
				HasFocus = true;
				// The original text is taken only when no edit is pending, so an unfinished edit
				// survives a focus round trip.
				if (!IsEditPending)
				{
					_originalText = GetMaskedTextBox().Text;
				}
				RefreshBackground();
				OwnerControl.FireIfEnter();
			}

			// Keyboard focus selects all the text at once; mouse focus defers select-all until the
			// mouse button is released.
			if (!InputUtil.IsMouseDownInControl(_te.TextBox()))
			{
				_te.TextBox().SelectAll();
			}
			else
			{
				FocusedViaMouseClick = true;
			}
		}

		private void te_LostFocus(object sender, EventArgs e)
		{
			// Collapses the selection to the start so no highlight remains after focus leaves.
			_te.TextBox().Select(0, 0);
			if (HasFocus)
			{
				HasFocus = false;
				RefreshBackground();
				OwnerControl.FireIfLeave();
			}
		}

		private void te_MouseDown(object sender, MouseEventArgs e)
		{
			FireIfMouseDownEvent(e, GetMaskedTextBox());
		}

		private void te_MouseMove(object sender, MouseEventArgs e)
		{
			FireIfMouseMoveEvent(e, GetMaskedTextBox());
		}

		private void te_MouseUp(object sender, MouseEventArgs e)
		{
			FireIfMouseUpEvent(e, GetMaskedTextBox());
			// Select-all happens only on the left-button release that gave focus; the flag is
			// cleared on every mouse up.
			if (e.Button == MouseButtons.Left && FocusedViaMouseClick)
			{
				_te.TextBox().SelectAll();
			}
			FocusedViaMouseClick = false;
		}
	}
}
