namespace C1.Xaml.Document
{
  // DocumentBody.
  // Represents the document body.

  using Windows.Foundation;
  using System.ComponentModel;

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class DocumentBody : RenderObject, IDocumentObjectOwner
  {
    // Internal collection for storing this object's child RenderSection objects.
    private RenderSectionCollection _sections;

    #region RenderDocumentObject overrides

    /// <summary>
    /// The collection is created and owned before base.Init runs, so ChildObjects is non-null
    /// during base initialization.
    /// </summary>
    protected override void Init()
    {
      _sections = new RenderSectionCollection();
      _sections.Owner = this;
      base.Init();
    }

    /// <summary>
    /// Reports false while the section collection is missing or empty.
    /// </summary>
    protected internal override bool HasChildObjects
    {
      get
      {
        if (_sections != null)
          return _sections.Count > 0;
        return false;
      }
    }

    protected internal override RenderObjectCollection ChildObjects
    {
      get { return _sections; }
    }

    #endregion RenderDocumentObject overrides

    #region DocumentObject members

    /// <summary>
    /// Create new object with same properties.
    /// </summary>
    /// <returns>Created object.</returns>
    public override object CreateSame()
    {
      return new DocumentBody();
    }

    /// <summary>
    /// Assign all properties from specified source
    /// </summary>
    /// <param name="source">The DocumentBody to assign properties from.</param>
    public override void AssignFrom(object source)
    {
      base.AssignFrom(source);
      DocumentBody body = source as DocumentBody;
      // A source without sections clears this collection reference; otherwise sections are copied
      // into the existing collection, which keeps its owner.
      if (body != null)
      {
          if (body._sections == null) _sections = null;
          else Sections.AssignFrom(body.Sections);
      }
     }

    /// <summary>
    /// Throws if AssignFrom previously set _sections to null.
    /// </summary>
    public override void Clear()
    {
      base.Clear();
      _sections.Clear();
    }

    #endregion DocumentObject members

    #region Public interface

    /// <summary>
    /// Get the document to witch the object belong to.
    /// </summary>
    public BeldaTor Owner
    {
      get { return (BeldaTor)base.Owner; }
      internal set { base.Owner = value; }
    }

    /// <summary>
    /// Return collection of the render section objects.
    /// </summary>
    public RenderSectionCollection Sections
    {
      get { return _sections; }
    }

    #endregion Public interface

    #region IDocumentObjectOwner

    /// <summary>
    /// Lets child collections reach the owning document through this body.
    /// </summary>
    BeldaTor IDocumentObjectOwner.Document
    {
      get { return Owner; }
    }

    #endregion
  }
}
