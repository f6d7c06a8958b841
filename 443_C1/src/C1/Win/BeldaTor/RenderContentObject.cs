using System;
namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Represent a document content - combines paragraphs with floaters.
  /// </summary>
	public abstract class RenderContentObject : RenderObject, IRenderObjectOwner, IDocumentObjectOwner
  {
    /// <summary>
    /// Copies properties of source object to this object.
    /// </summary>
    /// <param name="source">Source object.</param>
    public override void AssignFrom(object source)
    {
      // Base properties are copied first, then the content collections.
      base.AssignFrom(source);

      RenderContentObject ro = source as RenderContentObject;
      if (ro != null)
      {
        // A null source collection drops this one and detaches it from this object.
        if (ro._paragraphs == null)
        {
          if (_paragraphs != null)
          {
            _paragraphs.Owner = null;
            _paragraphs = null;
          }
        }
        else
          this.Paragraphs.AssignFrom(ro.Paragraphs);

        if (ro._floaters == null)
        {
          if (_floaters != null)
          {
            _floaters.Owner = null;
            _floaters = null;
          }
        }
        else
          this.Floaters.AssignFrom(ro.Floaters);
      }
    }

    /// <summary>
    /// Returns an object with the specified <paramref name="name"/>
    /// </summary>
    /// <param name="name">Object name.</param>
    /// <returns>The found object, or <b>null</b> if there is none.</returns>
    public override RenderObject GetChildObject(string name)
    {
      RenderObject child;
      // HasParagraphs avoids creating an empty collection just to search it.
      if (this.HasParagraphs)
      {
        // Only paragraphs directly in the collection are matched by name; their children are not
        // searched.
        child = Paragraphs.FindByName(name);
        if (child != null)
          return child;
      }

      if (this.HasFloaters)
      {
        // Floaters are first matched directly, then searched inside each floater.
        child = Floaters.FindByName(name);
        if (child != null)
          return child;

        foreach (RenderObject ro in this.Floaters)
        {
          child = ro.GetChildObject(name);
          if (child != null)
            return child;
        }
      }

      return null;
    }

    private RenderParagraphCollection _paragraphs;
    private FloaterCollection _floaters;

    /// <summary>
    /// Gets whether the paragraphs collection contains any items.
    /// </summary>
    public bool HasParagraphs
    {
      get { return _paragraphs != null && _paragraphs.Count > 0; }
    }

    /// <summary>
    /// Gets paragraph collection.
    /// </summary>
    public RenderParagraphCollection Paragraphs
    {
      get
      {
        // Created on first access with this object as owner, so reading the property always
        // allocates a collection.
        if (_paragraphs == null)
          _paragraphs = new RenderParagraphCollection() { Owner = this };
        return _paragraphs;
      }
    }

    /// <summary>
    /// Gets whether the floaters collection contains any items.
    /// </summary>
    public bool HasFloaters
    {
      get { return _floaters != null && _floaters.Count > 0; }
    }

    /// <summary>
    /// Gets floater collection.
    /// </summary>
    /// <remarks>
    /// The floater objects represent objects flot above the document content area, such as tables or images.
    /// </remarks>
    public FloaterCollection Floaters
    {
      get
      {
        if (_floaters == null)
          _floaters = new FloaterCollection() { Owner = this };
        return _floaters;
      }
    }
	}
}
