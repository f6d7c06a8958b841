namespace C1.Xaml.Document
{
  /// <summary>
  /// Base class for what can render shapes.
  /// </summary>
  [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
  public class RenderShapeFragment : RenderFragment
  {
    /// <summary>
    /// Create a new object of this type.
    /// </summary>
    /// <param name="renderObject"></param>
    public RenderShapeFragment(RenderShape renderObject)
      : base(renderObject)
    {

    }

    /// <summary>
    /// Draws the content
    /// </summary>
    /// <param name="graphics">Graphics to use</param>
    /// <param name="fdp">Draw params</param>
    protected override void DrawContent(Util.C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      // A shape-less element draws nothing, not even its fill.
      if (this.RenderObject.Shape == null)
      {
        return;
      }

      // Drawing is clipped to the intersection of drawing and content bounds so thick outlines
      // cannot spill past the fragment.
      using (graphics.SetClip(fdp.DrawingBoundsPx, fdp.ContentBoundsPx))
      {
        ILine line = RenderObject.Style.ShapeLine;
        // An explicit fill brush wins; otherwise a solid brush is built from the fill colour.
        C1Brush brush = RenderObject.Style.ShapeFillBrush ?? new C1SolidBrush(RenderObject.Style.ShapeFillColor);

        // Line width is stored in twips and converted to pixels at 96 DPI; 1440 twips become 96
        // pixels.
        RenderObject.Shape.Draw(graphics, fdp.ContentBoundsPx, line.Color, Unit.Convert(line.Width, UnitTypeEnum.Twip, 96), line.Style, brush);
      }
    }

    /// <summary>
    /// Return the fragment with the same params.
    /// </summary>
    /// <returns></returns>
    public override RenderFragment CreateSame()
    {
      return new RenderShapeFragment(this.RenderObject);
    }

    /// <summary>
    /// The element this object renders.
    /// </summary>
    public new RenderShape RenderObject
    {
      get
      {
        return (RenderShape)base.RenderObject;
      }
    }

  }
}
