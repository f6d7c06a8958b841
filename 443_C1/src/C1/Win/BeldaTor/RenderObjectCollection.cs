namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Represenst a collection of <see cref="RenderObject" /> types.
  /// </summary>
  /// <typeparam name="TItem"><see cref="RenderObject"/> or a descendant of the latter.</typeparam>
  public class RenderObjectCollection<TItem> : DocumentObjectCollection<TItem>, IRenderObjectOwner
    where TItem : RenderObject
  {
    /// <summary>
    /// Initializes a new instance of <see cref="RenderObjectCollection{TItem}"/> class.
    /// </summary>
    public RenderObjectCollection()
    {
    }
  }

  /// <summary>
  /// Represenst a collection of <see cref="RenderObject" /> types.
  /// </summary>
  public class FloaterCollection : RenderObjectCollection<RenderObject>
  {
    /// <summary>
    /// Initializes a new instance of <see cref="FloaterCollection"/> class.
    /// </summary>
    public FloaterCollection()
    {
    }
  }
}
