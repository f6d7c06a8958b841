using System.Collections.ObjectModel;
using C1.DataCollection;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents a collection of <see cref="PropertyAttribute"/> instances.
    /// </summary>
    public class PropertyGridAttributeCollection : C1DataCollectionList<PropertyAttribute>
    {
        /// <summary>
        /// Initializes new instance of the <see cref="PropertyGridAttributeCollection"/> class.
        /// </summary>
        public PropertyGridAttributeCollection() : base(null)
        { }

        #region Override
        /// <summary>
        /// Gets collection view for the items in the source collection
        /// </summary>
        protected override IDataCollection<PropertyAttribute> DataCollection
        {
            // Every read returns a fresh, empty wrapper around a new ObservableCollection, so
            // callers that read this property twice get two unrelated collections.
            get { return new ObservableCollection<PropertyAttribute>().AsDataCollection(); }
        }
        #endregion
    }
}
