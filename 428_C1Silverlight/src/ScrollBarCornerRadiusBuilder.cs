using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace C1.Silverlight
{
    /// <summary>
    /// A Util-class that outputs the computed CornerRadius-Property for a Control based on what it has (e.g. ScrollBars and Buttons).
    /// </summary>
    public class ScrollBarCornerRadiusBuilder : FrameworkElement, INotifyPropertyChanged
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
            // the snapshot it was built from. If another thread changed it meanwhile, the loop
            // retries with the fresh value.
            add { PropertyChangedEventHandler f, g; do { f = _propertyChanged; g = (PropertyChangedEventHandler)Delegate.Combine(f, value); } while (f != System.Threading.Interlocked.CompareExchange(ref _propertyChanged, g, f)); }
            // Same retry scheme for unsubscribe. Removing a handler that was never added yields
            // the same list, so the swap goes through without change.
            remove { PropertyChangedEventHandler f, g; do { f = _propertyChanged; g = (PropertyChangedEventHandler)Delegate.Remove(f, value); } while (f != System.Threading.Interlocked.CompareExchange(ref _propertyChanged, g, f)); }
        }
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/>-Event based on a Property Name.
        /// </summary>
        /// <param name="propertyName">The name of the Property the Event should be raised for.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised and no event args are allocated.
            if (_propertyChanged != null)
            {
                // The name is raised as given; this class only ever raises "Output".
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Dependency-Properties
        ///  <summary>
        /// The DependencyProperty for the <see cref="TopLeft"/>-Property.
        ///  </summary>
        public static readonly DependencyProperty TopLeftProperty =
            DependencyProperty.Register("TopLeft", typeof(bool), typeof(ScrollBarCornerRadiusBuilder),
            new PropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        ///  <summary>
        /// The DependencyProperty for the <see cref="TopRight"/>-Property.
        ///  </summary>
        public static readonly DependencyProperty TopRightProperty =
            DependencyProperty.Register("TopRight", typeof(bool), typeof(ScrollBarCornerRadiusBuilder),
            new PropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        ///  <summary>
        /// The DependencyProperty for the <see cref="BottomLeft"/>-Property.
        ///  </summary>
        public static readonly DependencyProperty BottomLeftProperty =
            DependencyProperty.Register("BottomLeft", typeof(bool), typeof(ScrollBarCornerRadiusBuilder),
            new PropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        ///  <summary>
        /// The DependencyProperty for the <see cref="BottomRight"/>-Property.
        ///  </summary>
        public static readonly DependencyProperty BottomRightProperty =
            DependencyProperty.Register("BottomRight", typeof(bool), typeof(ScrollBarCornerRadiusBuilder),
            new PropertyMetadata(false, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        ///  <summary>
        /// The DependencyProperty for the <see cref="ScrollBarCornerRadius"/>-Property.
        ///  </summary>
        public static readonly DependencyProperty ScrollBarCornerRadiusProperty =
            DependencyProperty.Register("ScrollBarCornerRadius", typeof(CornerRadius), typeof(ScrollBarCornerRadiusBuilder),
            new PropertyMetadata(default(CornerRadius), new PropertyChangedCallback(OnDependencyPropertyChanged)));

        ///  <summary>
        /// The DependencyProperty for the <see cref="ButtonCornerRadius"/>-Property.
        ///  </summary>
        public static readonly DependencyProperty ButtonCornerRadiusProperty =
            DependencyProperty.Register("ButtonCornerRadius", typeof(CornerRadius), typeof(ScrollBarCornerRadiusBuilder),
            new PropertyMetadata(default(CornerRadius), new PropertyChangedCallback(OnDependencyPropertyChanged)));
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value that indicates wether the top-left corner is present or not.
        /// </summary>
        public bool TopLeft
        {
            get { return (bool)GetValue(TopLeftProperty); }
            // Bindings and styles set the value through SetValue directly and bypass this setter,
            // so reactions to changes belong in the property-changed callback, not here.
            set { SetValue(TopLeftProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates wether the top-right corner is present or not.
        /// </summary>
        public bool TopRight
        {
            get { return (bool)GetValue(TopRightProperty); }
            set { SetValue(TopRightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates wether the bottom-left corner is present or not.
        /// </summary>
        public bool BottomLeft
        {
            get { return (bool)GetValue(BottomLeftProperty); }
            set { SetValue(BottomLeftProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates wether the bottom-right corner is present or not.
        /// </summary>
        public bool BottomRight
        {
            get { return (bool)GetValue(BottomRightProperty); }
            set { SetValue(BottomRightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius of the scroll bars.
        /// </summary>
        public CornerRadius ScrollBarCornerRadius
        {
            get { return (CornerRadius)GetValue(ScrollBarCornerRadiusProperty); }
            set { SetValue(ScrollBarCornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius of the buttons.
        /// </summary>
        public CornerRadius ButtonCornerRadius
        {
            get { return (CornerRadius)GetValue(ButtonCornerRadiusProperty);}
            set { SetValue(ButtonCornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets the corner radius of the element.
        /// </summary>
        public CornerRadius Output
        {
            get
            {
                // Output is a plain computed property, so a change of any of the six dependency
                // properties raises PropertyChanged for "Output" to refresh bindings. A corner
                // flagged true takes the larger of the scroll bar and button radius; an unflagged
                // corner uses the button radius alone. Example: scroll bar 6 and button 2 give 6
                // when flagged and 2 when not. The CornerRadius constructor takes TopLeft,
                // TopRight, BottomRight, BottomLeft in that order, hence BottomRight before
                // BottomLeft. The value is recomputed on every read.
                return new CornerRadius(TopLeft ? Math.Max(ScrollBarCornerRadius.TopLeft, ButtonCornerRadius.TopLeft) : ButtonCornerRadius.TopLeft,
                                        TopRight ? Math.Max(ScrollBarCornerRadius.TopRight, ButtonCornerRadius.TopRight) : ButtonCornerRadius.TopRight,
                                        BottomRight ? Math.Max(ScrollBarCornerRadius.BottomRight, ButtonCornerRadius.BottomRight) : ButtonCornerRadius.BottomRight,
                                        BottomLeft ? Math.Max(ScrollBarCornerRadius.BottomLeft, ButtonCornerRadius.BottomLeft) : ButtonCornerRadius.BottomLeft);
            }
        }
        #endregion

        #region Event-Handlers
        /// <summary>
        /// Handles the ValueChanged-Event of a DependencyProperty.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
        {
            (d as ScrollBarCornerRadiusBuilder).RaisePropertyChanged("Output");
        }
        #endregion
    }
}
