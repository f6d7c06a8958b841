/*
 * Turns the icon's path data string into drawable shapes in two ways: CreateRenderer2 replays the
 * parsed commands into a PathGeometry sink figure by figure, and CreatePath lets each parsed
 * command append itself to a GraphicsPath. Both return null when the data is null or empty, and
 * both parse the data again on every call.
 */
namespace C1.Framework
{
  using System.Drawing.Drawing2D;

  /// <summary>
  /// Renderer for <see cref="C1PathIcon"/>.
  /// </summary>
  public class PathIconRenderer : VectorIconRenderer
  {
    /// <summary>
    /// Initializes a new instance of a <see cref="PathIconRenderer"/>.
    /// </summary>
    /// <param name="icon">The <see cref="C1PathIcon"/> to work with.</param>
    /// <param name="deviceDpi">The device DPI which the icon should account for.</param>
    public PathIconRenderer(C1PathIcon icon, int deviceDpi = DefaultDpi)
      : base(icon, deviceDpi)
    {
    }

    private C1PathIcon PathIcon => this.Icon as C1PathIcon;

    /// <summary>
    /// Gets the path data attributed to the path icon.
    /// </summary>
    public string Data => this.PathIcon?.Data;

    /// <summary>
    /// Walks the parsed commands in order, keeping a flag so that each BeginFigure is matched by
    /// exactly one EndFigure. For Move, Line, Move, Line: the first Move begins a figure, the Line
    /// extends it, the second Move ends that figure open and begins another, and the loop's end
    /// closes the last one open.
    /// </summary>
    private protected override PathGeometry CreateRenderer2()
    {
      string data = this.Data;

      if (string.IsNullOrEmpty(data))
        return null;

      // create the geometry from the renderer's factory
      PathGeometry factory = PathGeometry.Create(this.Factory);

      // open the sink to populate our geometry
      using (GeometrySink triangleSink = factory.Open())
      {
        // parse commands
        SegmentCollection result = PathDataParser.Parse(data);
        // A figure stays open from a Move until a Close, the next Move, or the end of the loop.
        bool figureOpen = false;
        foreach (PathCommand command in result)
        {
          if (command is MoveCommand moveToCommand)
          {
            // A Move while a figure is open ends that figure unclosed before starting the new one.
            if (figureOpen)
              triangleSink.EndFigure(ClipMode.Open);
            triangleSink.BeginFigure(new GridCell2(moveToCommand.Point.X, moveToCommand.Point.Y), ValueKind.Filled);
            figureOpen = true;
            continue;
          }

          // Line, cubic, quadratic and arc commands go into the current figure without checking
          // the flag, and they do not change it.
          if (command is LineCommand lineToCommand)
          {
            triangleSink.AddLine(new GridCell2(lineToCommand.EndPoint.X, lineToCommand.EndPoint.Y));
            continue;
          }

          if (command is CubicCommand bezierToCommand)
          {
            triangleSink.AddBezier(new LicenseKeyParts()
            {
              Point1 = new GridCell2(bezierToCommand.ControlPoint1.X, bezierToCommand.ControlPoint1.Y),
              Point2 = new GridCell2(bezierToCommand.ControlPoint2.X, bezierToCommand.ControlPoint2.Y),
              Point3 = new GridCell2(((PathCommand) bezierToCommand).EndPoint.X, ((PathCommand) bezierToCommand).EndPoint.Y)
            });
            continue;
          }

          if (command is QuadraticCommand quadraticBezierToCommand)
          {
            triangleSink.AddQuadraticBezier(new ItemPair()
            {
              Point1 = new GridCell2(quadraticBezierToCommand.ControlPoint.X, quadraticBezierToCommand.ControlPoint.Y),
              Point2 = new GridCell2(((PathCommand) quadraticBezierToCommand).EndPoint.X, ((PathCommand) quadraticBezierToCommand).EndPoint.Y)
            });
            continue;
          }

          if (command is ArcSegment ellipseToCommand)
          {
            // Any large-arc value other than Large maps to Small, and any sweep value other than
            // Clockwise maps to CounterClockwise.
            FlagKind pathSegment = ellipseToCommand.LargeArc == PermissionFlags.Large ? FlagKind.Large : FlagKind.Small;
            BorderStyleKind rotationDirection = ellipseToCommand.Sweep == OptionFlags.Clockwise ? BorderStyleKind.Clockwise : BorderStyleKind.CounterClockwise;
            triangleSink.AddArc(new LicenseRecord()
            {
              Point = new GridCell2(((PathCommand) ellipseToCommand).EndPoint.X, ((PathCommand) ellipseToCommand).EndPoint.Y),
              Size = new ArcRadii((float) ellipseToCommand.RadiusX, (float) ellipseToCommand.RadiusY),
              RotationAngle = (float) ellipseToCommand.RotationAngle,
              ArcSize = pathSegment,
              SweepDirection = rotationDirection
            });
          }
          else if (command is CloseCommand)
          {
            // A Close with no open figure is skipped, so repeated closes never end a figure twice.
            if (!figureOpen)
              continue;
            triangleSink.EndFigure(ClipMode.Closed);
            figureOpen = false;
          }
        }

        // A last figure that was never closed is ended open, so every figure is ended before the
        // sink is closed.
        if (figureOpen)
          triangleSink.EndFigure(ClipMode.Open);

        triangleSink.Close();
      }

      return factory;
    }

    /// <summary>
    /// Creates a <see cref="GraphicsPath"/> from the path data.
    /// </summary>
    /// <returns>The <see cref="GraphicsPath"/>, or <c>null</c> if there is no data.</returns>
    protected override GraphicsPath CreatePath()
    {
      string data = this.Data;
      if (string.IsNullOrEmpty(data))
        return null;
      // Unlike CreateRenderer2, figure starts and closes here are left to each command's
      // AddToPath, and a new path is returned on each call.
      GraphicsPath path = new GraphicsPath();
      SegmentCollection commands = PathDataParser.Parse(data);
      foreach (PathCommand command in commands)
        command.AddToPath(path);
      return path;
    }
  }
}
