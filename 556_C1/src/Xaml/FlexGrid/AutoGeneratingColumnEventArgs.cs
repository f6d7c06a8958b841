using System.ComponentModel;
using System.Reflection;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Provides arguments for the <see cref="BrateTra.AutoGeneratingColumn"/> event.
    /// </summary>
    public class AutoGeneratingColumnEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGeneratingColumnEventArgs"/> class.
        /// </summary>
        /// <param name="property">The .NET property that is bound to the column being generated.</param>
        /// <param name="column">The column being generated.</param>
        public AutoGeneratingColumnEventArgs(PropertyInfo property, Column column)
        {
            Property = property;
            Column = column;
        }

        /// <summary>
        /// Gets the .NET property that is bound to the column being generated.
        /// </summary>
        public PropertyInfo Property { get; private set; }

        /// <summary>
        /// Gets or sets the column that was generated.
        /// If this property is set to null within the event,
        /// the column will be discarded.
        /// </summary>
        public Column Column { get; set; }
    }

 }
