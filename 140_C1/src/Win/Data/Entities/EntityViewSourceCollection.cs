using System;
using System.Linq;
using C1.Data.Entities;
using System.Collections.ObjectModel;

namespace C1.Win.Data.Entities
{
    /// <summary>
    /// Represents a collection of EntityViewSource objects.
    /// </summary>
    public class EntityViewSourceCollection : ObservableCollection<EntityViewSource>
    {
        /// <summary>
        /// Gets the EntityViewSource with the specified name.
        /// </summary>
        /// <param name="name">Name of the EntityViewSource to return</param>
        /// <returns>An EntityViewSource</returns>
        public EntityViewSource this[string name]
        {
            get
            {
                // Returns null when no view matches; if several share a name, the first in
                // collection order wins.
                return this.FirstOrDefault(x => string.Compare(x.Name, name, StringComparison.InvariantCultureIgnoreCase) == 0);
            }
        }
    }
}
