using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.Silverlight
{
    /// <summary>
    /// A Util-Class to compute the corner radius for the edge of a Scroll-ContentPresenter compared to the ScrollBars (on a Horizontal or vertical basis).
    /// </summary>
    public class ScrollViewerCornerRadiusBuilder : ScrollViewerCornerRadiusBase
    {
        #region Dependency-Properties
        /// <summary>
        /// The DependencyProperty for the <see cref="Orientation"/>-Property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ScrollViewerCornerRadiusBuilder),
            new PropertyMetadata(Orientation.Horizontal, new PropertyChangedCallback((d, a) => (d as ScrollViewerCornerRadiusBuilder).UpdateOutput())));
        #endregion

        #region Fields
        /// <summary>
        /// Stores the backing field for the <see cref="Output"/>-Property.
        /// </summary>
        private CornerRadius? _output = null;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the orientation of the output CornerRadius.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets the output CornerRadius of this element.
        /// </summary>
        public CornerRadius Output
        {
            get 
            {
                // Cached until UpdateOutput clears it; the first read after a change recomputes
                // it.
                if (!_output.HasValue)
                {
                    // Horizontal keeps the right-hand corners and squares the bottom-right one
                    // while the horizontal scroll bar is Visible. Vertical keeps the bottom
                    // corners and squares the bottom-right one while the vertical scroll bar is
                    // Visible. Example: CornerRadius 4 on all corners, Horizontal, horizontal bar
                    // Visible gives (0, 4, 0, 0).
                    _output = Orientation == System.Windows.Controls.Orientation.Horizontal
                        ? new CornerRadius( //Orientation.Horizontal = Right side bottom corners
                                           0d,
                                           this.CornerRadius.TopRight,
                                           this.HorizontalScrollBarVisibility == System.Windows.Visibility.Visible ? 0 : this.CornerRadius.BottomRight,
                                           0)
                        : new CornerRadius(//Orientation.Vertical = Left Bottom bottom Corners
                                           0d,
                                           0d,
                                           this.VerticalScrollBarVisibility == System.Windows.Visibility.Visible ? 0 : this.CornerRadius.BottomRight,
                                           this.CornerRadius.BottomLeft);
                }

                return _output.GetValueOrDefault();
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Updates the output property.
        /// </summary>
        protected override void UpdateOutput()
        {
            // Cleared before raising, so handlers that read Output get the recomputed value, not
            // the stale one.
            this._output = null;
            RaisePropertyChanged("Output");

        }
        #endregion
    }
}
