using System;
using System.Linq;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents the <see cref="RenderSection"/> object's page layouts.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PageLayouts : OwnedObject, IDocumentObjectOwner
    {
        /// <summary>
        /// There is one slot per PageLayoutKindEnum value, indexed by the value cast to int. This
        /// relies on the enum values running from zero without gaps. Every slot except Default
        /// starts null.
        /// </summary>
        PageLayout[] _layouts = new PageLayout[Enum.GetValues(typeof(PageLayoutKindEnum)).Length];
        #region object model
        /// <summary>
        /// Gets or sets the default page layout.
        /// </summary>
        public PageLayout Default
        {
            get { return this[PageLayoutKindEnum.Default]; }
            set { this[PageLayoutKindEnum.Default] = value; }
        }
        /// <summary>
        /// Gets or sets the first page page layout.
        /// </summary>
        public PageLayout FirstPage
        {
            get { return this[PageLayoutKindEnum.FirstPage]; }
            set { this[PageLayoutKindEnum.FirstPage] = value; }
        }
        /// <summary>
        /// Gets or sets the last page page layout.
        /// </summary>
        public PageLayout LastPage
        {
            get { return this[PageLayoutKindEnum.LastPage]; }
            set { this[PageLayoutKindEnum.LastPage] = value; }
        }
        /// <summary>
        /// Gets or sets the even page page layout.
        /// </summary>
        public PageLayout EvenPages
        {
            get { return this[PageLayoutKindEnum.EvenPages]; }
            set { this[PageLayoutKindEnum.EvenPages] = value; }
        }
        /// <summary>
        /// Gets or sets the odd page page layout.
        /// </summary>
        public PageLayout OddPages
        {
            get { return this[PageLayoutKindEnum.OddPages]; }
            set { this[PageLayoutKindEnum.OddPages] = value; }
        }

        /// <summary>
        /// Default indexer.
        /// </summary>
        /// <param name="kind">The kind of the page layout.</param>
        public PageLayout this[PageLayoutKindEnum kind]
        {
            get { return _layouts[(int)kind]; }
            set
            {
                // Assigning the instance already held returns early. Without this, the layout
                // would be detached (Owner set to null) and then reattached.
                if (_layouts[(int)kind] == value)
                    return;
                
                // The outgoing layout is detached before it is replaced, so it stops naming this
                // object as its owner.
                if(_layouts[(int)kind] != null)
                    _layouts[(int)kind].Owner = null;

                _layouts[(int)kind] = value;

                // Assigning null only empties the slot. Only a non-null layout is given this
                // object as owner.
                if(_layouts[(int)kind] != null) 
                    _layouts[(int)kind].Owner = this;
            }
        }
        #endregion

        #region ** OwnedObject

        /// <summary>
        /// Gets the <see cref="RenderSection"/> object (the "owner") that contains the <see cref="RenderObject"/> instances with the layouts.
        /// </summary>
        public RenderSection Owner 
        {
            get { return (RenderSection)base.Owner; }
            internal set { base.Owner = value; }
        }

        /// <summary>
        /// Gets the <see cref="BeldaTor"/> that contains the section with the layouts.
        /// </summary>
        public BeldaTor Document
        {
            get
            {
                // This returns null while the layouts are not attached to a section.
                if(Owner != null)
                    return Owner.Document;
                return null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageLayouts" /> class.
        /// </summary>
        public PageLayouts()
        {
            // Only Default is created up front. FirstPage, LastPage, EvenPages and OddPages stay
            // null until they are set, so their getters can return null.
            this[PageLayoutKindEnum.Default] = new PageLayout();
        }

        /// <summary>
        /// Creates a new instance of the same type as the current object. 
        /// </summary>
        /// <returns>The new instance of the same type as the current object.</returns>
        public override object CreateSame()
        {
            return new PageLayouts();
        }

        /// <summary>
        /// Assigns the fields and properties of the specified object from the current object.
        /// </summary>
        /// <param name="source">The object, the fields and properties of which to assign to the current object.</param>
        public override void AssignFrom(object source)
        {
            PageLayouts layouts = source as PageLayouts;
            if (layouts != null)
            {
                // Both arrays are sized from the same enum, so the source's length matches this
                // one.
                for (int i = 0; i < layouts._layouts.Length; i++)
                {
                    PageLayout layout = layouts._layouts[i];
                    if (layout == null)
                    {
                        // A null slot in the source empties the matching slot here and detaches
                        // the layout that was there.
                        if (_layouts[i] != null)
                        {
                            _layouts[i].Owner = null;
                            _layouts[i] = null;
                        }
                    }
                    else
                    {
                        // A non-null source layout is copied into the layout held here, which is
                        // created first if the slot is empty. It is not shared, so its ownership
                        // stays with the source.
                        if (_layouts[i] == null)
                            this[(PageLayoutKindEnum)i] = new PageLayout();
                        this[(PageLayoutKindEnum)i].AssignFrom(layout);
                    }
                }
            }
        }
        #endregion

        #region ** searching for RenderObject by name
        /// <summary>
        /// Searches a PageLayout for a RenderObject with the given name.
        /// </summary>
        /// 
        /// <param name="name">
        /// The name of the RenderObject to search for.
        /// </param>
        /// <returns>
        /// The RenderObject with the given name, or null if no such RenderObject exists. 
        /// If more than one RenderObject with the given name exists, the first one is returned.
        /// </returns>
        public RenderObject FindRenderObject(string name)
        {
            // Layouts are searched in enum order, and the first match across all layouts wins.
            // Empty slots are skipped.
            for (int i = 0; i < _layouts.Length; i++)
            {
                if (_layouts[i] != null)
                {
                    RenderObject first = _layouts[i].FindRenderObject(name);
                    if (first != null) return first;
                }
            }

            return null;
        }
        #endregion
    }
}
