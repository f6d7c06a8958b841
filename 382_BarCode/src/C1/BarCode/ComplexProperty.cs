using System.ComponentModel;

namespace C1.BarCode
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a complex property that supports notifications when its properties are changed.
    /// </summary>
    public class ComplexProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is read twice, so a handler removed on another thread between the test
            // and the call can still be invoked.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the <paramref name="field"/> to the specified <paramref name="value"/>
        /// and raises the <see cref="PropertyChanged"/> event if the value changed.
        /// </summary>
        /// <param name="field">Can be a stored value or event.</param>
        /// <param name="value">The value to set the field to.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>True if the value changed; false if the values were equal.</returns>
        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Comparing with the default comparer keeps an unchanged assignment from raising a
            // notification.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            // The field is stored before the event is raised, so handlers that read the property
            // see the new value.
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
