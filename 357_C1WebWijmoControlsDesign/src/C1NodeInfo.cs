namespace C1.Web.Wijmo.Controls.Design
{
	/// <summary>
	/// Summary description for C1NodeInfo.
	/// </summary>
	public class C1NodeInfo
	{
		/// <summary>
		/// Ties a tree node to the element it shows, that element's item description and its
		/// display text.
		/// </summary>
		private C1ItemInfo	_itemInfo;
		private object		_element;
		private string		_nodeText;

		/// <summary>
		/// Initializes a new instance of the C1NodeInfo class.
		/// </summary>
		public C1NodeInfo()
		{
		}

		/// <summary>
		/// Initializes a new instance of the C1NodeInfo class.
		/// </summary>
		/// <param name="element">Elenebt attached to node.</param>
		/// <param name="itemInfo">ItemInfo attached to node.</param>
		/// <param name="nodeText">NodeText attached to node.</param>
		public C1NodeInfo(object element, C1ItemInfo itemInfo, string nodeText)
		{
			// Stored as given; a node built with the parameterless constructor has all three
			// values null until set.
			_element	= element;
			_itemInfo	= itemInfo;
			_nodeText	= nodeText;
		}

		/// <summary>
		/// ItemInfo attached to node.
		/// </summary>
		public C1ItemInfo ItemInfo
		{
			get
			{
				return _itemInfo;
			}
			set
			{
				_itemInfo = value;
			}
		}

		/// <summary>
		/// Elenebt attached to node.
		/// </summary>
		public object Element
		{
			get
			{
				return _element;
			}
			set
			{
				_element = value;
			}
		}

		/// <summary>
		/// NodeText attached to node.
		/// </summary>
		public string NodeText
		{
			get
			{
				return _nodeText;
			}
			set
			{
				_nodeText = value;
			}
		}
	}
}
