namespace C1.Android.Chart
{
    /// <summary>
    /// Provides data for the changed event.
    /// </summary>
    public class DependencyPropertyChangedEventArgs
    {
        /// <summary>
        /// Only the new value is kept; the previous value is not part of these event args.
        /// </summary>
        internal object NewValue;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Android.Chart.DependencyPropertyChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newValue">The new value of the dependency property.</param>
        public DependencyPropertyChangedEventArgs(object newValue)
        {
            this.NewValue = newValue;
        }
    }
}
