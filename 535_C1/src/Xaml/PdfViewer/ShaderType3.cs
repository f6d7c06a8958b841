/*
 * Holds a radial shading between two circles and renders it into a bitmap-backed Image. parse
 * reads the circles, parameter domain, functions and extend flags. GetShaderFill sizes a
 * WriteableBitmap from a bounding box, storing width and height in fields, and calls GetColor for
 * each pixel. GetColor flips the pixel's y axis and refreshes the shared geometry fields. It then
 * asks calculateInputValues for the two circle parameters at that point, picks one according to
 * the extend flags and evaluates the functions at it. calculateInputValues reads the fields
 * GetColor set, and GetColor reads the height GetShaderFill set, so that order matters.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using System.Runtime.InteropServices.WindowsRuntime;

namespace C1.Xaml.PdfViewer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /**
 * A class that holds a Type 3 Shader as defined on page 309
 * Paint shaded areas.
 */
    class ShaderType3 : PdfShader
    {
        /// <summary>
        /// Start circle of the shading, read from the first three /Coords numbers.
        /// </summary>
        private Circle startCircle;

        /// <summary>
        /// End circle, read from the last three /Coords numbers.
        /// </summary>
        private Circle endCircle;

        private float minT;
        private float maxT = 1;

        private bool extendStart;
        private bool extendEnd;
        private PdfFunction[] functions;

        public ShaderType3()
            : base(RADIAL_SHADING)
        {
        }

        /**
         * {@inheritDoc}
         */
        public override void parse(Dictionary<string, object> dic)
        {
            Object obj = null;
            if (dic.TryGetValue("/Coords", out obj) && obj is List<object>)
            {
                List<object> coords = obj as List<object>;
                // /Coords must hold six numbers, x0 y0 r0 x1 y1 r1; fewer throws
                // ArgumentOutOfRangeException.
                var start = new Circle() { Center = new Point(Util.ParseDouble(coords[0].ToString()), Util.ParseDouble(coords[1].ToString())), Radius = Util.ParseDouble(coords[2].ToString()) };
                var end = new Circle() { Center = new Point(Util.ParseDouble(coords[3].ToString()), Util.ParseDouble(coords[4].ToString())), Radius = Util.ParseDouble(coords[5].ToString()) };
                this.StartCircle = start;
                this.EndCircle = end;
            }
            else { throw new PdfParserException("No coordinates found!"); }

            obj = null;
            if (dic.TryGetValue("/Domain", out obj) && obj is List<object>)
            {
                List<object> domain = obj as List<object>;
                this.MinT = Single.Parse(domain[0].ToString(), CultureInfo.InvariantCulture);
                this.MaxT = Single.Parse(domain[1].ToString(), CultureInfo.InvariantCulture);
            }

            obj = null;

            if (dic.TryGetValue("/Function", out obj))
            {
                PdfFunction[] functions = ReadFunctions(obj);
                if (functions != null)
                    this.functions = functions;
            }
            else
            {
                throw new PdfParserException("No function defined for shader!");
            }

            obj = null;

            if (dic.TryGetValue("/Extend", out obj) && obj is List<object>)
            {
                List<object> extend = obj as List<object>;
                this.ExtendStart = Boolean.Parse(extend[0].ToString());
                this.ExtendEnd = Boolean.Parse(extend[1].ToString());
            }
        }

        public virtual Circle StartCircle
        {
            get
            {
                return startCircle;
            }
            set
            {

                this.startCircle = value;
            }
        }

        public virtual Circle EndCircle
        {
            get
            {
                return endCircle;
            }
            set
            {

                this.endCircle = value;
            }
        }

        public virtual float MinT
        {
            get
            {
                return minT;
            }
            set
            {
                this.minT = value;
            }
        }

        public virtual float MaxT
        {
            get
            {
                return maxT;
            }
            set
            {
                this.maxT = value;
            }
        }

        public virtual bool ExtendStart
        {
            get
            {
                return extendStart;
            }
            set
            {

                this.extendStart = value;
            }
        }

        public virtual bool ExtendEnd
        {
            get
            {
                return extendEnd;
            }
            set
            {
                this.extendEnd = value;
            }
        }

        public virtual PdfFunction[] Functions
        {
            get
            {
                return functions;
            }
            set
            {
                this.functions = value;
            }
        }

        /// <summary>
        /// Normalises each ink to 0..1 and folds black in as ink' = ink * (1 - K) + K. It then
        /// inverts and rounds to the nearest byte by adding 0.5 before truncating, so C=255, M=51,
        /// Y=0, K=0 gives R=0, G=204, B=255.
        /// </summary>
        private Color GetCMYK(byte c, byte m, byte y, byte k)
        {
            double c2 = c;
            double m2 = m;
            double y2 = y;
            double k2 = k;
            c2 = c2 / 255.0d;
            m2 = m2 / 255.0d;
            y2 = y2 / 255.0d;
            k2 = k2 / 255.0d;
            double c2a = (c2 * (1.0d - k2)) + k2;
            double m2a = (m2 * (1.0d - k2)) + k2;
            double y2a = (y2 * (1.0d - k2)) + k2;
            Color col = Color.FromArgb(255, (byte)(((1.0d - c2a) * 255.0d) + 0.5d), (byte)(((1.0d - m2a) * 255.0d) + 0.5d), (byte)(((1.0d - y2a) * 255.0d) + 0.5d));
            return col;
        }

        public Image GetShaderFill(Rect bBox)
        {
            // One pixel more than the truncated box size: a 99.6 by 50 box gives 100 by 51 pixels.
            // The fields are stored because GetColor's y flip reads height.
            this.width = (int)(bBox.Width + 1);
            this.height = (int)(bBox.Height + 1);

            int numComponents = 0;
            ColorSpace cs = this.ColorSpace;
            switch (cs)
            {
                case ColorSpace.RGB: numComponents = 3; break;
                case ColorSpace.CMYK: numComponents = 4; break;
                case ColorSpace.Gray:
                case ColorSpace.YCbCr:
                case ColorSpace.YCbCrK:
                case ColorSpace.Unknown:
                case ColorSpace.Separation:
                case ColorSpace.Unsupported:
                case ColorSpace.DeviceN:
                case ColorSpace.Pattern:
                case ColorSpace.Undefined:
                default: numComponents = 0;
                    break;
            }

            // Returns null for every colour space other than RGB and CMYK.
            if (numComponents == 0)
            {
                return null;
            }

            var b = new global::Windows.UI.Xaml.Media.Imaging.WriteableBitmap(width, height);

            var stream = b.PixelBuffer.AsStream();

            // Sized from the bitmap's pixel stream, so it covers every pixel the loop below fills.
            var colorData = new byte[stream.Length];

            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                {
                    // Each pixel is solved independently, column by column.
                    PdfImageDecoder.SetPixelBuffer(colorData, ((BitmapSource)b).PixelWidth, x, y, GetColor(x, y, numComponents));
                }

            var a = new Image();

            PdfImageDecoder.WriteToStream(stream, colorData);

            a.Source = b;

            return a;
        }

        /// <summary>
        /// Geometry shared with calculateInputValues: the centre and radius differences between end
        /// and start circle, the squared start radius, and denom = dx1x0² + dy1y0² - dr1r0², the
        /// leading coefficient of the quadratic solved there.
        /// </summary>
        internal double dx1x0;
        internal double dy1y0;
        internal double dr1r0;
        internal double sqr0;
        internal double denom;
        /// <summary>
        /// Bitmap size set by GetShaderFill; GetColor reads height for its y flip.
        /// </summary>
        internal int width;
        internal int height;

        /**
         * This will calculate the appropriate color for the pixel at (x, y).
         *
         * @return A color representation of the shading at the given pixel.
         */
        public Color GetColor(int x, int y, int numComponents)
        {

            // These fields are recomputed on every call from the current circles and must be set
            // before calculateInputValues runs.
            this.dx1x0 = EndCircle.Center.X - StartCircle.Center.X;
            this.dy1y0 = EndCircle.Center.Y - StartCircle.Center.Y;
            this.dr1r0 = EndCircle.Radius - StartCircle.Radius;

            this.sqr0 = StartCircle.Radius * StartCircle.Radius;

            this.denom = dx1x0 * dx1x0 + dy1y0 * dy1y0 - dr1r0 * dr1r0;

            var funcs = Functions;
            var input = new double[] { x, y };
            var output = new double[1];
            var colors = new double[numComponents];

            // prevT starts at positive infinity on each call, so the tolerance test below always
            // passes and the functions are evaluated for every pixel.
            float prevT = Single.PositiveInfinity;
            float tolerance = TOLERANCE * (MaxT - MinT);
            var colorBytes = new Byte[numComponents + 1];

            // Maps pixel (x, y) to (x, height + r0 - y), turning the top-down bitmap rows into the
            // shading's upward y axis; with height 100 and r0 0, row 0 becomes y = 100.
            var transform = new MatrixTransform() { Matrix = new Matrix(1, 0, 0, -1, 0, height + StartCircle.Radius) };

            var p = transform.TransformPoint(new Point(x, y));

            input[0] = p.X;
            input[1] = p.Y;

            bool foundValue = true;
            double[] vars = calculateInputValues(input[0], input[1]);

            // Picks a root in this order: the larger root in 0..1; the larger root above 1 when
            // ExtendEnd holds and the radius there is not negative; the smaller root in 0..1; then
            // two ExtendStart cases. The choice ends up in vars[1]. If the point lies on no
            // circle, the square root is NaN, every comparison fails and foundValue becomes false.
            if (vars[1] >= 0 && vars[1] <= 1)
            {
                vars[1] = (double)vars[1];
            }
            else if (ExtendEnd && (vars[1] >= 0) &&
                    ((StartCircle.Radius + vars[1] * dr1r0) >= 0))
            {
                vars[1] = (double)vars[1];
            }
            else if ((vars[0] >= 0) && (vars[0] <= 1))
            {
                vars[1] = (double)vars[0];
            }
            else if (ExtendStart && (vars[1] <= 0) &&
                    ((StartCircle.Radius + vars[1] * dr1r0) >= 0))
            {
                vars[1] = (double)vars[1];
            }
            else if (ExtendStart && (vars[0] <= 1) &&
                    ((StartCircle.Radius + vars[0] * dr1r0) >= 0))
            {
                vars[1] = (double)vars[0];
            }
            else
            {
                foundValue = false;
            }

            if (foundValue)
            {
                // output[0] here is the function input: the root mapped into the domain, so root
                // 0.5 with domain 0..1 gives t = 0.5.
                float t = (float)(MinT + vars[1] * (MaxT - MinT));
                output[0] = t;
                if (Math.Abs(prevT - t) > tolerance)
                {
                    // One function fills every component; with several, function i writes
                    // component i.
                    if (funcs.Length == 1)
                    {
                        funcs[0].NumOutputs = numComponents;
                        funcs[0].calculate(output, 0, colors, 0);
                    }
                    else
                    {
                        for (int i = 0; i < funcs.Length; i++)
                        {
                            funcs[i].NumOutputs = numComponents;
                            funcs[i].calculate(output, 0, colors, i);
                        }
                    }
                    prevT = t;
                }

                for (int i = 0; i < colors.Length; i++)
                {
                    // Components are scaled to bytes by truncation; alpha is set to 255 only when
                    // a root was found, otherwise all bytes stay 0.
                    colorBytes[i] = (byte)(colors[i] * 255);
                }
                colorBytes[numComponents] = 255;
            }

            // CMYK takes its four component bytes and returns an opaque colour when a root was
            // found, and a transparent one otherwise.
            if (ColorSpace == ColorSpace.CMYK)
            {
                if (!foundValue)
                    return Color.FromArgb(0, 0, 0, 0);
                return GetCMYK(colorBytes[0], colorBytes[1], colorBytes[2], colorBytes[3]);
            }

            // For RGB this yields a transparent pixel when no root was found, because colorBytes
            // is still all zero.
            return Color.FromArgb(colorBytes[3], colorBytes[0], colorBytes[1], colorBytes[2]);

        }

        /// <summary>
        /// Solves |P - (c0 + s * d)|² = (r0 + s * dr)² for s. That is the quadratic denom * s² + 2u
        /// * s + v = 0 with v = |P - c0|² - r0², so s = (-u ± root) / denom. Both branches return
        /// the smaller root first. For example, a start circle at (0,0) with radius 0, an end
        /// circle at (0,0) with radius 10 and point (5,0) give denom = -100, u = 0, v = 25 and root
        /// = 50. It returns {-0.5, 0.5}, and GetColor uses 0.5.
        /// </summary>
        internal virtual double[] calculateInputValues(double x, double y)
        {
            var x0 = this.StartCircle.Center.X;
            var y0 = this.StartCircle.Center.Y;
            var r0 = this.StartCircle.Radius;

            double xx0, yy0, xx1, yy1;

            xx0 = -(x - x0) * dx1x0;
            yy0 = -(y - y0) * dy1y0;

            xx1 = Math.Pow(x - x0, 2) + Math.Pow(y - y0, 2);
            yy1 = r0 * r0;

            double u, v, root;

            u = xx0 + yy0 - r0 * dr1r0;
            v = xx1 - yy1;
            root = Math.Sqrt(u * u - denom * v);

            var t = (float)((-u + root) / denom);
            var t2 = (float)((-u - root) / denom);

            if (denom < 0)
            {
                return new double[] { t, t2 };
            }

            return new double[] { t2, t };
        }

        /// <summary>
        /// A circle in shading space; Center and Radius come straight from /Coords.
        /// </summary>
        internal class Circle
        {
            public Point Center
            {
                get;
                set;
            }

            public double Radius
            {
                get;
                set;
            }

            public Circle()
            {

            }
        }
    }
}
