using C1.DataCollection;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Creates a line of content that is connected to other items in the entity.
    /// </summary>
    public class ListViewGroupItem : ListViewItem
    {
        #region Private fields
        /// <summary>
        /// The corresponding IDataGroup value for the this group item.
        /// </summary>
        protected IDataCollectionGroup<object, object> _group;
        #endregion Private fields

        #region Ctor
        /// <summary>
        /// Create a <see cref="ListViewGroupItem"/> object.
        /// </summary>
        public ListViewGroupItem()
        { }

        /// <summary>
        /// Create a <see cref="ListViewGroupItem"/> object.
        /// </summary>
        /// <param name="group">The IDataCollection for this group item.</param>
        /// <param name="dataIndex">DataIndex of the group item.</param>
        public ListViewGroupItem(IDataCollectionGroup<object, object> group, int dataIndex)
            : base()
        {
            DataIndex = dataIndex;
            _group = group;
            // Content holds the group object itself, not a data item.
            Content = group;
        }
        #endregion Ctor

        #region Internal properties
        internal string GroupPath
        {
            get
            {
                // Requires ListView to be set; otherwise this throws.
                IReadOnlyList<GroupDescription> descriptions = ListView.DataCollection.GetGroupDescriptions();
                // Level picks the matching description, so level 0 uses the first. A level past
                // the last description gives null.
                if (Level < descriptions.Count)
                {
                    return descriptions[Level].GroupPath;
                }
                return null;
            }
        }
        #endregion Internal properties

        #region Public Properties

        /// <summary>
        /// Gets the group name representetive for this group level of the collection.
        /// </summary>
        public string GroupText => _group.Group.ToString();        
        #endregion Public Properties
    }
}
