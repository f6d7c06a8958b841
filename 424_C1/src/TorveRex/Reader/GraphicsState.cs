using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.TorveRex.Reader
{
    internal class GraphicsState
    {
        public System.Drawing.Color Fill = System.Drawing.Color.Black;
        public System.Drawing.Color Stroke = System.Drawing.Color.Black;
        public double StrokeThickness = 1.0;
        public PenLineCap StrokeLineCap;
        public PenLineJoin StrokeLineJoin = PenLineJoin.Bevel;
        public double StrokeMiterLimit = 10;
        public List<double> StrokeDashArray = new List<double>();
        private double _strokeDashOffset;
        public List<Point> Path = new List<Point>();
        public List<CharObjectF> TextToPathForClipping = new List<CharObjectF>();
        public Matrix Matrix = Matrix.Identity;
        // the members of 014's obfuscated reader's graphics state (ContentStreamProcessor), which this class lacked: the
        // non-stroking and stroking colours with their colour spaces (black in DeviceGray at first), the text state and
        // the number of clipping paths set since the state was saved
        public global::ColorState FillColor = new global::ColorState(global::AdobeColorSpace.d, System.Drawing.Color.Black);
        public global::ColorState StrokeColor = new global::ColorState(global::AdobeColorSpace.d, System.Drawing.Color.Black);
        public TextState TextState = new TextState();
        public int ClipCount;
        private ColorSpace _fillColorSpace;
        private ColorSpace _strokeColorSpace;

        /// <summary>
        /// Gets or sets FillColorSpace.
        /// </summary>
        public ColorSpace FillColorSpace
        {
            get { return _fillColorSpace; }
            set { _fillColorSpace = value; }
        }

        /// <summary>
        /// Gets or sets StrokeColorSpace.
        /// </summary>
        public ColorSpace StrokeColorSpace
        {
            get { return _strokeColorSpace; }
            set { _strokeColorSpace = value; }
        }

        /// <summary>
        /// Gets or sets StrokeDashOffset.
        /// </summary>
        public double StrokeDashOffset
        {
            get { return _strokeDashOffset; }
            set { _strokeDashOffset = value; }
        }

        /// <summary>
        /// Path and clipping text get new lists so changes to the copy don't reach the saved state;
        /// the dash array and color spaces stay shared.
        /// </summary>
        public GraphicsState Clone()
        {
            GraphicsState gs = (GraphicsState)this.MemberwiseClone();
            gs.Path = new List<Point>(this.Path);
            gs.TextToPathForClipping = new List<CharObjectF>(this.TextToPathForClipping);
            // the text state is part of the graphics state (q saves it, Q restores it)
            gs.TextState = this.TextState.Clone();
            return gs;
        }

        public bool HasTextToPathForClipping { get { return this.TextToPathForClipping.Count > 0; } }

        /// <summary>
        /// NaN coordinates are skipped; an empty list, or one whose points are all NaN, makes Min
        /// throw.
        /// </summary>
        public Rect GetPointsRect(List<Point> points)
        {
            double left = points.Where(x => !double.IsNaN(x.X)).Min(x => x.X);
            double top = points.Where(x => !double.IsNaN(x.Y)).Min(x => x.Y);
            double right = points.Where(x => !double.IsNaN(x.X)).Max(x => x.X);
            double bottom = points.Where(x => !double.IsNaN(x.Y)).Max(x => x.Y);
            return new Rect(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// An identity matrix is skipped; otherwise this state's matrix is appended to the given
        /// one.
        /// </summary>
        public Matrix ApplyMatrix(Matrix mt)
        {
            if (!Matrix.IsIdentity)
            {
                mt = Util.AppendMatrix(mt, this.Matrix);
            }
            return mt;
        }
    }
}
