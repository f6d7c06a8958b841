/*
 * Holds a description of a list viewer panel's visible region: its rectangle, a start and end
 * position, and the first and last visible item indices. Code in the assembly sets the values and
 * anyone can read them. Change notification goes through RaisePropertyChanged.
 */
namespace C1.Silverlight
{
    using System.ComponentModel;
    using System.Windows;

    internal class C1ListViewerViewport : INotifyPropertyChanged
    {
        #region [Variables]

        /// <summary>
        /// The panel this viewport describes, given once at construction.
        /// </summary>
        private C1ListViewerPanel _panel;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region [Constructor]

        internal C1ListViewerViewport(C1ListViewerPanel panel)
        {
            _panel = panel;
        }

        #endregion

        #region [Properties]

        /// <summary>
        /// Gets the size and position of the viewport.
        /// </summary>
        public Rect Dimensions
        {
            get;
            internal set;
        }

        public int StartPosition
        {
            get;
            internal set;
        }

        public int EndPosition
        {
            get;
            internal set;
        }

        public int FirstVisibleItem
        {
            get;
            internal set;
        }

        public int LastVisibleItem
        {
            get;
            internal set;
        }
        #endregion

        #region [Events]

        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it passes this viewport as the
        /// sender, along with the given property name.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (null != this.PropertyChanged)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
