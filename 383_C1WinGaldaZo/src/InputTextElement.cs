/*
 * Draws the owner's text, and with auto ellipsis on outside a menu it shortens the text with a
 * trailing ellipsis until the measured size fits every element from this one up to the owner. The
 * first cut saves the full text as the owner's ellipsis tooltip; when no cut is needed the tooltip
 * is cleared.
 */
using System.Drawing;
using System.Text;
using C1.Framework;

namespace C1.Win.GaldaZo
{
	internal class InputTextElement : TextElement
	{
		private XInputElement _owner;

		internal InputTextElement(XInputElement owner)
		{
			this._owner = owner;
		}

		public override void RenderContent(Graphics g, Rectangle r)
		{
			string text = base.Text;
			Style renderStyle = this.RenderStyle;
			bool shortened = false;
			if (this._owner.AutoEllipsis && !this._owner.IsHostedInMenu)
			{
				StringBuilder sb = new StringBuilder(text);
				int length = text.Length;
				bool fits = false;
				while (length > 1 && !fits)
				{
					Rectangle rectangle = Rectangle.Empty;
					rectangle.Size = base.Measure(renderStyle, g, text);
					rectangle = renderStyle.Inflate(rectangle);
					Element element = this;
					fits = true;
					// Each pass enlarges the required rectangle by the siblings that share the row
					// or column and by the parent's style, then tests it against that parent.
					while (element != this._owner)
					{
						if (rectangle.Width > element.Width || rectangle.Height > element.Height)
						{
							if (!shortened)
							{
								this._owner.EllipsisToolTip = InputUtil.StringToToolTip(text);
								shortened = true;
							}
							length--;
							bool evenAmpersands = true;
							// Drops one more character when an odd run of '&' would end right
							// before the ellipsis. For example, the first cut of "Save &As" gives
							// "Save …", not "Save &…".
							int ampersandPos = length - 2;
							while (ampersandPos >= 0 && sb[ampersandPos] == '&')
							{
								ampersandPos--;
								evenAmpersands = !evenAmpersands;
							}
							if (!evenAmpersands)
							{
								length--;
							}
							sb.Length = length;
							sb[length - 1] = '…';
							text = sb.ToString();
							fits = false;
							break;
						}
						InputTextElement.GetParentRect(element, ref rectangle);
						element = element.Parent;
						rectangle = element.RenderStyle.Inflate(rectangle);
					}
				}
			}
			if (!shortened)
			{
				this._owner.EllipsisToolTip = string.Empty;
			}
			base.RenderContent(renderStyle, g, text, r);
		}

		private static void GetParentRect(Element e, ref Rectangle rc)
		{
			Element parent = e.Parent;
			// Only visible siblings with a size add to the rectangle. Those overlapping this
			// element's vertical span add width, and those overlapping its horizontal span add
			// height, each plus the parent's child spacing.
			if (parent.Children.Count > 1)
			{
				Rectangle bounds = e.Bounds;
				Size childSpacing = parent.RenderStyle.ChildSpacing;
				foreach (Element sibling in parent.Children)
				{
					if (sibling != e && sibling.Visible)
					{
						Rectangle siblingBounds = sibling.Bounds;
						if (siblingBounds.Width > 0 && siblingBounds.Bottom > bounds.Top && siblingBounds.Top < bounds.Bottom)
						{
							rc.Width += siblingBounds.Width + childSpacing.Width;
						}
						if (siblingBounds.Height > 0 && siblingBounds.Right > bounds.Left && siblingBounds.Left < bounds.Right)
						{
							rc.Height += siblingBounds.Height + childSpacing.Height;
						}
					}
				}
			}
		}
	}
}
