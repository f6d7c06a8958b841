/*
 * Interprets a PDF page content stream. ParseContent reads tokens from ContentReader and pushes
 * operands onto a stack. When a token names a known operator, it calls that operator's handler
 * from the static table, and the handler pops its operands and calls a virtual method on the
 * processor. Those methods keep graphics and text state in CurrentState, which is saved and
 * restored through StateStack, and build geometry in CurrentPath. They also resolve colors, fonts,
 * ExtGState parameters, images and form XObjects from the current resources. Output is left to
 * subclasses through hooks such as FillPath, ClipPath, ReleaseClip, RenderText, DrawImage and
 * CreateImage, which are empty or return null here. Process is the entry point: it builds the base
 * matrix and initial state before parsing, and afterwards releases any clips still counted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using C1.TorveRex;
using C1.Win.Interop;
using C1.TorveRex.Reader;
using FillRule = C1.TorveRex.Reader.Font.Shape.C1FillRule;

/// <summary>
/// The operator table and the state handling are shared by all subclasses, and the rendering hooks
/// do nothing until a subclass overrides them.
/// </summary>
internal abstract class ContentStreamProcessor
{
    /// <summary>
    /// Maps each operator token to its handler. It is shared by all instances and filled once in
    /// the static constructor, so a duplicate key would make Add throw during type initialization.
    /// </summary>
    private static readonly Dictionary<string, ContentOperator> operators;

    /// <summary>
    /// Operands sit on the stack in stream order, so each handler pops them last-first. For "10 20
    /// m" the stack holds 10 then 20, so y = 20 is popped before x = 10.
    /// </summary>
    static ContentStreamProcessor()
    {
        operators = new Dictionary<string, ContentOperator>();

        // Graphics State Operators
        operators.Add("w", (p) => { var width = p.PopNumber(); p.SetLineWidth(width); });
        operators.Add("J", (p) => { var cap = p.PopInt(); p.SetLineCap(cap); });
        operators.Add("j", (p) => { var join = p.PopInt(); p.SetLineJoin(join); });
        operators.Add("M", (p) => { var limit = p.PopNumber(); p.SetMiterLimit(limit); });
        // The dash array comes before the phase in the stream, so the phase is popped first: "[3
        // 2] 0 d" gives phase 0 and dashes {3, 2}.
        operators.Add("d", (p) => { var phase = p.PopNumber(); var dashes = p.PopFloatArray(); p.SetDashPattern(phase, dashes); });
        // Rendering intent and flatness are not applied. SkipOperator discards every pending
        // operand.
        operators.Add("ri", (p) => { p.SkipOperator("ri"); });
        operators.Add("i", (p) => { p.SkipOperator("i"); });
        operators.Add("gs", (p) => { var name = p.PopString(); p.ApplyExtGState(name); });
        // q and Q must pair up; Q also releases the clips added since its matching q (see
        // RestoreState).
        operators.Add("q", (p) => p.SaveState());
        operators.Add("Q", (p) => p.RestoreState());
        operators.Add("cm", (p) => { var matrix = p.PopMatrix(); p.ConcatMatrix(matrix); });

        // Path Construction Operators
        operators.Add("m", (p) => { var y = p.PopNumber(); var x = p.PopNumber(); p.MoveTo(x, y); });
        operators.Add("l", (p) => { var y = p.PopNumber(); var x = p.PopNumber(); p.LineTo(x, y); });
        // Six numbers are popped in reverse so the arguments reach CurveTo in stream order x1 y1
        // x2 y2 x3 y3.
        operators.Add("c", (p) => { var y3 = p.PopNumber(); var x3 = p.PopNumber(); var y2 = p.PopNumber(); var x2 = p.PopNumber(); var y1 = p.PopNumber(); var x1 = p.PopNumber(); p.CurveTo(x1, y1, x2, y2, x3, y3); });
        // v and y each supply only two points, so the four-argument PathBuilder.CurveTo receives
        // the pair the operator gives.
        operators.Add("v", (p) => { var y3 = p.PopNumber(); var x3 = p.PopNumber(); var y2 = p.PopNumber(); var x2 = p.PopNumber(); p.CurveToV(x2, y2, x3, y3); });
        operators.Add("y", (p) => { var y3 = p.PopNumber(); var x3 = p.PopNumber(); var y1 = p.PopNumber(); var x1 = p.PopNumber(); p.CurveToY(x1, y1, x3, y3); });
        operators.Add("h", (p) => p.ClosePath());
        // Popping height, width, y, x restores the stream order "x y width height re".
        operators.Add("re", (p) => { var height = p.PopNumber(); var width = p.PopNumber(); var y = p.PopNumber(); var x = p.PopNumber(); p.AppendRectangle(x, y, width, height); });

        // Path Painting Operators
        operators.Add("S", (p) => p.Stroke());
        operators.Add("s", (p) => p.CloseAndStroke());
        operators.Add("f", (p) => p.Fill());
        // F is handled exactly like f.
        operators.Add("F", (p) => p.Fill());
        operators.Add("f*", (p) => p.FillEvenOdd());
        operators.Add("B", (p) => p.FillAndStroke());
        operators.Add("B*", (p) => p.FillAndStrokeEvenOdd());
        operators.Add("b", (p) => p.CloseFillAndStroke());
        operators.Add("b*", (p) => p.CloseFillAndStrokeEvenOdd());
        operators.Add("n", (p) => p.EndPath());

        // Clipping Path Operators
        operators.Add("W", (p) => p.ClipNonZero());
        // Clip operators only register the clip. The path stays in CurrentPath until the painting
        // operator that follows (often n) clears it.
        operators.Add("W*", (p) => p.ClipEvenOdd());

        // Text Object Operators
        operators.Add("BT", (p) => p.BeginText());
        operators.Add("ET", (p) => p.EndText());

        // Text State Operators
        operators.Add("Tc", (p) => { var spacing = p.PopNumber(); p.SetCharSpacing(spacing); });
        operators.Add("Tw", (p) => { var spacing = p.PopNumber(); p.SetWordSpacing(spacing); });
        operators.Add("Tz", (p) => { var scale = p.PopNumber(); p.SetHorizontalScale(scale); });
        operators.Add("TL", (p) => { var leading = p.PopNumber(); p.SetLeading(leading); });
        operators.Add("Tf", (p) =>
        {
            // Tf's stream order is name then size, so size is popped first. The font is looked up
            // in the current Source, which is the form while DrawForm runs, and cached in the
            // document's Fonts keyed by the font object, so each font object is built once. An
            // unknown name leaves the current font unchanged.
            var size = p.PopNumber(); var name = p.PopString();
            var fontObject = PdfDocument.GetFont(((PdfObjectWrapper)p.Page).Source, name);
            if (fontObject == null) return;
            PdfFontBase font;
            if (!((PdfObjectWrapper)p.Page).Document.Fonts.TryGetValue(fontObject, out font))
            {
                font = PdfFontBase.CreateFont(fontObject);
                ((PdfObjectWrapper)p.Page).Document.Fonts.Add(fontObject, font);
            }
            p.SetFont(font, size);
        });
        operators.Add("Tr", (p) => { var mode = p.PopInt(); p.SetRenderMode(mode); });
        operators.Add("Ts", (p) => { var rise = p.PopNumber(); p.SetRise(rise); });

        // Text Positioning Operators
        operators.Add("Td", (p) => { var ty = p.PopNumber(); var tx = p.PopNumber(); p.MoveTextPosition(tx, ty); });
        operators.Add("TD", (p) => { var ty = p.PopNumber(); var tx = p.PopNumber(); p.MoveTextPositionAndSetLeading(tx, ty); });
        operators.Add("Tm", (p) => { var matrix = p.PopMatrix(); p.SetTextMatrix(matrix); });
        operators.Add("T*", (p) => p.NextLine());

        // Text Showing Operators
        operators.Add("Tj", (p) =>
        {
            // A non-byte operand makes PopBytes return null; null and empty strings are skipped
            // without drawing.
            var text = p.PopBytes();
            if (text != null && text.Length > 0) p.ShowText(text);
        });
        operators.Add("'", (p) =>
        {
            var text = p.PopBytes();
            if (text != null && text.Length > 0) p.NextLineShowText(text);
        });
        operators.Add("\"", (p) =>
        {
            // The stream order is word spacing, char spacing, text, so the text comes off the
            // stack first, then char spacing, then word spacing.
            var text = p.PopBytes(); var charSpacing = p.PopNumber(); var wordSpacing = p.PopNumber();
            if (text != null && text.Length > 0) p.SetSpacingAndShow(wordSpacing, charSpacing, text);
        });
        operators.Add("TJ", (p) =>
        {
            // TJ takes one array mixing strings and numeric adjustments. A non-list or empty
            // operand draws nothing.
            var items = p.Operands.Pop() as List<object>;
            if (items == null || items.Count <= 0) return;
            p.ShowTextArray(items);
        });

        // Type 3 Font Operators
        operators.Add("d0", (p) => p.SkipOperator("d0"));
        operators.Add("d1", (p) => p.SkipOperator("d1"));

        // Color Operators
        operators.Add("CS", (p) =>
        {
            var name = p.PopString();
            // The resolved space is written through ref straight into CurrentState's stroke color,
            // so no copy has to be stored back.
            p.SetColorSpace(name, true, ref p.CurrentState.StrokeColor);
        });
        operators.Add("cs", (p) =>
        {
            var name = p.PopString();
            p.SetColorSpace(name, false, ref p.CurrentState.FillColor);
        });
        // SC and SCN share one handler. Both read components according to the space chosen earlier
        // by CS (or G, RG, K), which decides how many operands are popped.
        operators.Add("SC", (p) => p.SetColor(ref p.CurrentState.StrokeColor));
        operators.Add("SCN", (p) => p.SetColor(ref p.CurrentState.StrokeColor));
        operators.Add("sc", (p) => p.SetColor(ref p.CurrentState.FillColor));
        operators.Add("scn", (p) => p.SetColor(ref p.CurrentState.FillColor));
        // G, RG and K set the space and the color in one step, without a separate CS.
        operators.Add("G", (p) => p.SetDeviceGray(ref p.CurrentState.StrokeColor));
        operators.Add("g", (p) => p.SetDeviceGray(ref p.CurrentState.FillColor));
        operators.Add("RG", (p) => p.SetDeviceRgb(ref p.CurrentState.StrokeColor));
        operators.Add("rg", (p) => p.SetDeviceRgb(ref p.CurrentState.FillColor));
        operators.Add("K", (p) => p.SetDeviceCmyk(ref p.CurrentState.StrokeColor));
        operators.Add("k", (p) => p.SetDeviceCmyk(ref p.CurrentState.FillColor));

        // Shading Operator
        operators.Add("sh", (p) =>
        {
            // The shading name is passed to the PaintShading hook, which does nothing in this
            // class.
            var name = p.PopString();
            p.PaintShading(name);
        });

        // Inline Image Operators
        operators.Add("BI", (p) => p.BeginInlineImage());
        // BI's handler reads the whole inline image through BeginInlineImage. ID and EI throw if
        // they ever reach dispatch as standalone operators.
        operators.Add("ID", (p) => { throw new InvalidOperationException(); });
        operators.Add("EI", (p) => { throw new InvalidOperationException(); });

        // Operators for External Objects
        operators.Add("Do", (p) => p.PaintXObject());

        // Marked Content Operators
        operators.Add("MP", (p) => p.SkipOperator("MP"));
        // Marked content and compatibility operators are not interpreted. Each one just clears the
        // operand stack.
        operators.Add("DP", (p) => p.SkipOperator("DP"));
        operators.Add("BMC", (p) => p.SkipOperator("BMC"));
        operators.Add("BDC", (p) => p.SkipOperator("BDC"));
        operators.Add("EMC", (p) => p.SkipOperator("EMC"));

        // Compatibility Operators
        operators.Add("BX", (p) => p.SkipOperator("BX"));
        operators.Add("EX", (p) => p.SkipOperator("EX"));
    }

    /// <summary>
    /// Holds values pushed by ParseContent until an operator consumes them. Operands an operator
    /// leaves behind stay for the next operator unless SkipOperator clears the stack.
    /// </summary>
    protected Stack<object> Operands = new Stack<object>();
    /// <summary>
    /// Receives snapshots from SaveState (q) and DrawForm. They are popped by RestoreState (Q) and
    /// at the end of DrawForm.
    /// </summary>
    protected Stack<GraphicsState> StateStack = new Stack<GraphicsState>();
    /// <summary>
    /// The state every operator reads and writes. Process assigns it before any parsing starts.
    /// </summary>
    public GraphicsState CurrentState;
    /// <summary>
    /// The page-to-target transform built by Process. DrawForm reinstates it for forms whose
    /// TilingType is 3.
    /// </summary>
    protected Matrix BaseMatrix;
    /// <summary>
    /// Caches Separation and DeviceN spaces per resource name, including null results, so each name
    /// is converted only once.
    /// </summary>
    private Dictionary<string, ColorSpace> colorSpaces = new Dictionary<string, ColorSpace>();
    /// <summary>
    /// Set by GetColorSpace for the Separation and DeviceN families and read by GetColor for the
    /// component count and conversion. One field serves both stroke and fill.
    /// </summary>
    private ColorSpace activeColorSpace;
    /// <summary>
    /// Collects the pattern names that GetColor pops for pattern colors.
    /// </summary>
    private Stack<string> patternNames = new Stack<string>();
    /// <summary>
    /// Holds the forms currently being drawn. PaintXObject skips a form already in the set, so a
    /// form that invokes itself, directly or through other forms, cannot recurse without end.
    /// </summary>
    private HashSet<PdfObject> activeForms = new HashSet<PdfObject>();
    /// <summary>
    /// Target size used by CreateBaseMatrix, which divides each value by 72 to get the scale per
    /// point.
    /// </summary>
    protected double TargetWidth;
    protected double TargetHeight;
    /// <summary>
    /// The reader for the stream being parsed. DrawForm swaps in a reader over a form's bytes and
    /// puts the previous one back afterwards.
    /// </summary>
    protected BinaryReader ContentReader;
    public PdfPage Page;
    /// <summary>
    /// The path being built. Painting operators hand it to FillPath and then clear it.
    /// </summary>
    protected PathBuilder CurrentPath = new PathBuilder();

    /// <summary>
    /// Only stores the inputs; the state, base matrix and reader are set up by Process.
    /// </summary>
    public ContentStreamProcessor(PdfPage page, double targetWidth, double targetHeight)
    {
        Page = page;
        TargetWidth = targetWidth;
        TargetHeight = targetHeight;
    }

    /// <summary>
    /// Accepts either the full or the abbreviated keys (/Width or /W, /Height or /H). It returns
    /// false with height 0 when no width is found.
    /// </summary>
    private bool TryGetImageSize(PdfObject image, out int width, out int height)
    {
        if (!image.TryGetInt("/Width", out width) && !image.TryGetInt("/W", out width))
        {
            height = 0;
            return false;
        }
        return image.TryGetInt("/Height", out height) || image.TryGetInt("/H", out height);
    }

    /// <summary>
    /// Builds a grayscale image from an /SMask stream. It returns null for a non-image subtype, a
    /// filter other than Flate, CCITT or none, a missing size, empty data, a null from CreateImage,
    /// or failed decoding.
    /// </summary>
    private DecodedImage DecodeSoftMask(PdfObject mask)
    {
        if (mask.GetName("/Subtype") != "/Image")
        {
            return null;
        }
        string filter = mask.GetName("/Filter");
        if (filter != "/FlateDecode" && filter != "/CCITTFaxDecode" && filter != null)
        {
            return null;
        }
        int width;
        int height;
        if (!TryGetImageSize(mask, out width, out height))
        {
            return null;
        }
        var data = mask.GetDecodedBytes();
        if (data == null || data.Length <= 0)
        {
            return null;
        }
        // CreateImage is a subclass hook, and the base version returns null, which ends the soft
        // mask here.
        var image = CreateImage(width, height, null);
        if (image == null)
        {
            return null;
        }
        using (var stream = new MemoryStream(data))
        {
            if (PdfImageDecoder.DecodeGrayImage(image, mask, width, height, stream, true, false))
            {
                return image;
            }
            // The partly built image is disposed here because the caller only ever receives null
            // on failure.
            image.Dispose();
            return null;
        }
    }

    /// <summary>
    /// Reads tokens until ReadContentValue returns null. A string token found in the operator table
    /// runs its handler at once. Any other token, including names such as /F1 and unknown operator
    /// words, is pushed as an operand. DrawForm re-enters this loop with ContentReader swapped.
    /// </summary>
    private void ParseContent()
    {
        var document = ((PdfObjectWrapper)Page).Document;
        while (true)
        {
            var token = document.ReadContentValue(ContentReader);
            if (token == null)
            {
                break;
            }
            if (token is string)
            {
                var name = token as string;
                ContentOperator handler;
                if (operators.TryGetValue(name, out handler))
                {
                    handler(this);
                    continue;
                }
            }
            Operands.Push(token);
        }
    }

    /// <summary>
    /// Subclasses allocate the target image here; maskColor is set for stencil masks. The base
    /// returns null, so every image path in this class yields nothing until this is overridden.
    /// </summary>
    protected virtual DecodedImage CreateImage(int width, int height, Color? maskColor)
    {
        return null;
    }

    /// <summary>
    /// Device names and /Pattern map directly without touching resources. Other names are looked up
    /// in the /ColorSpace resource, whose entry is either a family name or an array headed by one.
    /// Missing resources, unknown names and unlisted families return k.
    /// </summary>
    protected AdobeColorSpace GetColorSpace(string name)
    {
        switch (name)
        {
            case "/Pattern":
                return AdobeColorSpace.i;
            case "/DeviceGray":
                return AdobeColorSpace.d;
            case "/DeviceRGB":
                return AdobeColorSpace.e;
            case "/DeviceCMYK":
                return AdobeColorSpace.f;
        }
        var resources = ((PdfObjectWrapper)Page).Source.FindResource("/ColorSpace");
        if (resources == null)
        {
            return AdobeColorSpace.k;
        }
        object entry;
        if(!resources.TryGetValue(name, out entry))
        {
            return AdobeColorSpace.k;
        }
        var array = PdfObject.Unwrap(entry) as List<object>;
        string family = null;
        if (array != null)
        {
            // Element 0 of a color space array is the family, e.g. [/ICCBased 5 0 R] gives
            // /ICCBased.
            family = (string)array[0];
        }
        else if (entry is string)
        {
            family = entry as string;
        }
        if (family == null)
        {
            return AdobeColorSpace.k;
        }
        switch (family)
        {
            case "/CalGray":
                return AdobeColorSpace.d;
            case "/DeviceRGB":
            case "/CalRGB":
            case "/Lab":
                return AdobeColorSpace.e;
            case "/ICCBased":
                // ICC spaces are classified by the /N value of the stream in element 1. Values
                // other than 1, 3 and 4, or a missing stream, fall through to k.
                if (array != null && array.Count > 1)
                {
                    switch (((PdfObject)array[1]).GetName("/N"))
                    {
                        case "1":
                            return AdobeColorSpace.d;
                        case "3":
                            return AdobeColorSpace.e;
                        case "4":
                            return AdobeColorSpace.f;
                    }
                }
                break;
            case "/Pattern":
                return AdobeColorSpace.i;
            case "/Separation":
                // The space is built once per resource name and becomes activeColorSpace so
                // GetColor can convert its components. A null build result is cached as well and
                // yields a.
                if (!colorSpaces.TryGetValue(name, out activeColorSpace))
                {
                    activeColorSpace = ColorSpace.FromPdfObject(entry);
                    colorSpaces.Add(name, activeColorSpace);
                }
                if (activeColorSpace != null)
                {
                    return AdobeColorSpace.h;
                }
                return AdobeColorSpace.a;
            case "/DeviceN":
                if (!colorSpaces.TryGetValue(name, out activeColorSpace))
                {
                    activeColorSpace = ColorSpace.FromPdfObject(entry);
                    colorSpaces.Add(name, activeColorSpace);
                }
                if (activeColorSpace != null)
                {
                    return AdobeColorSpace.j;
                }
                return AdobeColorSpace.a;
        }
        return AdobeColorSpace.k;
    }

    /// <summary>
    /// Pops the components for the given space from the operand stack, last component first, and
    /// returns an ARGB color with the given alpha. When too few numbers are present the channels
    /// stay 0, giving black with that alpha.
    /// </summary>
    protected Color GetColor(byte alpha, AdobeColorSpace space)
    {
        byte red = 0;
        byte green = 0;
        byte blue = 0;

        switch (space)
        {
            case AdobeColorSpace.d:
                double gray;
                if (TryPopNumber(out gray))
                {
                    // The cast truncates, so gray 0.5 gives (byte)127.5 = 127 for all three
                    // channels.
                    var level = (byte)(gray * 255);
                    blue = level;
                    green = level;
                    red = level;
                }
                break;
            case AdobeColorSpace.e:
                double redValue, greenValue, blueValue;
                // Components were pushed in r g b order, so blue is popped first.
                if (TryPopNumber(out blueValue) && TryPopNumber(out greenValue) && TryPopNumber(out redValue))
                {
                    red = (byte)(redValue * 255);
                    green = (byte)(greenValue * 255);
                    blue = (byte)(blueValue * 255);
                }
                break;
            case AdobeColorSpace.f:
                double cyan, magenta, yellow, black;
                if (TryPopNumber(out black) && TryPopNumber(out yellow) && TryPopNumber(out magenta) && TryPopNumber(out cyan))
                {
                    // CMYK is converted with fixed quadratic polynomials in c, m, y and k. All
                    // four at 0 gives 255 for every channel, and k = 1 alone gives about 43.7,
                    // 46.5 and 52.5.
                    double redLevel = cyan * (-4.387332384609988 * cyan + 54.48615194189176 * magenta + 18.82290502165302 * yellow + 212.25662451639585 * black + -285.2331026137004) +
                                 magenta * (1.7149763477362134 * magenta - 5.6096736904047315 * yellow + -17.873870861415444 * black - 5.497006427196366) +
                                 yellow * (-2.5217340131683033 * yellow - 21.248923337353073 * black + 17.5119270841813) +
                                 black * (-21.86122147463605 * black - 189.48180835922747) + 255.0;
                    double greenLevel = cyan * (8.841041422036149 * cyan + 60.118027045597366 * magenta + 6.871425592049007 * yellow + 31.159100130055922 * black + -79.2970844816548) +
                                 magenta * (-15.310361306967817 * magenta + 17.575251261109482 * yellow + 131.35250912493976 * black - 190.9453302588951) +
                                 yellow * (4.444339102852739 * yellow + 9.8632861493405 * black - 24.86741582555878) +
                                 black * (-20.737325471181034 * black - 187.80453709719578) + 255.0;
                    double blueLevel = cyan * (0.8842522430003296 * cyan + 8.078677503112928 * magenta + 30.89978309703729 * yellow - 0.23883238689178934 * black + -14.183576799673286) +
                                 magenta * (10.49593273432072 * magenta + 63.02378494754052 * yellow + 50.606957656360734 * black - 112.23884253719248) +
                                 yellow * (0.03296041114873217 * yellow + 115.60384449646641 * black + -193.58209356861505) +
                                 black * (-22.33816807309886 * black - 180.12613974708367) + 255.0;
                    // Clamping to 0..255 keeps each result in byte range before the cast, so k = 1
                    // yields (43, 46, 52).
                    red = (byte)(redLevel > 255 ? 255 : redLevel < 0 ? 0 : redLevel);
                    green = (byte)(greenLevel > 255 ? 255 : greenLevel < 0 ? 0 : greenLevel);
                    blue = (byte)(blueLevel > 255 ? 255 : blueLevel < 0 ? 0 : blueLevel);
                }
                break;
            case AdobeColorSpace.h:
            case AdobeColorSpace.j:
                // Separation and DeviceN read ComponentCount numbers. values[0] receives the last
                // operand popped, so the array holds components in reverse stream order when
                // ToColorFromValues receives it.
                var count = activeColorSpace.ComponentCount;
                var values = new double[count];
                bool complete = true;
                for (int index = 0; index < count; index++)
                {
                    double component;
                    if (TryPopNumber(out component))
                    {
                        values[index] = component;
                    }
                    else
                    {
                        complete = false;
                        break;
                    }
                }
                if (complete)
                {
                    return activeColorSpace.ToColorFromValues(values);
                }
                break;
            case AdobeColorSpace.i:
                // For patterns the operand is a pattern name, which is kept on patternNames. The
                // returned color is black with the given alpha.
                if (Operands.Count > 0)
                {
                    patternNames.Push(Operands.Pop().ToString());
                }
                break;
        }
        return C1Colors.FromArgb(alpha, red, green, blue);
    }

    /// <summary>
    /// Returns null when the top operand is not a byte array. Stack.Pop throws
    /// InvalidOperationException on an empty stack.
    /// </summary>
    protected byte[] PopBytes()
    {
        return Operands.Pop() as byte[];
    }

    /// <summary>
    /// Pops the six cm/Tm operands in reverse, and missing ones become 0. For example, "1 0 0 1 50
    /// 100 cm" yields a pure translation by (50, 100).
    /// </summary>
    protected Matrix PopMatrix()
    {
        double offsetY; TryPopNumber(out offsetY);
        double offsetX; TryPopNumber(out offsetX);
        double m22; TryPopNumber(out m22);
        double m21; TryPopNumber(out m21);
        double m12; TryPopNumber(out m12);
        double m11; TryPopNumber(out m11);
        return new Matrix(m11, m12, m21, m22, offsetX, offsetY);
    }

    /// <summary>
    /// Returns the token's text unchanged, which callers then use directly as a resource key.
    /// </summary>
    protected string PopString()
    {
        return Operands.Pop().ToString();
    }

    protected int PopInt()
    {
        return ObjectConverter.AsInt(Operands.Pop());
    }

    protected double PopNumber()
    {
        return ObjectConverter.AsDouble(Operands.Pop());
    }

    /// <summary>
    /// Returns false with value 0 on an empty stack instead of throwing, so color and matrix reads
    /// tolerate short operand lists.
    /// </summary>
    protected bool TryPopNumber(out double value)
    {
        value = 0;
        if (Operands.Count <= 0)
        {
            return false;
        }
        return ObjectConverter.AsDouble(Operands.Pop(), out value);
    }

    /// <summary>
    /// Expects a List&lt;object&gt; on top of the stack; any other operand makes the cast throw
    /// InvalidCastException.
    /// </summary>
    protected double[] PopNumberArray()
    {
        var items = (List<object>)Operands.Pop();
        var result = new double[items.Count];
        for (int index = 0; index < result.Length; index++)
        {
            result[index] = ObjectConverter.AsDouble(items[index]);
        }
        return result;
    }

    /// <summary>
    /// Same as PopNumberArray but narrows each value to float for the dash pattern.
    /// </summary>
    protected float[] PopFloatArray()
    {
        var items = (List<object>)Operands.Pop();
        var result = new float[items.Count];
        for (int index = 0; index < result.Length; index++)
        {
            result[index] = (float)ObjectConverter.AsDouble(items[index]);
        }
        return result;
    }

    /// <summary>
    /// Clears the whole operand stack, not only this operator's operands, so leftovers from earlier
    /// operators are dropped too.
    /// </summary>
    protected virtual void SkipOperator(string name)
    {
        Operands.Clear();
    }

    protected virtual void SetLineWidth(double width)
    {
        CurrentState.StrokeThickness = width;
    }

    protected virtual void SetLineCap(int cap)
    {
        CurrentState.StrokeLineCap = (PenLineCap)cap;
    }

    protected virtual void SetLineJoin(int join)
    {
        CurrentState.StrokeLineJoin = (PenLineJoin)join;
    }

    protected virtual void SetMiterLimit(double limit)
    {
        CurrentState.StrokeMiterLimit = limit;
    }

    /// <summary>
    /// Widens the dashes to double in a new list stored on the state.
    /// </summary>
    protected virtual void SetDashPattern(double phase, float[] dashes)
    {
        CurrentState.StrokeDashOffset = phase;
        CurrentState.StrokeDashArray = new List<double>(Array.ConvertAll(dashes, dash => (double)dash));
    }

    /// <summary>
    /// Looks the name up in the /ExtGState resource. The entry may be a plain dictionary or a
    /// PdfObject whose Entries are used, and a missing resource, name or dictionary changes
    /// nothing. Width, cap, join and miter go through the same virtual setters as the direct
    /// operators.
    /// </summary>
    protected virtual void ApplyExtGState(string name)
    {
        var states = ((PdfObjectWrapper)Page).Source.FindResource("/ExtGState");
        if (states == null)
        {
            return;
        }
        object entry;
        if (!states.TryGetValue(name, out entry))
        {
            return;
        }
        var parameters = entry as Dictionary<string, object>;
        if (parameters == null)
        {
            var stateObject = entry as PdfObject;
            if (stateObject == null)
            {
                return;
            }
            parameters = stateObject.Entries;
            if (parameters == null)
            {
                return;
            }
        }
        foreach (var parameter in parameters)
        {
            switch (parameter.Key)
            {
                case "/LW":
                    SetLineWidth(ObjectConverter.AsDouble(parameter.Value));
                    break;
                case "/LC":
                    SetLineCap(ObjectConverter.AsInt(parameter.Value));
                    break;
                case "/LJ":
                    SetLineJoin(ObjectConverter.AsInt(parameter.Value));
                    break;
                case "/ML":
                    SetMiterLimit(ObjectConverter.AsDouble(parameter.Value));
                    break;
                // /CA and /ca replace only the alpha byte and keep R, G and B. For example, 0.5
                // gives Math.Round(127.5) = 128, because of round-half-to-even.
                case "/CA":
                    var strokeColor = CurrentState.StrokeColor.Color;
                    CurrentState.StrokeColor.Color = C1Colors.FromArgb((byte)Math.Round(ObjectConverter.AsDouble(parameter.Value) * 255), strokeColor.R, strokeColor.G, strokeColor.B);
                    break;
                case "/ca":
                    var fillColor = CurrentState.FillColor.Color;
                    CurrentState.FillColor.Color = C1Colors.FromArgb((byte)Math.Round(ObjectConverter.AsDouble(parameter.Value) * 255), fillColor.R, fillColor.G, fillColor.B);
                    break;
                // Blend mode and type entries are ignored, as is any key not listed.
                case "/BM":
                    break;
                case "/Type":
                    break;
            }
        }
    }

    /// <summary>
    /// Pairs with RestoreState; DrawForm pushes onto the same stack.
    /// </summary>
    protected virtual void SaveState()
    {
        StateStack.Push(CurrentState.Clone());
    }

    /// <summary>
    /// Releases the clips added since the matching save. For example, if the saved state had
    /// ClipCount 1 and two W operators raised it to 3, the loop runs for indexes 1 and 2, which
    /// makes two ReleaseClip calls.
    /// </summary>
    protected virtual void RestoreState()
    {
        int clipCount = CurrentState.ClipCount;
        CurrentState = StateStack.Pop();
        for (int index = CurrentState.ClipCount; index < clipCount; index++)
        {
            this.ReleaseClip();
        }
    }

    /// <summary>
    /// Combines the operand with the current transform through Util.AppendMatrix. The result lasts
    /// until Q restores an earlier state.
    /// </summary>
    protected virtual void ConcatMatrix(Matrix matrix)
    {
        CurrentState.Matrix = Util.AppendMatrix(matrix, CurrentState.Matrix);
    }

    protected virtual void MoveTo(double x, double y)
    {
        CurrentPath.MoveTo(x, y);
    }

    protected virtual void LineTo(double x, double y)
    {
        CurrentPath.LineTo(x, y);
    }

    protected virtual void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
    {
        CurrentPath.CurveTo(x1, y1, x2, y2, x3, y3);
    }

    protected virtual void CurveToV(double x2, double y2, double x3, double y3)
    {
        CurrentPath.CurveTo(x2, y2, x3, y3);
    }

    protected virtual void CurveToY(double x1, double y1, double x3, double y3)
    {
        CurrentPath.CurveTo(x1, y1, x3, y3);
    }

    protected virtual void ClosePath()
    {
        CurrentPath.Close();
    }

    protected virtual void AppendRectangle(double x, double y, double width, double height)
    {
        CurrentPath.AddRectangle(x, y, width, height);
    }

    /// <summary>
    /// Drawing hook. stroke says whether to stroke the path; fillRule is null for stroke-only
    /// operators (S, s) and Nonzero or EvenOdd when filling.
    /// </summary>
    protected virtual void FillPath(PathBuilder path, bool stroke, FillRule? fillRule)
    {
    }

    protected virtual void Stroke()
    {
        FillPath(CurrentPath, true, null);
        CurrentPath.Clear();
    }

    /// <summary>
    /// Stroke already clears the path, so the closing step must come first to be included.
    /// </summary>
    protected virtual void CloseAndStroke()
    {
        ClosePath();
        Stroke();
        CurrentPath.Clear();
    }

    protected virtual void Fill()
    {
        FillPath(CurrentPath, false, FillRule.Nonzero);
        CurrentPath.Clear();
    }

    protected virtual void FillEvenOdd()
    {
        FillPath(CurrentPath, false, FillRule.EvenOdd);
        CurrentPath.Clear();
    }

    protected virtual void FillAndStroke()
    {
        FillPath(CurrentPath, true, FillRule.Nonzero);
        CurrentPath.Clear();
    }

    protected virtual void FillAndStrokeEvenOdd()
    {
        FillPath(CurrentPath, true, FillRule.EvenOdd);
        CurrentPath.Clear();
    }

    protected virtual void CloseFillAndStroke()
    {
        ClosePath();
        FillPath(CurrentPath, true, FillRule.Nonzero);
        CurrentPath.Clear();
    }

    protected virtual void CloseFillAndStrokeEvenOdd()
    {
        ClosePath();
        FillPath(CurrentPath, true, FillRule.EvenOdd);
        CurrentPath.Clear();
    }

    protected virtual void EndPath()
    {
        CurrentPath.Clear();
    }

    /// <summary>
    /// Ignores a missing or empty path. Otherwise it hands the path to ClipPath and counts the clip
    /// in ClipCount so RestoreState, DrawForm and Process can release it later.
    /// </summary>
    protected virtual void ClipNonZero()
    {
        if (CurrentPath == null)
        {
            return;
        }
        if (CurrentPath.Figures.Count <= 0)
        {
            return;
        }
        ClipPath(CurrentPath, FillRule.Nonzero);
        CurrentState.ClipCount++;
    }

    protected virtual void ClipEvenOdd()
    {
        if (CurrentPath == null)
        {
            return;
        }
        if (CurrentPath.Figures.Count <= 0)
        {
            return;
        }
        ClipPath(CurrentPath, FillRule.EvenOdd);
        CurrentState.ClipCount++;
    }

    /// <summary>
    /// Each BT starts from identity text and line matrices; ET changes nothing here.
    /// </summary>
    protected virtual void BeginText()
    {
        CurrentState.TextState.Tm = Matrix.Identity;
        CurrentState.TextState.Tlm = Matrix.Identity;
    }

    protected virtual void EndText()
    {
    }

    protected virtual void SetCharSpacing(double spacing)
    {
        CurrentState.TextState.Tc = spacing;
    }

    protected virtual void SetWordSpacing(double spacing)
    {
        CurrentState.TextState.Tw = spacing;
    }

    protected virtual void SetHorizontalScale(double scale)
    {
        CurrentState.TextState.Th = scale;
    }

    protected virtual void SetLeading(double leading)
    {
        CurrentState.TextState.Tl = leading;
    }

    protected virtual void SetFont(PdfFontBase font, double size)
    {
        CurrentState.TextState.Tfs = size;
        CurrentState.TextState.Tf = font;
    }

    protected virtual void SetRenderMode(int mode)
    {
        CurrentState.TextState.Tr = mode;
    }

    protected virtual void SetRise(double rise)
    {
        CurrentState.TextState.Trise = rise;
    }

    /// <summary>
    /// The offset is applied to the line matrix Tlm, not to the current glyph position in Tm. Both
    /// matrices then hold the new line start.
    /// </summary>
    protected virtual void MoveTextPosition(double tx, double ty)
    {
        var translation = Matrix.Identity;
        translation.OffsetX = tx;
        translation.OffsetY = ty;
        CurrentState.TextState.Tm = Util.AppendMatrix(translation, CurrentState.TextState.Tlm);
        CurrentState.TextState.Tlm = CurrentState.TextState.Tm;
    }

    /// <summary>
    /// Leading is set to -ty before moving, so "0 -14 TD" sets TL to 14 and moves down 14, and
    /// later T* repeats that step.
    /// </summary>
    protected virtual void MoveTextPositionAndSetLeading(double tx, double ty)
    {
        SetLeading(-ty);
        MoveTextPosition(tx, ty);
    }

    protected virtual void SetTextMatrix(Matrix matrix)
    {
        CurrentState.TextState.Tm = matrix;
        CurrentState.TextState.Tlm = matrix;
    }

    /// <summary>
    /// Moves by (0, -Tl); with TL 14 this behaves like "0 -14 Td".
    /// </summary>
    protected virtual void NextLine()
    {
        MoveTextPosition(0, -CurrentState.TextState.Tl);
    }

    protected virtual void RenderText(byte[] text)
    {
    }

    /// <summary>
    /// Text goes to the RenderText hook, which does nothing in this class.
    /// </summary>
    protected virtual void ShowText(byte[] text)
    {
        RenderText(text);
    }

    protected virtual void NextLineShowText(byte[] text)
    {
        NextLine();
        ShowText(text);
    }

    /// <summary>
    /// The spacings are set before the line move and the text, so they already apply to this
    /// string.
    /// </summary>
    protected virtual void SetSpacingAndShow(double wordSpacing, double charSpacing, byte[] text)
    {
        SetWordSpacing(wordSpacing);
        SetCharSpacing(charSpacing);
        NextLineShowText(text);
    }

    /// <summary>
    /// Byte arrays are rendered. Every other item is read as a number and passed to UpdateTm, which
    /// adjusts the text matrix between strings.
    /// </summary>
    protected virtual void ShowTextArray(List<object> items)
    {
        for (int index = 0; index < items.Count; index++)
        {
            var text = items[index] as byte[];
            if (text != null)
            {
                RenderText(text);
                continue;
            }
            CurrentState.TextState.UpdateTm(ObjectConverter.AsDouble(items[index]));
        }
    }

    /// <summary>
    /// Resets the color to black in the new space and keeps the current alpha, so values set by /CA
    /// or /ca survive. A pattern gets alpha 0 when stroking and 255 when filling, and an unresolved
    /// space (k) gets alpha 0.
    /// </summary>
    protected virtual void SetColorSpace(string name, bool stroking, ref ColorState color)
    {
        color.Space = GetColorSpace(name);
        switch (color.Space)
        {
            case AdobeColorSpace.d:
            case AdobeColorSpace.e:
            case AdobeColorSpace.f:
            case AdobeColorSpace.h:
            case AdobeColorSpace.j:
                color.Color = C1Colors.FromArgb(color.Color.A, 0, 0, 0);
                break;
            case AdobeColorSpace.i:
                if (stroking)
                {
                    color.Color = C1Colors.FromArgb(0, 0, 0, 0);
                }
                else
                {
                    color.Color = C1Colors.FromArgb(255, 0, 0, 0);
                }
                break;
            case AdobeColorSpace.k:
                color.Color = C1Colors.FromArgb(0, 0, 0, 0);
                break;
        }
    }

    /// <summary>
    /// Keeps the current alpha and reads components by the space that CS or cs set earlier.
    /// </summary>
    protected virtual void SetColor(ref ColorState color)
    {
        color.Color = GetColor(color.Color.A, color.Space);
    }

    protected virtual void SetDeviceGray(ref ColorState color)
    {
        color.Space = AdobeColorSpace.d;
        color.Color = GetColor(color.Color.A, color.Space);
    }

    protected virtual void SetDeviceRgb(ref ColorState color)
    {
        color.Space = AdobeColorSpace.e;
        color.Color = GetColor(color.Color.A, color.Space);
    }

    protected virtual void SetDeviceCmyk(ref ColorState color)
    {
        color.Space = AdobeColorSpace.f;
        color.Color = GetColor(color.Color.A, color.Space);
    }

    protected virtual void PaintShading(string name)
    {
    }

    /// <summary>
    /// The image is read from the same ContentReader, so parsing resumes after whatever
    /// ReadInlineImage consumes. A null result draws nothing.
    /// </summary>
    protected virtual void BeginInlineImage()
    {
        var image = ((PdfObjectWrapper)Page).Document.ReadInlineImage(ContentReader, ((PdfObjectWrapper)Page).Source);
        if (image == null)
        {
            return;
        }
        DrawImage(image);
    }

    /// <summary>
    /// The name is popped only after the /XObject resource and an operand are found; otherwise the
    /// name stays on the stack. Images go to DrawImage and forms to DrawForm, while other subtypes
    /// and unknown names draw nothing.
    /// </summary>
    protected virtual void PaintXObject()
    {
        var xObjects = ((PdfObjectWrapper)Page).Source.FindResource("/XObject");
        if (xObjects == null)
        {
            return;
        }
        if (Operands.Count < 1)
        {
            return;
        }
        PdfObject xObject = null;
        var name = Operands.Pop() as string;
        object entry = null;
        if (xObjects.TryGetValue(name, out entry))
        {
            xObject = entry as PdfObject;
        }
        if (xObject == null)
        {
            return;
        }
        if (object.Equals(xObject.GetObject("/Subtype"), "/Image"))
        {
            DrawImage(xObject);
            return;
        }
        if (object.Equals(xObject.GetObject("/Subtype"), "/Form"))
        {
            // Add returns false when the form is already being drawn, which stops the recursion.
            // The finally block takes the form back out even if drawing throws.
            if (!activeForms.Add(xObject))
            {
                return;
            }
            try
            {
                DrawForm(xObject);
            }
            finally
            {
                activeForms.Remove(xObject);
            }
        }
    }

    protected virtual void DrawImage(PdfObject image)
    {
    }

    /// <summary>
    /// Runs the form's content as a nested stream. It saves the state and applies the form's
    /// /Matrix to the current transform, after first resetting to BaseMatrix when TilingType is 3.
    /// It then points Source at the form, with the previous source as fallbackParent, and parses a
    /// reader over the form's decoded bytes.
    /// </summary>
    protected virtual void DrawForm(PdfObject form)
    {
        StateStack.Push(CurrentState.Clone());
        int tilingType;
        if (form.TryGetInt("/TilingType", out tilingType) && tilingType == 3)
        {
            CurrentState.Matrix = BaseMatrix;
        }
        List<object> values = form.GetList("/Matrix");
        if(values != null)
        {
            CurrentState.Matrix = Util.AppendMatrix(new Matrix(ObjectConverter.AsDouble(values[0]), ObjectConverter.AsDouble(values[1]), ObjectConverter.AsDouble(values[2]), ObjectConverter.AsDouble(values[3]), ObjectConverter.AsDouble(values[4]), ObjectConverter.AsDouble(values[5])), CurrentState.Matrix);
        }
        values = form.GetList("/BBox");
        if (values != null)
        {
            ObjectConverter.AsDouble(values[0]);
            ObjectConverter.AsDouble(values[1]);
            ObjectConverter.AsDouble(values[2]);
            ObjectConverter.AsDouble(values[3]);
        }
        // Source, fallbackParent and ContentReader are saved here and restored after parsing so
        // the outer stream continues with its own resources and reader.
        var previousSource = ((PdfObjectWrapper)Page).Source;
        var previousParent = form.fallbackParent;
        var previousReader = ContentReader;
        ((PdfObjectWrapper)Page).Source = form;
        form.fallbackParent = previousSource;
        var clipCount = CurrentState.ClipCount;
        using (var stream = new MemoryStream(form.GetDecodedBytes()))
        {
            using (var reader = new BinaryReader(stream, System.Text.Encoding.Default))
            {
                ContentReader = reader;

                ParseContent();
            }
        }
        ContentReader = previousReader;
        form.fallbackParent = previousParent;
        ((PdfObjectWrapper)Page).Source = previousSource;
        // Clips added inside the form are released before the saved state is popped. For example,
        // a form that clips twice causes two ReleaseClip calls.
        int addedClips = CurrentState.ClipCount - clipCount;
        for (int index = 0; index < addedClips; index++)
        {
            this.ReleaseClip();
            CurrentState.ClipCount--;
        }
        CurrentState = StateStack.Pop();
    }

    /// <summary>
    /// Decodes an image XObject or inline image into a DecodedImage, then applies an optional
    /// inverting /Decode, an /SMask and an image /Mask. It returns null when the size is missing,
    /// CreateImage gives null, or decoding fails.
    /// </summary>
    protected DecodedImage CreateImageFromDictionary(PdfObject image)
    {
        int width;
        int height;
        if (!TryGetImageSize(image, out width, out height))
        {
            return null;
        }
        Color? maskColor = null;
        // A stencil mask (/ImageMask or /IM true) takes the current fill color as its paint color.
        if (object.Equals(image.GetObject("/ImageMask") ?? image.GetObject("/IM"), "true"))
        {
            maskColor = CurrentState.FillColor.Color;
        }
        var result = CreateImage(width, height, maskColor);
        if (result == null)
        {
            return null;
        }
        if (!PdfImageDecoder.TryDecodeImage(result, ((PdfObjectWrapper)Page).Source.FindResource("/ColorSpace"), image))
        {
            result.Dispose();
            return null;
        }
        // A /Decode of [1 0] on a non-mask image reverses the sample values, so the decoded result
        // is inverted.
        if (!maskColor.HasValue)
        {
            var decode = image.GetObject("/Decode") as List<object>;
            if (decode != null && decode.Count == 2 && ObjectConverter.AsInt(decode[0]) == 1 && ObjectConverter.AsInt(decode[1]) == 0)
            {
                result.Invert();
            }
        }

        // A soft mask that fails to decode is skipped and the image is returned without it.
        PdfObject mask = image.GetObjectReference("/SMask");
        if (mask != null)
        {
            using (var softMask = this.DecodeSoftMask(mask))
            {
                if (softMask != null)
                {
                    result.ApplyMask(softMask);
                }
            }
        }

        // /Mask is applied only when it resolves to an object with a width and height and decodes
        // successfully; the temporary image is disposed either way.
        mask = image.GetObjectReference("/Mask");
        if (mask != null && this.TryGetImageSize(mask, out width, out height))
        {
            using (var maskImage = CreateImage(width, height, null))
            {
                if (maskImage != null && PdfImageDecoder.TryDecodeImage(maskImage, ((PdfObjectWrapper)Page).Source.FindResource("/ColorSpace"), mask))
                {
                    result.ApplyMask(maskImage);
                }
            }
        }
        return result;
    }

    protected virtual void ClipPath(PathBuilder path, FillRule fillRule)
    {
    }

    /// <summary>
    /// Undoes one ClipPath. It is called once per counted clip when a state is restored, a form
    /// ends or Process finishes.
    /// </summary>
    protected virtual void ReleaseClip()
    {
    }

    /// <summary>
    /// Scales glyph space by font size, with horizontal scaling in percent, and raises it by the
    /// rise before combining with Tm and the graphics matrix. For example, Tfs 12, Th 100 and Trise
    /// 0 give M11 = 12, M22 = 12 and OffsetY = 0.
    /// </summary>
    public Matrix GetGlyphMatrix()
    {
        var matrix = Matrix.Identity;
        matrix.M11 = CurrentState.TextState.Tfs * CurrentState.TextState.Th / 100;
        matrix.M22 = CurrentState.TextState.Tfs;
        matrix.OffsetY = CurrentState.TextState.Trise;
        matrix = Util.AppendMatrix(matrix, CurrentState.TextState.Tm);
        matrix = Util.AppendMatrix(matrix, CurrentState.Matrix);
        return matrix;
    }

    /// <summary>
    /// Width in text space is the font width divided by 1000 plus the char and word spacing. For
    /// example, 5000 units, 4 chars, Tc 0.1, 1 space and Tw 0.2 give 5 + 0.4 + 0.2 = 5.6.
    /// PdfDocument.Throw is called when no font is set.
    /// </summary>
    public double MeasureText(byte[] text)
    {
        PdfFontBase font = CurrentState.TextState.Tf;
        if (font == null)
        {
            PdfDocument.Throw("Font is not specified.");
        }
        double width;
        int charCount;
        int spaceCount;
        font.MeasureText(text, out width, out charCount, out spaceCount);
        return width / 1000d + charCount * CurrentState.TextState.Tc + spaceCount * CurrentState.TextState.Tw;
    }

    /// <summary>
    /// Builds the base matrix and a fresh state, then parses the page stream from the document's
    /// reader. The finally block releases the remaining clips and disposes the reader.
    /// </summary>
    public void Process()
    {
        BaseMatrix = ContentStreamProcessor.CreateBaseMatrix(Page, TargetWidth, TargetHeight);
        CurrentState = new GraphicsState();
        CurrentState.Matrix = BaseMatrix;
        try
        {
            ContentReader = ((PdfObjectWrapper)Page).Document.GetContentReader(((PdfObjectWrapper)Page).Source);
            ParseContent();
        }
        finally
        {
            // Releases clips still counted in the final state, such as clips set outside any q/Q
            // pair.
            for (int index = 0; index < CurrentState.ClipCount; index++)
            {
                ReleaseClip();
            }
            ContentReader.Dispose();
        }
    }

    /// <summary>
    /// Returns null when the page has no /Annots. Entries that are not PdfObjects, or for which
    /// Annotation.Create returns null, are skipped.
    /// </summary>
    public AnnotationList GetAnnotations()
    {
        List<object> items = ((PdfObjectWrapper)Page).Source.GetList("/Annots");
        if (items == null || items.Count <= 0)
        {
            return null;
        }
        var annotations = new AnnotationList();
        foreach (object item in items)
        {
            PdfObject annotationObject = item as PdfObject;
            if (annotationObject != null)
            {
                Annotation annotation = Annotation.Create(annotationObject);
                if (annotation != null)
                {
                    annotations.Add(annotation);
                }
            }
        }
        return annotations;
    }

    /// <summary>
    /// Maps PDF points (y up) to target units by scaling with width / 72 and height / 72 and
    /// applying the page rotation. Negative rotations are normalized, so -90 becomes 270, and
    /// angles other than 90, 180 and 270 use the default.
    /// </summary>
    public static Matrix CreateBaseMatrix(PdfPage page, double width, double height)
    {
        var bounds = page.CropBox;
        double scaleX = width / 72d;
        double scaleY = height / 72d;
        int rotation = (int)page.Rotate % 360;
        if (rotation < 0)
        {
            rotation += 360;
        }
        switch (rotation)
        {
            case 90:
                return new Matrix(0, scaleX, scaleY, 0, 0, 0);
            case 180:
                return new Matrix(-scaleX, 0, 0, scaleY, bounds.Width * scaleX, 0);
            case 270:
                return new Matrix(0, -scaleX, -scaleY, 0, bounds.Height * scaleY, bounds.Width * scaleX);
            default:
                // Unrotated pages flip y. For example, with scale 2 and a crop height of 792, y =
                // 0 maps to 1584 and y = 792 maps to 0.
                return new Matrix(scaleX, 0, 0, -scaleY, 0, bounds.Height * scaleY);
        }
    }
}
