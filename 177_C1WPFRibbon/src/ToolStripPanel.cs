// Written from its callers (C1ToolStrip): the items host of a tool strip. No part holds it.
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// Lays the tools of a <see cref="C1ToolStrip"/> out in one line along the strip's orientation. With the
    /// strip's <see cref="ToolStripOverflow.Menu"/> overflow, the tools that do not fit are not shown: the strip
    /// presents them, from <see cref="ShownItemsCount"/> on, in its overflow menu. With
    /// <see cref="ToolStripOverflow.None"/> the tools that do not fit start a new line.
    /// </summary>
    public class ToolStripPanel : Panel
    {
        /// <summary>
        /// Gets the number of leading children that the last layout placed in the strip.
        /// </summary>
        public int ShownItemsCount { get; private set; }

        /// <summary>
        /// Gets whether the last measure left children out of the strip.
        /// </summary>
        public bool NeedsOverflow { get; private set; }

        private C1ToolStrip Owner => ItemsControl.GetItemsOwner(this) as C1ToolStrip;

        private Orientation Orientation => Owner?.Orientation ?? Orientation.Horizontal;

        private bool Wraps => Owner != null && Owner.Overflow == ToolStripOverflow.None;

        protected override Size MeasureOverride(Size availableSize)
        {
            var horizontal = Orientation == Orientation.Horizontal;
            var available = horizontal ? availableSize.Width : availableSize.Height;
            var cross = horizontal ? availableSize.Height : availableSize.Width;
            var childConstraint = horizontal ? new Size(double.PositiveInfinity, cross) : new Size(cross, double.PositiveInfinity);
            double lineLength = 0, lineCross = 0, length = 0, crossSize = 0;
            var shown = 0;
            var full = false;
            foreach (UIElement child in Children)
            {
                child.Measure(childConstraint);
                var childLength = horizontal ? child.DesiredSize.Width : child.DesiredSize.Height;
                var childCross = horizontal ? child.DesiredSize.Height : child.DesiredSize.Width;
                if (lineLength + childLength > available && lineLength > 0 && Wraps)
                {
                    // a new line of tools
                    length = Math.Max(length, lineLength);
                    crossSize += lineCross;
                    lineLength = lineCross = 0;
                }
                else if (!full && lineLength + childLength > available && !Wraps)
                {
                    // the first tool that does not fit: it and the tools after it overflow
                    full = true;
                }
                if (full)
                    continue;
                lineLength += childLength;
                lineCross = Math.Max(lineCross, childCross);
                shown++;
            }
            length = Math.Max(length, lineLength);
            crossSize += lineCross;
            ShownItemsCount = shown;
            NeedsOverflow = shown < Children.Count;
            return horizontal ? new Size(length, crossSize) : new Size(crossSize, length);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var horizontal = Orientation == Orientation.Horizontal;
            var available = horizontal ? finalSize.Width : finalSize.Height;
            double offset = 0, lineOffset = 0, lineCross;
            // overflowed tools take no room in the strip
            for (var i = ShownItemsCount; i < Children.Count; i++)
                Children[i].Arrange(new Rect());
            // the lines' heights (widths when vertical): every tool of a line gets its line's height
            var lines = new System.Collections.Generic.List<double>();
            lineCross = 0;
            for (var i = 0; i < ShownItemsCount && i < Children.Count; i++)
            {
                var child = Children[i];
                var childLength = horizontal ? child.DesiredSize.Width : child.DesiredSize.Height;
                var childCross = horizontal ? child.DesiredSize.Height : child.DesiredSize.Width;
                if (Wraps && offset > 0 && offset + childLength > available)
                {
                    lines.Add(lineCross);
                    offset = lineCross = 0;
                }
                lineCross = Math.Max(lineCross, childCross);
                offset += childLength;
            }
            lines.Add(Wraps ? lineCross : Math.Max(lineCross, horizontal ? finalSize.Height : finalSize.Width));
            var line = 0;
            offset = 0;
            for (var i = 0; i < ShownItemsCount && i < Children.Count; i++)
            {
                var child = Children[i];
                var childLength = horizontal ? child.DesiredSize.Width : child.DesiredSize.Height;
                if (Wraps && offset > 0 && offset + childLength > available)
                {
                    lineOffset += lines[line++];
                    offset = 0;
                }
                var rect = horizontal ? new Rect(offset, lineOffset, childLength, lines[line]) : new Rect(lineOffset, offset, lines[line], childLength);
                child.Arrange(rect);
                offset += childLength;
            }
            return finalSize;
        }
    }
}
