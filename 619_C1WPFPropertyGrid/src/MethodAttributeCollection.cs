using System.Collections.ObjectModel;
using C1.DataCollection;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents a collection of <see cref="MethodAttribute"/> instances.
    /// </summary>
    public class MethodAttributeCollection : C1DataCollectionList<MethodAttribute>
    {
        /// <summary>
        /// Initializes new instance of the <see cref="MethodAttributeCollection"/> class.
        /// </summary>
        public MethodAttributeCollection() : base(null)
        { }

        #region Override
        /// <summary>
        /// Gets collection view for the items in the source collection
        /// </summary>
        protected override IDataCollection<MethodAttribute> DataCollection
        {
            // A new empty ObservableCollection is wrapped on each read, so the returned collection
            // is never the same instance across calls.
            get { return new ObservableCollection<MethodAttribute>().AsDataCollection(); }
        }
        #endregion
    }
}
