using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// Provides a method to measure and arrange <see cref="RibbonGroup"/> items properly.
    /// </summary>
    public class RibbonPanel : Panel
    {
        /// <summary>
        /// Dynamically determines how large the <see cref="RibbonGroup"/> items should be, given the available space.
        /// <see cref="RibbonGroup"/> items may collapse to reduced size or collapsed size if not enough space for all groups fit.
        /// </summary>
        /// <param name="availableSize">The available size that the parent object can give to the child object.
        /// The child can request a smaller space that the amount presented in availableSize.</param>
        /// <returns>The desired size of the element, in device independent pixels.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // First pass: every group is measured at full width with unlimited space, so the total
            // width is the sum of natural widths and the height is the tallest group.
            Size desiredSize = new Size();
            foreach(RibbonGroup group in Children)
            {
                group.SetWidthConstraint(RibbonGroupWidthConstraint.Full);
                group.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                desiredSize.Width += group.DesiredSize.Width;
                desiredSize.Height = System.Math.Max(desiredSize.Height, group.DesiredSize.Height);
            }

            // Groups are reduced one at a time from the last child backwards, stopping as soon as
            // the total fits. For example, with 500 available and groups of 200, 200 and 200, the
            // last becomes 150 and the total of 550 still exceeds it, so the middle one is reduced
            // next.
            if (desiredSize.Width > availableSize.Width)
            {
                var nodes = GetChildrenInReversePriority();
                foreach (var node in nodes)
                {
                    // The group's old width is subtracted before remeasuring so that the running
                    // total stays an exact sum without a full recount.
                    desiredSize.Width -= node.DesiredSize.Width;
                    node.SetWidthConstraint(RibbonGroupWidthConstraint.Reduced);
                    node.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    desiredSize.Width += node.DesiredSize.Width;
                    desiredSize.Height = System.Math.Max(desiredSize.Height, node.DesiredSize.Height);
                    if (desiredSize.Width <= availableSize.Width)
                    {
                        break;
                    }
                }
            }

            // Collapsing runs only if reducing every group still did not fit. It walks from the
            // last child again, so the rightmost groups collapse first. If even all collapsed
            // groups are too wide, the returned width still exceeds the available width.
            if (desiredSize.Width > availableSize.Width)
            {
                var nodes = GetChildrenInReversePriority();
                foreach (var node in nodes)
                {
                    desiredSize.Width -= node.DesiredSize.Width;
                    node.SetWidthConstraint(RibbonGroupWidthConstraint.Collapsed);
                    node.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    desiredSize.Width += node.DesiredSize.Width;
                    desiredSize.Height = System.Math.Max(desiredSize.Height, node.DesiredSize.Height);
                    if (desiredSize.Width <= availableSize.Width)
                    {
                        break;
                    }
                }
            }

            return desiredSize;
        }

        /// <summary>
        /// Child order decides priority: the last child shrinks first. Every child is cast to
        /// RibbonGroup, so any other element type throws here.
        /// </summary>
        IEnumerable<RibbonGroup> GetChildrenInReversePriority()
        {
            return this.Children.Cast<RibbonGroup>().Reverse();
        }

        /// <summary>
        /// Arranges the content of a <see cref="RibbonGroup"/> item. Called after the <see cref="MeasureOverride(Size)"/> method when the panel decides the final area within the panel to use to arrange itself and its children.
        /// </summary>
        /// <param name="finalSize">The final area within the parent object that this object should use to arrange itself and its children.</param>
        /// <returns> The actual size that is used after the <see cref="RibbonGroup"/> element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            int count = Children.Count;
            double x = 0;
            double y = 0;
            for (int i = 0; i < count; i++)
            {
                var element = Children[i];
                // Every group gets the panel's own desired height rather than its own, so all
                // groups share one row height.
                element.Arrange(new Rect(x, y, element.DesiredSize.Width, DesiredSize.Height));
                x += element.DesiredSize.Width;
            }
            return finalSize;
        }
    }
}
