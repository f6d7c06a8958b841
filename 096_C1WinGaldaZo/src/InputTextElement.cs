/*
 * Draws the text, trimming one character at a time and ending it with '…' until it fits. When
 * trimming is needed, the full text goes to the owner's ellipsis tooltip. Fit is checked against
 * every ancestor up to the owner, not just the element itself. At each level the measurement grows
 * by the space that visible siblings in the same row or column take, plus that ancestor's padding.
 */
using System.Text;
using System.Drawing;
using C1.Framework;

namespace C1.Win.GaldaZo
{
  /// <summary>
  /// Text element that shortens its text with an ellipsis when it does not fit into
  /// its parent elements and shows the full text as a tooltip of the owner.
  /// </summary>
  internal class InputTextElement : TextElement
  {
    private XInputElement _owner;

    internal InputTextElement(XInputElement owner) : base()
    {
      _owner = owner;
    }

    public override void RenderContent(Graphics g, System.Drawing.Rectangle r)
    {
      string text = Text;
      Style renderStyle = RenderStyle;
      bool showToolTip = false;
      // Trimming is skipped entirely for owners without AutoEllipsis and for owners hosted in a
      // menu.
      if (_owner.AutoEllipsis && !_owner.IsHostedInMenu)
      {
        StringBuilder sb = new StringBuilder(text);
        int count = text.Length;
        bool renderOk = false;
        // Stops at one character, so the text never shrinks below a single visible character.
        while (count > 1 && !renderOk)
        {
          Rectangle measureRect;
          measureRect = Rectangle.Empty;
          measureRect.Size = Measure(renderStyle, g, text, -1);
          measureRect = renderStyle.Inflate(measureRect);
          Element element = this;
          renderOk = true;
          while (element != _owner)
          {
            if (measureRect.Width > element.Width || measureRect.Height > element.Height)
            {
              if (!showToolTip)
              {
                // The tooltip gets the full text, set once on the first overflow.
                _owner.EllipsisToolTip = InputUtil.StringToToolTip(text);
                showToolTip = true;
              }
              count--;
              bool evenValid = true;
              // Counts the run of '&' just before the spot where '…' will go. An odd run would
              // turn the ellipsis into a mnemonic, so one more character is dropped. For example,
              // "File&Edit" cut to 6 gives "File&E"; the single '&' makes the count 5, and the
              // result is "File…".
              for (int i = count - 2; i >= 0; i--)
              {
                if (sb[i] == '&')
                {
                  evenValid = !evenValid;
                }
                else
                {
                  break;
                }
              }
              if (!evenValid)
              {
                count--;
              }
              sb.Length = count;
              sb[count - 1] = '…';
              text = sb.ToString();
              renderOk = false;
              break;
            }
            // Before comparing against the parent, adds room for siblings that share this
            // element's row or column, along with the parent's child spacing and style padding.
            IncreaseSizeIfEdgeElement(element, ref measureRect);
            element = element.Parent;
            measureRect = element.RenderStyle.Inflate(measureRect);
          }
        }
      }
      if (!showToolTip)
      {
        _owner.EllipsisToolTip = string.Empty;
      }
      base.RenderContent(renderStyle, g, text, r);
    }

    /// <summary>
    /// Enlarges measureRect by each visible sibling whose bounds overlap this element's rows
    /// (adding its width) or columns (adding its height), plus the parent's child spacing for each.
    /// An only child adds nothing.
    /// </summary>
    private static void IncreaseSizeIfEdgeElement(Element element, ref Rectangle measureRect)
    {
      Element parent = element.Parent;
      if (parent.Children.Count <= 1)
      {
        return;
      }
      Rectangle bounds = element.Bounds;
      Size childSpacing = parent.RenderStyle.ChildSpacing;

      // Check for edge element
      foreach (Element child in parent.Children)
      {
        if (child == element || !child.Visible)
        {
          continue;
        }
        Rectangle childBounds = child.Bounds;
        // Width
        if (childBounds.Width > 0 && childBounds.Bottom > bounds.Top &&
          childBounds.Top < bounds.Bottom)
        {
          measureRect.Width += childBounds.Width + childSpacing.Width;
        }
        // Height
        if (childBounds.Height > 0 && childBounds.Right > bounds.Left &&
          childBounds.Left < bounds.Right)
        {
          measureRect.Height += childBounds.Height + childSpacing.Height;
        }
      }
    }
  }
}
