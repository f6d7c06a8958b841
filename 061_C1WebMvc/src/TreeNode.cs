using System.Collections.Generic;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies the node definition for the TreeView control.
    /// </summary>
    public class TreeNode
    {
        /// <summary>
        /// Never called; TreeNode relies on the default constructor, so Level is 0 and IsChecked is
        /// false.
        /// </summary>
        void Initialize()
        {
        }

        /// <summary>
        /// Indicates the level of the node, which is the depth of the node in the tree.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Represents the check state of node.
        /// </summary>
        public bool IsChecked { get; set; }

        Dictionary<string, object> _dataItem;
        /// <summary>
        /// Dictionary of data item corrsponding to this node.
        /// </summary>
        [JsonConverter(typeof(PascalCaseJsonConverter))]
        public Dictionary<string, object> DataItem { get { return _GetDataItem(); } }

        Dictionary<string, object> _GetDataItem()
        {
            // Created on first access, so DataItem is never null; it has no setter, so entries are
            // added to this dictionary.
            return _dataItem ?? (_dataItem = new Dictionary<string, object>());
        }
    }
}
