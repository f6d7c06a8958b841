/*
 * Represents a group header row in a grouped combo box list. It keeps the data collection group it
 * heads and its data index, shows the group key as its text, and looks up the group path for its
 * nesting level.
 */
using C1.DataCollection;
using System.Collections.Generic;

namespace C1.WPF.Input
{
    public class C1ComboBoxGroupItem : C1ComboBoxItem
    {
        IDataCollectionGroup<object, object> _group;

        public C1ComboBoxGroupItem() : base() { }

        public C1ComboBoxGroupItem(IDataCollectionGroup<object, object> group, int dataIndex)
      : base()
        {
            this.DataIndex = dataIndex;
            _group = group;
        }

        internal string GroupPath
        {
            get
            {
                IReadOnlyList<GroupDescription> groupDescriptions = ((IDataCollection<object>)ListView.DataCollection).GetGroupDescriptions();
       
                // Level indexes the grid's group descriptions; a level past the last description
                // gives null instead of throwing.
                return Level < groupDescriptions.Count ? groupDescriptions[Level].GroupPath : null;
            }
        }

        public string GroupText
        {
            get { return _group.Group.ToString(); }
        }
    }
}
