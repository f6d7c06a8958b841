using System;
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
	#region DictionaryItem

    /// <summary>
    /// Represents document item stored in the Dictionary.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class DictionaryItem : NamedObject
	{
        #region ** constructors

        internal DictionaryItem()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryItem"/> class.
        /// </summary>
        /// <param name="name">Unique name of the item.</param>
        public DictionaryItem(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new Exception(string.Format(Strings.NameCantBeNullOrEmpty, GetType().FullName));
            }
            Name = name;
        }
        #endregion //** constructors

        #region ** NamedObject methods overrides

        /// <summary>
        /// Called when a <see cref="Name"/> property is about to change.
        /// </summary>
        /// <param name="newName">New <see cref="Name"/> value.</param>
        protected override void SetName(string newName)
        {
            if (string.IsNullOrEmpty(newName))
            {
                throw new Exception(string.Format(Strings.NameCantBeNullOrEmpty, GetType().FullName));
            }
            base.SetName(newName);
        }
        #endregion //** NamedObject methods overrides

        #region ** object model
        /// <summary>
        /// Gets or sets the owner collection that holds this object.
        /// </summary>
        public Dictionary Owner
        {
            get { return (Dictionary)base.Owner; }
            set { base.Owner = value; }
        }
        #endregion//** object model
	}
	#endregion// DictionaryItem

	#region Dictionary

    /// <summary>
    /// Represents a collection of document items.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Dictionary : NamedCollection<DictionaryItem>
	{
        #region ** object model
        /// <summary>
        /// Gets a unique name for new item with specified name.
        /// </summary>
        /// <param name="prefix">Specifies name of the new item.</param>
        /// <returns>Unique string name.</returns>
        public string GetUniqueName(string prefix)
        {
            // fast out
            if (FindByName(prefix) == null)
            {
                return prefix;
            }

            int i = 1;
            string s;
            do
            {
                s = prefix + i.ToString();
                i++;
            }
            while (FindByName(s) != null);

            return s;
        }

        /// <summary>
        /// Gets container document object this collection belongs to.
        /// </summary>
        public BeldaTor Document
        {
            get { return (BeldaTor)Owner; }
            set { Owner = value; }
        }
        #endregion //** object model
	}
	#endregion // Dictionary

    #region DictionaryImage
    /// <summary>
    /// Represents image item stored in the Dictionary.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DictionaryImage : DictionaryItem
	{
        #region ** fields

        private C1Image m_image;
        #endregion //** fields

        #region ** constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryImage"/> class.
        /// </summary>
        public DictionaryImage()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryImage"/> class.
        /// </summary>
        /// <param name="name">Specifies a name of the new item.</param>
        public DictionaryImage(string name) : base(name)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryImage"/> class.
        /// </summary>
        /// <param name="name">Specifies a name of the new item.</param>
        /// <param name="image">Specifies an image to store into item.</param>
        public DictionaryImage(string name, C1Image image) : base(name)
        {
            m_image = image;
        }
        #endregion //** constructors

        #region ** NamedObject methods overrides
        /// <summary>
        /// Creates new instance of this object.
        /// </summary>
        /// <returns>New instance of this item type.</returns>
        public override object CreateSame()
        {
            return new DictionaryImage();
        }

        /// <summary>
        /// Replaces all object properties with values from the specified object.
        /// </summary>
        /// <param name="source">Specifies an object from which values need to be copied.</param>
        public override void AssignFrom(object source)
        {
            DictionaryImage src = source as DictionaryImage;
            if(src != null)
            {
                m_image = src.m_image;
            }
        }
        #endregion //** NamedObject methods overrides
        #region ** object model
        /// <summary>
        /// Gets or sets the image stored in the dictionary item.
        /// </summary>
        public C1Image Image
        {
            get { return m_image; }
            set { m_image = value; }
        }

        #endregion //** object model
    }
    #endregion DictionaryImage

    #region DictionaryItemLink

    /// <summary>
    /// Represents a link to the document image.
    /// </summary>
    /// <typeparam name="T">Type that defines document image of the link.</typeparam>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class DictionaryItemLink<T>
	{
		#region ** fields
        private IDictionaryItemLinkOwner m_owner;
	    private string m_itemName;
        private T m_data;
		#endregion //** fields

		#region ** constructor
        internal DictionaryItemLink()
		{
		}
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryItemLink{T}"/> class.
        /// </summary>
        /// <param name="owner">Specifies an owner object to bound current instance.</param>
        public DictionaryItemLink(IDictionaryItemLinkOwner owner)
		{
            m_owner = owner;
		}
    
		#endregion //** constructor

		#region ** object model
        /// <summary>
        /// Initializes instance members from specified source object.
        /// </summary>
        /// <param name="source">The source object to copy members from.</param>
        public virtual void AssignFrom(DictionaryItemLink<T> source)
        {
            m_data = source.m_data;
            if (m_data == null)
            {
                m_itemName = source.m_itemName;
            }
            else
            {
                m_itemName = null;
            }
        }

		#endregion// object model

		#region ** internals
        /// <summary>
        /// Gets or sets the object that owns current instance.
        /// </summary>
		public IDictionaryItemLinkOwner Owner
		{
			get{ return m_owner;}
			internal set{ m_owner = value;}
		}
		#endregion //** internals

		#region ** properties
        /// <summary>
        /// Gets linked <see cref="BeldaTor"/> instance.
        /// </summary>
        public BeldaTor Document
        {
            get
            {
                if (m_owner == null || m_owner.Dictionary == null)
                {
                    return null;
                }
                return m_owner.Dictionary.Document;
            }
        }
        /// <summary>
        /// Gets or sets a value that represents linked document data.
        /// </summary>
        public T Data
        {
            get
            {
                if (m_data == null)
                {
                    return GetItemData();
                }
                return m_data;
            }
            set
            {
                m_data = value;
                m_itemName = null;
            }
        }
        /// <summary>
        /// Gets or sets a name of the item to load from the document's <see cref="Dictionary"/>.
        /// </summary>
        public string ItemName
        {
            get { return m_itemName; }
            set
            {
                m_itemName = value;
                m_data = default(T);
            }
        }

        /// <summary>
        /// Gets a value indicating if this object has actual data.
        /// </summary>
        public bool HasData
        {
            get { return Data != null; }
        }

        /// <summary>
        /// Gets or sets values stored in this DictionaryItemLink object.
        /// </summary>
        protected T DataInt
        {
            get { return m_data; }
            set { m_data = value; }
        }
        #endregion //** properties

        #region ** abstracts
        /// <summary>
        /// When implemented retrieves the item from owner's <see cref="Dictionary"/>.
        /// </summary>
        /// <returns>Storable object in the <see cref="Dictionary"/> instance.</returns>
        protected abstract T GetItemData();
        #endregion //** abstracts
	}
	#endregion // DictionaryItemLink

    #region DictionaryImageLink

    /// <summary>
    /// Represents a link to the document image.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DictionaryImageLink : DictionaryItemLink<C1Image>
	{
        #region ** constructors

        internal DictionaryImageLink()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryImageLink"/> class.
        /// </summary>
        /// <param name="owner">Specifies an owner object to bound current instance.</param>
        public DictionaryImageLink(IDictionaryItemLinkOwner owner) : base(owner)
        {
        }
        #endregion //** constructors

        #region ** overrides

        /// <summary>
        /// Retrieves the image item from owner's <see cref="Dictionary"/>.
        /// </summary>
        /// <returns>Storable object in the <see cref="Dictionary"/> instance.</returns>
        protected override C1Image GetItemData()
        {
            if (Owner == null || Owner.Dictionary == null)
            {
                return null;
            }
            DictionaryImage item = Owner.Dictionary[ItemName] as DictionaryImage;
            if (item != null)
            {
                return item.Image;
            }
            return null;
        }
        #endregion //** overrides
	}
    #endregion DictionaryImageLink
}
