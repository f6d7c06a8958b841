using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Provides the base class for all events related to the selection date property change.
    /// </summary>
    public class PropertyChangeEventArgsBase : RoutedEventArgs
    {
        /// <summary>
        /// This identifies which dependency property changed, so one event type can serve several
        /// date properties.
        /// </summary>
        private readonly DependencyProperty _property;

        /// <summary>
        /// Constructs a new instance of the 
        /// <see cref="PropertyChangeEventArgsBase"/> class.
        /// </summary>
        /// <param name="property">The date property for the event.</param>
        public PropertyChangeEventArgsBase(DependencyProperty property)
        {
            _property = property;
        }

        /// <summary>
        /// Provides the property the event is raised for.
        /// </summary>
        public DependencyProperty Property
        {
            get
            {
                return _property;
            }
        }
    }
}
