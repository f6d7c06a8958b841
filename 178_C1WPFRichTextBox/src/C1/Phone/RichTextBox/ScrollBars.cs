/*
 * Draws two thin bars over the panel as scroll position indicators, each sized and placed in
 * proportion to the viewport, extent and offset values. Every dependency property except Brush
 * invalidates arrangement when it changes, so the bars are moved in the next arrange pass.
 * ArrangeOverride creates the two rectangles on first use, copies the computed visibilities onto
 * them and arranges each bar only when its extent is positive. Each rectangle's fill is bound to
 * Brush, and the rectangle is added to Children through the dispatcher rather than directly.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.RichTextBox;

namespace C1.Phone.RichTextBox
{
    public class ScrollBars : Panel
    {
        /// <summary>
        /// Sizes and offsets default to 0, and an extent of 0 leaves the matching bar unarranged.
        /// The viewport and extent properties have private setters on their CLR wrappers.
        /// </summary>
        public static readonly DependencyProperty ViewportWidthProperty = 
            DependencyProperty.Register("ViewportWidth", typeof(double), typeof(ScrollBars), 
            new PropertyMetadata(0.0, OnPropertyChange));

        public static readonly DependencyProperty ViewportHeightProperty =
         DependencyProperty.Register("ViewportHeight", typeof(double), typeof(ScrollBars), 
         new PropertyMetadata(0.0, OnPropertyChange));

        public static readonly DependencyProperty ExtentWidthProperty =
            DependencyProperty.Register("ExtentWidth", typeof(double), typeof(ScrollBars), 
        new PropertyMetadata(0.0, OnPropertyChange));

        public static readonly DependencyProperty ExtentHeightProperty =
            DependencyProperty.Register("ExtentHeight", typeof(double), typeof(ScrollBars),
            new PropertyMetadata(0.0, OnPropertyChange));

        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(ScrollBars),
            new PropertyMetadata(0.0, OnPropertyChange));

        public static readonly DependencyProperty VerticalOffsetProperty =
DependencyProperty.Register("VerticalOffset", typeof(double), typeof(ScrollBars),
            new PropertyMetadata(0.0, OnPropertyChange));

        /// <summary>
        /// The horizontal bar starts collapsed and the vertical bar starts visible. A change to
        /// either one re-runs arrange, which copies it onto the matching rectangle.
        /// </summary>
        public static readonly DependencyProperty ComputedHorizontalScrollBarVisibilityProperty =
          DependencyProperty.Register("ComputedHorizontalScrollBarVisibility", typeof(Visibility), typeof(ScrollBars),
          new PropertyMetadata(Visibility.Collapsed, OnPropertyChange));


        public static readonly DependencyProperty ComputedVerticalScrollBarVisibilityProperty =
DependencyProperty.Register("ComputedVerticalScrollBarVisibility", typeof(Visibility), typeof(ScrollBars),
  new PropertyMetadata(Visibility.Visible, OnPropertyChange));

        /// <summary>
        /// Brush has no change callback because the rectangles follow it through their Fill
        /// binding. The default is black with an alpha of 128 out of 255.
        /// </summary>
        public static readonly DependencyProperty BrushProperty =
DependencyProperty.Register("Brush", typeof(Brush), typeof(ScrollBars),
 new PropertyMetadata(new SolidColorBrush(Color.FromArgb(128, 0, 0, 0))));


        /// <summary>
        /// BarWidth is the thickness of each bar, 3 by default. BarMargin is the gap between a bar
        /// and the right or bottom edge, 1 by default.
        /// </summary>
        public static readonly DependencyProperty BarWidthProperty =
DependencyProperty.Register("BarWidth", typeof(double), typeof(ScrollBars),
  new PropertyMetadata(3.0, OnPropertyChange));

        public static readonly DependencyProperty BarMarginProperty =
DependencyProperty.Register("BarMargin", typeof(double), typeof(ScrollBars),
  new PropertyMetadata(1.0, OnPropertyChange));

        public double ViewportWidth
        {
            get { return (double)GetValue(ViewportWidthProperty); }
            private set { SetValue(ViewportWidthProperty, value); }
        }
        public double ViewportHeight
        {
            get { return (double)GetValue(ViewportHeightProperty); }
            private set { SetValue(ViewportHeightProperty, value); }
        }
        public double ExtentWidth
        {
            get { return (double)GetValue(ExtentWidthProperty); }
            private set { SetValue(ExtentWidthProperty, value); }
        }
        public double ExtentHeight
        {
            get { return (double)GetValue(ExtentHeightProperty); }
            private set { SetValue(ExtentHeightProperty, value); }
        }
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }
        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        public Visibility ComputedHorizontalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedHorizontalScrollBarVisibilityProperty); }
            set { SetValue(ComputedHorizontalScrollBarVisibilityProperty, value); }
        }

        public Visibility ComputedVerticalScrollBarVisibility
        {
            get { return (Visibility)GetValue(ComputedVerticalScrollBarVisibilityProperty); }
            set { SetValue(ComputedVerticalScrollBarVisibilityProperty, value); }
        }

        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        public double BarWidth
        {
            get { return (double)GetValue(BarWidthProperty); }
            set { SetValue(BarWidthProperty, value); }
        }
        public double BarMargin
        {
            get { return (double)GetValue(BarMarginProperty); }
            set { SetValue(BarMarginProperty, value); }
        }

        /// <summary>
        /// This callback is only registered on ScrollBars properties, so the cast matches the
        /// sender.
        /// </summary>
        private static void OnPropertyChange(object s, DependencyPropertyChangedEventArgs a)
        {
            ((ScrollBars)s).InvalidateArrange();
        }

        /// <summary>
        /// Both rectangles stay null until the first arrange outside design mode.
        /// </summary>
        Rectangle _horizontal, _vertical;

        protected override Size ArrangeOverride(Size finalSize)
        {
            // In design mode no rectangles are created, so nothing is drawn.
            if (DesignerProperties.GetIsInDesignMode(this)) return base.ArrangeOverride(finalSize);
            if (_horizontal == null) _horizontal = CreateRectangle();
            if (_vertical == null) _vertical = CreateRectangle();


            _horizontal.Visibility = ComputedHorizontalScrollBarVisibility;
            _vertical.Visibility = ComputedVerticalScrollBarVisibility;

            // For example, with a panel height of 300, ExtentHeight 1000, ViewportHeight 300 and
            // VerticalOffset 500, the bar's top is 500/1000*300 = 150 and its length is
            // 300/1000*300 = 90. Its x position is Width - 3 - 1 with the default sizes. The
            // extent check avoids dividing by zero.
            if (ExtentHeight > 0) _vertical.Arrange(new Rect(finalSize.Width - BarWidth - BarMargin, 
                VerticalOffset / ExtentHeight * finalSize.Height, BarWidth, 
                ViewportHeight / ExtentHeight * finalSize.Height));

            // This mirrors the vertical case on the x axis. The bar's left edge and length scale
            // the horizontal offset and viewport against ExtentWidth, and it sits BarWidth +
            // BarMargin above the bottom edge.
            if (ExtentWidth > 0) _horizontal.Arrange(new Rect(
                HorizontalOffset / ExtentWidth * finalSize.Width,
                finalSize.Height - BarWidth - BarMargin,
                ViewportWidth / ExtentWidth * finalSize.Width, BarWidth));

            return base.ArrangeOverride(finalSize);
        }

        Rectangle CreateRectangle()
        {
            var rect = new Rectangle();
            // Binding to Brush with this panel as source lets a later Brush change recolor both
            // bars without a new arrange.
            rect.SetBinding(Rectangle.FillProperty, new Binding("Brush") { Source = this });
            // The add is queued on the dispatcher, so Children is not changed while the arrange
            // pass that created the rectangle is still running.
            DispatcherEx.BeginInvoke(this.Dispatcher, new Action(() => Children.Add(rect)));
            return rect;
        }
    }
}
