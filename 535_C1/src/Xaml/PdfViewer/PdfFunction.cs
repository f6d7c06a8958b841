// Written for the UWP viewer from its callers (PdfPageElement's Separation/DeviceN tints, the axial and radial shaders
// ShaderType2/ShaderType3): PDF functions (PDF 1.7, 7.10) read from a function dictionary: sampled (type 0, its
// samples read from the function's stream by readSamples), exponential interpolation (type 2) and stitching (type 3).
// PostScript calculator functions (type 4) are refused with a PdfParserException, which the callers catch.
// No part holds them for UWP (014_TorveRex's obfuscated reader has the Windows Forms reader's).
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml.PdfViewer
{
    internal abstract class PdfFunction
    {
        /// <summary>The function type, 0, 2 or 3.</summary>
        public int Type { get; private set; }
        /// <summary>Input domain pairs [min max …].</summary>
        protected double[] domain;
        /// <summary>Output range pairs; null where the type lets it be omitted.</summary>
        protected double[] range;
        int _numOutputs;

        /// <summary>The number of output values: from /Range when given, else as set by the caller (the shading's colour components).</summary>
        public int NumOutputs
        {
            get { return range != null ? range.Length / 2 : _numOutputs; }
            set { _numOutputs = value; }
        }

        protected PdfFunction(int type)
        {
            Type = type;
        }

        /// <summary>Reads a function dictionary (/FunctionType, /Domain, /Range and the type's own entries).</summary>
        public static PdfFunction getFunction(Dictionary<string, object> dict)
        {
            if (dict == null)
                throw new PdfParserException("function dictionary missing");
            int type = Util.ParseInt(PdfObject.Dereference(Get(dict, "/FunctionType")) ?? "-1");
            PdfFunction f;
            switch (type)
            {
                case 0: f = new FunctionType0(); break;
                case 2: f = new FunctionType2(); break;
                case 3: f = new FunctionType3(); break;
                case 4: throw new PdfParserException("PostScript calculator functions are not supported");
                default: throw new PdfParserException("unknown function type " + type);
            }
            f.domain = Numbers(dict, "/Domain");
            if (f.domain == null || f.domain.Length < 2)
                throw new PdfParserException("function without /Domain");
            f.range = Numbers(dict, "/Range");
            f.Parse(dict);
            return f;
        }

        /// <summary>Reads the function that an entry holds: an indirect stream (a sampled function with its samples) or a dictionary.</summary>
        internal static PdfFunction FromObject(object obj)
        {
            var pdfObj = obj as PdfObject;
            var f = getFunction(PdfObject.AsDict(obj));
            var sampled = f as FunctionType0;
            if (sampled != null && pdfObj != null)
                sampled.readSamples(pdfObj.GetStreamData());
            return f;
        }

        protected abstract void Parse(Dictionary<string, object> dict);

        /// <summary>Evaluates the function for the inputs from <paramref name="inputOffset"/>, writing its outputs from <paramref name="outputOffset"/>.</summary>
        public void calculate(double[] inputs, int inputOffset, double[] outputs, int outputOffset)
        {
            var x = new double[domain.Length / 2];
            Array.Copy(inputs, inputOffset, x, 0, Math.Min(x.Length, inputs.Length - inputOffset));
            var y = Calc(x);
            for (int j = 0; j < y.Length && outputOffset + j < outputs.Length; j++)
                outputs[outputOffset + j] = y[j];
        }

        /// <summary>The outputs for the inputs, each input clipped to the domain and each output to the range.</summary>
        internal double[] Calc(double[] inputs)
        {
            var x = new double[domain.Length / 2];
            for (int i = 0; i < x.Length; i++)
                x[i] = Clip(i < inputs.Length ? inputs[i] : 0, domain[2 * i], domain[2 * i + 1]);
            var y = Evaluate(x);
            for (int j = 0; j < y.Length; j++)
                if (range != null && 2 * j + 1 < range.Length)
                    y[j] = Clip(y[j], range[2 * j], range[2 * j + 1]);
            return y;
        }

        protected abstract double[] Evaluate(double[] x);

        protected static double Clip(double v, double min, double max)
        {
            return v < min ? min : v > max ? max : v;
        }

        protected static double Interpolate(double x, double xmin, double xmax, double ymin, double ymax)
        {
            return xmax == xmin ? ymin : ymin + (x - xmin) * (ymax - ymin) / (xmax - xmin);
        }

        protected static object Get(Dictionary<string, object> dict, string key)
        {
            object value;
            return dict.TryGetValue(key, out value) ? value : null;
        }

        protected static double[] Numbers(Dictionary<string, object> dict, string key)
        {
            var list = PdfObject.AsList(Get(dict, key));
            return list == null ? null : list.Select(o => Util.ParseDouble(PdfObject.Dereference(o))).ToArray();
        }
    }

    /// <summary>Sampled function: a table of Size[0]×…×Size[m-1] samples of BitsPerSample bits, interpolated multilinearly.</summary>
    internal class FunctionType0 : PdfFunction
    {
        int[] size;
        int bitsPerSample;
        double[] encode, decode;
        double[][] samples;

        public FunctionType0() : base(0) { }

        protected override void Parse(Dictionary<string, object> dict)
        {
            if (range == null)
                throw new PdfParserException("sampled function without /Range");
            var s = Numbers(dict, "/Size");
            if (s == null || s.Length != domain.Length / 2)
                throw new PdfParserException("sampled function /Size does not match its /Domain");
            size = s.Select(v => (int)v).ToArray();
            bitsPerSample = Util.ParseInt(PdfObject.Dereference(Get(dict, "/BitsPerSample")) ?? "8");
            encode = Numbers(dict, "/Encode") ?? size.SelectMany(n => new double[] { 0, n - 1 }).ToArray();
            decode = Numbers(dict, "/Decode") ?? (double[])range.Clone();
        }

        /// <summary>Reads the sample table (big-endian, <c>BitsPerSample</c> bits each, outputs of one sample together, the first input varying fastest).</summary>
        public void readSamples(byte[] data)
        {
            int n = range.Length / 2;
            int count = size.Aggregate(1, (a, b) => a * b);
            samples = new double[count][];
            double max = Math.Pow(2, bitsPerSample) - 1;
            long bit = 0;
            for (int i = 0; i < count; i++)
            {
                samples[i] = new double[n];
                for (int j = 0; j < n; j++)
                {
                    ulong v = 0;
                    for (int b = 0; b < bitsPerSample; b++, bit++)
                    {
                        long byteIndex = bit >> 3;
                        int bitValue = byteIndex < data.Length ? (data[byteIndex] >> (7 - (int)(bit & 7))) & 1 : 0;
                        v = (v << 1) | (uint)bitValue;
                    }
                    samples[i][j] = Interpolate(v, 0, max, decode[2 * j], decode[2 * j + 1]);
                }
            }
        }

        protected override double[] Evaluate(double[] x)
        {
            int m = x.Length, n = range.Length / 2;
            if (samples == null)
                throw new PdfParserException("sampled function has no samples");
            var e = new double[m];
            for (int i = 0; i < m; i++)
                e[i] = Clip(Interpolate(x[i], domain[2 * i], domain[2 * i + 1], encode[2 * i], encode[2 * i + 1]), 0, size[i] - 1);
            var result = new double[n];
            // each of the 2^m corners around e, weighted by its distance
            for (int corner = 0; corner < (1 << m); corner++)
            {
                double weight = 1;
                int index = 0, stride = 1;
                for (int i = 0; i < m; i++)
                {
                    int lo = (int)Math.Floor(e[i]);
                    double frac = e[i] - lo;
                    bool high = (corner & (1 << i)) != 0;
                    int k = Math.Min(high ? lo + 1 : lo, size[i] - 1);
                    weight *= high ? frac : 1 - frac;
                    index += k * stride;
                    stride *= size[i];
                }
                if (weight == 0)
                    continue;
                for (int j = 0; j < n; j++)
                    result[j] += weight * samples[index][j];
            }
            return result;
        }
    }

    /// <summary>Exponential interpolation: y = C0 + x^N × (C1 − C0).</summary>
    internal class FunctionType2 : PdfFunction
    {
        double[] c0, c1;
        double n;

        public FunctionType2() : base(2) { }

        protected override void Parse(Dictionary<string, object> dict)
        {
            c0 = Numbers(dict, "/C0") ?? new double[] { 0 };
            c1 = Numbers(dict, "/C1") ?? new double[] { 1 };
            n = Util.ParseDouble(PdfObject.Dereference(Get(dict, "/N")) ?? "1");
        }

        protected override double[] Evaluate(double[] x)
        {
            double xn = Math.Pow(x[0], n);
            var y = new double[Math.Min(c0.Length, c1.Length)];
            for (int j = 0; j < y.Length; j++)
                y[j] = c0[j] + xn * (c1[j] - c0[j]);
            return y;
        }
    }

    /// <summary>Stitching: the domain split at /Bounds, each part mapped by /Encode into its own function.</summary>
    internal class FunctionType3 : PdfFunction
    {
        PdfFunction[] functions;
        /// <summary>The points where the domain is split (k−1 of them for k functions).</summary>
        public float[] bounds;
        double[] encode;

        public FunctionType3() : base(3) { }

        protected override void Parse(Dictionary<string, object> dict)
        {
            var list = PdfObject.AsList(Get(dict, "/Functions"));
            if (list == null || list.Count == 0)
                throw new PdfParserException("stitching function without /Functions");
            functions = list.Select(FromObject).ToArray();
            bounds = (Numbers(dict, "/Bounds") ?? new double[0]).Select(b => (float)b).ToArray();
            encode = Numbers(dict, "/Encode") ?? functions.SelectMany(f => new double[] { 0, 1 }).ToArray();
            if (bounds.Length != functions.Length - 1 || encode.Length < 2 * functions.Length)
                throw new PdfParserException("stitching function /Bounds or /Encode do not match its /Functions");
        }

        protected override double[] Evaluate(double[] x)
        {
            int k = 0;
            while (k < bounds.Length && x[0] >= bounds[k])
                k++;
            double lo = k == 0 ? domain[0] : bounds[k - 1];
            double hi = k == bounds.Length ? domain[1] : bounds[k];
            return functions[k].Calc(new[] { Interpolate(x[0], lo, hi, encode[2 * k], encode[2 * k + 1]) });
        }
    }
}
