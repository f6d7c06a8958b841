using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// Represents a body of the document without margins.
    /// </summary>
    /// <remarks>
    /// This class contains collection of <see cref="RenderSection"/> objects, each of them represents
    /// separate horizontal area.
    /// DocumentBody is part of render tree hierarchy. It's immediate ancestor object is <see cref="BeldaTor"/> which is the root object of render tree.
    /// Objects of <see cref="RenderSection"/> class are children objects of this class.
    /// Please refer to documentation of these classes for more details on render tree structure.
    /// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DocumentBody : RenderObject, IDocumentObjectOwner
	{
		#region ** fields
		/// <summary>
		/// Backing store for the <see cref="Sections"/> property.
		/// </summary>
		RenderSectionCollection m_sections;
		#endregion ** fields

        #region ** render tree management

        /// <summary>
        /// Initializes the object. Called in the constructor.
        /// </summary>
        protected override void Init()
		{
			m_sections = new RenderSectionCollection { Owner = this };
			base.Init();
		}

        #endregion ** render tree management

        #region ** IClonableObject, IAssignable

        /// <summary>
        /// Creates new instance of this object with the same content.
        /// </summary>
        /// <returns>Clone of this object.</returns>
        public override object CreateSame()
		{
			return new DocumentBody();
		}

        /// <summary>
        /// Replaces all object properties with values from the specified object.
        /// </summary>
        /// <param name="source">Specifies an object from which values need to be copied.</param>
        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);

            DocumentBody src = source as DocumentBody;
			if (src != null)
			{
				if (src.m_sections == null)
				{
					m_sections = null;
				}
				else
				{
					Sections.AssignFrom(src.Sections);
				}
			}
        }
        #endregion // IClonableObject, IAssignable

		#region ** object model
        /// <summary>
        /// Clears all properties of this instance and its child items.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            m_sections.Clear();
        }
        /// <summary>
        /// Gets the <see cref="BeldaTor"/> object that contains this object.
        /// </summary>
        public BeldaTor Owner
        {
            get { return (BeldaTor)base.Owner; }
			internal set{ base.Owner = value; }
        }
		
		/// <summary>
		/// Gets a collection of child <see cref="RenderSection"/> objects.
		/// </summary>
    	public RenderSectionCollection Sections
		{
			get { return m_sections; }
		}
		#endregion // object model

        #region ** ...
        /// <summary>
        /// Gets value indicating whether this object contains child objects or not.
        /// </summary>
        public override bool HasChildObjects
        {
            get { return m_sections != null && m_sections.Count > 0; }
        }

        /// <summary>
        /// Gets collection of child <see cref="RenderObject"/> objects.
        /// </summary>
        public override RenderObjectCollection ChildObjects
        {
            get { return m_sections; }
        }
        #endregion

		#region IDocumentObjectOwner Members
        /// <summary>
        /// Implements <see cref="IDocumentObjectOwner.Document"/> property.
        /// </summary>
        BeldaTor IDocumentObjectOwner.Document
		{
			get
			{
                return Owner;
			}
		}
		#endregion
	}
}
