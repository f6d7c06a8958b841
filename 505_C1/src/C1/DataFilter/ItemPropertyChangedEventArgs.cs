using System.ComponentModel;

namespace C1.DataFilter
{
    /// <summary>
    /// Provides event data for the change of an item property.
    /// </summary>
    public class ItemPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ItemPropertyChangedEventArgs.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        public ItemPropertyChangedEventArgs(string propertyName) : base(propertyName)
        {
        }

        /// <summary>
        /// Gets or sets whether the displayed data should be updated.
        /// </summary>
        public bool ApplyFilter { get; set; }
    }
}
