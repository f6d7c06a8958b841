using System;
using System.Windows.Data;

namespace C1.Silverlight.FlexGrid
{
    /// <summary>
    /// Provides data needed to handle the <see cref="BrateTraGroupPanel.PropertyGroupCreated" /> event.
    /// </summary>
    public class PropertyGroupCreatedEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="PropertyGroupDescription"/> that will be used as the basis for a group marker.
        /// </summary>
        /// <remarks>
        /// You needs to set a valid <see cref="PropertyGroupDescription"/> to add a new group marker.
        /// </remarks>
        public PropertyGroupDescription PropertyGroupDescription { get; set; }

        /// <summary>
        /// Gets the data type of the field being grouped.
        /// </summary>
        public Type DataType { get; private set; }

        // ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyGroupCreatedEventArgs"/> class.
        /// </summary>
        /// <param name="propName">Name of the property to group on.</param>
        /// <param name="dataType">Type of the data being grouped.</param>
        public PropertyGroupCreatedEventArgs(string propName, Type dataType)
        {
            // A default description on the property is set up front, so a handler can keep it,
            // replace it, or set it to null.
            PropertyGroupDescription = new PropertyGroupDescription(propName);
            DataType = dataType;
        }
    }
}
