using C1.WPF.Core;
using System.Windows;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Specifies the event data to change the value of a property.
    /// </summary>
    public class PropertyCommitChangesEventsArgs : CommitChangesEventsArgs
    {
        public PropertyCommitChangesEventsArgs()
            : base()
        { }

        /// <summary>
        /// Gets or sets the name of the property to change.
        /// </summary>
        public string PropertyName { get; internal set; }
    }
}
