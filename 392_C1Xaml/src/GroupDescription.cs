// Written from its callers (PropertyGroupDescription derives from it; the grid and IC1CollectionView's GroupDescriptions
// hold it): no part holds C1.Xaml's GroupDescription.
using System.ComponentModel;
using System.Globalization;

namespace C1.Xaml
{
    /// <summary>
    /// Describes how the items of a collection view are put into groups.
    /// </summary>
    public abstract class GroupDescription : INotifyPropertyChanged
    {
        /// <summary>Occurs when a property of the description changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises <see cref="PropertyChanged"/>.</summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Gets the name of the group an item belongs to at a grouping level.</summary>
        public abstract object GroupNameFromItem(object item, int level, CultureInfo culture);

        /// <summary>Gets whether an item's group name matches a group's name.</summary>
        public virtual bool NamesMatch(object groupName, object itemName)
        {
            return Equals(groupName, itemName);
        }
    }
}
