using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

// ReSharper disable InconsistentNaming
#pragma warning disable CS0109
#pragma warning disable CS1591
/// <summary>
/// Implements Functions - See PDF reference section 3.9 Page 139
/// </summary>
internal abstract class PdfFunction
{
    public const int SampledType = 0;
    public const int ExponentialType = 2;
    public const int StitchingType = 3;
    public const int PostScriptType = 4;
    /// <summary>
    /// Required. The function type (i.e., FunctionType) parameter:
    ///  0 Sampled function
    ///  2 Exponential interpolation function
    ///  3 Stitching function
    ///  4 PostScript calculator function
    /// </summary>
    private int functionType;
    /// <summary>
    /// Required. An array of 2 * m numbers, where m is the number of input variables to the function. The ith input variable, xi, must lie between Domain2i and Domain2i + 1. For each x for which the function is called, the input value xi must be clipped to the domain interval [Domain2i , Domain2i + 1], that is, any value less than Domain2i must be adjusted to equal Domain2i , and any value greater than Domain2i + 1 must be adjusted to equal Domain2i + 1.
    /// </summary>
    private float[] domain;
    /// <summary>
    /// Optional. An array of 2 * n numbers, where n is the number of output values. For each i from 0 to n - 1, Rangeyi constrains the output yi to lie within the interval [Rangeyi , Rangeyi + 1]. Output values lying outside this interval must be adjusted to be within it.
    /// The first element in the pair, Range2i, is conventionally less than Range2i + 1, but this condition is not required.
    /// </summary>
    private float[] range;
    private int outputCount;
    /// <summary>
    /// Invokes the function on the given input and puts the calculated values in the given arrays
    /// </summary>
    /// <param name="input">array of inputs</param>
    /// <param name="output">array for outputs</param>
    /// <param name="inputOffset">start position of inputs</param>
    /// <param name="outputOffset">start position of outputs</param>
    protected internal abstract void EvaluateCore(double[] input
        , int inputOffset
        , double[] output
        , int outputOffset);
    /// <summary>
    /// Parses the specified dictionary to update parameters in the instance
    /// </summary>
    /// <param name="dictionary">dictionary that defines the parameters of the function</param>
    protected internal abstract void LoadParameters(global::System.Collections.Generic.Dictionary<string
        , object> dictionary);
    protected internal PdfFunction(int type)
    {
        functionType = type;
    }
    /// <summary>
    /// Creates a new instance of a function based on a dictionary
    /// </summary>
    /// <param name="dictionary">The PDF Dictionary object defining the function</param>
    /// <returns>A new instance of one of the subclasses of Function</returns>
    public static PdfFunction Create(global::System.Collections.Generic.Dictionary<string
        , object> dictionary)
    {
        PdfFunction function = null;
        int type;
        float[] domainValues = null
            , rangeValues = null;
        object typeObject = null;
        if (dictionary.TryGetValue("/FunctionType", out typeObject))
        {
            type = int.Parse(typeObject.ToString());
        }
        else
        {
            throw new AppException("No FunctionType specified in function!");
        }
        object domainObject = null;
        if (dictionary.TryGetValue("/Domain", out domainObject) && domainObject is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> domainList = domainObject as global::System.Collections.Generic.List<object>;
            domainValues = new float[domainList.Count];
            for (int index = 0; index < domainList.Count; index++)
            {
                domainValues[index] = float.Parse(domainList[index].ToString(), global::System.Globalization.CultureInfo
                    .InvariantCulture);
            }
        }
        else
        {
            throw new AppException("No Domain specified in function!");
        }
        object rangeObject = null;
        if (dictionary.TryGetValue("/Range", out rangeObject) && rangeObject is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> rangeList = rangeObject as global::System.Collections.Generic.List<object>;
            rangeValues = new float[rangeList.Count];
            for (int index = 0; index < rangeList.Count; index++)
            {
                rangeValues[index] = float.Parse(rangeList[index].ToString(), global::System.Globalization.CultureInfo
                    .InvariantCulture);
            }
        }
        switch (type)
        {
            case SampledType:
            {
                if (rangeObject == null)
                {
                    throw new AppException("No Range specified in Type 0 Function!");
                }
                function = new PdfSampledFunction();
                break;
            }

            case ExponentialType:
            {
                function = new PdfExponentialFunction();
                break;
            }

            case StitchingType:
            {
                function = new PdfStitchingFunction();
                break;
            }

            case PostScriptType:
            {
                if (rangeObject == null)
                {
                    throw new AppException("No Range specified in Type 4 Function!");
                }
                function = new PdfPostScriptFunction();
                break;
            }

            default:
            {
                throw new AppException("Unsupported function type: " + type.ToString());
            }
        }
        function.Domain = domainValues;
        if (rangeValues != null)
        {
            function.Range = rangeValues;
        }
        function.LoadParameters(dictionary);
        return function;
    }
    public virtual int FunctionType
    {
        get
        {
            return functionType;
        }
    }
    public virtual int InputCount
    {
        get
        {
            return domain.Length / 2;
        }
    }
    public virtual int OutputCount
    {
        get
        {
            if (range == null)
            {
                return outputCount;
            }
            return range.Length / 2;
        }

        set
        {
            outputCount = value;
        }
    }
    protected internal virtual float GetDomainValue(int index)
    {
        return domain[index];
    }
    protected internal virtual float[] Domain
    {
        set
        {
            domain = value;
        }
    }
    protected internal virtual float GetRangeLimit(int index)
    {
        if (range == null)
        {
            if (index % 2 == 0)
            {
                return float.Epsilon;
            }
            return float.MaxValue;
        }
        return range[index];
    }
    protected internal virtual float[] Range
    {
        set
        {
            range = value;
        }
    }
    /// <summary>
    /// Invokes the function on the given input
    /// </summary>
    /// <param name="input">array of inputs</param>
    /// <returns>array of outputs</returns>
    public virtual double[] Evaluate(double[] input)
    {
        double[] output = new double[OutputCount];
        Evaluate(input
            , 0
            , output
            , 0);
        return output;
    }
    /// <summary>
    /// Invokes the function on the given input and puts the calculated values in the given arrays
    /// </summary>
    /// <param name="input">array of inputs</param>
    /// <param name="output">array for outputs</param>
    /// <param name="inputOffset">start position of inputs</param>
    /// <param name="outputOffset">start position of outputs</param>
    public virtual double[] Evaluate(double[] input
        , int inputOffset
        , double[] output
        , int outputOffset)
    {
        if (input.Length - inputOffset < InputCount)
        {
            throw new global::System.ArgumentException("Wrong number of inputs to function!");
        }
        if (range != null)
        {
            if (output.Length - outputOffset < OutputCount)
            {
                throw new global::System.ArgumentException("Wrong number of outputs for function!");
            }
        }
        for (int index = 0; index < input.Length; index++)
        {
            input[index] = global::System.Math.Max(input[index], GetDomainValue(2 * index));
            input[index] = global::System.Math.Min(input[index], GetDomainValue(2 * index + 1));
        }
        EvaluateCore(input
            , inputOffset
            , output
            , outputOffset);
        for (int index = 0; range != null && index < output.Length; index++)
        {
            output[index] = global::System.Math.Max(output[index], GetRangeLimit(2 * index));

            output[index] = global::System.Math.Min(output[index], GetRangeLimit(2 * index + 1));
        }
        return output;
    }
}
/// <summary>
/// This is the Function.TYPE_SAMPLED type.  Type 0 function that 
/// uses a lookup table to give the results.
/// </summary>
internal class PdfSampledFunction : PdfFunction
{
    /// <summary>
    /// Linear interpolation order.
    /// </summary>
    protected internal const int LinearOrder = 1;
    /// <summary>
    /// Cubic spline interpolation order.
    /// </summary>
    protected internal const int CubicOrder = 3;
    /// <summary>
    /// This is the type0 sample values size.
    /// </summary>
    private int[] sampleCounts;
    /// <summary>
    /// This is the total number of bits that each entry uses in the byte sequence.
    /// </summary>
    private int bitsPerSample;
    /// <summary>
    /// This is the value store in the Encode Array in the dictionary.
    /// </summary>
    private float[] encode = null;
    /// <summary>
    /// This is the value store in the Decode Array in the dictionary.
    /// </summary>
    private float[] decode = null;
    /// <summary>
    /// This is the type0 sample array, it is a bi-dimensional array where the index is calculated from the input values.
    /// </summary>
    private int[][] samples = null;
    /// <summary>
    /// This will get the interpolation order.  This will be 1 or 3.
    /// </summary>
    private int order = 1;
    /// <summary>default constructor</summary>
    protected internal PdfSampledFunction() : base(0)
    {
    }
    /// <summary>
    /// Parses the specified dictionary to update parameters in this instance
    /// </summary>
    /// <param name="dictionary">dictionary that defines the parameters of the function</param>
    protected internal override void LoadParameters(global::System.Collections.Generic.Dictionary<string
        , object> dictionary)
    {
        object sizeObject = null;
        if (dictionary.TryGetValue("/Size", out sizeObject) && sizeObject is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> sizeList = sizeObject as global::System.Collections.Generic.List<object>;
            int[] sizes = new int[sizeList.Count];
            for (int index = 0; index < sizeList.Count; index++)
            {
                sizes[index] = int.Parse(sizeList[index].ToString());
            }
            SampleCounts = sizes;
        }
        else
        {
            throw new AppException("No Domain specified in size!");
        }
        object bitsObject = null;
        if (dictionary.TryGetValue("/BitsPerSample", out bitsObject))
        {
            BitsPerSample = int.Parse(bitsObject.ToString());
        }
        else
        {
            throw new AppException("BitsPerSample required for function type 0!");
        }
        object orderObject = null;
        if (dictionary.TryGetValue("/Order", out orderObject))
        {
            Order = int.Parse(orderObject.ToString());
        }
        object encodeObject = null;
        if (dictionary.TryGetValue("/Encode", out encodeObject) && encodeObject is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> encodeList = encodeObject as global::System.Collections.Generic.List<object>;
            float[] encodeValues = new float[encodeList.Count];
            for (int index = 0; index < encodeList.Count; index++)
            {
                encodeValues[index] = float.Parse(encodeList[index].ToString(), global::System.Globalization.CultureInfo
                    .InvariantCulture);
            }
            EncodeValues = encodeValues;
        }
        object decodeObject = null;
        if (dictionary.TryGetValue("/Decode", out decodeObject) && decodeObject is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> decodeList = decodeObject as global::System.Collections.Generic.List<object>;
            float[] decodeValues = new float[decodeList.Count];
            for (int index = 0; index < decodeList.Count; index++)
            {
                decodeValues[index] = float.Parse(decodeList[index].ToString(), global::System.Globalization.CultureInfo
                    .InvariantCulture);
            }
            DecodeValues = decodeValues;
        }
    }
    /// <summary>
    /// Invokes the function on the given input and puts the calculated values in the given arrays
    /// </summary>
    /// <param name="input">array of inputs</param>
    /// <param name="output">array for outputs</param>
    /// <param name="inputOffset">start position of inputs</param>
    /// <param name="outputOffset">start position of outputs</param>
    protected internal override void EvaluateCore(double[] input
        , int inputOffset
        , double[] output
        , int outputOffset)
    {
        double[] positions = new double[InputCount];
        for (int index = 0; index < InputCount; ++index)
        {
            positions[index] = MapLinear(input[index + inputOffset], GetDomainValue(2 * index), GetDomainValue(2 * index + 1), GetEncodeValue(2 * index), GetEncodeValue(2 * index + 1));
            positions[index] = global::System.Math.Max(positions[index], 0);
            positions[index] = global::System.Math.Min(positions[index], sampleCounts[index] - 1);
        }
        for (int index = 0; index < OutputCount; index++)
        {
            if (order == 1)
            {
                output[index + outputOffset] = InterpolateLinear(positions, index);
            }
            else
            {
                output[index + outputOffset] = InterpolateCubic(positions, index);
            }
        }
        for (int index = 0; index < output.Length; ++index)
        {
            output[index + outputOffset] = MapLinear(output[index + outputOffset], 0
                , (float)global::System.Math.Pow(2
                , BitsPerSample) - 1
                , GetDecodeValue(2 * index)
                , GetDecodeValue(2 * index + 1));
        }
    }
    protected internal virtual int GetSampleCount(int index)
    {
        return sampleCounts[index];
    }
    protected internal virtual int[] SampleCounts
    {
        set
        {
            sampleCounts = value;
        }
    }
    protected internal virtual int BitsPerSample
    {
        get
        {
            return bitsPerSample;
        }

        set
        {
            bitsPerSample = value;
        }
    }
    protected internal virtual int Order
    {
        get
        {
            return order;
        }

        set
        {
            order = value;
        }
    }
    protected internal virtual float GetEncodeValue(int index)
    {
        if (encode != null)
        {
            return encode[index];
        }
        if (index % 2 == 0)
        {
            return 0;
        }
        return GetSampleCount(index / 2) - 1;
    }
    protected internal virtual float[] EncodeValues
    {
        set
        {
            encode = value;
        }
    }
    protected internal virtual float GetDecodeValue(int index)
    {
        if (decode != null)
        {
            return decode[index];
        }
        return GetRangeLimit(index);
    }
    protected internal virtual float[] DecodeValues
    {
        set
        {
            decode = value;
        }
    }
    protected internal virtual int GetSampleValue(int[] position
        , int output)
    {
        int stride = 1;
        int sampleIndex = 0;
        for (int index = 0; index < position.Length; ++index)
        {
            sampleIndex += stride * position[index];
            stride *= GetSampleCount(index);
        }
        return samples[sampleIndex][output];
    }
    protected internal virtual int[][] SampleTable
    {
        set
        {
            samples = value;
        }
    }
    public void ReadSamples(byte[] data)
    {
        if (data == null || BitsPerSample <= 0 || OutputCount < 0)
        {
            throw new AppException("Invalid sample data for function type 0!");
        }
        long valueLimit = (long)data.Length * 8 / BitsPerSample;
        long totalSamples = 1;
        for (int index = 0; index < InputCount; ++index)
        {
            int count = GetSampleCount(index);
            if (count < 0 || (count != 0 && totalSamples > valueLimit / count))
            {
                throw new AppException("Invalid Size for function type 0!");
            }
            totalSamples = totalSamples * count;
        }
        if (totalSamples > int.MaxValue || (OutputCount != 0 && totalSamples > valueLimit / OutputCount))
        {
            throw new AppException("Insufficient sample data for function type 0!");
        }
        int sampleCount = (int)totalSamples;
        int[][] table = global::a.b(sampleCount, OutputCount);
        int bitOffset = 0;
        int byteOffset = 0;
        for (int sampleIndex = 0; sampleIndex < sampleCount; sampleIndex++)
        {
            for (int output = 0; output < OutputCount; output++)
            {
                int value = 0;
                int bits = BitsPerSample;
                byte current = data[byteOffset];
                while (bits > 0)
                {
                    int bit = (byte)(current >> (7 - bitOffset)) & 1;
                    value = value | (int)(bit << bits - 1);
                    bitOffset = bitOffset + 1;
                    if (bitOffset == 8)
                    {
                        bitOffset = 0;
                        ++byteOffset;
                        if (bits > 1)
                        {
                            current = data[byteOffset];
                        }
                    }

                    --bits;
                }

                table[sampleIndex][output] = value;
            }
        }
        SampleTable = table;
    }
    /// <summary>
    /// Performs linear interpolation for the given input.
    /// </summary>
    /// <param name="position">sample position in each input dimension</param>
    /// <param name="output">index of the output value</param>
    /// <returns>the interpolated value</returns>
    private double InterpolateLinear(double[] position, int output)
    {
        float[] fractions = new float[position.Length];
        for (int index = 0; index < fractions.Length; index++)
        {
            fractions[index] = (float)(position[index] - global::System.Math.Floor(position[index]));
        }
        int corner = 0;
        double result = GetValue(position, corner, output);
        double previous = result;
        for (int step = 0; step < fractions.Length; step++)
        {
            int largest = 0;
            float largestFraction = -1;
            for (int index = 0; index < fractions.Length; index++)
            {
                if (fractions[index] > largestFraction)
                {
                    largestFraction = fractions[index];
                    largest = index;
                }
            }

            corner = (int)(corner | 1 << largest);
            double next = GetValue(position, corner, output);
            result = (double)(result + fractions[largest] * (next - previous));
            previous = next;
            fractions[largest] = -1;
        }

        return result;
    }
    /// <summary>
    /// Cubic interpolation for the given input; uses linear interpolation.
    /// </summary>
    /// <param name="position">sample position in each input dimension</param>
    /// <param name="output">index of the output value</param>
    /// <returns>the interpolated value</returns>
    private double InterpolateCubic(double[] position, int output)
    {
        return InterpolateLinear(position, output);
    }
    /// <summary>
    /// Maps x linearly from the interval [xMin, xMax] to [yMin, yMax].
    /// </summary>
    public static double MapLinear(double x, double xMin, double xMax, double yMin, double yMax)
    {
        return (yMax - yMin) / (xMax - xMin) * (x - xMin) + yMin;
    }
    /// <summary>
    /// Gets the value given a specified input position and an input
    /// </summary>
    private double GetValue(double[] position, int corner, int output)
    {
        int[] indices = new int[position.Length];
        for (int index = 0; index < indices.Length; ++index)
        {
            if ((corner & 1 << index) == 0)
            {
                indices[index] = (int)global::System.Math.Floor(position[index]);
            }
            else
            {
                indices[index] = (int)global::System.Math.Ceiling(position[index]);
            }
        }
        return GetSampleValue(indices, output);
    }
}
/// <summary>
/// This is the Function.TYPE_EXPONENTIAL type.  Type 2 function.
/// The exponential interpolation function returns c0 +x<sup>n</sup>(c1&#8722;c0)
/// for each input value x for <i>n</i> &gt;= 0
/// </summary>
internal class PdfExponentialFunction : PdfFunction
{
    /// <summary>
    /// Required object; the interpolation exponent. Each input value x will return c0 +x<sup>n</sup>(c1&#8722;c0)
    /// </summary>
    private float exponent;
    /// <summary>
    /// Optional array of <i>n</i> numbers defining the function result when <i>x</i>=0.0.  Default value: [0.0].
    /// </summary>
    private float[] c0 = new float[1];
    /// <summary>
    /// Optional array of <i>n</i> numbers defining the function result when <i>x</i>=1.0. Default value: [1.0].
    /// </summary>
    private float[] c1 = new float[]
        {
            1
        };
    /// <summary>default constructor</summary>
    public PdfExponentialFunction() : base(2)
    {
    }
    /// <summary>
    /// Parses the specified dictionary to update parameters in this instance
    /// </summary>
    /// <param name="dictionary">dictionary that defines the parameters of the function</param>
    protected internal override void LoadParameters(global::System.Collections.Generic.Dictionary<string
        , object> dictionary)
    {
        object exponentObject = null;
        if (dictionary.TryGetValue("/N", out exponentObject))
        {
            Exponent = float.Parse(exponentObject.ToString(), global::System.Globalization.CultureInfo.InvariantCulture
                );
        }
        else
        {
            throw new AppException("Exponent required for function type 2!");
        }
        object c0Object = null;
        if (dictionary.TryGetValue("/C0", out c0Object) && c0Object is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> c0List = c0Object as global::System.Collections.Generic.List<object>;
            float[] c0Values = new float[c0List.Count];
            for (int index = 0; index < c0List.Count; index++)
            {
                c0Values[index] = float.Parse(c0List[index].ToString(), global::System.Globalization.CultureInfo
                    .InvariantCulture);
            }
            C0 = c0Values;
        }
        object c1Object = null;
        if (dictionary.TryGetValue("/C1", out c1Object) && c1Object is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> c1List = c1Object as global::System.Collections.Generic.List<object>;
            float[] c1Values = new float[c1List.Count];
            for (int index = 0; index < c1List.Count; index++)
            {
                c1Values[index] = float.Parse(c1List[index].ToString(), global::System.Globalization.CultureInfo
                    .InvariantCulture);
            }
            C1 = c1Values;
        }
    }
    /// <summary>
    /// Invokes the function on the given input and puts the calculated values in the given arrays
    /// </summary>
    /// <param name="input">array of inputs</param>
    /// <param name="output">array for outputs</param>
    /// <param name="inputOffset">start position of inputs</param>
    /// <param name="outputOffset">start position of outputs</param>
    protected internal override void EvaluateCore(double[] input
        , int inputOffset
        , double[] output
        , int outputOffset)
    {
        double x = input[inputOffset];
        for (int index = 0; index < OutputCount; index++)
        {
            output[index + outputOffset] = GetC0(index) + global::System.Math.Pow(x, Exponent) * (GetC1(index) - GetC0(index));
        }
    }
    /// <summary>
    /// Returns the exponent.
    /// </summary>
    public virtual float Exponent
    {
        get
        {
            return exponent;
        }

        set
        {
            exponent = value;
        }
    }
    /// <summary>
    /// Returns the i-th number from C0.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public virtual float GetC0(int index)
    {
        return c0[index];
    }
    protected internal virtual float[] C0
    {
        set
        {
            c0 = value;
        }
    }
    /// <summary>
    /// Returns the i-th number from C1.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public virtual float GetC1(int index)
    {
        return c1[index];
    }
    protected internal virtual float[] C1
    {
        set
        {
            c1 = value;
        }
    }
}
/// <summary>
/// This is the Function.TYPE_STITCHING type.  Type 3 functions 
/// defines a one-dimensional function by combining 
/// 1 to k functions (subfunctions). These subfunctions 
/// must have a one-dimensional input.
/// </summary>
internal class PdfStitchingFunction : PdfFunction
{
    /// <summary>
    /// Required array of subfunctions.
    /// </summary>
    private PdfFunction[] functions;
    /// <summary>
    /// Required array of <i>k</i>-1 numbers that, in combination with Domain, define the intervals to which each function from the Functions array applies. Bounds elements must be in order of increasing value, and each value must be within the domain defined by Domain.
    /// </summary>
    public float[] Bounds;
    /// <summary>
    /// Required array of 2 * k numbers that, taken in pairs, map each subset of the domain defined by Domain and Bounds to the domain of the corresponding function.
    /// </summary>
    private float[] encode;
    /// <summary>default constructor</summary>
    protected internal PdfStitchingFunction() : base(3)
    {
    }
    /// <summary>
    /// Parses the specified dictionary to update parameters in this instance.
    /// </summary>
    /// <param name="dictionary">dictionary that defines the parameters of the function</param>
    protected internal override void LoadParameters(global::System.Collections.Generic.Dictionary<string
        , object> dictionary)
    {
        if (InputCount != 1)
        {
            throw new AppException(
                              "Type 3 function only accepts a single input, so Domain should have just 2 elements");
        }
        object functionsObject = null;
        if (dictionary.TryGetValue("/Functions", out functionsObject))
        {
            global::System.Collections.Generic.List<object> functionList = functionsObject as global::System.Collections.Generic.List<
                object>;
            if (functionList == null && functionsObject is PdfObject)
            {
                PdfObject reference = functionsObject as PdfObject;
                if (reference.Value is global::System.Collections.Generic.Dictionary<string
                    , object>)
                {
                    functionList = new global::System.Collections.Generic.List<object>();
                    functionList.Add(reference);
                }
                else
                {
                    if (reference.Value is PdfObject && (reference.Value as PdfObject).Value is global::System.Collections.Generic.Dictionary<string
                        , object>)
                    {
                        functionList = new global::System.Collections.Generic.List<object>();
                        functionList.Add((reference.Value as PdfObject));
                    }
                    else
                    {
                        if (reference.Value is global::System.Collections.Generic.List<object>)
                        {
                            functionList = reference.Value as global::System.Collections.Generic.List<object>;
                        }
                    }
                }
            }
            if (functionList != null)
            {
                functions = new PdfFunction[functionList.Count];
                for (int index = 0; index < functionList.Count; index++)
                {
                    if (functionList[index] is PdfObject)
                    {
                        functions[index] = PdfFunction.Create((functionList[index] as PdfObject).Value as global::System.Collections.Generic.
                                 Dictionary<string
                            , object>);

                        if (functions[index] is PdfSampledFunction)
                        {
                            ((functions[index] as PdfSampledFunction)).ReadSamples((functionList[index] as PdfObject).GetDecodedBytes());
                        }
                    }
                }
            }
        }
        else
        {
            throw new AppException("Functions required for function type 3!");
        }
        int functionCount = functions.Length;
        object domainObject = null;
        if (!dictionary.TryGetValue("/Domain", out domainObject) || !(domainObject is global::System.Collections.Generic.List<object>))
        {
            throw new AppException("domain required for function type 3!");
        }
        object boundsObject = null;
        if (dictionary.TryGetValue("/Bounds", out boundsObject) && boundsObject is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> boundsList = boundsObject as global::System.Collections.Generic.List<object>;
            if (boundsList.Count != functionCount - 1)
            {
                throw new AppException("Bounds array length " + boundsList.Count.ToString() + " should be " + (functionCount - 1).
                             ToString() + " with functions array length " + functions.Length.ToString());
            }
            Bounds = new float[boundsList.Count];
            for (int index = 0; index < boundsList.Count; index++)
            {
                Bounds[index] = float.Parse(boundsList[index].ToString(), global::System.Globalization.CultureInfo.
                                  InvariantCulture);
            }
        }
        else
        {
            throw new AppException("Bounds required for function type 3!");
        }
        object encodeObject = null;
        if (dictionary.TryGetValue("/Encode", out encodeObject) && encodeObject is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> encodeList = encodeObject as global::System.Collections.Generic.List<object>;
            encode = new float[encodeList.Count];
            for (int index = 0; index < encodeList.Count; index++)
            {
                encode[index] = float.Parse(encodeList[index].ToString(), global::System.Globalization.CultureInfo
                    .InvariantCulture);
            }
        }
        else
        {
            throw new AppException("Encode required for function type 3!");
        }
    }
    /// <summary>
    /// Invokes the function on the given input and puts the calculated values in the given arrays
    /// </summary>
    /// <param name="input">array of inputs</param>
    /// <param name="output">array for outputs</param>
    /// <param name="inputOffset">start position of inputs</param>
    /// <param name="outputOffset">start position of outputs</param>
    protected internal override void EvaluateCore(double[] input
        , int inputOffset
        , double[] output
        , int outputOffset)
    {
        double x = input[inputOffset];
        int index = 0;
        for (; index < Bounds.Length && x >= Bounds[index]; ++index)
        {
        }

        float lower = index == 0
            ? GetDomainValue(0)
            : Bounds[index - 1];
        float upper = (index == Bounds.Length)
            ? GetDomainValue(1)
            : Bounds[index];
        double encoded = Interpolate(x, lower, upper, encode[index * 2], encode[index * 2 + 1]);
        double[] subInput = new double[] { encoded };
        functions[index].OutputCount = OutputCount;
        functions[index].Evaluate(subInput, 0
            , output, outputOffset);
    }
    /// <summary>
    /// Maps x linearly from the interval [xMin, xMax] to [yMin, yMax].
    /// </summary>
    public static double Interpolate(double x, double xMin, double xMax, double yMin, double yMax)
    {
        return (yMax - yMin) / (xMax - xMin) * (x - xMin) + yMin;
    }
}
/// <summary>
/// Type 4 Function (PostScript calculator)
/// </summary>
internal class PdfPostScriptFunction : PdfFunction
{
    /// <summary>
    /// Required array of 2 * <i>m</i> numbers, where m is the number of input values.  For each i from 0 to <i>m</i>&#8722;1, Rangeyi constrains the output value returned by the function 
    /// for the ith input x[i], if x[i] is inside the domain specified by Domain yi and Domain yi + 1. Otherwise, if x[i] is outside the domain, yi
    /// is returned without adjustment;
    /// </summary>
    public float[] InputDomain;
    /// <summary>
    /// Required array of 2 * <i>n</i> numbers specifying the permissible ranges of output values. For each j from 0 to <i>n</i>&#8722;1, yj is clipped to lie in the interval [Rangej , Rangej + 1].
    /// </summary>
    private float[] outputRange;
    /// <summary>
    /// The length of the array in the file.
    /// </summary>
    private int length;
    /// <summary>
    /// List containing the main function objects that will be passed to the interpreter..
    /// </summary>
    private global::System.Collections.Generic.List<object> program;
    /// <summary>default constructor</summary>
    protected internal PdfPostScriptFunction() : base(4)
    {
    }
    /// <summary>
    /// Parses the specified dictionary to update parameters in this instance.
    /// </summary>
    /// <param name="dictionary">dictionary that defines the parameters of the function</param>
    protected internal override void LoadParameters(global::System.Collections.Generic.Dictionary<string
        , object> dictionary)
    {
        object lengthObject = null;
        if (!dictionary.TryGetValue("/Length", out lengthObject))
        {
            throw new AppException("Length required for function type 4!");
        }
        if (lengthObject is PdfObject)
        {
            lengthObject = ((PdfObject)lengthObject).Value;
        }
        if (!int.TryParse(lengthObject.ToString(), out length))
        {
            throw new AppException("Length required for function type 4!");
        }
        object domainObject = null;
        if (dictionary.TryGetValue("/Domain", out domainObject) && domainObject is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> domainList = domainObject as global::System.Collections.Generic.List<object>;
            InputDomain = new float[domainList.Count];
            for (int index = 0; index < domainList.Count; index++)
            {
                InputDomain[index] = float.Parse(domainList[index].ToString(), global::System.Globalization.CultureInfo
                    .InvariantCulture);
            }
        }
        else
        {
            throw new AppException("Domain required for function type 4!");
        }
        object rangeObject = null;
        if (dictionary.TryGetValue("/Range", out rangeObject) && rangeObject is global::System.Collections.Generic.List<object>)
        {
            global::System.Collections.Generic.List<object> rangeList = rangeObject as global::System.Collections.Generic.List<object>;
            outputRange = new float[rangeList.Count];
            for (int index = 0; index < rangeList.Count; index++)
            {
                outputRange[index] = float.Parse(rangeList[index].ToString(), global::System.Globalization.CultureInfo
                    .InvariantCulture);
            }
        }
        else
        {
            throw new AppException("Range required for function type 4!");
        }
    }
    /// <summary>
    /// Parses the specified byte string into a PostScript program.
    /// </summary>
    /// <param name="data"></param>
    public void LoadProgram(byte[] data)
    {
        PostScriptCalculator.PostScriptParser parser = new PostScriptCalculator.PostScriptParser(new PostScriptCalculator.CharacterSource(System.Text.Encoding.GetEncoding(28591).GetChars(data)))
        ;
        program = parser.bq_;
        PostScriptCalculator.PostScriptExecutor executor = new PostScriptCalculator.PostScriptExecutor();
        executor.h(program, InputDomain, outputRange);
    }
    /// <summary>
    /// Invokes the function on the given input and puts the calculated values in the given arrays
    /// </summary>
    /// <param name="input">array of inputs</param>
    /// <param name="output">array for outputs</param>
    /// <param name="inputOffset">start position of inputs</param>
    /// <param name="outputOffset">start position of outputs</param>
    protected internal override void EvaluateCore(double[] input
        , int inputOffset
        , double[] output
        , int outputOffset)
    {
        double x = input[inputOffset];
    }
}
#pragma warning restore CS0109
#pragma warning restore CS1591
