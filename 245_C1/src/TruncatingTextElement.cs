/*
 * When the owner's Flag2 is set and the owner is not a custom popup, shortens the text from the
 * end with an ellipsis. It keeps cutting until the measured text, widened by siblings and styles
 * at each level, fits every container up to the owner. The first cut stores the full text as the
 * owner's fallback tooltip, and a render with no cut clears it.
 */
using System.Drawing;
using System.Text;
using C1.Framework;
using C1.Win.GaldaZo;

internal class TruncatingTextElement : TextElement
{
	private DropDownItemElementBase _owner;

	internal TruncatingTextElement(DropDownItemElementBase owner)
	{
		_owner = owner;
	}

	public override void RenderContent(Graphics g, Rectangle bounds)
	{
		string text = Text;
		Style style = RenderStyle;
		bool truncated = false;

		if (_owner.Flag2 && !_owner.IsCustomPopup)
		{
			StringBuilder builder = new StringBuilder(text);
			int length = text.Length;
			bool fits = false;
			// Shortening stops once one character remains.
			while (length > 1 && !fits)
			{
				Rectangle rect = Rectangle.Empty;
				rect.Size = Measure(style, g, text, -1);
				rect = style.Inflate(rect);

				// walk up to the owner, checking the text fits every container
				Element element = this;
				fits = true;
				while (element != _owner)
				{
					if (rect.Width > element.Width || rect.Height > element.Height)
					{
						if (!truncated)
						{
							_owner.FallbackToolTip = InputUtil.StringToToolTip(text);
							truncated = true;
						}

						// Example: "A&Bc" drops to three characters, but the lone '&' before the
						// cut would prefix the ellipsis, so one more character goes and "A…" is
						// drawn. "A&&Bc" keeps "A&&…", because the pair is a literal '&'.
						length--;

						// don't leave a dangling mnemonic prefix before the ellipsis
						bool evenPrefixes = true;
						int i = length - 2;
						while (i >= 0 && builder[i] == '&')
						{
							i--;
							evenPrefixes = !evenPrefixes;
						}
						if (!evenPrefixes)
						{
							length--;
						}

						builder.Length = length;
						builder[length - 1] = '…';
						text = builder.ToString();
						fits = false;
						// Restarts the measurement with the shortened text.
						break;
					}

					// Each level adds the widths of siblings in the same row and the heights of
					// siblings in the same column, plus child spacing; a 20-pixel sibling with a
					// spacing of 4 adds 24 to the width.
					AddSiblingSizes(element, ref rect);
					element = element.Parent;
					rect = element.RenderStyle.Inflate(rect);
				}
			}
		}

		if (!truncated)
		{
			_owner.FallbackToolTip = string.Empty;
		}

		base.RenderContent(style, g, text, bounds);
	}

	private static void AddSiblingSizes(Element element, ref Rectangle rect)
	{
		Element parent = element.Parent;
		if (parent.Children.Count > 1)
		{
			Rectangle elementBounds = element.Bounds;
			Size spacing = parent.RenderStyle.ChildSpacing;
			foreach (Element sibling in parent.Children)
			{
				if (sibling != element && sibling.Visible)
				{
					Rectangle siblingBounds = sibling.Bounds;
					if (siblingBounds.Width > 0 && siblingBounds.Bottom > elementBounds.Top && siblingBounds.Top < elementBounds.Bottom)
					{
						rect.Width += siblingBounds.Width + spacing.Width;
					}
					if (siblingBounds.Height > 0 && siblingBounds.Right > elementBounds.Left && siblingBounds.Left < elementBounds.Right)
					{
						rect.Height += siblingBounds.Height + spacing.Height;
					}
				}
			}
		}
	}
}
