using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Util;

namespace C1.Xaml.Document
{
	[
	EditorBrowsable(EditorBrowsableState.Never),
	SuppressMessage("Microsoft.Design", "CA1062"),
	]
	public abstract class RenderObject : DocumentObject
	{
		#region Constants
		internal const BordersSplitMode c_DefBordersSplitVertMode = BordersSplitMode.None;
		internal const BordersSplitMode c_DefBordersSplitHorzMode = BordersSplitMode.None;
		internal const int c_DefZOrder = 0;
		#endregion

		#region References
		private C1PositionBase _position;
		private object _tag;
		private string _toolTip;
		private BordersSplitMode _bordersSplitVertMode;
		private BordersSplitMode _bordersSplitHorzMode;
		private LayoutBreak _layoutBreak;
		private int _zOrder;
		private C1Hyperlink _hyperlink;
        private string _bookmark;
		#endregion

		#region Source methods
		#region override DocumentObject

		/// <summary>
		/// Sets the owner of the specified RenderObject.
		/// </summary>
		/// <param name="value">The type of the owner.</param>
		protected override void SetOwner(object value)
		{
			// Narrower than the DocumentObject rule: a non-null owner must be an IRenderObjectOwner, and
			// the base check still runs afterwards.
			if (value != null && !(value is IRenderObjectOwner))
			{
				throw new ArgumentException();
			}
			base.SetOwner(value);
		}

		#endregion
		#endregion

		#region Methods
		#region internal
		/// <summary>
		/// Indicates whether or not the specified RenderObject has a child.
		/// </summary>
		/// <value>True or false.</value>
        internal protected virtual bool HasChildObjects
		{
			get
			{
				// These defaults describe a leaf; containers override both, and ChildObjects is
				// read only after HasChildObjects is true.
				return false;
			}
		}

		/// <summary>
		/// Gets the collection of child objects.
		/// </summary>
		/// <value>The child objects.</value>
        internal protected virtual RenderObjectCollection ChildObjects
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region Public Methods
		// Copies the property values from another object
		/// <summary>
		/// Copies the property value from an object to another.
		/// </summary>
		/// <param name="source">The type of the object containing the value you want to copy.</param>
		public override void AssignFrom(object source)
		{
			// Style values are copied by the base first, then the render fields.
			base.AssignFrom(source);
			RenderObject rnd = source as RenderObject;
			if (rnd != null)
			{
				// Position and hyperlink are copied through Clone, while Tag is assigned directly,
				// so a reference-type Tag is shared by both objects.
				_position = rnd._position == null ? null : (C1PositionBase)rnd._position.Clone();
				_zOrder = rnd._zOrder;
				_tag = rnd._tag;
				_toolTip = rnd._toolTip;
				_bordersSplitHorzMode = rnd._bordersSplitHorzMode;
				_bordersSplitVertMode = rnd._bordersSplitVertMode;
				_layoutBreak = rnd._layoutBreak;
				_hyperlink = rnd._hyperlink == null ? null : rnd._hyperlink.Clone();
				_bookmark = rnd._bookmark;
			}
		}

		/// <summary>
		/// Finds a child object of a RenderObject implementation by name.
		/// </summary>
		/// <param name="name">The name of the child you are trying to find.</param>
		/// <returns>Returns a RenderObject containing the name of the trying to find.</returns>
		public virtual RenderObject FindChildObject(string name)
		{
			// Direct children are searched by name first, then each child's subtree in order,
			// depth first. If a direct child and a grandchild share a name, the direct child is
			// returned.
			if (HasChildObjects)
			{
				RenderObject result = ChildObjects.FindByName(name);
				if (result != null)
				{
					return result;
				}
				foreach (RenderObject ro in ChildObjects)
				{
					result = ro.FindChildObject(name);
					if (result != null)
					{
						return result;
					}
				}
				return null;
			}
			// A leaf has no children and always returns null.
			return null;
		}
		#endregion
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the root for the document accessing the RenderObject.
		/// </summary>
		/// <value>The document root.</value>
		public override BeldaTor Document
		{
			get
			{
				if (Owner != null)
				{
					return Owner.Document;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets the owner of the RenderObject.
		/// </summary>
		/// <value>The owner of the RenderObject.</value>
        public new IRenderObjectOwner Owner
		{
			get
			{
				// The cast holds because SetOwner admits only IRenderObjectOwner values; a null
				// owner yields null.
				return (IRenderObjectOwner)base.Owner;
			}
			internal set
			{
				base.Owner = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of the RenderObject.
		/// </summary>
		/// <value>The position of the RenderObject.</value>
		public C1PositionBase Position
		{
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

		/// <summary>
		/// Gets or sets the page or column break forced before and/or after this object (written from the report
		/// engine's callers, which keep a field's forced page break on the object that renders it).
		/// </summary>
		public LayoutBreak LayoutBreak
		{
			get { return _layoutBreak; }
			set { _layoutBreak = value; }
		}

		/// <summary>
		/// Gets or sets the mode used to draw vertical line border.
		/// </summary>
		/// <value>The vertical line border.</value>
		public BordersSplitMode BordersSplitVertMode
		{
			get
			{
				return _bordersSplitVertMode;
			}
			set
			{
				_bordersSplitVertMode = value;
			}
		}

		/// <summary>
		/// Gets or sets the mode used to draw the horizontal line border.
		/// </summary>
		/// <value>The horizontal line border.</value>
		public BordersSplitMode BordersSplitHorzMode
		{
			get
			{
				return _bordersSplitHorzMode;
			}
			set
			{
				_bordersSplitHorzMode = value;
			}
		}

		/// <summary>
		/// Gets or sets a value associated with the RenderObject.
		/// </summary>
		/// <value>The value associated with the current RenderObject.</value>
        public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		/// <summary>
		/// Gets or sets the text to be associated with the RenderObject.
		/// </summary>
		/// <remarks>
		/// The RenderImage does not implement this property.
		/// </remarks>
		/// <value>The tooltip associated with the current RenderObject.</value>
        public string ToolTip
		{
			get
			{
				return _toolTip;
			}
			set
			{
				_toolTip = value;
			}
		}

		/// <summary>
		/// Gets or sets the specified hyperlink.
		/// </summary>
		/// <value>The hyperlink to be set.</value>
        public C1Hyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
			set
			{
				_hyperlink = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the bookmark to which the implementing RenderObject navigates when selected.
		/// </summary>
		/// <value>The name of the bookmark.</value>
        public string Bookmark
		{
			get
			{
				return _bookmark;
			}
			set
			{
				_bookmark = value;
			}
		}

		/// <summary>
		/// Gets or sets the Z coordinate of the RenderObject.
		/// </summary>
		/// <value>The Z coordinate.</value>
        public int ZOrder
		{
			get
			{
				return _zOrder;
			}
			set
			{
				_zOrder = value;
			}
		}

		/// <summary>
		/// Gets the parent of the RenderObject.
		/// </summary>
		/// <value>The parent of the RenderObject.</value>
        public RenderObject Parent
		{
			// Owners that are not RenderObject are skipped by walking their own owners. Null
			// results when the chain ends or reaches an owner that is not an owned object.
			get
			{
				object owner = base.Owner;
				while(owner != null)
				{
					RenderObject parent = owner as RenderObject;
					if (parent != null)
					{
						return parent;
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
        }
		#endregion
    }
}
