/*
 * Keeps named resources (images and icons) in a per-document collection where each non-empty name
 * maps to at most one item. It also lets other objects refer to a resource either by holding its
 * data or by naming a dictionary entry. NamedCollection keeps a name-to-item map in step through
 * its insert, set and remove hooks and through NamedCollectionItem.SetName: CheckName registers a
 * name before it takes effect, and ReleaseName or removal frees it. Links resolve Data lazily:
 * stored data wins, otherwise GetItemData looks the item name up in the owner's Dictionary. Items
 * and links write their properties through numbered PropId codes, with derived classes starting at
 * 1001 and handing unknown codes to the base.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
	#region DictionaryItem

	[SmartAssembly.Attributes.DoNotObfuscate]
	[C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	internal abstract class DictionaryItem : NamedCollectionItem
	{
		#region constructor

		/// <summary>
		/// Leaves the name null; the public overload is the one that enforces a non-empty name.
		/// </summary>
		internal DictionaryItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DictionaryItem class.
		/// </summary>
		public DictionaryItem(string name)
		{
			// Rejects null and empty names up front. SetNameInt then stores the name without
			// registering it anywhere, since a new item has no owner yet.
			if (string.IsNullOrEmpty(name))
			{
				throw new Exception("Name of DictionaryItem can't be null or empty.");
			}
			this.SetNameInt(name);
		}

		#endregion constructor

		#region properties

		/// <summary>
		/// Gets the owner of this object.
		/// </summary>
		public Dictionary Owner
		{
			get
			{
				// Direct cast: if the item is owned by a NamedCollection that is not a Dictionary
				// this throws InvalidCastException, and with no owner it returns null.
				return (Dictionary)base.Owner;
			}
		}


		#endregion properties

		#region protected methods

		protected override void SetName(string newName)
		{
			// Adds the non-empty rule on top of the base rename, so a dictionary item can be
			// renamed but never unnamed. The check runs before base.SetName, so a rejected name
			// leaves the registration untouched.
			if (string.IsNullOrEmpty(newName))
			{
				throw new Exception("Name of DictionaryItem can't be null or empty.");
			}
			base.SetName(newName);
		}

		#endregion protected methods
	}
	#endregion DictionaryItem

	#region NamedCollectionItem

	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class NamedCollectionItem : IOwnedCollectionItem, ICloneable, FenleVelClient.NativeSerialization.IC1NativeSerializable
	{
		#region fields
#pragma warning disable 649
		/// <summary>
		/// Set through the IOwnedCollectionItem.Owner setter or from the parent object during
		/// native deserialization; SetName uses it to keep the owner's name map in step.
		/// </summary>
		[Serialization.C1ParentReference]
        NamedCollection _owner;
#pragma warning restore 649
		/// <summary>
		/// May be null. Name reports that as an empty string, while _serializeName and NS_Serialize
		/// see the raw value.
		/// </summary>
		string _name;
		/// <summary>
		/// Base property code range; derived classes start their codes at 1001 so the two ranges do
		/// not overlap in one stream.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

        /// <summary>
        /// An unique code representing a property.
        /// </summary>
        private enum PropId
        {
            /// <summary>
            /// A code for the method GetName()/SetName().
            /// </summary>
            Name = c_pidFirst,
        }
		#endregion fields

		#region abstract methods

		/// <summary>
		/// Copies type-specific content from source. Clone calls it on a fresh instance and copies
		/// the name afterwards, so implementations need not handle the name.
		/// </summary>
		public abstract void AssignFrom(NamedCollectionItem source);

		#endregion abstract methods

		#region ICloneable Members
		/// <summary>
		/// Clone this object.
		/// </summary>
		/// <returns>Cloned object.</returns>
		public NamedCollectionItem Clone()
		{
			// Looks up a parameterless constructor of the runtime type, public or not; a derived
			// type without one makes Clone throw NotSupportedException.
			System.Reflection.ConstructorInfo ci = this.GetType().GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new Type[] { }, null);
			if (ci == null)
			{
				throw new NotSupportedException();
			}
			NamedCollectionItem item = (NamedCollectionItem)ci.Invoke(null); 
			// The clone gets the name by a direct field copy that bypasses SetName, so nothing is
			// registered and the clone has no owner. Adding it to the source's collection while
			// the source is still there throws in OnInsert, since the name is already taken.
			item.AssignFrom(this);
			item._name = this._name;
			return item;
		}
		#endregion ICloneable Members

		#region properties

		/// <summary>
		/// Gets the owner of this object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public NamedCollection Owner
		{
			get
			{
				return _owner;
			}
		}
		/// <summary>
		/// Gets or sets name for this object.
		/// </summary>
		public string Name
		{
			get
			{
                // Null is reported as empty so callers can compare without null checks.
                return _name != null ? _name : String.Empty;
			}
			set
			{
				SetName(value);
			}
		}
        /// <summary>
        /// XML form of the name. Unlike Name it returns null for an unnamed item, and reading goes
        /// through SetName so the name is registered with the owner.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        private string _serializeName
        {
            get
            {
                return _name;
            }
            set
            {
                SetName(value);
            }
        }
        /// <summary>
        /// Returns true in every case, so under the ShouldSerialize convention the name is never
        /// skipped.
        /// </summary>
        private bool ShouldSerializeName()
        {
            return true;
        }
		#endregion properties

		#region protected methods

		/// <summary>
		/// Stores the name without checking, registering or releasing it, so the owner's name map
		/// is not updated; the constructor uses it while the item has no owner.
		/// </summary>
		protected void SetNameInt(string newName)
		{
			_name = newName;
		}
		protected virtual void SetName(string newName)
		{
			// Renaming to the current name returns early; otherwise CheckName would find the name
			// already registered to this item and throw.
			if (_name == newName)
				return;
			// Order matters. CheckName registers newName first and throws on a duplicate before
			// anything changes. ReleaseName then drops the old entry while _name still holds the
			// old name, and only after that is _name assigned. Example: renaming A to B adds
			// B->item, removes A->item, then sets _name to B. An empty new name skips
			// registration, so the item just becomes unnamed.
			if (newName != null && newName.Length > 0 && _owner != null)
			{
				_owner.CheckName(this, newName);
			}
			// The old name is freed, so it can be reused and no longer finds this item.
			if (_owner != null)
				_owner.ReleaseName(this);
			_name = newName;
		}

		#endregion protected methods

		#region IOwnedCollectionItem Members

		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			// The cast throws InvalidCastException for an owner that is not a NamedCollection; the
			// setter only stores the reference and registers no name.
			set
			{
                _owner = (NamedCollection)value;
			}
		}

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

		#region NativeSerialization
        internal virtual void NS_Serialize(C1WriterBase writer)
        {
			// An unnamed item writes no Name property, so on reading its name stays null.
			writer.WriteStringPropIfNotEmpty((int)PropId.Name, _name);
        }
        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            // The owner is taken from the parent object before the properties are read, so setting
            // Name below already checks and registers the name in that collection.
            _owner = (NamedCollection)reader.Serializer.ParentObject;
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }
        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            // Codes this level does not know are ignored here; derived classes handle their own
            // codes first and pass the rest down.
            PropId propId = (PropId)reader.PropId;
            switch (propId)
            {
				case PropId.Name:
					this.Name = reader.ReadString();
					break;
            }
        }

        #region IC1NativeSerializable Members

        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            NS_Serialize(writer);
        }
        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }

		#endregion IC1NativeSerializable Members
		#endregion NativeSerialization
	}
	#endregion NamedColectionItem

	#region Dictionary
	/// <summary>
	/// Named collection that reports DictionaryItem as its item type; Document is its owner as a
	/// C1PrintDocument, or null for any other owner.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class Dictionary : NamedCollection
	{
		#region constructor
		internal Dictionary()
			: base()
		{
		}
		internal Dictionary(ICollectionOwner owner)
			: base(owner)
		{
		}
		protected internal override Type GetItemType()
		{
			return typeof(DictionaryItem);
		}
		#endregion constructor
		#region Add/Remove
		public int Add(DictionaryItem di)
		{
			return AddInt(di);
		}
		public void Remove(DictionaryItem di)
		{
			RemoveInt(di);
		}
		#endregion Add/Remove

		#region properties
		public C1PrintDocument Document
		{
			get
			{
				return Owner as C1PrintDocument;
			}
		}
		public DictionaryItem this[string index]
		{
			get
			{
				// Null or empty names never match because unnamed items are not in the name map;
				// an unknown name returns null rather than throwing.
				if (index == null || index.Length == 0)
					return null;
				int idx = IndexOfName(index);
				if (idx >= 0)
					return (DictionaryItem)GetByIndex(idx);
				return null;
			}
		}
		public DictionaryItem this[int index]
		{
			get
			{
				return (DictionaryItem)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
		#endregion properties
	}
	#endregion Dictionary

	#region NamedCollection

	/// <summary>
    /// Defines a collection of items with a unique name.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class NamedCollection : OwnedCollection
	{
		#region fields
		/// <summary>
		/// Maps each registered non-empty name to its item. Null means no name has been registered
		/// yet; CheckName creates it on first use and OnClearComplete drops it.
		/// </summary>
		private Dictionary<string, NamedCollectionItem> _itemsById;
		#endregion fields
		#region ctor
		internal NamedCollection()
		{
		}
		/// <summary>
		/// Initializes a new instance of the NamedCollection class.
		/// </summary>
		/// <param name="owner"></param>
		public NamedCollection(ICollectionOwner owner)
			: base(owner)
		{
		}
		protected internal override Type GetItemType()
		{
			return typeof(NamedCollectionItem);
		}
		#endregion ctor

		#region protected methods

		protected override void OnClearComplete()
		{
			// After a clear no item remains, so the whole map is dropped rather than emptied, and
			// the next CheckName rebuilds it.
			_itemsById = null;
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (_itemsById != null)
			{
				// The name is removed after the base removal has finished. A rename while in the
				// collection already freed the old name (SetName calls ReleaseName), so the current
				// name is the one to remove.
				_itemsById.Remove(((NamedCollectionItem)value).Name);
			}
		}
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The replaced item's name is removed; OnSet has already registered the new item's
			// name, unless both have the same name, which then finds the new item.
			base.OnSetComplete(index, oldValue, newValue);
			string oldName = ((NamedCollectionItem)oldValue).Name;
			if (_itemsById == null)
				return;
			if (oldName != ((NamedCollectionItem)newValue).Name)
				_itemsById.Remove(oldName);
			else if (!string.IsNullOrEmpty(oldName))
				_itemsById[oldName] = (NamedCollectionItem)newValue;
		}
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);
			// Checking the name before the set completes means a duplicate name throws and the
			// insert or set does not happen. A replacement with the old item's name takes it over.
			if (((NamedCollectionItem)newValue).Name != ((NamedCollectionItem)oldValue).Name)
				CheckName((NamedCollectionItem)newValue, ((NamedCollectionItem)newValue).Name);
		}
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			// Registers the inserted item's name. An unnamed item is accepted and not registered,
			// so several unnamed items can coexist.
			CheckName((NamedCollectionItem)value, ((NamedCollectionItem)value).Name);
		}
		#endregion protected methods

		#region public methods

        internal bool ContainsItemName(string name)
        {
            // False when no name has ever been registered. Once the map exists, a null name throws
            // ArgumentNullException from Dictionary.ContainsKey.
            if (_itemsById == null)
            {
                return false;
            }
            return _itemsById.ContainsKey(name);
        }
		/// <summary>
		/// Registers newName for item as a side effect of the check, so it is to be called only
		/// when the name is really being taken. Empty names are neither checked nor registered.
		/// </summary>
		internal void CheckName(NamedCollectionItem item, string newName)
		{
			if (newName == null || newName.Length == 0)
				return;
			if (_itemsById == null)
				_itemsById = new Dictionary<string, NamedCollectionItem>();
			if (_itemsById.ContainsKey(newName))
			{
				throw new Exception(string.Format("Item with name [{0}] already exists.", newName));
			}
			else
			{
				_itemsById.Add(newName, item);
			}
		}
		internal void ReleaseName(NamedCollectionItem item)
		{
			NamedCollectionItem registered;
			// Removes the item's current name only when the map points to this very item. Example:
			// after a set replaced item X with item Y of the same name, the map points to Y, and
			// releasing X leaves Y's entry in place.
			if (_itemsById != null && !string.IsNullOrEmpty(item.Name) && _itemsById.TryGetValue(item.Name, out registered) && registered == item)
				_itemsById.Remove(item.Name);
		}
		/// <summary>
		/// Search item in collection by it's name.
		/// </summary>
		/// <param name="name">Name of the item.</param>
		/// <returns>Index of item</returns>
		public int IndexOfName(string name)
		{
			// Returns -1 for null or empty names, for an absent or empty map and for unknown
			// names; otherwise the map gives the item and base.IndexOf finds its position.
			if (name == null || name.Length == 0 || _itemsById == null || _itemsById.Count == 0)
				return -1;
			NamedCollectionItem item;
			if (!_itemsById.TryGetValue(name, out item))
				return -1;
			return base.IndexOf(item);
		}
		/// <summary>
		/// Search item in collection by it's name.
		/// </summary>
		/// <param name="name">Name of the item.</param>
		/// <returns>Named collection item</returns>
		public NamedCollectionItem FindByName(string name)
		{
			int index = IndexOfName(name);
			if (index >= 0)
				return (NamedCollectionItem)GetByIndex(index);
			return null;
		}
		#endregion public methods
	}
	#endregion NamedCollection

	#region DictionaryImage

	[SmartAssembly.Attributes.DoNotObfuscate]
	[C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	internal class DictionaryImage : DictionaryItem
	{
		#region fields
		Image _image;
		/// <summary>
		/// Same number as DictionaryIcon's; each hides the base constant, and both lie above the
		/// base range that starts at 1.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		/// <summary>
		/// An unique code representing a property.
		/// </summary>
		new private enum PropId
		{
			/// <summary>
			/// A code for the method GetImage()/SetImage().
			/// </summary>
			Image = c_pidFirst,
		}
		#endregion fields

		#region constructor

		public DictionaryImage()
		{
		}
		public DictionaryImage(string name)
			: base(name)
		{
		}
		public DictionaryImage(string name, Image image)
			: base(name)
		{
			// Stores the caller's image reference; AssignFrom is the path that makes a private
			// copy.
			_image = image;
		}

	
		#endregion constructor

		#region NativeSerialization
		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// The name is written first by the base, then the Image property only when an image is
			// set.
			writer.WriteImagePropIfNotNull((int)PropId.Image, _image);
		}
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			// Handles the Image code itself and hands every other code, including Name, to the
			// base class.
			PropId propId = (PropId)reader.PropId;
			switch (propId)
			{
				case PropId.Image:
					_image = reader.ReadImage();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
		#endregion NativeSerialization

		#region overrides

		#region xml serialization support
		[Serialization.C1C1dOnlySerializable]
        [Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
		[System.Xml.Serialization.XmlElement("Image")]
		C1.FenleVelClient.Serialization.C1DImageData _imageData
		{
			get
			{
				// XML form of the image: reading wraps _image in C1DImageData, and writing takes
				// its Image back into the field.
				return new C1.FenleVelClient.Serialization.C1DImageData(_image);
			}
			set
			{
				_image = value.Image;
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeImage()
		{
			return _image != null;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlImage()
		{
			return _image != null;
		}
		#endregion xml serialization support
		public override void AssignFrom(NamedCollectionItem source)
		{
			DictionaryImage di = source as DictionaryImage;
			// A source of another type leaves this item unchanged. Otherwise the image is cloned
			// so the two items do not share one Image object, and a null image is copied as null.
			if (di != null)
			{
				if (di._image == null)
					_image = null;
				else
					_image = (Image)(di._image.Clone());
			}
		}
		#endregion overrides
		#region properties


		/// <summary>
		/// Getter and setter use the stored reference directly, with no copy and no disposal of the
		/// previous image.
		/// </summary>
		public Image Image
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
			}
		}
		#endregion properties


	}
	#endregion DictionaryImage

	#region DictionaryIcon

	[C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class DictionaryIcon : DictionaryItem
	{
		#region fields
		System.Drawing.Icon _icon;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		/// <summary>
		/// An unique code representing a property.
		/// </summary>
		new private enum PropId
		{
			/// <summary>
			/// A code for the method GetIcon()/SetIcon().
			/// </summary>
			Icon = c_pidFirst,
		}
		#endregion fields

		#region constructor

		public DictionaryIcon()
		{
		}
		public DictionaryIcon(string name)
			: base(name)
		{
		}
		public DictionaryIcon(string name, System.Drawing.Icon icon)
			: base(name)
		{
			// Stores the caller's icon reference; AssignFrom is the path that makes a private
			// copy.
			_icon = icon;
		}


		#endregion constructor

		#region NativeSerialization
		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// Writes the Icon property only when an icon is set, after the base has written the
			// name.
			writer.WriteIconPropIfNotNull((int)PropId.Icon, _icon);
		}
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			// Handles the Icon code and hands every other code, including Name, to the base class.
			PropId propId = (PropId)reader.PropId;
			switch (propId)
			{
				case PropId.Icon:
					_icon = (System.Drawing.Icon)reader.ReadIcon();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
		#endregion NativeSerialization

		#region overrides

		#region xml serialization support
		[System.Xml.Serialization.XmlElement("Icon")]
		[Serialization.C1C1dOnlySerializable]
        [Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
		C1.FenleVelClient.Serialization.C1DIconData _iconData
		{
			get
			{
				return new C1.FenleVelClient.Serialization.C1DIconData(_icon);
			}
			set
			{
				_icon = value.Icon;
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeIcon()
		{
			return _icon != null;
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlIcon()
		{
			return _icon != null;
		}
		#endregion xml serialization support
		public override void AssignFrom(NamedCollectionItem source)
		{
			DictionaryIcon di = source as DictionaryIcon;
			// A source of another type leaves this item unchanged; otherwise the icon is cloned so
			// the items do not share one Icon object.
			if (di != null)
			{
				if (di._icon == null)
					_icon = null;
				else
					_icon = (System.Drawing.Icon)(di._icon.Clone());
			}
		}

		#endregion overrides

		#region properties


		public System.Drawing.Icon Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value;
			}
		}
		#endregion properties



	}
	#endregion DictionaryIcon

	#region DictionaryItemLink

	/// <summary>
	/// Reference to a dictionary resource that holds either inline data in _data or the name of a
	/// dictionary item in _itemName. The Data and ItemName setters each clear the other, and Data
	/// falls back to GetItemData for the named item when no inline data is stored.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	internal abstract class DictionaryItemLink : C1.FenleVelClient.NativeSerialization.IC1NativeSerializable
	{
		#region fields
		[Serialization.C1ParentReference]
#pragma warning disable 649
        private IDictionaryItemLinkOwner _owner;
#pragma warning restore 649
		object _data;

        [System.Xml.Serialization.XmlAttribute("Name")]
		string _itemName;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;

        /// <summary>
        /// An unique code representing a property.
        /// </summary>
        private enum PropId
        {
            /// <summary>
            /// A code for the method GetItemName()/SetItemName().
            /// </summary>
            ItemName = c_pidFirst,
        }
		#endregion fields

		#region constructor
        internal DictionaryItemLink()
        {

        }
		public DictionaryItemLink(IDictionaryItemLinkOwner owner)
		{
			_owner = owner;
		}
		#endregion constructor

        #region NativeSerialization

		/// <summary>
		/// Resolves ItemName against the owner's dictionary; the Data getter calls it only when no
		/// inline data is held.
		/// </summary>
		protected abstract object GetItemData();
		internal virtual bool ShouldSerialize()
        {
            // A link with neither a name nor inline data has nothing to write.
            return !string.IsNullOrEmpty(_itemName) || _data != null;
        }
        internal virtual void NS_Serialize(C1WriterBase writer)
        {
			// Only the item name is written here; derived classes write the inline data under
			// their own codes.
			writer.WriteStringPropIfNotEmpty((int)PropId.ItemName, _itemName);
        }
        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {	
            // Uses 'as', so a parent that is not an IDictionaryItemLinkOwner leaves the link
            // without an owner instead of throwing.
            _owner = reader.Serializer.ParentObject as IDictionaryItemLinkOwner;
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }
        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            PropId propId = (PropId)reader.PropId;
            switch (propId)
            {
                case PropId.ItemName:
					_itemName = reader.ReadString();
                    break;
            }
        }

        #region IC1NativeSerializable Members

        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            this.NS_Serialize(writer);
        }
        void C1.FenleVelClient.NativeSerialization.IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            this.NS_Deserialize(reader);
        }

        #endregion

        #endregion NativeSerialization

		#region properties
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

		public virtual void AssignFrom(DictionaryItemLink source)
		{
			// Copies inline data by reference, not by cloning. The item name is copied only when
			// there is no data, which keeps the one-or-the-other rule. Example: a source with data
			// D and name N yields data D and no name.
			_data = source._data;
			if (_data == null)
				_itemName = source._itemName;
			else
				_itemName = null;
		}


		/// <summary>
		/// Gets the owner of this object.
		/// </summary>
		public IDictionaryItemLinkOwner Owner
		{
			get 
			{
				return _owner;
			}
			internal set 
			{
				_owner = value;
			}
		}
		public C1PrintDocument Document
		{
			get
			{
				// Null when there is no owner or the owner has no dictionary; otherwise the
				// dictionary's owning document, which may itself be null.
				if (_owner == null || _owner.Dictionary == null)
					return null;
				return _owner.Dictionary.Document;
			}
		}
		/// <summary>
		/// Gets or sets data of this object.
		/// </summary>
		public object Data
		{
			get
			{
				// Inline data wins. Only when it is null is the named item looked up, and that
				// happens on every read, so renaming or removing the dictionary item changes the
				// result.
				if (_data == null)
					return GetItemData();
				return _data;
			}
			set
			{
				_data = value;
				// Setting data, even null, also clears the item name, so Data = null leaves the
				// link empty.
				_itemName = null;
			}
		}
		/// <summary>
		/// Gets or sets name of used item.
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
				// Naming an item drops any inline data so the name takes effect.
				_data = null;
			}
		}
		public bool HasData
		{
			get
			{
				// True when either inline data or a resolvable named item yields a non-null value.
				return Data != null;
			}
		}
		#endregion properties

	}
	#endregion DictionaryItemLink

	#region DictionaryImageLink
	[SmartAssembly.Attributes.DoNotObfuscate]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
    internal class DictionaryImageLink : DictionaryItemLink
	{
		#region enums definition
		/// <summary>
		/// SerializeCompression converts between this enum and C1.C1Zip.CompressionLevelEnum by
		/// numeric cast and uses this enum's names as XML text, so each number has to equal that of
		/// the matching library member.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscateType]
		private enum CompressionLevel
		{
			NoCompression = 0,
			BestSpeed = 1,
			BestCompression = 9,
			DefaultCompression = -1
		} 
		#endregion enums definition

		#region fields
		/// <summary>
		/// Tells GetImageFromData whether byte data is compressed. SaveImage sets it from the
		/// document when it encodes an image, and both native and XML serialization store it.
		/// </summary>
		C1.C1Zip.CompressionLevelEnum _compressionLevel;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		/// <summary>
		/// An unique code representing a property.
		/// </summary>
		new private enum PropId
		{
			/// <summary>
			/// A code for the method GetMetafile()/SetMetafile().
			/// </summary>
			Metafile = c_pidFirst,
			ImageCompressionLevel = Metafile + 1,
		}
		#endregion fields

		#region constructor
        internal DictionaryImageLink()
        {

        }
		public DictionaryImageLink(IDictionaryItemLinkOwner owner)
			: base(owner)
		{

		}
		#endregion constructor

        #region NativeSerialization

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // The compression level is written even when no data follows, so reading back restores
            // how any stored bytes are to be decoded.
            writer.WriteEnumProp((int)PropId.ImageCompressionLevel, (long)_compressionLevel);
			// Inline data is written as a general object under the Metafile code, whatever its
			// type; a name-only link writes nothing here.
			writer.WriteObjectPropIfNotNull((int)PropId.Metafile, this.DataInt, false, true);
        }
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            PropId propId = (PropId)reader.PropId;
            switch (propId)
            {
                case PropId.Metafile:
					this.DataInt = (object)reader.ReadObject(null, null, null);
                    break;
                case PropId.ImageCompressionLevel:
                    // Read as a number and cast back, matching the long written by WriteEnumProp.
                    _compressionLevel = (C1.C1Zip.CompressionLevelEnum)(int)reader.ReadEnum();
                    break;
				default:
					base.NS_DeserializeProp(reader);
                    break;

            }
        }

        #endregion NativeSerialization

		#region overrides

		#region xml serialization support
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeCompression()
		{
			// NoCompression is left out of XML; any other level is written as its name.
			return _compressionLevel != C1.C1Zip.CompressionLevelEnum.NoCompression;
		}
		[System.Xml.Serialization.XmlAttribute("Compression")]
		private string SerializeCompression
		{
			get
			{
				return ((CompressionLevel)_compressionLevel).ToString();
			}
			set
			{
				try
				{
					// Parses a member name of the private enum and casts its number. Text that
					// fails to parse becomes DefaultCompression; for example, "Fast" gives
					// DefaultCompression.
					_compressionLevel = (C1.C1Zip.CompressionLevelEnum)Enum.Parse(typeof(CompressionLevel), value);
				}
				catch
				{
					_compressionLevel = C1.C1Zip.CompressionLevelEnum.DefaultCompression;
				}
			}
		}
		#endregion xml serialization support	


		#region Xml serialization

		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeImage()
		{
			// True only when the inline data is an Image, while ShouldSerializeImageData is true
			// only for a byte array, so each data type has its own XML element.
			return this.DataInt is Image;
		}

		[System.Xml.Serialization.XmlElement("Image")]
		[Serialization.C1C1dOnlySerializable]
		[Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
		C1.FenleVelClient.Serialization.C1DImageData _image
		{
			get
			{
				return new C1.FenleVelClient.Serialization.C1DImageData((Image)DataInt);
			}
			set
			{
				this.DataInt = value.Image;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeImageData()
		{
			return this.DataInt is byte[];
		}

		[System.Xml.Serialization.XmlElement("ImageData")]
		[Serialization.C1C1dOnlySerializable]
		[Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
		C1.FenleVelClient.Serialization.C1DData _imageData
		{
			get 
			{ 
				return new C1.FenleVelClient.Serialization.C1DData((byte[])DataInt); 
			}
			set 
			{ 
				this.DataInt = value.Data; 
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeMetafile()
		{
			return false;
		}

		[Serialization.C1C1dOnlySerializable]
		[Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
		[System.Xml.Serialization.XmlElement("Metafile")]
		C1.FenleVelClient.Serialization.C1DData _metafile
		{
			get { return new C1.FenleVelClient.Serialization.C1DData((byte[])DataInt); }
			set { this.DataInt = value.Data; }
		}
		#endregion

		#endregion overrides
		#region private


		byte[] SaveImage(Image im)
		{
			// Without a document the bytes are stored uncompressed. The chosen level is saved in
			// _compressionLevel so GetImageFromData later decodes the same way.
			C1.C1Zip.CompressionLevelEnum compressionLevel = (this.Document == null) ? C1.C1Zip.CompressionLevelEnum.NoCompression : this.Document.ImageCompressionLevel;
			this._compressionLevel = compressionLevel;

			// Encodes the image in its own raw format; a null stream means it could not be encoded
			// and yields null data.
			System.IO.MemoryStream s = GraphicsUtils.SaveImageToStream(im, im.RawFormat, true);
			if (s == null)
				return null;
			byte[] data = null;
			if (compressionLevel == C1.C1Zip.CompressionLevelEnum.NoCompression)
				data = s.ToArray();
			else
			{
				using (System.IO.MemoryStream ms = C1.FenleVelClient.Utils.Compress(s, compressionLevel))
				{
					data = ms.ToArray();
				}
			}
			s.Dispose();
			return data;
		}

		System.Drawing.Image GetImageFromData(byte[] data)
		{
			Image res = null;
			// The branch depends on _compressionLevel, not on the bytes, so data has to be paired
			// with the level in effect when it was produced. Compressed data is decompressed and
			// then decoded, and a decode failure returns null.
			if (_compressionLevel == C1.C1Zip.CompressionLevelEnum.NoCompression)
			{
				return GraphicsUtils.LoadImageFromMemory(data);
			}
			else
			{
				using (System.IO.MemoryStream s = new System.IO.MemoryStream(data))
				{
                    System.IO.MemoryStream s1 = C1.FenleVelClient.Utils.Decompress(s);
					try
					{
						res = Image.FromStream(s1);
					}
					catch
					{
						return null;
					}
				}
			}
			return res;
		}

		#endregion private

		#region public methods
		internal class ImageInfo : System.IDisposable
		{
			/// <summary>
			/// Shared instance with no image; its Dispose does nothing because DisposeImage is
			/// false.
			/// </summary>
			public static readonly ImageInfo Empty = new ImageInfo(null, false);

			public Image Image;
			public bool DisposeImage;

			public ImageInfo(Image image, bool disposeImage)
			{
				Image = image;
				DisposeImage = disposeImage;
			}

			/// <summary>
			/// Disposes only images decoded from bytes; an Image held directly as link data or by a
			/// dictionary item is left to its owner.
			/// </summary>
			public void Dispose()
			{
				if (DisposeImage && Image != null)
				{
					Image.Dispose();
					Image = null;
				}
			}
		}
		/// <summary>
		/// Data is resolved first (inline data, else the named dictionary item). An Image is
		/// returned as is with disposeImage false. A byte array is decoded into a new Image that
		/// the caller owns, with disposeImage true. Anything else, or failed decoding, gives null.
		/// </summary>
		internal void GetImage(out Image image, out bool disposeImage)
		{
			image = null;
			disposeImage = false;
			object data = this.Data;
			image = data as Image;
			if (image != null)
				return;
			byte[] d = data as byte[];
			if (d != null)
			{
				image = GetImageFromData(d);
				if (image != null)
				{
					disposeImage = true;
					return;
				}
			}
		}
		/// <summary>
		/// Wraps the same result so callers can release a decoded image with a using block.
		/// </summary>
		internal ImageInfo GetImage()
		{
			Image image;
			bool disposeImage;
			GetImage(out image, out disposeImage);
			return new ImageInfo(image, disposeImage);
		}
		#endregion public methods


		#region overrides

		protected override object GetItemData()
		{
			if (this.Owner == null)
			{
				return null;
			}
			// The string indexer returns null for an empty or unknown name, and 'as' turns an item
			// of another type, such as a DictionaryIcon, into null too.
			DictionaryImage di = this.Owner.Dictionary[this.ItemName] as DictionaryImage;
			return (di != null) ? di.Image : null;
		}

		#endregion overrides

		#region properties


		/// <summary>
		/// Gets or sets image of this image holder.
		/// </summary>
		public Image Image
		{
			get
			{
				Image img;
				bool dispose;
				this.GetImage(out img, out dispose);
				return img;
			}
			set
			{
				// Both branches store the value through Data, which clears the item name; the
				// image is kept by reference, not encoded to bytes.
				if (value == null)
				{
					this.Data = value;
					return;
				}
				C1PrintDocument doc = this.Document;
				this.Data = value;
			}
		}
		#endregion properties
	}
	#endregion DictionaryImageLink
	#region DictionaryIconLink
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
    internal class DictionaryIconLink : DictionaryItemLink
	{
		#region fields
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		/// <summary>
		/// An unique code representing a property.
		/// </summary>
		new private enum PropId
		{
			/// <summary>
			/// A code for the method GetIcon()/SetIcon().
			/// </summary>
			Icon = c_pidFirst,
		}
		#endregion fields

		#region constructor
        internal DictionaryIconLink()
        {

        }
		public DictionaryIconLink(IDictionaryItemLinkOwner owner)
			: base(owner)
		{

		}
		#endregion constructor
		#region NativeSerialization

        internal override void NS_Serialize(C1WriterBase writer)
        {
			base.NS_Serialize(writer);
            // Inline icon data is written as a general object under the Icon code; the base has
            // already written ItemName.
            writer.WriteObjectPropIfNotNull((int)PropId.Icon, this.DataInt, false, true);
        }
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            PropId propId = (PropId)reader.PropId;
            switch (propId)
            {
                case PropId.Icon:
                    this.DataInt = reader.ReadObject(null, null, null);
                    break;
                default:
					base.NS_DeserializeProp(reader);
                    break;
            }
        }

		#endregion NativeSerialization

		#region overrides

		#region xml serialization support
		[Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
		[Serialization.C1C1dOnlySerializable]
        [System.Xml.Serialization.XmlElement("Icon")]
		C1.FenleVelClient.Serialization.C1DIconData _icon
		{
			get
			{
                return new C1.FenleVelClient.Serialization.C1DIconData((Icon)this.DataInt);
			}
			set
			{
				this.DataInt = value.Icon;
			}
		}
		
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeIcon()
		{
			// Checks only that inline data is present, not that it is an Icon.
			return this.DataInt != null;
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlIcon()
		{
			return this.DataInt != null;
		}
		#endregion xml serialization support
		protected override object GetItemData()
		{
            if (Owner == null)
            {
                return null;
            }
			// An empty or unknown name, or an item of another type, gives null.
			FenleVelClient.DictionaryIcon di = Owner.Dictionary[this.ItemName] as FenleVelClient.DictionaryIcon;
			return (di != null) ? di.Icon : null;
		}
		#endregion overrides

		#region properties


		/// <summary>
		/// Gets or sets image of this image holder.
		/// </summary>
		public Icon Icon
		{
			// Direct cast: null passes through, but inline data of another type throws
			// InvalidCastException.
			get { return (Icon)this.Data; }
			set { this.Data = value; }
		}
		#endregion properties
	}
	#endregion DictionaryIconLink
}
