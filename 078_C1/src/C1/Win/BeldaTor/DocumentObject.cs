using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// Represents a base class of the document objects, that may own style and properties assigned to it.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DocumentObject : NamedObject, IStyleOwner
    {
        #region ** fields

        private Style m_style;
        #endregion //** fields

        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentObject"/> class.
        /// </summary>
        public DocumentObject() 
        {
			Init();
        }
        #endregion //** constructor

        #region IStyleOwner Implementation


        /// <summary>
        /// Overridden in a derived class to get owner <see cref="Style"/> that provides values
        /// for styled properties of the object.
        /// </summary>
        /// <returns>Style instance of the owner of the object.</returns>
        protected virtual Style GetAmbientParentStyle()
        {
			object parent = base.Owner;
			while (parent != null)
			{
				IStyleOwner styledParent = parent as IStyleOwner;
				if (styledParent != null)
				{
					return styledParent.Style;
				}
				IOwnedObject owned = parent as IOwnedObject;
                if (owned == null)
                {
                    break;
                }
                parent = owned.Owner;
			}
			return null;
        }
        #endregion // IStyleOwner methods

        #region ** methods to override
        /// <summary>
        /// Called to set a new value for the <see cref="NamedObject.Owner"/> property.
        /// </summary>
        /// <param name="value">Specifies a new owner object.</param>
        protected override void SetOwner(object value)
        {
            if (value != null && !(value is IDocumentObjectOwner))
            {
                throw new System.ArgumentException();
            }
            base.SetOwner(value);
        }

        /// <summary>
        /// Called to initialize the object. The constructor calls this method to do specific initialization.
        /// Override the <see cref="M:Init"/> to implement custom object initialization.
        /// </summary>
		protected virtual void Init()
        {
			m_style = new Style {Owner = this};
        }
        #endregion //** methods to override

        #region ** NamedObject methods to override
        /// <summary>
        /// Replaces all object properties with values from the specified object.
        /// </summary>
        /// <param name="source">Specifies an object from which values need to be copied.</param>
        public override void AssignFrom(object source)
        {
            DocumentObject src = source as DocumentObject;
			if (src != null)
			{
				if (src.m_style == null)
				{
					m_style = null;
				}
				else
				{
					m_style.AssignNonInheritedFrom(src.m_style);
				}
			}
        }
        #endregion // NamedObject methods to override

        #region ** object model
        /// <summary>
        /// Clears all properties of this instance and its child items.
        /// </summary>
        public virtual void Clear()
        {
			if (m_style != null)
			{
				m_style.Clear();
			}
		}
        /// <summary>
        /// Gets the BeldaTor instance with which the item is associated.
        /// </summary>
        public virtual BeldaTor Document
        {
            get
            {
                IDocumentObjectOwner owner = Owner;
                if (owner != null)
                {
                    return owner.Document;   
                }
                return null;
            }
        }

        /// <summary>
        /// Gets object that holds this instance.
        /// </summary>
        public new IDocumentObjectOwner Owner
        {
            get { return (IDocumentObjectOwner)base.Owner; }
            internal set { base.Owner = value; }
        }

        /// <summary>
        /// Gets the object that acts as the <see cref="Style"/> object for this instance.
        /// </summary>
        public Style Style
        {
			get { return m_style; }
        }
		#endregion // object model

		#region IStyleOwner Members

		Style IStyleOwner.GetAmbientParentStyle()
		{
			return GetAmbientParentStyle();
		}

		Style IStyleOwner.Style
	    {
			get { return Style; }
	    }

		Dictionary IStyleOwner.Dictionary
		{
			get
			{
				BeldaTor doc = Document;
				if (doc != null)
				{
					return doc.Dictionary;
				}
				return null;
			}
		}
		#endregion
	}
}
