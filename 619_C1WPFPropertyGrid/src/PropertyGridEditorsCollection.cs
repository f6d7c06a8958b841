using System.Collections.ObjectModel;
using C1.DataCollection;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents a collection of <see cref="IPropertyGridEditor"/> instances.
    /// </summary>
    public class PropertyGridEditorsCollection : C1DataCollectionList<IPropertyGridEditor>
    {
        /// <summary>
        /// Initializes new instance of the <see cref="PropertyGridEditorsCollection"/> class.
        /// </summary>
		public PropertyGridEditorsCollection() : base(null)
        { }

        #region Override
        /// <summary>
        /// Gets collection view for the items in the source collection
        /// </summary>
        protected override IDataCollection<IPropertyGridEditor> DataCollection
        {
            // Each read of this property builds a new empty ObservableCollection wrapped as a data
            // collection, so no two reads share items; anything added through one instance is not
            // seen through the next.
            get { return new ObservableCollection<IPropertyGridEditor>().AsDataCollection();}
        }
        #endregion
    }
}
