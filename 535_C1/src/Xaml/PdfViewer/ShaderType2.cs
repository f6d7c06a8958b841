/*
 * Holds an axial shading and renders it as a XAML LinearGradientBrush. parse reads the axis
 * points, the parameter domain, the functions and the extend flags from the dictionary. GetBrush
 * samples GetColor at offsets between 0 and 1, one gradient stop per offset, and uses the axis
 * points directly as absolute brush coordinates. GetColor maps an offset into the domain,
 * evaluates the functions and converts the components to a Color. ColorSpace, which GetShader
 * sets, must therefore be in place before a brush is built.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using System.Globalization;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.PdfViewer
{
  using System.Collections.Generic;
  using System.Globalization;
  /**
 * A class that holds a Type 2 Shader as defined on page 308
 * Paint shaded areas.
 */
    class ShaderType2 : PdfShader
    {
        private Point axisStart;
        private Point axisEnd;
        private float minT;
        /// <summary>
        /// With no /Domain, the parameter range stays 0 to 1 from these defaults.
        /// </summary>
        private float maxT = 1;
        private bool extendStart;
        private bool extendEnd;
        private PdfFunction[] functions;

        public ShaderType2()
            : base(AXIAL_SHADING)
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

                // /Coords must hold at least four numbers, x0 y0 x1 y1; a shorter array throws
                // ArgumentOutOfRangeException.
                var start = new Point(Util.ParseDouble(coords[0].ToString()), Util.ParseDouble(coords[1].ToString()));
                var end = new Point(Util.ParseDouble(coords[2].ToString()), Util.ParseDouble(coords[3].ToString()));

                this.AxisStart = start;
                this.AxisEnd = end;
            }
            else { throw new PdfParserException("No coordinates found!"); }

            obj = null;
            if (dic.TryGetValue("/Domain", out obj) && obj is List<object>)
            {
                List<object> domain = obj as List<object>;
                // Invariant culture keeps a decimal point such as 0.5 readable whatever the
                // current locale.
                this.MinT = Single.Parse(domain[0].ToString(), CultureInfo.InvariantCulture);
                this.MaxT = Single.Parse(domain[1].ToString(), CultureInfo.InvariantCulture);
            }

            obj = null;

            // A function object, an inline function dictionary or an array of one function per
            // colour component.
            if (dic.TryGetValue("/Function", out obj))
            {
                // When ReadFunctions returns null, the field keeps its previous value.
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
                // Boolean.Parse accepts true or false in any letter case and throws
                // FormatException for other text, such as a number.
                this.ExtendStart = Boolean.Parse(extend[0].ToString());
                this.ExtendEnd = Boolean.Parse(extend[1].ToString());
            }
        }

        public virtual Point AxisStart
        {
            get
            {
                return axisStart;
            }
            set
            {

                this.axisStart = value;
            }
        }

        public virtual Point AxisEnd
        {
            get
            {
                return axisEnd;
            }
            set
            {

                this.axisEnd = value;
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

        public Brush GetBrush()
        {
            LinearGradientBrush gradient = new LinearGradientBrush();
            // Absolute mapping puts StartPoint and EndPoint in the painted element's own
            // coordinates, so the shading's axis points are used as given.
            gradient.MappingMode = BrushMappingMode.Absolute;

            gradient.StartPoint = AxisStart;
            gradient.EndPoint = AxisEnd;

            var colors = new Dictionary<Double, Color>();
            var steps = new List<Double>();

            // A single FunctionType3 gets a stop at 0, one at each bound not already used, and one
            // at 1; bounds 0.3 and 0.7 give stops at 0, 0.3, 0.7 and 1. A bound of 0 is skipped
            // because 0 is already a key.
            if (this.Functions.Length == 1 && this.Functions[0] is FunctionType3)
            {
                FunctionType3 func = Functions[0] as FunctionType3;
                colors[0.0] = GetColor(0.0, 1, 1);
                steps.Add(0.0);

                for (int i = 0; i < func.bounds.Length; i++)
                {
                    Single f = func.bounds[i];
                    if (!colors.ContainsKey(f))
                    {
                        colors[f] = GetColor(f, 1, 1);
                        steps.Add(f);
                    }
                }

                colors[1.0] = GetColor(1.0, 1, 1);
                steps.Add(1.0);

            }
            else
            {

                // Otherwise eleven stops are sampled. Adding 0.1 ten times gives
                // 0.9999999999999999, which still passes the test, so the last offset lies just
                // below 1.
                for (double i = 0d; i <= 1d; i += 0.1d)
                {
                    colors[i] = GetColor(i, 1, 1);
                    steps.Add(i);
                }
            }

            GradientStopCollection gCollection = new GradientStopCollection();

            foreach (var i in steps)
            {
                // Each stop looks up its colour with the same double it was stored under, so the
                // keys match exactly.
                gCollection.Add(new GradientStop() { Color = colors[i], Offset = i });
            }

            gradient.GradientStops = gCollection;

            return gradient;
        }

        /**
         * This will calculate the appropriate RGB values for a particular t.
         *
         * @param t the parameter to calculate. Should be between 0 and 1.
         * @return An RGB representation of the specified function at location t.
         */
        public virtual Color GetColor(Double t, int w, int h)
        {
            // Only RGB and CMYK yield components; every other colour space, Gray included, returns
            // fully transparent black.
            int numComponents = 0;
            PdfFunction[] f = Functions;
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

            if (numComponents == 0)
            {
                return Color.FromArgb(0, 0, 0, 0);
            }

            double[] input = new double[1];
            double[] output = new double[numComponents];

            // A w by h buffer with one byte per component plus one alpha byte per pixel. GetBrush
            // asks for 1 by 1, and since the input depends only on t, every pixel receives the
            // same colour.
            var colorData = new byte[w * h * (numComponents + 1)];

            for (int y = 0; y < h; y++)
            {
                for (int x0i = 0; x0i < w + 8; x0i += 8)
                {
                    // Maps t from 0..1 into the domain: with /Domain [0 2], t = 0.25 gives 0.5.
                    input[0] = MinT + t * (MaxT - MinT);

                    // One function fills all components starting at output[0]; with several,
                    // function i writes its result at offset i, one function per component.
                    if (f.Length == 1)
                    {
                        f[0].NumOutputs = numComponents;
                        f[0].calculate(input, 0, output, 0);
                    }
                    else
                    {
                        for (int i = 0; i < f.Length; i++)
                        {
                            f[i].NumOutputs = numComponents;
                            f[i].calculate(input, 0, output, i);
                        }
                    }

                    // Writes the colour for the pixels of this block of up to 8 that lie inside
                    // the width.
                    for (int x1i = x0i; x1i < (x0i + 8) && x1i < w; x1i++)
                    {
                        var colorI = (y * w + x1i) * (numComponents + 1);

                        for (int i = 0; i < numComponents; i++)
                        {
                            // Scales a 0..1 component to a byte by truncation, so 0.5 becomes 127.
                            colorData[colorI + i] = (byte)(output[i] * 255);
                        }
                        colorData[colorI + numComponents] = 255;
                    }
                }
            }

            // Byte 3 of the first pixel is read as alpha and bytes 0 to 2 as red, green and blue.
            // For RGB, byte 3 is the 255 written above. CMYK's four inks become an opaque colour.
            if (cs == ColorSpace.CMYK)
            {
                // For example, C=51, M=0, Y=0, K=25 adds K to each ink and inverts, giving R=179,
                // G=230, B=230.
                int k = colorData[3];
                return Color.FromArgb(255, (byte)(255 - Math.Min(255, colorData[0] + k)), (byte)(255 - Math.Min(255, colorData[1] + k)), (byte)(255 - Math.Min(255, colorData[2] + k)));
            }
            return Color.FromArgb(colorData[3], colorData[0], colorData[1], colorData[2]);
        }
    }
}
