/*
 * Renders a map overlay item laid out as margin, border and padding around its content. Measure
 * removes that surrounding space from the constraints, asks MeasureContent for the content size,
 * and adds the space back, clamped to the constraints. Draw fills the background, draws the
 * border, then clips to the content area and calls the subclass's DrawContent. GetBorderBounds and
 * GetContentBounds compute those rectangles from the item's margin, border and padding.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Padding = System.Windows.Forms.Padding;

namespace C1.Win.Map.Rendering
{
    internal abstract class MapItemRenderer
    {
        #region Fields

        /// <summary>
        /// The item whose Margin, Padding and Style drive both measuring and drawing.
        /// </summary>
        private readonly MapVisualItem _item;

        #endregion

        #region Ctor

        protected MapItemRenderer(MapVisualItem item)
        {
            _item = item;
        }

        #endregion

        #region Public methods

        public SizeF Measure(RenderingContext context, SizeF constraints)
        {
            Padding margin = _item.Margin;
            Padding padding = _item.Padding;

            Border border = _item.Style.Border;
            // Only half of each border width is counted, matching GetContentBounds. Example:
            // margin 5, padding 2 and border 2 on each side give extraWidth 10 + 4 + 1 + 1 = 16; a
            // 100-wide constraint leaves 84 for content, and 50 of content measures 66.
            float extraWidth = margin.Horizontal + padding.Horizontal + border.Left.Width / 2f + border.Right.Width / 2f;
            float extraHeight = margin.Vertical + padding.Vertical + border.Top.Width / 2f + border.Bottom.Width / 2f;
            // Clamped at zero so content is never offered a negative size when margin, padding and
            // border exceed the constraints.
            float availableWidth = Math.Max(0.0f, constraints.Width - extraWidth);
            float availableHeight = Math.Max(0.0f, constraints.Height - extraHeight);

            var contentSize = MeasureContent(context, new SizeF(availableWidth, availableHeight));

            float width = Math.Min(contentSize.Width + extraWidth, constraints.Width);
            float height = Math.Min(contentSize.Height + extraHeight, constraints.Height);
            return new SizeF(width, height);
        }

        protected virtual SizeF MeasureContent(RenderingContext context, SizeF constraints)
        {
            // By default the content takes all the space offered.
            return constraints;
        }

        public virtual void Draw(RenderingContext context, DrawingParams dp)
        {
            RectangleF borderRect = dp.BorderBounds;

            // An empty or inverted border rectangle draws nothing, not even the content.
            if (borderRect.Width <= 0 || borderRect.Height <= 0)
                return;

            // draw background
            if (!_item.Style.IsBackgroundTransparent())
            {
                using (var brush = _item.Style.CreateBrush(borderRect, 1))
                {
                    using (var path = BorderUtils.CreateBorderPath(_item.Style, borderRect, context.RightToLeft))
                    {
                        context.Graphics.FillPath(brush, path);
                    }
                }
            }

            // draw border
            if (_item.Style.HasBorder())
            {
                BorderUtils.DrawBorder(context.Graphics, _item.Style, borderRect, context.RightToLeft);
            }

            // draw content
            var contentRect = dp.ContentBounds;
            if (contentRect.Width > 0 && contentRect.Height > 0)
            {
                // The clip is saved and restored in finally so it never outlasts DrawContent, even
                // if DrawContent throws.
                var state = context.Graphics.Save();
                try
                {
                    context.Graphics.IntersectClip(contentRect);
                    // The content is clipped both to the content rectangle and to the inside of
                    // the border path.
                    using (var path = BorderUtils.CreateInnerBorderPath(_item.Style, borderRect, context.RightToLeft))
                    {
                        using (var clip = new Region(path))
                        {
                            context.Graphics.IntersectClip(clip);
                        }
                    }
                    DrawContent(context, contentRect);
                }
                finally
                {
                    context.Graphics.Restore(state);
                }
            }
        }

        protected abstract void DrawContent(RenderingContext context, RectangleF bounds);

        protected RectangleF GetBorderBounds(RectangleF bounds, bool rightToLeft)
        {
            // The border rectangle is the item's bounds less its margin, with rightToLeft passed
            // through to InnerRect.
            return bounds.InnerRect(_item.Margin, rightToLeft);
        }

        protected RectangleF GetContentBounds(RectangleF borderRect, bool rightToLeft)
        {
            // calc bounds with border and padding applied
            Border border = _item.Style.Border;
            // Insets by half of each border side's width, then by the padding.
            RectangleF result = borderRect.InnerRect(
                border.Left.Width / 2, border.Top.Width / 2,
                border.Right.Width / 2, border.Bottom.Width / 2, rightToLeft);
            result = result.InnerRect(_item.Padding, rightToLeft);
            return result;
        }

        #endregion
    }
}
