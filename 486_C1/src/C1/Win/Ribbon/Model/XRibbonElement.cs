// Written from its callers (compiled by 486_C1 and, under C1RIBBON, by the older ribbon 111_C1WinC1Ribbon): the view element of a ribbon item stood in no part. It is a
// C1.Framework element (the element files of 486/527 derive from it): it holds the place the control's layout gave the
// item within its parent element, paints it there and passes the user's click on to the item.
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

#if C1RIBBON
namespace C1.Win.C1Ribbon
#else
namespace C1.Win.Ribbon
#endif
{
	/// <summary>The view of one ribbon item: where it stands, how it paints, what a click on it does.</summary>
#if C1RIBBON
	internal class XRibbonElement : BasePanel
#else
	internal class XRibbonElement : BasePanel, IRibbonElement
#endif
	{
		private readonly IRibbonItem _ribbonItem;
		private readonly RibbonItem _item;
		private readonly bool _clickable;

		internal XRibbonElement(IRibbonItem item) : this(item, true)
		{
		}

		internal XRibbonElement(IRibbonItem item, bool clickable)
		{
			_ribbonItem = item;
			_item = item as RibbonItem;
			_clickable = clickable;
			HitTestable = _item != null;
		}

		/// <summary>The item this element shows.</summary>
		internal RibbonItem Item
		{
			get { return _item; }
		}

		/// <summary>The item, tab, ribbon or status bar this element shows.</summary>
		internal IRibbonItem RibbonItem
		{
			get { return _ribbonItem; }
		}

#if !C1RIBBON
		IRibbonItem IRibbonElement.RibbonItem
		{
			get { return _ribbonItem; }
		}

#endif
		/// <summary>The element's place in the control's client area: its bounds moved by those of its parents.</summary>
		internal Rectangle ClientBounds
		{
			get { return ToClient(this); }
		}

		/// <summary>An element's place in the client area of the control at the root of its tree.</summary>
		internal static Rectangle ToClient(Element e)
		{
			Rectangle r = e.Bounds;
			for (Element p = e.Parent; p != null; p = p.Parent)
				r.Offset(p.Bounds.Location);
			return r;
		}

		/// <summary>True while the mouse is over the element.</summary>
		internal bool Hot
		{
			get { return IsHot; }
			set { IsHot = value; }
		}

		/// <summary>Whether the designer may drag the element; the elements of items can be dragged.</summary>
		public virtual bool IsDraggable
		{
			get { return _item != null; }
		}

#if !C1RIBBON
		/// <summary>Applies the named styles of the ribbon's style set to the element.</summary>
		internal virtual void ApplyStyle(XStyleSet styles)
		{
		}

		/// <summary>Applies a new style set: the sizes and named styles it gives the element (RibbonWindowButtons.cs).</summary>
		internal virtual void ApplyStyleSet(XStyleSet styleSet)
		{
			ApplyStyle(styleSet);
		}

		/// <summary>Lets go of what the element holds (the images of its buttons) when the ribbon drops it.</summary>
		internal virtual void Dispose()
		{
		}
#endif

		/// <summary>Marks the element (and, if <paramref name="children"/>, its children) for a new style and layout.</summary>
#if !C1RIBBON
		/// <summary>True while the element is hidden for a moment (its place is kept, e.g. while it is dragged).</summary>
		internal bool IsHiddenTemporarily { get; set; }

#endif
		internal void InvalidateStyle(bool children)
		{
			SetDirty(true, !children);
		}

		/// <summary>Whether the item can be put on the quick access toolbar: items the user clicks can.</summary>
		internal virtual bool CanBeAddedToQat
		{
			get { return _clickable; }
		}

		/// <summary>True if the user can click the item now.</summary>
		internal bool IsClickable
		{
			get { return _clickable && _item.Enabled && _item.Visible; }
		}

		/// <summary>The size the element needs for its text in the given font.</summary>
		internal virtual Size Measure(Graphics g, Font font)
		{
			Size s = TextRenderer.MeasureText(g, _item.Text.Length == 0 ? " " : _item.Text, font);
			return new Size(s.Width + 12, s.Height + 8);
		}

		/// <summary>A click on the element: the item raises its Click, if it can be clicked.</summary>
		internal virtual void OnClick()
		{
			if (IsClickable)
				_item.RaiseClick();
		}

		/// <summary>Paints the element in its bounds.</summary>
		internal virtual void Paint(Graphics g, Font font, bool selected)
		{
			Rectangle r = ClientBounds;
			if (Bounds.IsEmpty)
				return;
			bool pressed = selected
				|| (_item is RibbonToggleButton && ((RibbonToggleButton)_item).Pressed)
				|| (_item is RibbonCheckBox && ((RibbonCheckBox)_item).Checked);
			if (pressed || (Hot && IsClickable))
				using (Brush b = new SolidBrush(pressed ? SystemColors.ControlLight : SystemColors.ButtonHighlight))
					g.FillRectangle(b, r);
			if (_item is RibbonSeparator)
			{
				int x = r.Left + r.Width / 2;
				g.DrawLine(SystemPens.ControlDark, x, r.Top + 2, x, r.Bottom - 2);
				return;
			}
			if (pressed || Hot)
				g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
			TextRenderer.DrawText(g, _item.Text, font, r,
				_item.Enabled ? SystemColors.ControlText : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}
	}

	/// <summary>The status bar's root element: its left pane's items from the left edge, its right pane's from the right.</summary>
	internal class XStatusBar : XRibbonElement
	{
		private readonly BasePanel _leftPaneArea = new BasePanel();
		private readonly BasePanel _rightPaneArea = new BasePanel();

		internal XStatusBar(C1StatusBar statusBar) : base(statusBar, false)
		{
			HitTestable = false;
			Children.Add(_leftPaneArea);
			Children.Add(_rightPaneArea);
		}

		/// <summary>The element that holds the left pane's items.</summary>
		internal Element LeftPaneArea
		{
			get { return _leftPaneArea; }
		}

		/// <summary>The element that holds the right pane's items.</summary>
		internal Element RightPaneArea
		{
			get { return _rightPaneArea; }
		}

		/// <summary>
		/// Places the visible items of both panes side by side (bounds within their pane) and the panes in
		/// <paramref name="bounds"/>: the left one from its left edge, the right one against its right edge.
		/// </summary>
		internal void LayoutPanes(Graphics g, Font font, Rectangle bounds, RibbonItemCollection left, RibbonItemCollection right)
		{
			Bounds = bounds;
			int width = FillPane(g, font, _leftPaneArea, left, bounds.Height);
			_leftPaneArea.Bounds = new Rectangle(0, 0, width, bounds.Height);
			width = FillPane(g, font, _rightPaneArea, right, bounds.Height);
			_rightPaneArea.Bounds = new Rectangle(bounds.Width - width, 0, width, bounds.Height);
		}

		private static int FillPane(Graphics g, Font font, BasePanel pane, RibbonItemCollection items, int height)
		{
			pane.Children.Clear();
			int x = 2;
			foreach (RibbonItem item in items)
			{
				XRibbonElement el = item.XRibbonElement;
				if (!item.Visible)
				{
					el.Bounds = Rectangle.Empty;
					continue;
				}
				Size s = el.Measure(g, font);
				pane.Children.Add(el);
				el.Bounds = new Rectangle(x, 0, s.Width, height);
				x += s.Width + 2;
			}
			return x;
		}
	}

#if !C1RIBBON
	/// <summary>The view of the configuration tool bar: a holder of commands, not itself a command.</summary>
	internal class XRibbonConfigToolBar : XRibbonElement
	{
		internal XRibbonConfigToolBar(RibbonConfigToolBar toolBar) : base(toolBar, false)
		{
		}
	}
#endif
}
