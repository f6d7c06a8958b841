using System;

namespace C1.WPF.Core
{
    /// <summary>
    /// Provides data for a property's changed event: its old and new value. Joined from the XAML library's copy
    /// (415_C1Xaml/src/PropertyChangedEventArgs.cs): no C1.WPF.Core part holds it.
    /// </summary>
    /// <typeparam name="T">Type of the property that had changed</typeparam>
    public class PropertyChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The new value of the property
        /// </summary>
        public T NewValue { get; set; }
        /// <summary>
        /// The old value of the property
        /// </summary>
        public T OldValue { get; set; }
    }

    /// <summary>
    /// Provides data for a property's changing event: its old value, the value it is about to take, and whether a
    /// handler cancels the change. Written from its callers (the accordion's expander): no part holds it.
    /// </summary>
    /// <typeparam name="T">Type of the property that is changing</typeparam>
    public class PropertyChangingEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The value the property is about to take
        /// </summary>
        public T NewValue { get; set; }
        /// <summary>
        /// The current value of the property
        /// </summary>
        public T OldValue { get; set; }
        /// <summary>
        /// Set by a handler to keep the old value
        /// </summary>
        public bool Cancel { get; set; }
    }
}
