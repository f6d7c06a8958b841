// the progress bar's template settings of C1.WPF.Core, joined from the older C1.WPF assembly's copy (618_C1WPF/src/C1ProgressBarTemplateSettings.cs): no C1.WPF.Core
// part holds it.
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Core
{   
    /// <summary>
    /// Supplies the width-dependent numbers a theme template binds to for the indeterminate
    /// animation. Every value is recomputed on each read from the bar's current ActualWidth,
    /// Padding, BorderThickness and range, so nothing is cached here.
    /// </summary>
    public class C1ProgressBarTemplateSettings : INotifyPropertyChanged
    {
        #region Fields
        private C1ProgressBar _progressBar;       
        #endregion Fields

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

        }

        #endregion Events

        public double IndicatorWidth
        {
            get
            {
                return CalculateProgressBarIndicatorLength();
            }
        }

        public double EllipseDiameter
        {
            get
            {
                return GetEllipseDiameter();
            }
        }

        public double EllipseOffset
        {
            get
            {
                return GetEllipseOffset();
            }
        }

        public double ContainerAnimationStartPosition
        {
            get
            {
                return ComputeContainerAnimationStartPosition();
            }
        }

        public double ContainerAnimationEndPosition
        {
            get
            {
                return ComputeContainerAnimationEndPosition();
            }
        }

        public double EllipseAnimationWellPosition
        {
            get
            {
                return ComputeEllipseAnimationWellPosition();
            }
        }

        public double EllipseAnimationEndPosition
        {
            get
            {
                return ComputeEllipseAnimationEndPosition();
            }
        }

        public double IndicatorLengthDelta
        {
            get
            {
                return ComputeProgressBarIndicatorLengthDelta();
            }
        }

        #region Ctor
        internal C1ProgressBarTemplateSettings(C1ProgressBar progressBar)
        {
            _progressBar = progressBar;
            // All width-based properties are raised together, because each getter reads
            // ActualWidth, so bindings must refresh after every resize.
            _progressBar.SizeChanged += (s,e) =>
                {
                    RaisePropertyChanged("EllipseDiameter");
                    RaisePropertyChanged("EllipseOffset");
                    RaisePropertyChanged("ContainerAnimationStartPosition");
                    RaisePropertyChanged("ContainerAnimationEndPosition");
                    RaisePropertyChanged("EllipseAnimationWellPosition");
                    RaisePropertyChanged("EllipseAnimationEndPosition");
                    RaisePropertyChanged("IndicatorLengthDelta");
                    RaisePropertyChanged("IndicatorWidth");
                    // The clip is rebuilt on every resize so animated ellipses that move outside
                    // the bar stay hidden; a clip left at the old size would cut off or expose
                    // content.
                    _progressBar.Clip = new RectangleGeometry { Rect = new Rect(0, 0, _progressBar.ActualWidth, _progressBar.ActualHeight) };
                };
            // Only the indicator width depends on Value; the other properties depend only on size.
            _progressBar.ValueChanged += (s, e) =>
            {
                RaisePropertyChanged("IndicatorWidth");
                
            };
        }
        #endregion Ctor
        #region Methods
        private double CalculateProgressBarIndicatorLength()
        {
            Thickness p = _progressBar.Padding;
            Thickness b = _progressBar.BorderThickness;
            // The usable track width is clamped at zero so large padding or borders on a narrow
            // bar cannot give a negative length.
            double w = System.Math.Max(0d, _progressBar.ActualWidth - p.Left - p.Right - b.Left - b.Right);
            // Scales the track by the value's fraction of the range. Example: track 200, Minimum
            // 0, Maximum 100, Value 25 gives 50. When Maximum equals Minimum the division is by
            // zero and yields NaN or infinity.
            return w * (_progressBar.Value - _progressBar.Minimum) / (_progressBar.Maximum - _progressBar.Minimum);
        }

        private double ComputeContainerAnimationEndPosition()
        {
            // Example: width 230 gives 230 / 2.297677 - 50.5, which is about 49.6.
            return _progressBar.ActualWidth / 2.297677 + ComputeContainerAnimationStartPosition();
        }

        private double ComputeContainerAnimationStartPosition()
        {
            // Widths of 180 or less and widths above 280 use fixed offsets. Widths from 181
            // through 280 fall through to the middle value, and the same three width bands are
            // used for the diameter and the offset.
            if (_progressBar.ActualWidth <= 180)
            {
                return -34;
            }
            else if (_progressBar.ActualWidth > 280)
            {
                return -63;
            }
            return -50.5;
        }

        private double ComputeEllipseAnimationEndPosition()
        {
            return ComputeEllipseAnimationWellPosition() * 2;
        }

        private double ComputeEllipseAnimationWellPosition()
        {
            // The well position is one third of the width, and the end position is twice that.
            // Example: width 300 gives 100 and 200.
            return _progressBar.ActualWidth / 3.0;
        }

        private double ComputeProgressBarIndicatorLengthDelta()
        {
            return _progressBar.ActualWidth * 0;
        }

        private double GetEllipseDiameter()
        {
	        if (_progressBar.ActualWidth <= 180)
	        {
		        return 4;
	        }
	        else if (_progressBar.ActualWidth > 280)
	        {
		        return 6;
	        }
	        return 5;

        }

        private double GetEllipseOffset()
        {
	        if (_progressBar.ActualWidth <= 180)
	        {
		        return 4;
	        }
	        else if (_progressBar.ActualWidth > 280)
	        {
		        return 9;
	        }
	        return 7;
        }
        #endregion Methods
    }
}
