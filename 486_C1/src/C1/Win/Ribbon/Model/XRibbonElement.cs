// Written from its callers (compiled by 486_C1 and, under C1RIBBON, by the older ribbon 111_C1WinC1Ribbon): the view element of a ribbon item stood in no part. It holds the place the
// control's layout gave the item, paints it there and passes the user's click on to the item.
using System.Drawing;
using System.Windows.Forms;

#if C1RIBBON
namespace C1.Win.C1Ribbon
#else
namespace C1.Win.Ribbon
#endif
{
	/// <summary>The view of one ribbon item: where it stands, how it paints, what a click on it does.</summary>
	internal class XRibbonElement
	{
		private readonly RibbonItem _item;
		private readonly bool _clickable;

		internal XRibbonElement(RibbonItem item) : this(item, true)
		{
		}

		internal XRibbonElement(RibbonItem item, bool clickable)
		{
			_item = item;
			_clickable = clickable;
		}

		/// <summary>The item this element shows.</summary>
		internal RibbonItem Item
		{
			get { return _item; }
		}

		/// <summary>The element's place in the control's client area (empty when not laid out).</summary>
		internal Rectangle Bounds { get; set; }

		/// <summary>True while the mouse is over the element.</summary>
		internal bool Hot { get; set; }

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
			Rectangle r = Bounds;
			if (r.IsEmpty)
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
