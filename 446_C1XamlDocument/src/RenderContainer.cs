using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Util;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a container in a document.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1062")]
	public abstract class RenderContainer : RenderObject, IRenderObjectOwner, IDocumentObjectOwner
	{
        #region Source methods
        #region override RenderObject

        internal protected override bool HasChildObjects
        {
            get
            {
                // Reads the field, not ChildObjects, so asking does not create an empty
                // collection.
                return _children != null ? _children.Count > 0 : false;
            }
        }

        internal protected override RenderObjectCollection ChildObjects
        {
            get
            {
                // The collection is created on first access and owned by this container, so
                // Children is never null.
                if (_children == null)
                {
                    _children = new RenderObjectCollection() { Owner = this };
                }
                return _children;
            }
        }
		#endregion

        #region override ReportObject, RenderObject

        /// <summary>
        /// Copies the property value from an object to another.
        /// </summary>
        /// <param name="source">The object containing the value you want to copy.</param>
        public override void AssignFrom(object source)
		{
			base.AssignFrom(source);
			RenderContainer cnt = source as RenderContainer;
			if (cnt != null)
			{
				// With no source collection, this one is detached from the container and dropped,
				// so HasChildren becomes false.
				if (cnt._children == null)
				{
					if (_children != null)
					{
						_children.Owner = null;
						_children = null;
					}
				}
				else
				{
					// Both getters create a collection when none exists yet; the source side is
					// not null here.
					Children.AssignFrom(cnt.Children);
				}
			}
		}
		#endregion

        #endregion

        #region References
		private RenderObjectCollection _children;
		#endregion

        #region Public Properties
        /// <summary>
        /// Indicates whether the container has children in the container. 
        /// </summary>
        /// <value>true if there are one or more children; false if there are no children</value> 
        public bool HasChildren
        {
            get
            {
                // Does not allocate a collection, unlike Children.
                return HasChildObjects;
            }
        }

        /// <summary>
        /// Gets the collection of the children in the container.
        /// </summary>
        /// <value>Children in container.</value>
        public RenderObjectCollection Children
        {
            get
            {
                return ChildObjects;
            }
        }
		#endregion

	}
}
