using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Util;

namespace C1.Xaml.Document
{
	[
	EditorBrowsable(EditorBrowsableState.Never),
	SuppressMessage("Microsoft.Design", "CA1062")
	]
	public abstract class DocumentObject : NamedObject, IStyleOwner
	{
		/// <summary>
		/// Init runs from this base constructor before any derived constructor body; an override
		/// sees only fields set by their initializers.
		/// </summary>
		public DocumentObject()
		{
			Init();
		}
		#region References

		private Style _style;

		#endregion


		#region Methods

		/// <summary>
		/// Retrieves an owning style.
		/// </summary>
		/// <returns>Returns the style.</returns>
		protected virtual Style GetAmbientParentStyle()
		{
			// Walks up the owner chain to the nearest style owner; returns null once an owner is
			// not itself an owned object.
			object owner = base.Owner;
			while(owner != null)
			{
				IStyleOwner style = owner as IStyleOwner;
				if (style != null)
				{
					return style.Style;
				}
				IOwnedObject ownedObject = owner as IOwnedObject;
				if (ownedObject == null)
				{
					break;
				}
				owner = ownedObject.Owner;
			}
			return null;
		}
		
		/// <summary>
		/// Sets the owner of the DocumentObject.
		/// </summary>
		/// <param name="value">The type of the owner.</param>
		protected override void SetOwner(object value)
		{
			// Only an IDocumentObjectOwner may own a document object; null detaches it from its
			// owner.
			if (value != null && !(value is IDocumentObjectOwner))
			{
				throw new ArgumentException();
			}
			base.SetOwner(value);
		}

		/// <summary>
		/// Initializes the DocumentObject.
		/// </summary>
		protected virtual void Init()
		{
			// Every object starts with its own style, owned by itself, so Style is not null unless
			// AssignFrom copies a null style.
			_style = new Style() {  Owner = this };
		}
		#endregion

		#region Public Methods
		// Copies the property values from another object
		/// <summary>
		/// Copies the property value from an object to another for the specified DocumentObject.
		/// </summary>
		/// <param name="source">The type of the object containing the value you want to copy.</param>
		public override void AssignFrom(object source)
		{
			DocumentObject src = source as DocumentObject;
			if (src != null)
			{
				// The existing style is filled in place rather than replaced, so it keeps this
				// object as owner; only non-inherited values are taken.
				if (src._style == null)
				{
					_style = null;
				}
				else
				{
					_style.AssignNonInheritedFrom(src._style);
				}
			}
		}

		/// <summary>
		/// Resets the values of properties of the DocumentObject to their defaults.
		/// </summary>
		public virtual void Clear()
		{
			if (_style != null)
			{
				_style.Clear();
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the document root used by the DocumentObject.
		/// </summary>
		/// <value>The document root.</value>
		public virtual BeldaTor Document
		{
			get
			{
				// Null until the object has an owner in a document tree.
				IDocumentObjectOwner owner = Owner;
				if (owner != null)
				{
					return owner.Document;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets the owner of the DocumentObject.
		/// </summary>
		/// <value>The owner of the DocumentObject.</value>
		public new IDocumentObjectOwner Owner
		{
			get
			{
				return (IDocumentObjectOwner)base.Owner;
			}
			internal set
			{
				base.Owner = value;
			}
		}

		/// <summary>
		/// Gets the DocumentObject style.
		/// </summary>
		/// <value>The DocumentObject style.</value>
		public Style Style
		{
			get
			{
				return _style;
			}
		}

		#endregion

        #region IStyleOwner

        Style IStyleOwner.GetAmbientParentStyle()
        {
            return GetAmbientParentStyle();
        }

        Style IStyleOwner.Style
        {
            get 
            {
                return Style;
            }
        }

        Dictionary IStyleOwner.Dictionary
        {
            get 
            {
                // Null when the object is not in a document.
                BeldaTor document = Document;
                if (document != null)
                {
                    return document.Dictionary;
                }
                return null;
            }
        }
        #endregion
    }
}
