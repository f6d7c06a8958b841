using C1.DataCollection;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Represents the each items in the group of C1ListView.
    /// </summary>
    public class ListViewGroupItem : ListViewItem
    {
        ///<summary>
        ///Internal group
        ///</summary>
        protected IDataCollectionGroup<object, object> _group;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewGroupItem"/> class.
        /// </summary>
        public ListViewGroupItem()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewGroupItem"/> class.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="dataIndex">Index of the data.</param>
        public ListViewGroupItem(IDataCollectionGroup<object, object> group, int dataIndex)
        {
            this.DataIndex = dataIndex;
            _group = group;
            Content = group;
        }

        internal string GroupPath
        {
            get
            {
                var descriptions = ListView.DataCollection.GetGroupDescriptions();
                // Level picks the group description for this depth, e.g. a top group at level 0
                // uses description 0; deeper levels get null. Needs ListView assigned.
                if (Level < descriptions.Count)
                    return descriptions[Level].GroupPath;

                return null;
            }
        }

        /// <summary>
        /// Gets group text.
        /// </summary>
        public string GroupText => _group.Group.ToString();
    }
}
