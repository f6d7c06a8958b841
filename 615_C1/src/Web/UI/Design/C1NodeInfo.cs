/*
 * Holds what one editor tree node stands for: the object it edits, the item-kind description and
 * its displayed text. The multi-page editor form stores one in each node's Tag.
 */
namespace C1.Web.UI.Design
{
    public class C1NodeInfo
    {
        private C1ItemInfo _itemInfo;
        private object _element;
        private string _nodeText;

        /// <summary>
        /// Leaves all three values null, for callers that set the properties afterwards.
        /// </summary>
        public C1NodeInfo()
        {
        }

        public C1NodeInfo(object element, C1ItemInfo itemInfo, string nodeText)
        {
            _element = element;
            _itemInfo = itemInfo;
            _nodeText = nodeText;
        }

        public C1ItemInfo ItemInfo
        {
            get { return _itemInfo; }
            set { _itemInfo = value; }
        }

        public object Element
        {
            get { return _element; }
            set { _element = value; }
        }

        public string NodeText
        {
            get { return _nodeText; }
            set { _nodeText = value; }
        }
    }
}
