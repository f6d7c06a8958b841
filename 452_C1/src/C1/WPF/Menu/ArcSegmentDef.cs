using System.ComponentModel;
using System.Windows;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Defines the dependency properties (with change notifications) for the <see cref="System.Windows.Media.ArcSegment"/>.
    /// </summary>
    public class ArcSegmentDef : INotifyPropertyChanged
    {
        #region private fields

        /// <summary>
        /// These back plain CLR properties that notify through INotifyPropertyChanged, not
        /// dependency properties.
        /// </summary>
        private Size _size;
        private Point _startPoint;
        private Point _endPoint;

        #endregion

        #region public

        /// <summary>
        /// Defines the size of the arc segment.
        /// </summary>
        public Size Size
        {
            get
            {
                return _size;
            }
            set
            {
                // Every set raises PropertyChanged, even when the value is unchanged, so bound
                // arcs refresh on each assignment.
                _size = value;
                OnPropertyChanged(nameof(Size));
            }
        }

        /// <summary>
        /// Defines the start point of the arc segment.
        /// </summary>
        public Point StartPoint
        {
            get
            {
                return _startPoint;
            }
            set
            {
                _startPoint = value;
                OnPropertyChanged(nameof(StartPoint));
            }
        }

        /// <summary>
        /// Defines the end point of the arc segment.
        /// </summary>
        public Point EndPoint
        {
            get
            {
                return _endPoint;
            }
            set
            {
                _endPoint = value;
                OnPropertyChanged(nameof(EndPoint));
            }
        }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name comes from nameof, so renaming a property keeps its notifications matching.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(
                        this,
                        new PropertyChangedEventArgs(propName));
            }
        }
        #endregion
    }
}
