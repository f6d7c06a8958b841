/*
 * Shows its content scaled down along one axis by a fraction, so the content appears partly
 * revealed. SlideDirection picks the axis: Left and Right shrink the width, Up and Down shrink the
 * height. Slide gives the fraction, and changing either property re-runs measure through its
 * callback. While Slide is below 1, arrange clips the control to its arranged bounds, so content
 * larger than the reduced size is cut off rather than drawn outside it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.Silverlight
{
    /// <summary>
    /// Displays content on single <see cref="ContentControl.Content"/> and display partialy this content based on <see cref="Slide"/> property value.
    /// </summary>
    public class C1SlideContentControl : ContentControl
    {
        /// <summary>
        /// Identifies the <see cref="SlideDirection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SlideDirectionProperty =
            DependencyProperty.Register("SlideDirection", typeof(C1ExpandDirection), typeof(C1SlideContentControl), new PropertyMetadata(C1ExpandDirection.Down, delegate(DependencyObject d, DependencyPropertyChangedEventArgs a)
                {
                    (d as C1SlideContentControl).InvalidateMeasure();
                }));
        
        /// <summary>
        /// Identifies the <see cref="Slide"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SlideProperty =
            DependencyProperty.Register("Slide", typeof(double), typeof(C1SlideContentControl), new PropertyMetadata(1.0, delegate(DependencyObject d, DependencyPropertyChangedEventArgs a)
                {
                    (d as C1SlideContentControl).InvalidateMeasure();
                }));
        public C1SlideContentControl()
        {
            // Stretch makes the content take the whole arranged area by default.
            this.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
            this.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
        }

        public C1ExpandDirection SlideDirection
        {
            get { return (C1ExpandDirection)GetValue(SlideDirectionProperty); }
            set { SetValue(SlideDirectionProperty, value); }
        }

        public double Slide
        {
            get { return (double)GetValue(SlideProperty); }
            set { SetValue(SlideProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var size=base.MeasureOverride(availableSize);
            // Only the size along the slide axis is scaled. Example: content wanting 200x100 with
            // Slide 0.25 measures as 200x25 when Down and as 50x100 when Left. Slide is not
            // clamped, so values above 1 enlarge the size.
            return new Size(size.Width * ((SlideDirection == C1ExpandDirection.Left || SlideDirection == C1ExpandDirection.Right) ? Slide : 1), size.Height * ((SlideDirection == C1ExpandDirection.Up || SlideDirection == C1ExpandDirection.Down) ? Slide : 1));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            finalSize = base.ArrangeOverride(finalSize);
            // Clip only while the content is partly hidden. At a Slide of 1 or more the clip is
            // removed so nothing is cut.
            if (Slide < 1)
            {
                RectangleGeometry r = new RectangleGeometry();
                r.Rect = new System.Windows.Rect(0, 0, finalSize.Width, finalSize.Height);                
                Clip = r;                
            }
            else
            {
                Clip = null;
            }
            return finalSize;
        }
    }
}
