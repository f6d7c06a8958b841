/*
 * Lays out visible children in one row or column and magnifies them along a bell-shaped curve
 * around a movable focus point, giving a fisheye effect. MeasureOverride first calls
 * UpdateTransforms, which gives each child a ScaleTransform and, optionally, an opacity based on
 * its position relative to Center. MeasureOverride then sums the scaled sizes. ArrangeOverride
 * aligns that total within the final size and places the children edge to edge by their scaled
 * extent. Moving the mouse rewrites Center from the pointer position, and each property callback
 * invalidates measure, so the curve follows the pointer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace C1.WPF
{
    /// <summary>
    /// Represents a panel that arranges content with a "hyper" layout.
    /// </summary>
    [LicenseProvider]
    public class C1HyperPanel : Panel
    {
        #region private fields and private methods

        /// <summary>
        /// Length of the scaled children along the stacking axis, set by MeasureOverride. The mouse
        /// handler divides by it to turn a pointer position into a Center fraction, and skips the
        /// update while it is zero.
        /// </summary>
        private double _scaledChildSize;
        /// <summary>
        /// Bounding size of the content from the last measure: the sum of scaled sizes along the
        /// axis and the largest unscaled desired size across it. ArrangeOverride reads these to
        /// align the content.
        /// </summary>
        private double _totalWidth;
        private double _totalHeight;
        /// <summary>
        /// Top-left of the content block inside the panel, set by ArrangeOverride from the content
        /// alignment. It is negative when the content is larger than the panel. The mouse handler
        /// subtracts it before mapping the pointer to Center, so it relies on an arrange having
        /// run.
        /// </summary>
        private double _offsetX;
        private double _offsetY;

        /// <summary>
        /// Runs once from the constructor. Without the MouseMove subscription, Center would never
        /// follow the pointer.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            Util.Licensing.LicenseHelper.License(typeof(C1HyperPanel), this);

            this.SnapsToDevicePixels = false;
            this.MouseMove += new MouseEventHandler(C1HyperPanel_MouseMove);
            // A transparent brush, unlike a null one, makes the panel's empty areas hit-testable
            // in WPF, so MouseMove also fires between and around the shrunken children.
            this.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void OnDistributionChanged(double oldValue)
        {
            // Clamps to [0.1, 1]. The lower bound keeps the denominator 2·Distribution² in
            // UpdateTransforms away from zero; for example, 0.05 becomes 0.1 and 3 becomes 1.
            var value = Math.Max(0.1, Math.Min(1.0, Distribution));
            if (value != Distribution)
            {
                // Writing the clamped value re-enters this method through the property callback.
                // The second pass finds the value in range and only invalidates measure again.
                Distribution = value;
            }
            this.InvalidateMeasure();
        }

        private void OnCenterChanged(double oldValue)
        {
            // Pointer positions before or beyond the content give fractions outside [0, 1], so
            // they are clamped here before the next layout uses them.
            var value = Math.Max(0.0, Math.Min(1.0, Center));
            if (value != Center)
            {
                Center = value;
            }
            this.InvalidateMeasure();
        }

        private void OnMinElementScaleChanged(double oldValue)
        {
            // Kept in [0, 1] because it is the floor of each child's scale, and the Gaussian curve
            // it floors never exceeds 1.
            var value = Math.Max(0.0, Math.Min(1.0, MinElementScale));
            if (value != MinElementScale)
            {
                MinElementScale = value;
            }
            this.InvalidateMeasure();
        }

        private void OnApplyOpacityChanged(bool oldValue)
        {
            // Turning opacity on needs a new measure so that UpdateTransforms writes per-child
            // opacity. Turning it off restores full opacity on every child, hidden ones included,
            // because UpdateTransforms stops touching Opacity.
            if (ApplyOpacity)
            {
                this.InvalidateMeasure();
            }
            else
            {
                foreach (UIElement child in Children)
                {
                    child.Opacity = 1.0;
                }
            }
        }

        private void OnHorizontalContentAlignmentChanged(HorizontalAlignment oldValue)
        {
            this.InvalidateMeasure();
        }

        private void OnVerticalContentAlignmentChanged(VerticalAlignment oldValue)
        {
            this.InvalidateMeasure();
        }

        #endregion private fields and private methods

        #region overrides

        /// <summary>
        /// When overridden in a derived class, measures the size in layout 
        /// required for child elements and determines a size for the 
        /// <see cref="T:System.Windows.FrameworkElement"/>-derived class.
        /// </summary>
        /// <returns>
        /// The size that this element determines it needs during layout, based on its calculations of child element sizes.
        /// </returns>
        /// <param name="availableSize">
        /// The available size that a parent element can give to the child elements.
        /// </param>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Must run before the loop below. It sets each child's ScaleTransform, which
            // GetScaledSize reads to compute the scaled extents summed here.
            UpdateTransforms(availableSize);

            _totalWidth = 0;
            _totalHeight = 0;

            foreach (UIElement child in Children)
            {
                if (child != null && child.Visibility == Visibility.Visible)
                {
                    child.Measure(availableSize);
                    Size scaledSize = GetScaledSize(child);
                    if (Orientation == Orientation.Horizontal)
                    {
                        _totalWidth += scaledSize.Width;
                        // The cross axis uses the unscaled desired size, so the panel reserves
                        // room for a child at full scale whatever the current magnification.
                        _totalHeight = Math.Max(child.DesiredSize.Height, _totalHeight);
                    }
                    else
                    {
                        _totalHeight += scaledSize.Height;
                        _totalWidth = Math.Max(child.DesiredSize.Width, _totalWidth);
                    }
                }
            }

            _scaledChildSize = Orientation == Orientation.Horizontal ? _totalWidth : _totalHeight;
            return new Size(_totalWidth, _totalHeight);
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines 
        /// a size for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
        /// </summary>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        /// <param name="finalSize">
        /// The final area within the parent that this object should use to arrange itself and its children.
        /// </param>
        protected override Size ArrangeOverride(Size finalSize)
        {
            switch (HorizontalContentAlignment)
            {
                case HorizontalAlignment.Center:
                // Stretch is treated like Center: the content block is only centred, never
                // stretched. If the content is wider than finalSize, the offset goes negative and
                // the content overflows both edges equally.
                case HorizontalAlignment.Stretch:
                    _offsetX = (finalSize.Width - _totalWidth) / 2.0;
                    break;
                case HorizontalAlignment.Right:
                    // Puts the end of the scaled content flush with the right edge; for example, a
                    // width of 400 and content of 300 give an offset of 100.
                    _offsetX = finalSize.Width - _totalWidth;
                    break;
                case HorizontalAlignment.Left:
                    _offsetX = 0;
                    break;
            }

            switch (VerticalContentAlignment)
            {
                case VerticalAlignment.Center:
                case VerticalAlignment.Stretch:
                    _offsetY = (finalSize.Height - _totalHeight) / 2.0;
                    break;
                case VerticalAlignment.Bottom:
                    _offsetY = finalSize.Height - _totalHeight;
                    break;
                case VerticalAlignment.Top:
                    _offsetY = 0;
                    break;
            }

            // Only X and Y are used from here; Width and Height are replaced for each child below.
            Rect childRect = new Rect(_offsetX, _offsetY, finalSize.Width, finalSize.Height);
            Rect transformedRect = childRect;
            foreach (UIElement child in Children)
            {
                if (child != null && child.Visibility == Visibility.Visible)
                {
                    Size scaledSize = GetScaledSize(child);
                    if (Orientation == Orientation.Horizontal)
                    {
                        // Each child restarts at the content top. Bottom and Center then shift it
                        // within its own desired height, because its scaled content sits at the
                        // top of that box. Top needs no shift.
                        transformedRect.Y = childRect.Y;
                        switch (VerticalContentAlignment)
                        {
                            case VerticalAlignment.Bottom:
                                // A child 100 high at scale 0.6, with no margin, renders 60 high,
                                // so Bottom shifts it down by 40 and Center by 20.
                                transformedRect.Y += child.DesiredSize.Height - scaledSize.Height;
                                break;
                            case VerticalAlignment.Center:
                            case VerticalAlignment.Stretch:
                                transformedRect.Y += (child.DesiredSize.Height - scaledSize.Height) / 2;
                                break;
                        }

                        // The child is arranged at its full unscaled desired size; its
                        // RenderTransform shrinks it visually after layout.
                        transformedRect.Width = child.DesiredSize.Width;
                        transformedRect.Height = child.DesiredSize.Height;
                        child.Arrange(transformedRect);
                        // Advancing by the scaled width rather than the desired width packs the
                        // shrunken children edge to edge, so their unscaled layout boxes overlap.
                        transformedRect.X += scaledSize.Width;
                    }
                    else
                    {
                        // Vertical stacking mirrors the horizontal branch with the axes swapped:
                        // alignment is shifted on X and the child advances on Y.
                        transformedRect.X = childRect.X;
                        switch (HorizontalContentAlignment)
                        {
                            case HorizontalAlignment.Right:
                                transformedRect.X += child.DesiredSize.Width - scaledSize.Width;
                                break;
                            case HorizontalAlignment.Center:
                            case HorizontalAlignment.Stretch:
                                transformedRect.X += (child.DesiredSize.Width - scaledSize.Width) / 2;
                                break;
                        }

                        transformedRect.Height = child.DesiredSize.Height;
                        transformedRect.Width = child.DesiredSize.Width;
                        child.Arrange(transformedRect);
                        transformedRect.Y += scaledSize.Height;
                    }
                }
            }
            // The whole final size is claimed, regardless of how large the content is.
            return finalSize;
        }

        #endregion overrides

        #region event handlers

        private void C1HyperPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // The length is zero before the first measure, with no visible children, or when all
            // children have zero size; dividing by it would give infinity or NaN.
            if (_scaledChildSize == 0) return;
            Point position = e.GetPosition(this);
            // Maps the pointer to a fraction of the content length. With an offset of 50, a
            // content length of 400 and a pointer X of 250, Center becomes (250 - 50) / 400 = 0.5.
            // Setting Center clamps it and invalidates measure, so the layout reruns with the new
            // focus.
            Center = Orientation == Orientation.Horizontal ? (position.X - _offsetX) / _scaledChildSize : (position.Y - _offsetY) / _scaledChildSize;
        }

        #endregion event handlers

        #region private methods
        /// <summary>
        /// Computes and applies per-child scales in three passes over the visible children: measure
        /// them and total their axis sizes, evaluate the bell curve, then write the transforms and
        /// opacity. Null and hidden children take no slot, so positions along the curve count
        /// visible children only.
        /// </summary>
        private void UpdateTransforms(Size availableSize)
        {
            int elementCount = 0;
            double desiredSize = 0;

            bool isHorizontal = Orientation == Orientation.Horizontal;
            for (int i = 0; i < Children.Count; ++i)
            {
                UIElement child = Children[i];
                if (child != null && child.Visibility == Visibility.Visible)
                {
                    child.Measure(availableSize);
                    // Sum of the unscaled axis sizes. It is used below only when an explicit Width
                    // or Height is set.
                    desiredSize += isHorizontal ? child.DesiredSize.Width : child.DesiredSize.Height;
                    elementCount++;
                }
            }

            double[] elementScales = new double[elementCount];
            double scalesSum = 0;
            double rangeDenom = 2 * Distribution * Distribution;

            int validIndex = 0;
            for (int i = 0; i < Children.Count; ++i)
            {
                UIElement child = Children[i];
                if (child != null && child.Visibility == Visibility.Visible)
                {
                    // Midpoint of this child's slot as a fraction of the row: with five visible
                    // children, the slots centre at 0.1, 0.3, 0.5, 0.7 and 0.9.
                    double deltaDenom = ((double)validIndex + 0.5) / elementCount;
                    double delta = Center - deltaDenom;
                    double range = (delta * delta) / rangeDenom;
                    // Gaussian of the distance from Center, floored at MinElementScale. With five
                    // children and the defaults Center 0.5 and Distribution 0.5 (denominator 0.5),
                    // the scales are about 0.726, 0.923, 1, 0.923 and 0.726, summing to about
                    // 4.298.
                    elementScales[validIndex] = Math.Max(MinElementScale, Math.Exp(-range));
                    scalesSum += elementScales[validIndex];
                    validIndex++;
                }
            }

            // Starts as the inverse of the mean scale, for example 5 / 4.298 ≈ 1.163. With no
            // visible children this is 0 / 0 = NaN, but no child then reads it.
            double convertToSizeRatio = elementCount / scalesSum;
            if (desiredSize > 0)
            {
                // An explicit size on the stacking axis rescales the row toward that size. For
                // example, a Width of 300 over summed desired widths of 500 turns 1.163 into about
                // 0.698. Auto (NaN) sizes leave the ratio unchanged.
                if (!isHorizontal && !Double.IsNaN(Height))
                {
                    convertToSizeRatio *= Height / desiredSize;
                }
                else if (isHorizontal && !Double.IsNaN(Width))
                {
                    convertToSizeRatio *= Width / desiredSize;
                }
            }
            // Children are never enlarged past their desired size. Any ratio above 1, such as the
            // 1.163 above with an auto size, is reset to 1, and so is a ratio of exactly zero.
            if (convertToSizeRatio == 0.0f || convertToSizeRatio > 1.0f)
            {
                convertToSizeRatio = 1.0f;
            }

            validIndex = 0;
            for (int i = 0; i < Children.Count; ++i)
            {
                UIElement child = Children[i];
                if (child != null && child.Visibility == Visibility.Visible)
                {
                    ScaleTransform transform = child.RenderTransform as ScaleTransform;
                    // A transform that is not a ScaleTransform is replaced, and so is a frozen
                    // one, because it cannot be modified. An unfrozen ScaleTransform that is
                    // already present is updated in place.
                    if (transform == null || transform.IsFrozen)
                    {
                        transform = new ScaleTransform();
                        // ScaleTransform centres are in device-independent units, not fractions.
                        // The origin therefore sits half a unit from the child's top-left corner,
                        // and children shrink toward that corner; the alignment shifts in
                        // ArrangeOverride depend on this.
                        transform.CenterY = transform.CenterX = 0.5;
                        child.RenderTransform = transform;
                    }
                    // Uniform scale: the curve value times the ratio, for example 0.726 × 0.698 ≈
                    // 0.507 for an edge child in the Width 300 case.
                    transform.ScaleY = transform.ScaleX = elementScales[validIndex] * convertToSizeRatio;
                    if (ApplyOpacity)
                    {
                        // Opacity follows the curve value before the size ratio is applied. With
                        // the default MinElementScale of 0, distant children fade toward
                        // transparency.
                        child.Opacity = Math.Min(1.0, elementScales[validIndex]);
                    }
                    validIndex++;
                }
            }
        }

        /// <summary>
        /// Returns the layout size a child occupies after its ScaleTransform, or its desired size
        /// unchanged when it has none. DesiredSize includes the margin, but the transform scales
        /// only the content, so margins stay full size. For example, a desired width of 120 with
        /// margins of 10 and 10 at scale 0.5 gives (120 - 20) × 0.5 + 20 = 70.
        /// </summary>
        private Size GetScaledSize(UIElement element)
        {
            Size scaledSize = element.DesiredSize;
            ScaleTransform transform = element.RenderTransform as ScaleTransform;
            if (transform != null)
            {
                FrameworkElement child = element as FrameworkElement;
                if (child != null)
                {
                    double margin = child.Margin.Left + child.Margin.Right;
                    scaledSize.Width = (scaledSize.Width - margin) * transform.ScaleX + margin;
                    margin = child.Margin.Top + child.Margin.Bottom;
                    scaledSize.Height = (scaledSize.Height - margin) * transform.ScaleY + margin;
                }
                else
                {
                    // Elements that are not FrameworkElements have no Margin, so their whole
                    // desired size is scaled.
                    scaledSize.Width *= transform.ScaleX;
                    scaledSize.Height *= transform.ScaleY;
                }
            }

            return scaledSize;
        }

        #endregion private methods

        #region dependency properties

        #region Orientation 

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1HyperPanel),
                new PropertyMetadata(Orientation.Vertical, OnOrientationPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating the stacking direction of elements in this C1HyperPanel.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HyperPanel panel = d as C1HyperPanel;
            System.Diagnostics.Debug.Assert(panel != null);
            Orientation oldEnumValue = (Orientation)e.OldValue;
            Orientation newEnumValue = (Orientation)e.NewValue;
            if (newEnumValue != oldEnumValue)
            {
                panel.InvalidateMeasure();
            }
        }

        #endregion

        #region Distribution 

        /// <summary>
        /// Identifies the <see cref="Distribution"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DistributionProperty =
            DependencyProperty.Register("Distribution", typeof(double), typeof(C1HyperPanel),
                new PropertyMetadata(0.5, OnDistributionPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating certain distribution range of scales on C1HyperPanel. Must be within [0.1, 1]. Use MinElementScale to limit the lower bound of distribution.
        /// </summary>
        public double Distribution
        {
            get { return (double)GetValue(DistributionProperty); }
            set { SetValue(DistributionProperty, value); }
        }

        private static void OnDistributionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HyperPanel panel = d as C1HyperPanel;
            System.Diagnostics.Debug.Assert(panel != null);
            double oldValue = (double)e.OldValue;
            panel.OnDistributionChanged(oldValue);
        }
        #endregion

        #region ApplyOpacity 

        /// <summary>
        /// Identifies the <see cref="ApplyOpacity"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ApplyOpacityProperty =
            DependencyProperty.Register("ApplyOpacity", typeof(bool), typeof(C1HyperPanel),
                new PropertyMetadata(true, OnApplyOpacityPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating whether apply opacity on child elements or not.
        /// </summary>
        public bool ApplyOpacity
        {
            get { return (bool)GetValue(ApplyOpacityProperty); }
            set { SetValue(ApplyOpacityProperty, value); }
        }

        private static void OnApplyOpacityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HyperPanel panel = d as C1HyperPanel;
            System.Diagnostics.Debug.Assert(panel != null);
            bool oldValue = (bool)e.OldValue;
            panel.OnApplyOpacityChanged(oldValue);
        }
        #endregion

        #region Center 
        /// <summary>
        /// Identifies the <see cref="Center"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CenterProperty =
            DependencyProperty.Register("Center", typeof(double), typeof(C1HyperPanel),
                new PropertyMetadata(0.5, OnCenterPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating a relative offset (must be within [0, 1]) of the current element view center to the top or left edge(depends on the stacking direction of elements) of the C1HyperPanel. It is determined by MouseMove event.
        /// </summary>
        public double Center
        {
            get { return (double)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }

        private static void OnCenterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HyperPanel panel = d as C1HyperPanel;
            System.Diagnostics.Debug.Assert(panel != null);
            double oldValue = (double)e.OldValue;
            panel.OnCenterChanged(oldValue);
        }
        #endregion

        #region MinElementScale 

        /// <summary>
        /// Identifies the <see cref="MinElementScale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinElementScaleProperty =
            DependencyProperty.Register("MinElementScale", typeof(double), typeof(C1HyperPanel),
                new PropertyMetadata(0.0, OnMinElementScalePropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating the minimum scale allowed for child elements of C1HyperPanel.
        /// </summary>
        public double MinElementScale
        {
            get { return (double)GetValue(MinElementScaleProperty); }
            set { SetValue(MinElementScaleProperty, value); }
        }

        private static void OnMinElementScalePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HyperPanel panel = d as C1HyperPanel;
            System.Diagnostics.Debug.Assert(panel != null);
            double oldValue = (double)e.OldValue;
            panel.OnMinElementScaleChanged(oldValue);
        }
        #endregion

        #region HorizontalContentAlignment

        /// <summary>
        /// Identifies the <see cref="HorizontalContentAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalContentAlignmentProperty =
            DependencyProperty.Register("HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(C1HyperPanel),
                new PropertyMetadata(HorizontalAlignment.Center, OnHorizontalContentAlignmentPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating the horizontal aligning of the content. 
        /// Has influence only when the desired sizes of the child elements are greater than the size of the C1HyperPanel.
        /// </summary>
        public HorizontalAlignment HorizontalContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }

        private static void OnHorizontalContentAlignmentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HyperPanel panel = d as C1HyperPanel;
            System.Diagnostics.Debug.Assert(panel != null);
            HorizontalAlignment oldEnumValue = (HorizontalAlignment)e.OldValue;
            HorizontalAlignment newEnumValue = (HorizontalAlignment)e.NewValue;
            if (newEnumValue != oldEnumValue)
            {
                panel.InvalidateMeasure();
            }
        }

        #endregion

        #region VerticalContentAlignment

        /// <summary>
        /// Identifies the <see cref="VerticalContentAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalContentAlignmentProperty =
            DependencyProperty.Register("VerticalContentAlignment", typeof(VerticalAlignment), typeof(C1HyperPanel),
                new PropertyMetadata(VerticalAlignment.Center, OnVerticalContentAlignmentPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating the vertical aligning of the content. 
        /// Has influence only when the desired sizes of the child elements are greater than the size of C1HyperPanel.
        /// </summary>
        public VerticalAlignment VerticalContentAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalContentAlignmentProperty); }
            set { SetValue(VerticalContentAlignmentProperty, value); }
        }

        private static void OnVerticalContentAlignmentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1HyperPanel panel = d as C1HyperPanel;
            System.Diagnostics.Debug.Assert(panel != null);
            VerticalAlignment oldEnumValue = (VerticalAlignment)e.OldValue;
            VerticalAlignment newEnumValue = (VerticalAlignment)e.NewValue;
            if (newEnumValue != oldEnumValue)
            {
                panel.InvalidateMeasure();
            }
        }

        #endregion

        #endregion dependency properties

        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.WPF.C1HyperPanel"/> class.
        /// </summary>
        public C1HyperPanel()
        {
            SetCustomDefaultValues();
        }

        #endregion ** ctor
    }
}
