using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for SplitTile.
  /// </summary>
  public class SplitTileBuilder
		: TileBuilder<SplitTile,SplitTileBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the SplitTileBuilder class.
		/// </summary>
    /// <param name="obj">Underlying SplitTile object.</param>
    public SplitTileBuilder(SplitTile obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "SplitTile.MinSize"/> and returns self instance.
    /// </summary>
    public SplitTileBuilder MinSize(int value)
    {
      // MinSize is an int, while Size is a string that can carry units.
      Object.MinSize = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "SplitTile.Size"/> and returns self instance.
    /// </summary>
    public SplitTileBuilder Size(string value)
    {
      Object.Size = value;
      return this;
    }
    ///<inheritdoc/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override SplitTileBuilder MaxResizeWidth(int value)
    {
      // This override is hidden from editors but still stores the value on the control.
      Object.MaxResizeWidth = value;
      return this;
    }
    ///<inheritdoc/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override SplitTileBuilder MaxResizeHeight(int value)
    {
      // Like MaxResizeWidth, this is hidden from editors but the value is still stored.
      Object.MaxResizeHeight = value;
      return this;
    }
  }
}
