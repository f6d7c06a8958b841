namespace C1.Xaml.Document
{
  /// <summary>
  /// Base class for all sections. This exists so that we have a common base for all types of sections/workers.
  /// </summary>
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  public class RenderSectionFragment : RenderContainerFragment
  {
    /// <summary>
    /// Create a new object of this class.
    /// </summary>
    /// <param name="renderObject"></param>
    public RenderSectionFragment(RenderSection renderObject)
      : base(renderObject)
    {

    }

    /// <summary>
    /// Create an object of same type.
    /// </summary>
    /// <returns></returns>
    public override RenderFragment CreateSame()
    {
      // The copy wraps the same section object, so both fragments render one element;
      // fragment-specific layout state is not carried over.
      return new RenderSectionFragment(this.RenderObject);
    }

    /// <summary>
    /// The element this object renders.
    /// </summary>
    public new RenderSection RenderObject
    {
      get
      {
        // The cast cannot fail because the only constructor accepts a RenderSection.
        return (RenderSection)base.RenderObject;
      }
    }
  }
}
