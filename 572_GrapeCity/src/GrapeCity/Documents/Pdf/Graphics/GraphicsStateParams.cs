/*
 * Holds the optional graphics-state parameters read from a PDF dictionary. Each one is a nullable
 * value or a reference, so null means the dictionary did not supply it. The abstract base only
 * declares the parameters. GraphicsStateParamsDict fills them when its nested Parser calls Read,
 * which looks up each PDF key and keeps any entries it does not recognise. The nested Function and
 * FunctionArray types wrap function-valued entries. Their shared Default and Identity instances
 * stand for the PDF names of the same spelling, and GraphicsState uses the Default instances as
 * its own defaults.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Functions;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Writer;
using PdfFont = GrapeCity.Documents.Pdf.Text.Font;

namespace GrapeCity.Documents.Pdf.Graphics
{
    /// <summary>
    /// Every member is nullable or a reference type, so a caller can tell "not given" (null) apart
    /// from an explicit value such as 0 or false.
    /// </summary>
    internal abstract class GraphicsStateParams : PdfIndirectSerializableObject
    {
        /// <summary>
        /// Wraps a transfer-function entry. It is either one of the shared Default/Identity
        /// instances, which carry no functions, or a Standard instance holding parsed functions.
        /// </summary>
        public class FunctionArray
        {
            public enum Type
            {
                Default,
                Identity,
                Standard
            }

            /// <summary>
            /// Built through the private constructor, so PdfFunctions is null here and ObjType
            /// tells the caller which named case applies.
            /// </summary>
            public static readonly FunctionArray Default = new FunctionArray(Type.Default);
            public static readonly FunctionArray Identity = new FunctionArray(Type.Identity);

            private Functions.Function[] _pdfFunctions;
            private Type _objType;

            /// <summary>
            /// Private, so the only non-Standard instances are the two shared ones above.
            /// </summary>
            private FunctionArray(Type objType)
            {
                _objType = objType;
            }

            /// <summary>
            /// Always marks the instance Standard, even when the array passed in is null.
            /// </summary>
            public FunctionArray(Functions.Function[] pdfFunctions)
            {
                _pdfFunctions = pdfFunctions;
                _objType = Type.Standard;
            }

            /// <summary>
            /// The second key is tried first and the first key only if it is missing. So with both
            /// TR and TR2 present, TR2 wins. Returns null when neither key exists, and also when
            /// the value cannot be understood, after logging it. Callers therefore cannot tell an
            /// invalid value from an absent one.
            /// </summary>
            internal static FunctionArray Read(GcPdfDocument doc, IPdfDictHolder pdh, string key, string key2)
            {
                object obj;
                // The || short-circuits, so when key2 is found obj is not overwritten by a lookup
                // of key.
                if (!(pdh.Value.TryGetRealValue(key2, out obj) ||
                      pdh.Value.TryGetRealValue(key, out obj)))
                    return null;

                // A string other than the two recognised names is not rejected here. It falls
                // through to the single-function parse below.
                if (obj is string str)
                {
                    if (str == "Default")
                        return Default;
                    if (str == "Identity")
                        return Identity;
                }

                // An array gives one function per element, in order, parsed through the document
                // so that indirect references can be followed.
                if (obj is IPdfArrayHolder arr)
                {
                    var funcs = new Functions.Function[arr.Value.Count];
                    for (var i = 0; i < arr.Value.Count; i++)
                        funcs[i] = arr.GetObject(doc, i, Functions.Function.Parser.Instance);

                    return new FunctionArray(funcs);
                }

                // Any other value is treated as one function and wrapped in a one-element array.
                // This keeps PdfFunctions an array for every Standard instance.
                var f = Functions.Function.Parser.Instance.Parse<Functions.Function>(doc.Parser, obj);
                if (f != null)
                    return new FunctionArray(new[] {f});

                // Reached when the value was neither a known name, an array, nor parseable as a
                // function.
                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(obj, typeof(Function)));
                return null;
            }

            public Functions.Function[] PdfFunctions => _pdfFunctions;
            public Type ObjType => _objType;
        }

        /// <summary>
        /// Single-function counterpart of FunctionArray, used for black generation and undercolor
        /// removal. The shared Default instance has a null PdfFunction.
        /// </summary>
        public class Function
        {
            public static readonly Function Default = new Function();

            private Functions.Function _pdfFunction;

            private Function()
            {
            }

            public Function(Functions.Function pdfFunction)
            {
                _pdfFunction = pdfFunction;
            }

            /// <summary>
            /// Uses the same key2-then-key lookup as FunctionArray.Read. Only the name "Default" is
            /// mapped to a shared instance; any other string goes to the function parser.
            /// </summary>
            internal static Function Read(GcPdfDocument doc, IPdfDictHolder pdh, string key, string key2)
            {
                object obj;
                if (!(pdh.Value.TryGetRealValue(key2, out obj) ||
                      pdh.Value.TryGetRealValue(key, out obj)))
                    return null;

                if (obj is string str && str == "Default")
                    return Default;

                var f = Functions.Function.Parser.Instance.Parse<Functions.Function>(doc.Parser, obj);
                if (f != null)
                    return new Function(f);

                GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(obj, typeof(Function)));
                return null;
            }

            public Functions.Function PdfFunction => _pdfFunction;
        }

        /// <summary>
        /// The properties below mirror GraphicsState fields, but as optionals. For the dictionary
        /// implementation, null means the key was absent or unreadable.
        /// </summary>
        public abstract float? LineWidth { get; set; }

        public abstract LineCapStyle? LineCapStyle { get; set; }

        public abstract LineJoinStyle? LineJoinStyle { get; set; }

        public abstract float? MiterLimit { get; set; }

        public abstract PdfDashPattern LineDashPattern { get; set; }

        public abstract RenderingIntent? RenderingIntent { get; set; }

        public abstract bool? ApplyOverprint { get; set; }

        public abstract bool? ApplyNonStrokeOverprint { get; set; }

        public abstract int? OverprintMode { get; set; }

        public abstract FontDef Font { get; set; }

        public abstract Function BlackGenerationFunction { get; set; }

        public abstract Function UndercolorRemovalFunction { get; set; }

        public abstract FunctionArray TransferFunction { get; set; }

        public abstract float? FlatnessTolerance { get; set; }

        public abstract float? SmoothnessTolerance { get; set; }

        public abstract bool? AutomaticStrokeAdjustment { get; set; }

        public abstract PdfBlendMode? BlendMode { get; set; }

        public abstract float? StrokeAlpha { get; set; }

        public abstract float? NonstrokeAlpha { get; set; }

        public abstract bool? AlphaIsShape { get; set; }

        public abstract bool? TextKnockout { get; set; }

        public abstract SoftMaskBase SoftMask { get; set; }
    }

    /// <summary>
    /// Dictionary-backed implementation. Its fields start null and are filled only by Read, which
    /// runs once when Parser builds the object. The property setters store values unchecked.
    /// </summary>
    internal class GraphicsStateParamsDict : GraphicsStateParams
    {
        #region Fields

        private float? _lineWidth;
        private LineCapStyle? _lineCapStyle;
        private LineJoinStyle? _lineJoinStyle;
        private float? _miterLimit;
        private PdfDashPattern _dashPattern;
        private RenderingIntent? _renderingIntent;
        private bool? _applyOverprint;
        private bool? _applyNonStrokeOverprint;
        private int? _overprintMode;
        private FontDef _font;
        private Function _blackGenerationFunction;
        private Function _undercolorRemovalFunction;
        private FunctionArray _transferFunction;
        private float? _flatnessTolerance;
        private float? _smoothnessTolerance;
        private bool? _automaticStrokeAdjustment;
        private PdfBlendMode? _blendMode;
        private float? _alphaStroking;
        private float? _alphaNonStroking;
        private bool? _alphaIsShape;
        private bool? _textKnockout;
        private SoftMaskBase _softMask;
        /// <summary>
        /// Entries of the source dictionary whose keys are not in s_KnownProps.
        /// </summary>
        private PdfDict _unknownProps;

        /// <summary>
        /// Keys that Read handles, plus Type. They are excluded when copying leftovers into
        /// _unknownProps. A key newly read in Read must be added here too, or it would also be
        /// copied as unknown.
        /// </summary>
        private static readonly HashSet<string> s_KnownProps = new HashSet<string>(new[]
        {
            "Type", "LW", "LC", "LJ", "ML", "D", "RI", "OP", "op", "OPM",
            "Font", "BG", "BG2", "UCR", "UCR2", "TR", "TR2", "FL", "SM",
            "SA", "BM", "CA", "ca", "AIS", "TK", "SMask"
        });

        #endregion

        #region private

        /// <summary>
        /// Each entry is read independently, so one bad entry leaves only its own field null. Keys
        /// with a pair of variants (BG/BG2, UCR/UCR2, TR/TR2) are resolved by the helper Read
        /// methods.
        /// </summary>
        private void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            _lineWidth = pdh.GetFloat("LW", null);

            // The PDF integer is cast straight to the enum, without checking that it names a
            // defined member.
            if (pdh.TryGetInt("LC", out var lc))
                _lineCapStyle = (LineCapStyle) lc;
            if (pdh.TryGetInt("LJ", out var lj))
                _lineJoinStyle = (LineJoinStyle) lj;
            _miterLimit = pdh.GetFloat("ML", null);
            // When D is missing or not an array, _dashPattern stays null.
            if (pdh.TryGetArray("D", out var arr))
                _dashPattern = PdfDashPattern.Parse(arr);

            _renderingIntent = pdh.GetEnum<RenderingIntent>("RI");

            _applyOverprint = pdh.GetBool("OP");
            _applyNonStrokeOverprint = pdh.GetBool("op");
            _overprintMode = pdh.GetInt("OPM", null);

            // Font must be a two-element array of an indirect font reference and a number for the
            // size. Any other shape is logged and _font stays null.
            if (pdh.TryGetArray("Font", out arr))
            {
                if (arr.Value.Count == 2 &&
                    arr.TryGetRef(0, out var fontRef) &&
                    arr.TryGetFloat(1, out float sz))
                {
                    _font = new FontDef(PdfFont.Parser.Instance.Parse<PdfFont>(doc.Parser, (object) fontRef), sz);
                }
                else
                    GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidValueType(arr, typeof(FontDef)));
            }

            // The "2" variants take priority over the plain keys, because each helper tries its
            // second key first.
            _blackGenerationFunction = Function.Read(doc, pdh, "BG", "BG2");
            _undercolorRemovalFunction = Function.Read(doc, pdh, "UCR", "UCR2");

            // Same priority: TR2 is used in preference to TR.
            _transferFunction = FunctionArray.Read(doc, pdh, "TR", "TR2");

            _flatnessTolerance = pdh.GetFloat("FL", null);
            _smoothnessTolerance = pdh.GetFloat("SM", null);
            _automaticStrokeAdjustment = pdh.GetBool("SA");
            _blendMode = pdh.GetEnum<PdfBlendMode>("BM");
            // CA sets the stroking alpha and lowercase ca the nonstroking alpha. The keys differ
            // only in case.
            _alphaStroking = pdh.GetFloat("CA", null);
            _alphaNonStroking = pdh.GetFloat("ca", null);
            _alphaIsShape = pdh.GetBool("AIS");
            _textKnockout = pdh.GetBool("TK");
            // Parsed through the document, so an indirect SMask reference can be resolved.
            _softMask = pdh.GetObject(doc, "SMask", SoftMaskBase.Parser.Instance);

            // Runs last, after all known keys are read, and copies only the remaining keys. The
            // field is passed by ref so the call can assign it.
            pdh.CopyToExcluding(ref _unknownProps, s_KnownProps);
        }

        #endregion

        #region GraphicsStateParams override

        /// <summary>
        /// All overrides below are plain pass-throughs to the fields, with no validation or change
        /// tracking.
        /// </summary>
        public override float? LineWidth
        {
            get => _lineWidth;
            set => _lineWidth = value;
        }

        public override LineCapStyle? LineCapStyle
        {
            get => _lineCapStyle;
            set => _lineCapStyle = value;
        }

        public override LineJoinStyle? LineJoinStyle
        {
            get => _lineJoinStyle;
            set => _lineJoinStyle = value;
        }

        public override float? MiterLimit
        {
            get => _miterLimit;
            set => _miterLimit = value;
        }

        public override PdfDashPattern LineDashPattern
        {
            get => _dashPattern;
            set => _dashPattern = value;
        }

        public override RenderingIntent? RenderingIntent
        {
            get => _renderingIntent;
            set => _renderingIntent = value;
        }

        public override bool? ApplyOverprint
        {
            get => _applyOverprint;
            set => _applyOverprint = value;
        }

        public override bool? ApplyNonStrokeOverprint
        {
            get => _applyNonStrokeOverprint;
            set => _applyNonStrokeOverprint = value;
        }

        public override int? OverprintMode
        {
            get => _overprintMode;
            set => _overprintMode = value;
        }

        public override FontDef Font
        {
            get => _font;
            set => _font = value;
        }

        public override Function BlackGenerationFunction
        {
            get => _blackGenerationFunction;
            set => _blackGenerationFunction = value;
        }

        public override Function UndercolorRemovalFunction
        {
            get => _undercolorRemovalFunction;
            set => _undercolorRemovalFunction = value;
        }

        public override FunctionArray TransferFunction
        {
            get => _transferFunction;
            set => _transferFunction = value;
        }

        public override float? FlatnessTolerance
        {
            get => _flatnessTolerance;
            set => _flatnessTolerance = value;
        }

        public override float? SmoothnessTolerance
        {
            get => _smoothnessTolerance;
            set => _smoothnessTolerance = value;
        }

        public override bool? AutomaticStrokeAdjustment
        {
            get => _automaticStrokeAdjustment;
            set => _automaticStrokeAdjustment = value;
        }

        public override PdfBlendMode? BlendMode
        {
            get => _blendMode;
            set => _blendMode = value;
        }

        public override float? StrokeAlpha
        {
            get => _alphaStroking;
            set => _alphaStroking = value;
        }

        public override float? NonstrokeAlpha
        {
            get => _alphaNonStroking;
            set => _alphaNonStroking = value;
        }

        public override bool? AlphaIsShape
        {
            get => _alphaIsShape;
            set => _alphaIsShape = value;
        }

        public override bool? TextKnockout
        {
            get => _textKnockout;
            set => _textKnockout = value;
        }

        public override SoftMaskBase SoftMask
        {
            get => _softMask;
            set => _softMask = value;
        }

        #endregion

        #region Parser

        /// <summary>
        /// Entry point for building this type from a PDF dictionary.
        /// </summary>
        internal class Parser : PdfObjParser<GraphicsStateParamsDict, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            /// <summary>
            /// Always returns true. Any dictionary yields an object, with unreadable entries logged
            /// or left null rather than failing the parse.
            /// </summary>
            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out GraphicsStateParamsDict obj)
            {
                obj = new GraphicsStateParamsDict();
                obj.Read(parser.Doc, value);
                return true;
            }
        }

        #endregion
    }
}
