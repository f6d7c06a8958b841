/*
 * Elements that report back to their drop-down owner. OwnerDockPanel forwards its hot changes to
 * the owner. MenuItemTextElement draws the owner's text, and while the owner allows measuring and
 * is not in a popup pane it shortens the text one character at a time, ending in an ellipsis. It
 * stops when the text and the space its siblings take fit inside every ancestor up to the owner,
 * and the full text becomes the owner's tooltip whenever cutting was needed.
 */
namespace C1.Win.GaldaZo { using System; using System.Drawing; using C1.Framework;

    internal class OwnerDockPanel : DockPanel
    {
        private DropDownElement2 owner;

        internal OwnerDockPanel(DropDownElement2 menu) : base() {
            this.owner = menu;
            base.HitTestable = true;
        }

        protected override void OnStateChanged(Element.ElementFlags f) {
            base.OnStateChanged(f);
            if (base.IsHot ^ (((f & Element.ElementFlags.HotBranch) == Element.ElementFlags.HotBranch))) {
                this.owner.OnHotChanged();
            }
        }
    }

   internal class MenuItemTextElement : TextElement {
        private DropDownElement2 owner;
        internal MenuItemTextElement (DropDownElement2 menu) : base() {
            this.owner = menu;
        }

        public override void RenderContent(Graphics g, Rectangle display) {
            string text = base.Text;
            Style style = this.RenderStyle;
            bool needTooltip = false;
            if (this.owner.IsMeasureValid && !this.owner.IsPopupPane) {
                System.Text.StringBuilder builder = new System.Text.StringBuilder(text);
                int textLength = text.Length;
                bool fits = false;
                // Each pass measures the current text and checks it against each ancestor in turn,
                // inflating the size by that ancestor's render style. It stops at the first
                // ancestor too small. Text is never cut below one character.
                while (textLength > 1 && !fits) {
                    Rectangle bound = Rectangle.Empty;
                    bound.Size = this.Measure(style, g, text, -1);
                    bound = style.Inflate(bound);
                    Element tracker = this;
                    fits = true;
                    while (tracker != this.owner) {
                        if (bound.Width > tracker.Width || bound.Height > tracker.Height) {
                            if (!needTooltip) {
                                // The tooltip is taken from the full text, because this runs
                                // before the first character is removed.
                                this.owner.DefaultToolTip = InputUtil.StringToToolTip(text);
                                        needTooltip = true;
                            }
                            textLength--;
                            bool flag = true;
                            // Counts the '&' run just before the new last position. An odd count
                            // means a lone mnemonic marker would sit in front of the ellipsis, so
                            // one more character goes. With "Save &As" the text becomes "Save …",
                            // not "Save &…".
                            int i = textLength - 2;
                            while (i >= 0 && builder[i] == '&') {
                                i--;
                                flag = !flag;
                            }
                            if (!flag) {
                                textLength--;
                            }

                            builder.Length = textLength;
                            builder[textLength - 1] = '\u2026';
                            text = builder.ToString();
                            fits = false;
                            break;
                        }
                        CheckSpacing(tracker, ref bound);
                        tracker = tracker.Parent;
                        bound = tracker.RenderStyle.Inflate(bound);
                    }
                }
            }
            // The tooltip is cleared whenever the text fit without cutting.
            if (!needTooltip) {
                this.owner.DefaultToolTip = String.Empty;
            }
            base.RenderContent(style, g, text, display);
        }

        /// <summary>
        /// Adds the space the tracker's visible siblings take to the required size. A sibling
        /// overlapping the tracker's rows adds its width plus child spacing, and one overlapping
        /// its columns adds its height plus spacing. The total is then checked against the parent.
        /// </summary>
        private static void CheckSpacing(Element tracker, ref Rectangle bound) {
            Element parent = tracker.Parent;
            if (parent.Children.Count > 1) {
                Rectangle trackerBound = tracker.Bounds;
                Size spacing = parent.RenderStyle.ChildSpacing;
                foreach (Element item in parent.Children) {
                    if (item != tracker) {
                        if (item.Visible) {
                            Rectangle itemBound = item.Bounds;
                            if (itemBound.Width > 0 && itemBound.Bottom > trackerBound.Top && itemBound.Top < trackerBound.Bottom) {
                                bound.Width += itemBound.Width + spacing.Width;
                            }
                            if (itemBound.Height > 0 && itemBound.Right > trackerBound.Left && itemBound.Left < trackerBound.Right) {
                                bound.Height += itemBound.Height + spacing.Height;
                            }
                        }
                    }
                }
            }
        }

    }

}
