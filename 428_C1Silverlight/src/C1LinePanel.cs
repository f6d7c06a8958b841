using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace C1.Silverlight
{
    /// <summary>
    /// A panel that can arrange its children either
    /// horizontally or vertically in a line, with 
    /// each child being given a specified size or
    /// a share of the available space.
    /// </summary>
    public class C1LinePanel : Panel
    {
        /// <summary>
        /// Gets or sets a value indicating whether the children should 
        /// be arranged horizontally or vertically
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        /// <summary>
        /// The DependencyProperty for Orientation
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(
                "Orientation",
                typeof(Orientation),
                typeof(C1LinePanel),
                new PropertyMetadata(Orientation.Vertical, OnAnyPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating whether the children should
        /// be arranged in reverse order, such that the final child is
        /// arranged first
        /// </summary>
        public bool Reverse
        {
            get { return (bool)GetValue(ReverseProperty); }
            set { SetValue(ReverseProperty, value); }
        }
        /// <summary>
        /// The DependencyProperty for Reverse
        /// </summary>
        public static readonly DependencyProperty ReverseProperty =
            DependencyProperty.Register(
                "Reverse",
                typeof(bool),
                typeof(C1LinePanel),
                new PropertyMetadata(false, OnAnyPropertyChanged));

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="C1LinePanel" /> class.
        /// </summary>
        public C1LinePanel()
        {
            // Adding, removing or replacing definitions re-runs layout. Changing Length on an
            // existing LineDefinition does not raise this event, because that property has no
            // change notification.
            _lineDefinitions.CollectionChanged += 
                delegate(object s, NotifyCollectionChangedEventArgs e) 
                { InvalidateMeasure(); };
        }

        private ObservableCollection<LineDefinition> _lineDefinitions =
            new ObservableCollection<LineDefinition>();
        /// <summary>
        /// Definitions for the portion (or equal share of available space) 
        /// given to each child
        /// </summary>
        public Collection<LineDefinition> LineDefinitions { get { return _lineDefinitions; } }

        private class Trace
        {
            public static void Assert(bool b)
            {
                if (!b)
                {
                    "".ToString();
                }
            }
        }

        /// <summary>
        /// Shared callback for Orientation and Reverse. Both only affect layout, so a new Measure
        /// pass is all they need.
        /// </summary>
        private static void OnAnyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((C1LinePanel)sender).InvalidateMeasure();
        }

        /// <summary>
        /// Builds one slot per LineDefinition, pairing definition i with child i before any
        /// reversal, so Reverse flips the order of whole pairs and each child keeps its own length.
        /// Children beyond the definition count get no slot and are never measured or arranged.
        /// Definitions beyond the child count yield a slot with a null child.
        /// </summary>
        private List<ChildLength> Pairs()
        {
            List<ChildLength> pairs = new List<ChildLength>();
            int childCount = Children.Count;
            for (int lineIndex = 0; lineIndex < _lineDefinitions.Count; lineIndex++)
            {
                pairs.Add(new ChildLength
                {
                    Child = lineIndex < childCount ? Children[lineIndex] : null,
                    Length = _lineDefinitions[lineIndex].Length,
                });
            }
            if (Reverse)
            {
                // Reversing after pairing keeps definition i attached to child i. Only the
                // position along the line changes.
                pairs.Reverse();
            }
            return pairs;
        }
        private struct ChildLength
        {
            public UIElement Child;
            public GridLength Length;
        }

        /// <summary>
        /// Measure the children in a line along the selected orientation.
        /// </summary>
        /// <param name="availableSize">The size available to be divided.</param>
        /// <returns>The area required by the children.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // The lines come in three passes: Auto slots are measured first so their total is
            // known. Star slots then share whatever remains. With Orientation.Horizontal the main
            // axis used here is Height and the cross axis is Width; with Vertical it is the
            // reverse.
            List<ChildLength> pairs = Pairs();

            // Determine which children have absolute size
            double otherDimension = 0;
            double totalAbsolute = 0;
            foreach (ChildLength pair in pairs)
            {
                UIElement child = pair.Child;
                if (child != null && !pair.Length.IsStar)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        // Auto children get unlimited room along the main axis so that DesiredSize
                        // reports their natural length.
                        child.Measure(
                            new Size(availableSize.Width, double.PositiveInfinity));
                        totalAbsolute += child.DesiredSize.Height;
                        otherDimension =
                            Math.Max(otherDimension, child.DesiredSize.Width);
                    }
                    else
                    {
                        child.Measure(
                            new Size(double.PositiveInfinity, availableSize.Height));
                        totalAbsolute += child.DesiredSize.Width;
                        otherDimension = Math.Max(otherDimension, child.DesiredSize.Height);
                    }
                }
            }

            // Determine the sum of the lengths
            double totalStar = 0;
            foreach (ChildLength pair in pairs)
            {
                if (pair.Length.IsStar)
                {
                    // Star slots with no child still add their weight here, so they reserve a
                    // share of the leftover space even though nothing is drawn in it.
                    totalStar += pair.Length.Value;
                }
            }

            // Determine how much room is left
            // (if none, star children are measured as if width=0)
            double totalRelative =
                Math.Max(0, (Orientation == Orientation.Horizontal ?
                availableSize.Height : availableSize.Width) - totalAbsolute);

            // Measure star items
            double total = 0;
            foreach (ChildLength pair in pairs)
            {
                UIElement child = pair.Child;
                GridLength length = pair.Length;
                if (length.IsStar)
                {
                    // For example, with 300 available, one Auto child of 100, and stars 1* and 2*,
                    // the leftover is 200, giving 66.7 and 133.3.
                    double childSize = totalRelative * length.Value / totalStar;

                    if (child != null)
                    {
                        if (Orientation == Orientation.Horizontal)
                        {
                            child.Measure(
                                new Size(availableSize.Width, childSize));
                            total += child.DesiredSize.Height;
                            otherDimension =
                                Math.Max(otherDimension, child.DesiredSize.Width);
                        }
                        else
                        {
                            child.Measure(
                                new Size(childSize, availableSize.Height));
                            total += child.DesiredSize.Width;
                            otherDimension =
                                Math.Max(otherDimension, child.DesiredSize.Height);
                        }
                    }
                }
            }

            // Determine the total required size
            Size size;
            // The main length is capped at the available size. The cross length is the largest
            // child's, which may exceed what is available.
            if (Orientation == Orientation.Horizontal)
            {
                size = new Size(otherDimension, Math.Min(
                    availableSize.Height, totalAbsolute + total));
            }
            else
            {
                size = new Size(Math.Min(
                    availableSize.Width, totalAbsolute + total), otherDimension);
            }
            return size;
        }

        /// <summary>
        /// Arranges the children into a line along
        /// the selected orientation.
        /// </summary>
        /// <param name="finalSize">The visible space within which to draw.</param>
        /// <returns>The space occupied.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // This repeats the Measure totals but reads the DesiredSize values left by
            // MeasureOverride. Arrange therefore depends on Measure having run with the same
            // children and definitions.
            List<ChildLength> pairs = Pairs();

            // Determine which children have absolute size
            double totalAbsolute = 0;
            // Auto children are not re-measured here. Their DesiredSize from the last Measure
            // decides their length.
            foreach (ChildLength pair in pairs)
            {
                UIElement child = pair.Child;
                if (child != null && !pair.Length.IsStar)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        totalAbsolute += child.DesiredSize.Height;
                    }
                    else
                    {
                        totalAbsolute += child.DesiredSize.Width;
                    }
                }
            }

            // Determine the sum of the lengths
            double totalStar = 0;
            foreach (ChildLength pair in pairs)
            {
                if (pair.Length.IsStar)
                {
                    totalStar += pair.Length.Value;
                }
            }

            // Determine how much room is left
            // (if none, star children are arranged as if width=0)
            double totalRelative =
                Math.Max(0, (Orientation == Orientation.Horizontal ?
                    finalSize.Height : finalSize.Width) - totalAbsolute);

            // Arrange children
            double where = 0;
            foreach (ChildLength pair in pairs)
            {
                UIElement child = pair.Child;
                GridLength length = pair.Length;

                // An Auto slot with no child stays at zero length.
                double childSize = 0;
                if (length.IsStar)
                {
                    childSize = totalRelative * length.Value / totalStar;
                }
                else if (child != null)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        Size desiredSize = child.DesiredSize;
                        // Auto children are clipped to the room left after earlier slots. A child
                        // that would overflow gets only the remainder. Once the line is full, this
                        // value can be zero or negative.
                        childSize = Math.Min(desiredSize.Height, finalSize.Height - where);
                    }
                    else
                    {
                        childSize = Math.Min(
                            child.DesiredSize.Width, finalSize.Width - where);
                    }
                }

                // The position advances only for slots that hold a child. A star slot without a
                // child still took its share in totalRelative but occupies no place in the line,
                // so its space is left unused at the end.
                if (child != null)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        // In Horizontal mode each child spans the full width and is stacked
                        // downward at offset where.
                        child.Arrange(
                            new Rect(0, where, finalSize.Width, childSize));
                    }
                    else
                    {
                        child.Arrange(
                            new Rect(where, 0, childSize, finalSize.Height));
                    }
                    where += childSize;
                }
            }
            // The whole final size is reported as used, regardless of how much of the line the
            // children filled.
            return finalSize;
        }
    }
}
