// Written for this assembly after the item description of the web controls' designers (357's C1ItemInfo), in the
// namespace that 615's item editor forms name.
namespace C1.Web.UI.Design
{
	using System.Drawing;

	/// <summary>
	/// Summary description for C1ItemInfo.
	/// </summary>
	public class C1ItemInfo
	{
		/// <summary>
		/// Holds what an item editor needs per item type: the type, whether it takes children, its
		/// node image and texts, and visibility and default flags.
		/// </summary>
		private object	_itemType;
		private bool	_enableChildItems;
		private Image	_nodeImage;
		private string  _contextMenuStripText;
		private string  _nodeText;
		private bool	_visible;
		private bool	_default;

		/// <summary>
		/// Initializes a new instance of the C1ItemInfo class.
		/// </summary>
		public C1ItemInfo()
		{
		}

		/// <summary>
		/// Initializes a new instance of the C1ItemInfo class.
		/// </summary>
		/// <param name="itemType">Actual type of item.</param>
		/// <param name="childItems">EnableChildItems property affector flag.</param>
		/// <param name="nodeImage">NodeImage property value.</param>
		/// <param name="defaultNodeText">NodeText default value.</param>
		/// <param name="contextMenuStripText">Text for representation in context menu.</param>
		public C1ItemInfo(object itemType
						, bool childItems
						, System.Drawing.Image nodeImage
						, string defaultNodeText
						, string contextMenuStripText
						, bool visible
						, bool defaultItem
						)
		{
			// Each argument is stored as given with no checks, so null image, text or type values
			// pass straight through to the properties.
			this._itemType				= itemType;
			this._enableChildItems		= childItems;
			this._nodeImage				= nodeImage;
			this._nodeText				= defaultNodeText;
			this._contextMenuStripText	= contextMenuStripText;
			this._visible				= visible;
			this._default				= defaultItem;

		}

		/// <summary>
		/// Actual type of item.
		/// </summary>
		public object ItemType
		{
			get
			{
				return this._itemType;
			}
			set
			{
				this._itemType = value;
			}
		}

		/// <summary>
		/// EnableChildItems property affector flag.
		/// </summary>
		public bool EnableChildItems
		{
			get
			{
				return this._enableChildItems;
			}
			set
			{
				this._enableChildItems = value;
			}
		}

		/// <summary>
		/// NodeImage property value.
		/// </summary>
		public System.Drawing.Image NodeImage
		{
			get
			{
				return this._nodeImage;
			}
			set
			{
				this._nodeImage = value;
			}
		}

		/// <summary>
		/// NodeText default value.
		/// </summary>
		public string DefaultNodeText
		{
			get
			{
				return this._nodeText;
			}
			set
			{
				this._nodeText = value;
			}
		}

		/// <summary>
		///  Text for representation in context menu.
		/// </summary>
		public string ContextMenuStripText
		{
			get
			{
				return this._contextMenuStripText;
			}
			set
			{
				this._contextMenuStripText = value;
			}
		}

		/// <summary>
		/// Visibility flag.
		/// </summary>
		public bool Visible
		{
			get
			{
				return this._visible;
			}
			set
			{
				this._visible = value;
			}
		}

		/// <summary>
		/// Plain flag set from the defaultItem constructor argument; this class places no rule on
		/// how many items carry it.
		/// </summary>
		public bool Default
		{
			get
			{
				return _default;
			}
			set
			{
				_default = value;
			}
		}
	}
}
