using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Base class for representing links to items in DictionaryItem.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]		
	[EditorBrowsable(EditorBrowsableState.Never)]
	[C1ClassSerialization(true)]
	internal abstract class DictionaryItemLink
	{
		/// <summary>
		/// Owner of the item. Generally represents the render object  that contains bitmap.
		/// </summary>
		[C1ParentReference]
		private IDictionaryItemLinkOwner	_owner;
		/// <summary>
		/// The name of the object to which the link refers.
		/// </summary>
		[XmlAttribute("Name")]
		private string						_itemName;
		/// <summary>
		/// The image object to which the link refers.
		/// </summary>
		private object						_data;

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryItemLink"/> class.
		/// </summary>
		internal DictionaryItemLink()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryItemLink"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public DictionaryItemLink(IDictionaryItemLinkOwner owner)
		{
			// A link made without an owner can never resolve ItemName, because GetItemData in the
			// shown subclasses needs the owner.
			_owner = owner;
		}

		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		protected object DataInt
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}

		#region helper methods
		/// <summary>
		/// Implementation of GetItemData.
		/// </summary>
		/// <returns>Link data.</returns>
		protected abstract object GetItemData();

		/// <summary>
		/// Copies the state of the object from the specified DictionaryItemLink object.
		/// </summary>
		/// <param name="source">DictionaryItemLink object that is the source of values to be assigned to this instance.</param>
		public virtual void AssignFrom(DictionaryItemLink source)
		{
			// copy link data
			this._data = source._data;
			// check
			if(_data == null)
			{
				// A link holds either inline data or a name, never both; the name is copied only
				// when the source has no inline data.
				this._itemName = source._itemName;
			}
			else
			{
				_itemName = null;
			}
		}
		#endregion

		#region public members
		/// <summary>
		/// Gets a reference to the object that contains Data object, generally it is C1PrintDocument object.
		/// </summary>
		public IDictionaryItemLinkOwner Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Gets or sets data object. The object is not saved when document is being serialized.
		/// </summary>
		public object Data
		{
			get
			{
				// check
				if(_data == null) 
				{
					// With no inline data, the value comes from the owner's dictionary through
					// ItemName on every read, so renaming a dictionary item breaks the link.
					return GetItemData();
				} 
				else 
				{
					return _data;
				}
			}
			set
			{
				this._data = value;
				// Inline data and a dictionary name exclude each other; setting one clears the
				// other.
				this._itemName = null;
			}
		}

		/// <summary>
		/// Gets or sets the name of the <see cref="DictionaryItem"/> in the dictionary.
		/// </summary>
		public string ItemName
		{
			get
			{
				return _itemName;
			}
			set
			{
				_itemName = value;
				// Setting a name drops inline data so reads go to the dictionary.
				_data = null;
			}
		}
		#endregion
	}
}
