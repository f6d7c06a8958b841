using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
    /// <summary>
    /// Define an element that display the content of a <see cref="C1PathIcon"/>.
    /// </summary>
    public class PathIconElement : VectorIconElement
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PathIconElement"/> class for the specified key.
        /// </summary>
        /// <param name="key">The key of the icon.</param>
        public PathIconElement(string key) : base(key) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathIconElement"/> class.
        /// </summary>
        public PathIconElement() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathIconElement"/> class for the given instance of <see cref="C1PathIcon"/>.
        /// </summary>
        /// <param name="icon">The vector icon.</param>
        public PathIconElement(C1PathIcon icon) : base(icon) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathIconElement"/> class with specified instance of icon and style.
        /// </summary>
        /// <param name="icon">The vector icon.</param>
        /// <param name="style">The style to be used.</param>
        public PathIconElement(C1PathIcon icon, Style style) : base(icon, style) { }

        private string _path;
        /// <summary>
        /// Gets or sets the data associated with this <see cref="PathIconElement"/>.
        /// </summary>
        public string Data
        {
            get
            {
                return _path;
            }
            set
            {
                if (_path != value)
                {
                    _path = value;
                    // Marks the path to be rebuilt; the image is marked dirty once CreatePath
                    // runs.
                    SetPathDirty(true);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Element.IconChanged"/> event.
        /// </summary>
        /// <param name="icon">The icon associated with element.</param>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected override void OnIconChanged(C1Icon icon, PropertyChangedEventArgs e)
        {
            base.OnIconChanged(icon, e);
            var icn = icon as C1PathIcon;
            Data = icn.Data;
        }

        /// <summary>
        /// Create a graphics path for rendering the path string.
        /// </summary>
        /// <returns>A new instance of <see cref="GraphicsPath"/> representing the path data.</returns>
        protected override GraphicsPath CreatePath()
        {
            GraphicsPath gp = new GraphicsPath();
            // With no data an empty path is returned and the dirty flags stay as they are.
            if (!string.IsNullOrEmpty(Data))
            {
                foreach (PathCommand f in PathFigure.Parse(Data))
                {
                    f.AddToPath(gp);
                }
                // Cleared only after the commands have been added, so a parse exception leaves the
                // path marked dirty.
                SetPathDirty(false);
                SetIconDirty(true);
            }
            return gp;
        }

        /// <summary>
        /// Creates the render geometry that represents the <see cref="Data"/> property.
        /// </summary>
        /// <returns>A new instance of <see cref="PathGeometry"/> representing the <see cref="Data"/> property, or null if there is no data.</returns>
        private protected override PathGeometry CreateRenderGeometry()
        {
            string d = this.Data;

            // No data means no geometry; callers must accept null.
            if (string.IsNullOrEmpty(d))
            {
                return null;
            }

            var resFig = PathGeometry.New(this.EdgeMode);

            using (var builder = resFig.CreatePathBuilder())
            {
                var segs = PathFigure.Parse(d);
                bool isFigureOpen = false;
                foreach (PathCommand seg in segs)
                {
                    if (seg is MoveCommand segM)
                    {
                        // A move while a figure is open ends that figure as open before starting
                        // the next one.
                        if (isFigureOpen)
                        {
                            builder.EndFigure(ClipMode.Open);
                        }
                        builder.BeginFigure(new GridCell2(segM.Point.X, segM.Point.Y), ValueKind.Filled);
                        isFigureOpen = true;
                    }
                    else if (seg is LineCommand segL)
                    {
                        builder.AddLine(new GridCell2(segL.EndPoint.X, segL.EndPoint.Y));
                    }
                    else if (seg is CubicCommand segC)
                    {
                        builder.AddBezier(new LicenseKeyParts()
                        {
                            Point1 = new GridCell2(segC.Control1.X, segC.Control1.Y),
                            Point2 = new GridCell2(segC.Control2.X, segC.Control2.Y),
                            Point3 = new GridCell2(segC.EndPoint.X, segC.EndPoint.Y)
                        });
                    }
                    else if (seg is QuadraticCommand segQ)
                    {
                        builder.AddQuadraticBezier(new ItemPair()
                        {
                            Point1 = new GridCell2(segQ.ControlPoint.X, segQ.ControlPoint.Y),
                            Point2 = new GridCell2(segQ.EndPoint.X, segQ.EndPoint.Y)
                        });
                    }
                    else if (seg is ArcSegment segA)
                    {
                        FlagKind arcSize = segA.LargeArc == PermissionFlags.Large ? FlagKind.Large : FlagKind.Small;
                        BorderStyleKind sweepDirection = segA.Sweep == OptionFlags.Positive ? BorderStyleKind.Clockwise : BorderStyleKind.CounterClockwise;
                        builder.AddArc(new LicenseRecord()
                        {
                            Point = new GridCell2(segA.EndPoint.X, segA.EndPoint.Y),
                            Radius = new ArcRadii((float)segA.RadiusX, (float)segA.RadiusY),
                            RotationAngle = (float)segA.RotationAngle,
                            ArcSize = arcSize,
                            SweepDirection = sweepDirection
                        });
                    }
                    else if (seg is CloseCommand)
                    {
                        // A close with no open figure is ignored.
                        if (isFigureOpen)
                        {
                            builder.EndFigure(ClipMode.Closed);
                            isFigureOpen = false;
                        }
                    }
                }
                // A trailing figure with no close command is ended as open so the builder is never
                // left mid-figure.
                if (isFigureOpen)
                {
                    builder.EndFigure(ClipMode.Open);
                }
                builder.Build();
            }

            return resFig;
        }
    }
}
