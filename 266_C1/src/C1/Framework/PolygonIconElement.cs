using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
    /// <summary>
    /// Define an element that display the content of a <see cref="C1PolygonIcon"/>.
    /// </summary>
    public class PolygonIconElement : VectorIconElement
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PolygonIconElement"/> class for the specified key.
        /// </summary>
        /// <param name="key">The key of the icon.</param>
        public PolygonIconElement(string key) : base(key) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonIconElement"/> class.
        /// </summary>
        public PolygonIconElement() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonIconElement"/> class for the given instance of <see cref="C1PolygonIcon"/>.
        /// </summary>
        /// <param name="icon">The vector icon.</param>
        public PolygonIconElement(C1PolygonIcon icon) : base(icon) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonIconElement"/> class with specified instance of icon and style.
        /// </summary>
        /// <param name="icon">The vector icon.</param>
        /// <param name="style">The style to be used.</param>
        public PolygonIconElement(C1PolygonIcon icon, Style style) : base(icon, style) { }

        private PointF[] _points;
        /// <summary>
        /// Array of polygon control points.
        /// </summary>
        public PointF[] Points
        {
            get
            {
                return _points;
            }
            set
            {
                if (_points != value)
                {
                    _points = value;
                    SetPathDirty(true);
                }
            }
        }

        private bool _isClosed = true;
        /// <summary>
        /// Gets or sets whether polygon should be closed.
        /// </summary>
        /// <remarks>
        /// Important: <see cref="Points"/> Array should have more than two elements for polygon to close.
        /// Otherwise polygon will be drawn as open with <see cref="Graphics.DrawLines(Pen, PointF[])"/> method.
        /// </remarks>
        public bool IsClosed
        {
            get
            {
                return _isClosed;
            }
            set
            {
                if (_isClosed != value)
                {
                    _isClosed = value;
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
            var icn = icon as C1PolygonIcon;
            Points = icn.Points;
            // Set through the field; base.OnIconChanged has already marked the path dirty.
            _isClosed = icn.IsClosed;
        }

        internal override bool HasFill
        {
            get
            {
                // Only closed polygons are filled; open ones are drawn as lines.
                return IsClosed;
            }
        }

        /// <summary>
        /// Create a graphics path for rendering the path string.
        /// </summary>
        /// <returns>A new instance of <see cref="GraphicsPath"/> representing the polygon.</returns>
        protected override GraphicsPath CreatePath()
        {
            GraphicsPath gp = new GraphicsPath();
            if (_points != null)
            {
                // Fewer than three points cannot form a polygon, so they are drawn as lines even
                // when IsClosed is set.
                if (IsClosed && _points.Length >= 3)
                {
                    gp.AddPolygon(_points);
                }
                else if (_points.Length > 0)
                {
                    // With zero points AddLines throws, so an empty array yields an empty path.
                    gp.AddLines(_points);
                }
                // Reached only when points exist; a null array returns an empty path and leaves
                // the flags unchanged.
                SetPathDirty(false);
                SetIconDirty(true);
            }
            return gp;
        }

        private protected override PathGeometry CreateRenderGeometry()
        {
            var points = Points;
            // A null or empty array gives no geometry; a single point yields a figure with no
            // lines.
            if (points == null || points.Length == 0)
            {
                return null;
            }

            var res = PathGeometry.New(this.EdgeMode);

            using (var b = res.CreatePathBuilder())
            {
                b.BeginFigure(new GridCell2(points[0].X, points[0].Y), ValueKind.Filled);
                for (int i = 1; i < points.Length; i++)
                {
                    b.AddLine(new GridCell2(points[i].X, points[i].Y));
                }
                // Unlike CreatePath, two points still close here when IsClosed is set.
                b.EndFigure(IsClosed ? ClipMode.Closed : ClipMode.Open);
                b.Build();
            }

            return res;
        }
    }
}
