using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace C1.Silverlight
{
    /// <summary>
    /// A util-class to compute a CornerRadiusOutput based on an element's CornerRadius and it's ScrollBar/ButtonVisibility.
    /// </summary>
    public abstract class ScrollViewerCornerRadiusBase : FrameworkElement, INotifyPropertyChanged
    {
        #region INPC-Impl

        /// <summary>
        /// The backing field for the <see cref="PropertyChanged"/>-Event.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        { // Add/remove via compareExchange to prevent locks
            // Lock-free subscribe: the combined list is swapped in only if the field still holds
            // the snapshot it was built from; otherwise the loop retries with the fresh value.
            add { PropertyChangedEventHandler f, g; do { f = _propertyChanged; g = (PropertyChangedEventHandler)Delegate.Combine(f, value); } while (f != System.Threading.Interlocked.CompareExchange(ref _propertyChanged, g, f)); }
            // Same retry scheme for unsubscribe; removing a handler that was never added leaves
            // the list unchanged.
            remove { PropertyChangedEventHandler f, g; do { f = _propertyChanged; g = (PropertyChangedEventHandler)Delegate.Remove(f, value); } while (f != System.Threading.Interlocked.CompareExchange(ref _propertyChanged, g, f)); }
        }
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/>-Event based on a Property Name.
        /// </summary>
        /// <param name="propertyName">The name of the Property the Event should be raised for.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // No subscribers: nothing is raised.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Dependency-Properties
        /// <summary>
        /// The DependencyProperty for the <see cref="CornerRadius"/>-Property
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = 
            DependencyProperty.Register(
                "CornerRadius", typeof(CornerRadius), typeof(ScrollViewerCornerRadiusBase),
                new PropertyMetadata(default(CornerRadius), new PropertyChangedCallback((d, a) => (d as ScrollViewerCornerRadiusBase).UpdateOutput())));

        /// <summary>
        /// The DependencyProperty for the <see cref="VerticalScrollBarVisibility"/>-Property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = 
            DependencyProperty.Register(
                "VerticalScrollBarVisibility", typeof(Visibility), typeof(ScrollViewerCornerRadiusBase),
                new PropertyMetadata(Visibility.Collapsed, new PropertyChangedCallback((d, a) => (d as ScrollViewerCornerRadiusBase).UpdateOutput())));

        /// <summary>
        /// The DependencyProperty for the <see cref="HorizontalScrollBarVisibility"/>-Property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register(
                "HorizontalScrollBarVisibility", typeof(Visibility), typeof(ScrollViewerCornerRadiusBase),
                new PropertyMetadata(Visibility.Collapsed, new PropertyChangedCallback((d, a) => (d as ScrollViewerCornerRadiusBase).UpdateOutput())));
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of the <see cref="ScrollViewerCornerRadiusBase"/> class.
        /// </summary>
        public ScrollViewerCornerRadiusBase()
        {
            // Zero size so the element takes no layout space when placed in a control template.
            this.Width = this.Height = 0;
        }
        #endregion

        #region Abstract members
        /// <summary>
        /// When overriden in a derrived class, updates the output of the element based on it's CornerRadius and it's ScrollBar/ButtonVisibilities
        /// </summary>
        protected abstract void UpdateOutput();
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the CornerRadius of the element.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            // A change of this or either visibility property calls the derived UpdateOutput, so
            // derived classes must cope with being called before the other values are set.
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the vertical ScrollBar
        /// </summary>
        public Visibility VerticalScrollBarVisibility
        {
            get { return (Visibility)GetValue(VerticalScrollBarVisibilityProperty); }
            // Defaults to Collapsed. Silverlight has only Visible and Collapsed, and derived
            // classes treat only Visible as a shown scroll bar.
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the horizontal ScrollBar
        /// </summary>
        public Visibility HorizontalScrollBarVisibility
        {
            get { return (Visibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }
        #endregion
    }
}
