using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Windows.Graphics.Imaging;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using C1.Xaml.Pdf.Reader.Font;

namespace C1.Xaml.Pdf.Reader
{
    internal delegate void PdfPageOperatorDelegate(PdfPageParserBase parser);

    internal abstract class PdfPageParserBase
    {
        private static readonly Dictionary<string, PdfPageOperatorDelegate> Operators = new Dictionary<string, PdfPageOperatorDelegate>();
        public PdfPage Page;
        protected Stack<object> m_Stack = new Stack<object>();
        protected Stack<PdfGraphicsState> m_GraphicsStateStack = new Stack<PdfGraphicsState>();
        protected double m_DeviceDpiX;
        protected double m_DeviceDpiY;
        protected BinaryReader m_Reader;
        public PdfGraphicsState GraphicsState;
        protected Matrix m_UserToDeviceMatrix;
        protected PdfPath m_CurrentPath = new PdfPath();

        #region Colorspace
        Dictionary<string, ColorSpaceBase> _colorSpaces = new Dictionary<string, ColorSpaceBase>();
        ColorSpaceBase _colorSpace;
        Stack<string> _patterns = new Stack<string>();
        #endregion

        private readonly HashSet<PdfObject> _activeForms = new HashSet<PdfObject>();

        static PdfPageParserBase()
        {
            // Graphics State Operators
            Operators.Add("w", p => /* Set line width */ p.GGS_SetLineWidth(p.PopDouble()));
            Operators.Add("J", p => /* Set line cap style */ p.GGS_SetLineCapStyle(p.PopInt()));
            Operators.Add("j", p => /* Set line join style */ p.GGS_SetLineJoinStyle(p.PopInt()));
            Operators.Add("M", p => /* Set miter limit */ p.GGS_SetMiterLimit(p.PopDouble()));
            Operators.Add("d", p => /* Set line dash pattern */ p.GGS_SetLineDashPattern(p.PopDouble(), p.PopFloatArray()));
            Operators.Add("ri", p => /* Set color rendering intent */ p.UnsupportedOperator("ri"));
            Operators.Add("i", p => /* Set flatness tolerance */ p.UnsupportedOperator("i"));
            Operators.Add("gs", p => /* Set parameters from graphics state parameter dictionary */ p.GGS_SetGraphicsStateParameters(p.PopString()));

            // Special Graphics State Operators
            Operators.Add("q", p => /* Save graphics state */ p.SGS_SaveGraphicsState());
            Operators.Add("Q", p => /* Restore graphics state */ p.SGS_RestoreGraphicsState());
            Operators.Add("cm", p => /* Modify current transformation matrix */ p.SGS_ModifyCurrentTransformationMatrix(p.PopMatrix()));

            // Path Construction Operations
            Operators.Add("m", p => { /* Begin new subpath */ double y = p.PopDouble(); double x = p.PopDouble(); p.PC_BeginSubPath(x, y); });
            Operators.Add("l", p => { /* Append straight line segment */ double y = p.PopDouble(); double x = p.PopDouble(); p.PC_AppendLine(x, y); });
            Operators.Add("c", p => { /* Append curved segment */ double y3 = p.PopDouble(); double x3 = p.PopDouble(); double y2 = p.PopDouble(); double x2 = p.PopDouble(); double y1 = p.PopDouble(); double x1 = p.PopDouble(); p.PC_AppendBezier1(x1, y1, x2, y2, x3, y3); });
            Operators.Add("v", p => { /* Append curved segment */ double y3 = p.PopDouble(); double x3 = p.PopDouble(); double y2 = p.PopDouble(); double x2 = p.PopDouble(); p.PC_AppendBezier2(x2, y2, x3, y3); });
            Operators.Add("y", p => { /* Append curved segment */ double y3 = p.PopDouble(); double x3 = p.PopDouble(); double y1 = p.PopDouble(); double x1 = p.PopDouble(); p.PC_AppendBezier3(x1, y1, x3, y3); });
            Operators.Add("h", p => /* Close subpath */ p.PC_CloseSubPath());
            Operators.Add("re", p => { /* Append rectangle */ double height = p.PopDouble(); double width = p.PopDouble(); double y = p.PopDouble(); double x = p.PopDouble(); p.PC_AppendRectangle(x, y, width, height); });

            // Path Painting Operators
            Operators.Add("S", p => /* Stroke path */ p.PD_Stroke());
            Operators.Add("s", p => /* Close and stroke path */ p.PD_CloseStroke());
            Operators.Add("f", p => /* Fill path using non-zero winding rule */ p.PD_FillNonZeroWinding());
            Operators.Add("F", p => /* Fill path using non-zero winding rule */ p.PD_FillNonZeroWinding());
            Operators.Add("f*", p => /* Fill path using even-odd rule */ p.PD_FillEvenOdd());
            Operators.Add("B", p => /* Fill and stroke path using non-zero winding rule */ p.PD_FillStrokeNonZeroWinding());
            Operators.Add("B*", p => /* Fill and stroke path using even-odd rule */ p.PD_FillStrokeEvenOdd());
            Operators.Add("b", p => /* Close, fill, and stroke path using non-zero winding rule */ p.PD_CloseFillStrokeNonZeroWinding());
            Operators.Add("b*", p => /* Close, fill, and stroke path using even-odd rule */ p.PD_CloseFillStrokeEvenOdd());
            Operators.Add("n", p => /* Close path */ p.PD_Close());

            // Clipping Path Operators
            Operators.Add("W", p => /* Set clipping path using non-zero winding rule */ p.CP_SetClippingPathNonZeroWinding());
            Operators.Add("W*", p => /* Set clipping path using even-odd rule */ p.CP_SetClippingPathEvenOdd());

            // Text Object Operators
            Operators.Add("BT", p => /* Begin text */ p.T_BeginText());
            Operators.Add("ET", p => /* End text */ p.T_EndText());

            // Text State Operators
            Operators.Add("Tc", p => /* Set character spacing */ p.T_SetCharacterSpacing(p.PopDouble()));
            Operators.Add("Tw", p => /* Set word spacing */ p.T_SetWordSpacing(p.PopDouble()));
            Operators.Add("Tz", p => /* Set horizontal scaling */ p.T_SetHorizontalScaling(p.PopDouble()));
            Operators.Add("TL", p => /* Set text leading */ p.T_SetTextLeading(p.PopDouble()));
            Operators.Add("Tf", p =>
                                            {
                                                // Set text font and size
                                                double size = p.PopDouble();
                                                string fontName = p.PopString();
                                                PdfObject fontObj = PdfParser.GetFont(p.Page.PdfObject, fontName);
                                                if (fontObj == null) return;
                                                FontBase font;
                                                if (!p.Page.Parser.Fonts.TryGetValue(fontObj, out font))
                                                {
                                                    font = FontBase.CreateFont(fontObj);
                                                    p.Page.Parser.Fonts.Add(fontObj, font);
                                                }
                                                p.T_SetTextFontAndSize(font, size);
                                            });
            Operators.Add("Tr", p => /* Set text rendering mode */ p.T_SetTextRenderingMode(p.PopInt()));
            Operators.Add("Ts", p => /* Set text rise */ p.T_SetTextRise(p.PopDouble()));

            // Text Positioning Operators
            Operators.Add("Td", p => /* Move text position */ {double y = p.PopDouble(); double x = p.PopDouble(); p.T_MoveToNextLine(x, y); });
            Operators.Add("TD", p => /* Move text position and set leading */ { double y = p.PopDouble(); double x = p.PopDouble(); p.T_MoveToNextLineUpdateLeading(x, y); });
            Operators.Add("Tm", p => /* Set text matrix and text line matrix */ p.T_SetTextMatrix(p.PopMatrix()));
            Operators.Add("T*", p => /* Move to start of next text line */ p.T_MoveToNextLine());

            // Text Showing Operators
            Operators.Add("Tj", p => /* Show text */ { byte[] b = p.PopBytes(); if (b != null && b.Length > 0) p.T_ShowText(b); });
            Operators.Add("'", p => /* Move to next line and show text */ { byte[] b = p.PopBytes(); if (b != null && b.Length > 0) p.T_ShowText1(b); });
            Operators.Add("\"", p => /* Set word and character spacing, move to next line, and show text */ { byte[] b = p.PopBytes(); double ac = p.PopDouble(); double aw = p.PopDouble(); if (b != null && b.Length > 0) p.T_ShowText2(aw, ac, b); });
            Operators.Add("TJ", p => /* Show text, allowing individual glyph positioning */ { object o = p.m_Stack.Pop(); List<object> list = o as List<object>; if (list != null && list.Count > 0) p.T_ShowTextGlyphPositioning(list); });

            // Type 3 Font Operators
            Operators.Add("d0", p => /* Set glyph width in Type 3 font */p.UnsupportedOperator("d0"));
            Operators.Add("d1", p => /* Set glyph width and bounding box in Type 3 font */p.UnsupportedOperator("d1"));

            // Color Operators
            Operators.Add("CS", p =>
                                            {
                                                // Set colour space for stroking operations
                                                string name = p.PopString();
                                                p.C_SetColorSpace(name, stroke: true, pc: ref p.GraphicsState.StrokeColor);
                                            });
            Operators.Add("cs", p =>
                                            {
                                                // Set colour space for nonstroking operations
                                                string name = p.PopString();
                                                p.C_SetColorSpace(name, stroke: false, pc: ref p.GraphicsState.FillColor);
                                            });
            Operators.Add("SC", p =>
                                            {
                                                // Set colour used for stroking operations
                                                p.C_SetColor(ref p.GraphicsState.StrokeColor);
                                            });
            Operators.Add("SCN", p =>
                                            {
                                                // Same as SC but also supports Pattern, Seperation, DeviceN and ICCBased colour space
                                                p.C_SetColor(ref p.GraphicsState.StrokeColor);
                                            });
            Operators.Add("sc", p =>
                                            {
                                                // Set colour used for nonstroking operations
                                                p.C_SetColor(ref p.GraphicsState.FillColor);
                                            });
            Operators.Add("scn", p =>
                                            {
                                                // Same as sc but also supports Pattern, Seperation, DeviceN and ICCBased colour spaces.
                                                p.C_SetColor(ref p.GraphicsState.FillColor);
                                            });
            Operators.Add("G", p =>
                                            {
                                                // Set gray level used for stroking operations
                                                p.C_SetColorGray(ref p.GraphicsState.StrokeColor);
                                            });
            Operators.Add("g", p =>
                                            {
                                                // Set gray level used for nonstroking operations
                                                p.C_SetColorGray(ref p.GraphicsState.FillColor);
                                            });
            Operators.Add("RG", p =>
                                            {
                                                // Set rgb color used for stroking operations
                                                p.C_SetColorRGB(ref p.GraphicsState.StrokeColor);
                                            });
            Operators.Add("rg", p =>
                                            {
                                                // Set rgb color used for nonstroking operations
                                                p.C_SetColorRGB(ref p.GraphicsState.FillColor);
                                            });
            Operators.Add("K", p =>
                                            {
                                                // Set cmyk color used for stroking operations
                                                p.C_SetColorCMYK(ref p.GraphicsState.StrokeColor);
                                            });
            Operators.Add("k", p =>
                                            {
                                                // Set cmyk color used for nonstroking operations
                                                p.C_SetColorCMYK(ref p.GraphicsState.FillColor);
                                            });

            // Shading Operator
            Operators.Add("sh", p =>
                                        {
                                            // Paint area defined by shading pattern
                                            string name = p.PopString();
                                            p.PaintShading(name);
                                        });

            // Inline Image Operator
            Operators.Add("BI", p => /* Begin inline image object*/p.I_BeginInlineImage());
            Operators.Add("ID", p => /* Begin inline image data*/throw new InvalidOperationException());
            Operators.Add("EI", p => /* End inline image object*/throw new InvalidOperationException());

            // XObject Operator
            Operators.Add("Do", p => /* Invoke named XObject*/p.XO_InvokeXObject());

            // Marked Content Operator
            Operators.Add("MP", p => /* Designate marked content point*/p.UnsupportedOperator("MP"));
            Operators.Add("DP", p => /* Designate marked content point with property list*/p.UnsupportedOperator("DP"));
            Operators.Add("BMC", p => /* Begin marked content sequence*/p.UnsupportedOperator("BMC"));
            Operators.Add("BDC", p => /* Begin marked content sequence with property list*/p.UnsupportedOperator("BDC"));
            Operators.Add("EMC", p => /* End marked content sequence*/p.UnsupportedOperator("EMC"));

            // Compatibility Operators
            Operators.Add("BX", p => /* BeginCompatibility section*/p.UnsupportedOperator("BX"));
            Operators.Add("EX", p => /* End compatibility section*/p.UnsupportedOperator("EX"));
        }

        public PdfPageParserBase(PdfPage page, double deviceDpiX, double deviceDpiY)
        {
            Page = page;
            m_DeviceDpiX = deviceDpiX;
            m_DeviceDpiY = deviceDpiY;
        }

        /// <summary>
        /// Gets the width and height of the image.
        /// </summary>
        bool TryGetImageSize(PdfObject pdfObject, out int width, out int height)
        {
            // width
            if (!pdfObject.TryGetInt("/Width", out width))
            {
                if (!pdfObject.TryGetInt("/W", out width))
                {
                    height = 0;
                    return false;
                }
            }

            // height
            if (!pdfObject.TryGetInt("/Height", out height))
            {
                return pdfObject.TryGetInt("/H", out height);
            }

            return true;
        }

        /// <summary>
        /// Creates image mask for maskObject.
        /// </summary>
        /// <remarks>
        /// The <see cref="IPdfImage"/>.<see cref="IPdfImage.Dispose()"/> method should be called to release resources after using.
        /// </remarks>
        IPdfImage CreateImageMask(PdfObject pdfObject)
        {
            if (pdfObject.GetString("/Subtype") != "/Image")
                return null;
            string filter = pdfObject.GetString("/Filter");
            if (filter != "/FlateDecode" && filter != "/CCITTFaxDecode" && filter != null)
                return null;
            int width, height;
            if (!TryGetImageSize(pdfObject, out width, out height))
                return null;
            byte[] bytes = pdfObject.GetStreamData();
            if (bytes == null || bytes.Length == 0)
                return null;
            IPdfImage image = this.CreateImage(width, height, null);
            if (image == null)
                return null;
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                if (PdfImageDecoder.GetImageDeviceGray(image, pdfObject, width, height, ms, true, false))
                    return image;
                else
                {
                    image.Dispose();
                    return null;
                }
            }
        }

        void DoLoop()
        {
            PdfParser parser = this.Page.Parser;
            object o;
            while ((o = parser.GetObject(m_Reader)) != null)
            {
                string str = o as string;
                if (str != null)
                {
                    PdfPageOperatorDelegate d;
                    if (Operators.TryGetValue(str, out d))
                        d(this);
                    else
                        m_Stack.Push(o);
                }
                else
                    m_Stack.Push(o);
            }
        }

        protected virtual IPdfImage CreateImage(int width, int height, Color? maskColor)
        {
            return null;
        }

        /// <summary>
        /// Color spaces.
        /// </summary>
        protected ColorSpace GetColorSpace(string name)
        {
            Dictionary<string, object> resource;

            switch (name)
            {
                // build-in
                case "/Pattern":
                    return ColorSpace.Pattern;
                case "/DeviceGray":
                    return ColorSpace.Gray;
                case "/DeviceRGB":
                    return ColorSpace.RGB;
                case "/DeviceCMYK":
                    return ColorSpace.CMYK;
                default:
                    resource = this.Page.PdfObject.GetResource("/ColorSpace");
                    if (resource == null)
                        return ColorSpace.Unsupported;
                    break;
            }
            object obj;
            if (!resource.TryGetValue(name, out obj))
                return ColorSpace.Unsupported;
            List<object> cs = PdfObject.Dereference(obj) as List<object>;
            string type = null;
            if (cs != null)
                type = (string)cs[0];
            else if (obj is string)
                type = obj as string;
            if (type == null)
                return ColorSpace.Unsupported;
            switch (type)
            {
                case "/CalGray":
                    return ColorSpace.Gray;
                case "/CalRGB":
                case "/DeviceRGB":
                case "/Lab":
                    return ColorSpace.RGB;
                case "/ICCBased":
                    if (cs != null && cs.Count > 1)
                    {
                        switch (((PdfObject)cs[1]).GetString("/N"))
                        {
                            case "1":
                                return ColorSpace.Gray;
                            case "3":
                                return ColorSpace.RGB;
                            case "4":
                                return ColorSpace.CMYK;
                        }
                    }
                    break;
                case "/Pattern":
                    return ColorSpace.Pattern;
                case "/Separation":
                    if (!_colorSpaces.TryGetValue(name, out _colorSpace))
                    {
                        _colorSpace = ColorSpaceBase.Create(obj);
                        _colorSpaces.Add(name, _colorSpace);
                    }
                    return _colorSpace != null ? ColorSpace.Separation : ColorSpace.Unknown;
                case "/DeviceN":
                    if (!_colorSpaces.TryGetValue(name, out _colorSpace))
                    {
                        _colorSpace = ColorSpaceBase.Create(obj);
                        _colorSpaces.Add(name, _colorSpace);
                    }
                    return _colorSpace != null ? ColorSpace.DeviceN : ColorSpace.Unknown;
            }

            return ColorSpace.Unsupported;
        }

        protected Color PopColor(byte alpha, ColorSpace colorSpace)
        {
            byte a = alpha;
            byte r = 0;
            byte g = 0;
            byte b = 0;
            switch (colorSpace)
            {
                case ColorSpace.Gray:
                    double td;
                    if (TryPopDouble(out td))
                    {
                        byte w = (byte)(td * 255);
                        b = w;
                        g = w;
                        r = w;
                    }
                    break;
                case ColorSpace.RGB:
                    double tb;
                    double tg;
                    double tr;
                    if (TryPopDouble(out tb) && TryPopDouble(out tg) && TryPopDouble(out tr))
                    {
                        r = (byte)(tr * 255);
                        g = (byte)(tg * 255);
                        b = (byte)(tb * 255);
                    }
                    break;
                case ColorSpace.CMYK:
                    double tk;
                    double tc;
                    double tm;
                    double ty;

                    if (TryPopDouble(out tc) && TryPopDouble(out ty) && TryPopDouble(out tm) && TryPopDouble(out tk))
                    {
                        double dr = tk * (-4.387332384609988d * tk + 54.48615194189176d * tm + 18.82290502165302d * ty + 212.25662451639585d * tc + -285.2331026137004d) +
                                    tm * (1.7149763477362134d * tm + -5.6096736904047315d * ty + -17.873870861415444d * tc + -5.497006427196366d) +
                                    ty * (-2.5217340131683033d * ty + -21.248923337353073d * tc + 17.5119270841813d) +
                                    tc * (-21.86122147463605d * tc + -189.48180835922747d) + 255.0d;
                        double dg = tk * (8.841041422036149d * tk + 60.118027045597366d * tm + 6.871425592049007d * ty + 31.159100130055922d * tc + -79.2970844816548d) +
                                    tm * (-15.310361306967817d * tm + 17.575251261109482d * ty + 131.35250912493976d * tc + -190.9453302588951d) +
                                    ty * (4.444339102852739d * ty + 9.8632861493405d * tc + -24.86741582555878d) +
                                    tc * (-20.737325471181034d * tc + -187.80453709719578d) + 255.0d;
                        double db = tk * (0.8842522430003296d * tk + 8.078677503112928d * tm + 30.89978309703729d * ty + -0.23883238689178934d * tc + -14.183576799673286d) +
                                    tm * (10.49593273432072d * tm + 63.02378494754052d * ty + 50.606957656360734d * tc + -112.23884253719248d) +
                                    ty * (0.03296041114873217d * ty + 115.60384449646641d * tc + -193.58209356861505d) +
                                    tc * (-22.33816807309886d * tc + -180.12613974708367d) + 255.0d;

                        b = (byte)(db > 255 ? 255 : db < 0 ? 0 : db);
                        g = (byte)(dg > 255 ? 255 : dg < 0 ? 0 : dg);
                        r = (byte)(dr > 255 ? 255 : dr < 0 ? 0 : dr);
                    }
                    break;
                case ColorSpace.Separation:
                case ColorSpace.DeviceN:
                    int count = _colorSpace.ColorComponentCount;
                    double[] ds = new double[count];
                    bool pop = true;
                    for (int i = 0; i < count; i++)
                    {
                        if (TryPopDouble(out td))
                        {
                            ds[i] = td;
                        }
                        else
                        {
                            pop = false;
                            break;
                        }
                    }
                    if (pop) return _colorSpace.GetColor(ds);
                    break;
                case ColorSpace.Pattern:
                    if (this.m_Stack.Count > 0)
                        this._patterns.Push(this.m_Stack.Pop().ToString());
                    break;
            }
            return C1Colors.FromArgb(a, r, g, b);
        }

        protected byte[] PopBytes()
        {
            return this.m_Stack.Pop() as byte[];
        }

        protected Matrix PopMatrix()
        {
            double t5, t4, t3, t2, t1, t0;
            TryPopDouble(out t5);
            TryPopDouble(out t4);
            TryPopDouble(out t3);
            TryPopDouble(out t2);
            TryPopDouble(out t1);
            TryPopDouble(out t0);
            return new Matrix(t0, t1, t2, t3, t4, t5);
        }

        protected string PopString()
        {
            return this.m_Stack.Pop().ToString();
        }

        protected int PopInt()
        {
            return Util.ParseInt(this.m_Stack.Pop());
        }

        protected double PopDouble()
        {
            return Util.ParseDouble(this.m_Stack.Pop());
        }

        protected bool TryPopDouble(out double value)
        {
            value = 0;
            return this.m_Stack.Count > 0 ? Util.TryParseDouble(this.m_Stack.Pop(), out value) : false;
        }

        protected double[] PopDoubleArray()
        {
            List<object> list = (List<object>)this.m_Stack.Pop();
            double[] dlist = new double[list.Count];
            for (int i = 0; i < dlist.Length; i++)
            {
                dlist[i] = Util.ParseDouble(list[i]);
            }
            return dlist;
        }

        protected float[] PopFloatArray()
        {
            List<object> list = (List<object>)this.m_Stack.Pop();
            float[] dlist = new float[list.Count];
            for (int i = 0; i < dlist.Length; i++)
            {
                dlist[i] = (float)Util.ParseDouble(list[i]);
            }
            return dlist;
        }

        protected virtual void UnsupportedOperator(string operatorName)
        {
            this.m_Stack.Clear();
        }

        //Page contents can be also modified by individual page content streams with graphics state operators.

        #region 8.4  Graphics State  - General Graphics State

        /// <summary>
        /// Setting Line Width
        /// </summary>
        protected virtual void GGS_SetLineWidth(double lineWidth)
        {
            this.GraphicsState.LineWidth = lineWidth;
        }

        /// <summary>
        /// Setting Line Cap Style
        /// </summary>
        protected virtual void GGS_SetLineCapStyle(int lineCapStyle)
        {
            this.GraphicsState.LineCapStyle = (PdfLineCapStyle)lineCapStyle;
        }

        /// <summary>
        /// Setting Line Join Style
        /// </summary>
        protected virtual void GGS_SetLineJoinStyle(int lineJoinStyle)
        {
            this.GraphicsState.LineJoinStyle = (PdfLineJoinStyle)lineJoinStyle;
        }

        /// <summary>
        /// Setting Miter Limit
        /// </summary>
        protected virtual void GGS_SetMiterLimit(double miterLimit)
        {
            this.GraphicsState.MiterLimit = miterLimit;
        }

        /// <summary>
        /// Setting Line Dash Pattern
        /// </summary>
        protected virtual void GGS_SetLineDashPattern(double dashPhase, float[] dashPattern)
        {
            this.GraphicsState.LineDashPhase = dashPhase;
            this.GraphicsState.LineDashPattern = dashPattern;
        }

        /// <summary>
        /// Looks up the value of a named entry in that ExtGState resource dictionary and 
        /// sets the corresponding parameter in the graphics state.
        /// </summary>
        protected virtual void GGS_SetGraphicsStateParameters(string dictName)
        {
            Dictionary<string, object> resources = this.Page.PdfObject.GetResource("/ExtGState");
            if (resources == null)
                return;
            object obj;
            if (!resources.TryGetValue(dictName, out obj))
                return;
            Dictionary<string, object> dict = obj as Dictionary<string, object>;
            if (dict == null)
            {
                PdfObject pdfObject = obj as PdfObject;
                if (pdfObject == null)
                    return;
                dict = pdfObject.Dictionary;
                if (dict == null)
                    return;
            }
            foreach (KeyValuePair<string, object> item in dict)
            {
                switch (item.Key)
                {
                    // Line width(see“Line Width”on page 179)
                    case "/LW":
                        GGS_SetLineWidth(Util.ParseDouble(item.Value));
                        break;
                    // Line cap style(see“Line Cap Style”on page 179)
                    case "/LC":
                        GGS_SetLineCapStyle(Util.ParseInt(item.Value));
                        break;
                    // Line join style(see“Line Join Style”on page 180)
                    case "/LJ":
                        GGS_SetLineJoinStyle(Util.ParseInt(item.Value));
                        break;
                    // Miter limit(see“Miter Limit”on page 180)
                    case "/ML":
                        GGS_SetMiterLimit(Util.ParseDouble(item.Value));
                        break;
                    // Alpha opacity constant
                    case "/CA":
                        Color stroke = GraphicsState.StrokeColor.Color;
                        GraphicsState.StrokeColor.Color = C1Colors.FromArgb((byte)Math.Round(Util.ParseDouble(item.Value) * 0xFF), stroke.R, stroke.G, stroke.B);
                        break;
                    case "/ca":
                        Color fill = GraphicsState.FillColor.Color;
                        GraphicsState.FillColor.Color = C1Colors.FromArgb((byte)Math.Round(Util.ParseDouble(item.Value) * 0xFF), fill.R, fill.G, fill.B);
                        break;
                    // Blend mode
                    case "/BM":
                        break;
                    // "/ExtGState" must be
                    case "/Type":
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region 8.4  Graphics State - Special Graphics State

        /// <summary>
        /// Save graphics state
        /// </summary>
        protected virtual void SGS_SaveGraphicsState()
        {
            m_GraphicsStateStack.Push(this.GraphicsState.Clone());
        }

        /// <summary>
        /// Restore graphics state
        /// </summary>
        protected virtual void SGS_RestoreGraphicsState()
        {
            int count = GraphicsState.ClipPathCount;
            GraphicsState = m_GraphicsStateStack.Pop();
            for (int i = GraphicsState.ClipPathCount; i < count; i++)
            {
                this.PopClipPath();
            }
        }

        /// <summary>
        /// Modify current transformation matrix
        /// </summary>
        protected virtual void SGS_ModifyCurrentTransformationMatrix(Matrix m)
        {
            GraphicsState.Matrix = m.Multiply(GraphicsState.Matrix);
        }

        #endregion

        #region 8.5 Path Construction

        /// <summary>
        /// Path Construction Operator - Begin new subpath 
        /// </summary>
        protected virtual void PC_BeginSubPath(double x, double y)
        {
            this.m_CurrentPath.BeginSubPath(x, y);
        }

        /// <summary>
        /// Path Construction Operator - Append straight line segment
        /// </summary>
        protected virtual void PC_AppendLine(double x, double y)
        {
            this.m_CurrentPath.AppendLine(x, y);
        }

        /// <summary>
        /// Path Construction Operator - Append curved segment
        /// </summary>
        protected virtual void PC_AppendBezier1(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            this.m_CurrentPath.AppendBezier1(x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// Path Construction Operator - Append curved segment
        /// </summary>
        protected virtual void PC_AppendBezier2(double x2, double y2, double x3, double y3)
        {
            this.m_CurrentPath.AppendBezier2(x2, y2, x3, y3);
        }

        /// <summary>
        /// Path Construction Operator - Append curved segment
        /// </summary>
        protected virtual void PC_AppendBezier3(double x1, double y1, double x3, double y3)
        {
            this.m_CurrentPath.AppendBezier1(x1, y1, x3, y3, x3, y3);
        }

        /// <summary>
        /// Path Construction Operator - Close subpath
        /// </summary>
        protected virtual void PC_CloseSubPath()
        {
            this.m_CurrentPath.CloseSubPath();
        }

        /// <summary>
        /// Path Construction Operator - Append rectangle
        /// </summary>
        protected virtual void PC_AppendRectangle(double x, double y, double width, double height)
        {
            this.m_CurrentPath.AppendRectangle(x, y, width, height);
        }

        #endregion

        #region 8.5 Path Painting

        protected virtual void DrawPath(PdfPath path, bool stroke, PdfFillRule? fillRule)
        { }

        /// <summary>
        /// Path Painting Operator - Stroke path
        /// </summary>
        protected virtual void PD_Stroke()
        {
            this.DrawPath(this.m_CurrentPath, true, null);
            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// Path Painting Operator - Close and stroke path
        /// </summary>
        protected virtual void PD_CloseStroke()
        {
            this.PC_CloseSubPath();
            this.PD_Stroke();
            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// Path Painting Operator - Fill path using non-zero winding rule
        /// </summary>
        protected virtual void PD_FillNonZeroWinding()
        {
            this.DrawPath(this.m_CurrentPath, false, PdfFillRule.Nonzero);

            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// Path Painting Operator - Fill path using even-odd rule
        /// </summary>
        protected virtual void PD_FillEvenOdd()
        {
            this.DrawPath(this.m_CurrentPath, false, PdfFillRule.EvenOdd);

            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// Path Painting Operator - Fill and stroke path using non-zero winding rule
        /// </summary>
        protected virtual void PD_FillStrokeNonZeroWinding()
        {
            this.DrawPath(this.m_CurrentPath, true, PdfFillRule.Nonzero);

            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// Path Painting Operator - Fill and stroke path using even-odd rule
        /// </summary>
        protected virtual void PD_FillStrokeEvenOdd()
        {
            this.DrawPath(this.m_CurrentPath, true, PdfFillRule.EvenOdd);

            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// Path Painting Operator - Close, fill, and stroke path using non-zero winding rule.
        /// </summary>
        protected virtual void PD_CloseFillStrokeNonZeroWinding()
        {
            this.PC_CloseSubPath();
            this.DrawPath(this.m_CurrentPath, true, PdfFillRule.Nonzero);

            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// Path Painting Operator - Close, fill, and stroke path using even-odd rule.
        /// </summary>
        protected virtual void PD_CloseFillStrokeEvenOdd()
        {
            this.PC_CloseSubPath();
            this.DrawPath(this.m_CurrentPath, true, PdfFillRule.EvenOdd);

            this.m_CurrentPath.Clear();
        }

        /// <summary>
        /// Path Painting Operator - End path without filling or stroking.
        /// </summary>
        protected virtual void PD_Close()
        {
            this.m_CurrentPath.Clear();
        }

        #endregion

        #region 8.5 Path painting

        /// <summary>
        /// Clipping Path Operator - Set clipping path using nonzero winding rule
        /// </summary>
        protected virtual void CP_SetClippingPathNonZeroWinding()
        {
            if (m_CurrentPath != null && m_CurrentPath.SubPaths.Count > 0)
            {
                PushClipPath(m_CurrentPath, PdfFillRule.Nonzero);
                GraphicsState.ClipPathCount++;
            }
        }

        /// <summary>
        /// Clipping Path Operator - Set clipping path using even-odd rule
        /// </summary>
        protected virtual void CP_SetClippingPathEvenOdd()
        {
            if (m_CurrentPath != null && m_CurrentPath.SubPaths.Count > 0)
            {
                PushClipPath(m_CurrentPath, PdfFillRule.EvenOdd);
                GraphicsState.ClipPathCount++;
            }
        }

        #endregion

        #region 9.4 Text Objects

        /// <summary>
        /// Text Object Operator - Begin text
        /// </summary>
        protected virtual void T_BeginText()
        {
            GraphicsState.TextState.Tm = Matrix.Identity;
            GraphicsState.TextState.Tlm = Matrix.Identity;
        }

        /// <summary>
        /// Text Object Operator - End text
        /// </summary>
        protected virtual void T_EndText()
        { }

        #endregion

        #region 9.3 Text States

        /// <summary>
        /// Text State Operator - Set character spacing
        /// </summary>
        protected virtual void T_SetCharacterSpacing(double charSpace)
        {
            GraphicsState.TextState.Tc = charSpace;
        }

        /// <summary>
        /// Text State Operator - Set word spacing
        /// </summary>
        protected virtual void T_SetWordSpacing(double wordSpace)
        {
            GraphicsState.TextState.Tw = wordSpace;
        }

        /// <summary>
        /// Text State Operator - Set horizontal scaling
        /// </summary>
        protected virtual void T_SetHorizontalScaling(double scale)
        {
            GraphicsState.TextState.Tz = scale / 100;
        }

        /// <summary>
        /// Text State Operator - Set text leading
        /// </summary>
        protected virtual void T_SetTextLeading(double leading)
        {
            GraphicsState.TextState.Tl = leading;
        }

        /// <summary>
        /// Text State Operator - Set text font and size
        /// </summary>
        protected virtual void T_SetTextFontAndSize(FontBase font, double size)
        {
            GraphicsState.TextState.Tfs = size;
            GraphicsState.TextState.Tf = font;
        }

        /// <summary>
        /// Text State Operator - Set text rendering mode
        /// </summary>
        protected virtual void T_SetTextRenderingMode(int render)
        {
            GraphicsState.TextState.Tr = (PdfTextRenderingMode)render;
        }

        /// <summary>
        /// Text State Operator - Set text rise
        /// </summary>
        protected virtual void T_SetTextRise(double rise)
        {
            GraphicsState.TextState.Trise = rise;
        }

        #endregion

        #region 9.4 Text Positioning Operatorss

        /// <summary>
        /// Text Positioning Operator - Move text position
        /// </summary>
        protected virtual void T_MoveToNextLine(double tx, double ty)
        {
            Matrix current = Matrix.Identity;
            current.OffsetX = tx;
            current.OffsetY = ty;
            GraphicsState.TextState.Tm = current.Multiply(GraphicsState.TextState.Tlm);
            GraphicsState.TextState.Tlm = GraphicsState.TextState.Tm;
        }

        /// <summary>
        /// Text State Operator - Move text position and set leading
        /// </summary>
        protected virtual void T_MoveToNextLineUpdateLeading(double tx, double ty)
        {
            T_SetTextLeading(-ty);
            T_MoveToNextLine(tx, ty);
        }

        /// <summary>
        /// Text State Operator - Set text matrix
        /// </summary>
        protected virtual void T_SetTextMatrix(Matrix m)
        {
            GraphicsState.TextState.Tm = m;
            GraphicsState.TextState.Tlm = m;
        }

        /// <summary>
        /// Text State Operator - Move to start of next text line.
        /// </summary>
        protected virtual void T_MoveToNextLine()
        {
            this.T_MoveToNextLine(0.0, -GraphicsState.TextState.Tl);
        }

        #endregion

        #region 9.5 Text Showing

        protected virtual void ShowText(byte[] str)
        { }

        /// <summary>
        /// Text State Operator - Show text.
        /// </summary>
        /// <param name="str">Text Object.</param>
        protected virtual void T_ShowText(byte[] str)
        {
            ShowText(str);
        }

        protected virtual void T_ShowText1(byte[] str)
        {
            this.T_MoveToNextLine();
            this.T_ShowText(str);
        }

        /// <summary>
        /// Move to next line and show text
        /// </summary>
        protected virtual void T_ShowText2(double aw, double ac, byte[] str)
        {
            this.T_SetWordSpacing(aw);
            this.T_SetCharacterSpacing(ac);
            this.T_ShowText1(str);
        }

        /// <summary>
        /// Text State Operator - Show text, allowing individual glyph positioning 
        /// </summary>
        protected virtual void T_ShowTextGlyphPositioning(List<object> str)
        {
            for (int i = 0; i < str.Count; i++)
            {
                byte[] b = str[i] as byte[];
                if (b != null)
                {
                    ShowText(b);
                }
                else
                {
                    double tx = -Util.ParseDouble(str[i]) * GraphicsState.TextState.Tfs / 1000 * GraphicsState.TextState.Tz;
                    GraphicsState.TextState.ApplyTxToTm(tx);
                }
            }
        }

        #endregion

        #region 8.6.4 Colour Operators

        protected virtual void C_SetColorSpace(string name, bool stroke, ref PdfColor pc)
        {
            pc.ColorSpace = GetColorSpace(name);
            switch (pc.ColorSpace)
            {
                case ColorSpace.Gray:
                case ColorSpace.RGB:
                case ColorSpace.CMYK:
                case ColorSpace.Separation:
                case ColorSpace.DeviceN:
                    pc.Color = C1Colors.FromArgb(pc.Color.A, 0x00, 0x00, 0x00);
                    break;
                case ColorSpace.Pattern:
                    pc.Color = stroke ? C1Colors.FromArgb(0x00, 0x00, 0x00, 0x00) : C1Colors.FromArgb(0xFF, 0x00, 0x00, 0x00);
                    break;
                case ColorSpace.Unsupported:
                    pc.Color = C1Colors.FromArgb(0x00, 0x00, 0x00, 0x00);
                    break;
            }
        }

        protected virtual void C_SetColor(ref PdfColor pc)
        {
            pc.Color = PopColor(pc.Color.A, pc.ColorSpace);
        }

        protected virtual void C_SetColorGray(ref PdfColor pc)
        {
            pc.ColorSpace = ColorSpace.Gray;
            pc.Color = PopColor(pc.Color.A, pc.ColorSpace);
        }

        protected virtual void C_SetColorRGB(ref PdfColor pc)
        {
            pc.ColorSpace = ColorSpace.RGB;
            pc.Color = PopColor(pc.Color.A, pc.ColorSpace);
        }

        protected virtual void C_SetColorCMYK(ref PdfColor pc)
        {
            pc.ColorSpace = ColorSpace.CMYK;
            pc.Color = PopColor(pc.Color.A, pc.ColorSpace);
        }

        #endregion

        #region 8.7.4.5 N/A Shading Operator

        protected virtual void PaintShading(string name)
        { }

        #endregion

        #region 8.9 Inline Image Objects

        protected virtual void I_BeginInlineImage()
        {
            PdfObject image = this.Page.Parser.ReadInlineImage(this.m_Reader, this.Page.PdfObject);
            if (image == null)
                return;
            ProcessImage(image);
        }

        #endregion

        #region 8.8 External Objects
        /// <summary>
        /// XObject that is operated on by this operator must have a Subtype of Image or Form.
        /// </summary>
        protected virtual void XO_InvokeXObject()
        {
            Dictionary<string, object> resources = this.Page.PdfObject.GetResource("/XObject");
            if (resources == null)
                return;
            if (this.m_Stack.Count < 1)
                return;
            PdfObject xObject = null;
            string name = this.m_Stack.Pop() as string;
            object obj = null;
            if (resources.TryGetValue(name, out obj))
                xObject = obj as PdfObject;
            if (xObject == null)
                return;
            var subtype = xObject.GetValue("/Subtype");
            if (object.Equals(subtype, "/Image"))
                ProcessImage(xObject);
            else if (object.Equals(subtype, "/Form"))
                ProcessInset(xObject);
        }

        protected virtual void ProcessImage(PdfObject imageObject)
        { }

        protected virtual void ProcessInset(PdfObject xObject)
        {
            // A form that is already being drawn further up cannot be entered again.
            if (!_activeForms.Add(xObject))
                return;

            // Save the graphics state.
            m_GraphicsStateStack.Push(this.GraphicsState.Clone());

            int tilingType;
            if (xObject.TryGetInt("/TilingType", out tilingType) && tilingType == 3)
                GraphicsState.Matrix = this.m_UserToDeviceMatrix;

            // /XObject dictionary has a matrix and this matrix must concatenate with
            // the CTM current when the XObject is invoked. Current Transformation
            // Matrix(CTM) This is a transformation from “user space”to “device space”.
            List<object> list = xObject.GetList("/Matrix");
            if (list != null)
                GraphicsState.Matrix = new Matrix(Util.ParseDouble(list[0]), Util.ParseDouble(list[1]), Util.ParseDouble(list[2]),
                                 Util.ParseDouble(list[3]), Util.ParseDouble(list[4]), Util.ParseDouble(list[5])).Multiply(GraphicsState.Matrix);

            list = xObject.GetList("/BBox");//boundingBox
            if (list != null)
            {
                Util.ParseDouble(list[0]);
                Util.ParseDouble(list[1]);
                Util.ParseDouble(list[2]);
                Util.ParseDouble(list[3]);
            }

            PdfObject tempPageObject = this.Page.PdfObject;
            PdfObject tempParentObject = xObject.PageParentForXObject;
            BinaryReader tempReader = this.m_Reader;

            this.Page.PdfObject = xObject;
            xObject.PageParentForXObject = tempPageObject;

            int clipPathCount = GraphicsState.ClipPathCount;

            try
            {
                using (MemoryStream ms = new MemoryStream(PdfParser.GetContentData(xObject)))
                using (BinaryReader reader = new BinaryReader(ms, Encoding.Default))
                {
                    this.m_Reader = reader;
                    this.DoLoop();
                }
            }
            finally
            {
                _activeForms.Remove(xObject);
            }

            this.m_Reader = tempReader;

            xObject.PageParentForXObject = tempParentObject;
            this.Page.PdfObject = tempPageObject;

            while (GraphicsState.ClipPathCount > clipPathCount)
            {
                this.PopClipPath();
                GraphicsState.ClipPathCount--;
            }

            // Restore the graphics state.
            GraphicsState = m_GraphicsStateStack.Pop();
        }

        #endregion

        #region 8.9.5 Image Dictionaries

        /// <summary>
        /// Gets the image from the pdfObject.
        /// </summary>
        /// <remarks>
        /// Content image and mask.
        /// </remarks>
        protected IPdfImage CreateImage(PdfObject pdfObject)
        {
            int width;
            int height;
            if (!TryGetImageSize(pdfObject, out width, out height))
                return null;
            Color? maskColor = null;

            var imageMask = pdfObject.GetValue("/ImageMask") ?? pdfObject.GetValue("/IM");
            if (object.Equals(imageMask, "true"))
            {
                maskColor = GraphicsState.FillColor.Color;
            }

            IPdfImage image = CreateImage(width, height, maskColor);
            if (image == null)
                return null;
            if (!PdfImageDecoder.GetImage(image, this.Page.PdfObject.GetResource("/ColorSpace"), pdfObject))
            {
                image.Dispose();
                return null;
            }
            if (maskColor == null)
            {
                // The “Decode Array”for an image mask is usually [ 0 1 ] , 
                // which specifies that
                // 0 bits should be painted and 1 bits should be masked out. 
                // In the reverse order, [ 1 0 ] , 
                // the 1 bits are painted and 0 bits are masked out.
                // Image / PixelFormats.Indexed1; Decode [1, 0]
                List<object> decodeArray = pdfObject.GetValue("/Decode") as List<object>;
                if (decodeArray != null && decodeArray.Count == 2 &&
                    Util.ParseInt(decodeArray[0]) == 1 &&
                    Util.ParseInt(decodeArray[1]) == 0)
                    image.Inverse();
            }

            //  various soft masking features
            PdfObject maskObject = pdfObject.GetPdfObject("/SMask");
            if (maskObject != null)
            {
                IPdfImage mask = CreateImageMask(maskObject);
                if (mask != null)
                {
                    image.SetMask(mask);
                    mask.Dispose();
                }
            }

            // various masking features
            maskObject = pdfObject.GetPdfObject("/Mask");
            if (maskObject != null)
            {
                if (this.TryGetImageSize(maskObject, out width, out height))
                {
                    using (IPdfImage mask = this.CreateImage(width, height, null))
                    {
                        if (mask != null)
                        {
                            if (PdfImageDecoder.GetImage(mask, this.Page.PdfObject.GetResource("/ColorSpace"), maskObject))
                            {
                                image.SetMask(mask);
                            }
                        }
                    }
                }
            }
            return image;
        }

        #endregion

        protected virtual void PushClipPath(PdfPath path, PdfFillRule fillRule)
        { }

        protected virtual void PopClipPath()
        { }

        /// <summary>
        /// Gets matrix for text rendering.
        /// </summary>
        public Matrix GetTextRenderingMatrix()
        {
            Matrix m = Matrix.Identity;
            //Note: don't ApplyTxToTm.

            m.M11 = GraphicsState.TextState.Tfs * GraphicsState.TextState.Tz;
            m.M22 = GraphicsState.TextState.Tfs;
            m.OffsetY = GraphicsState.TextState.Trise;

            m = m.Multiply(GraphicsState.TextState.Tm);

            // It's rendered with current Transform.
            m = m.Multiply(GraphicsState.Matrix);
            return m;
        }

        /// <summary>
        /// Returns the string width in user space units.
        /// </summary>
        public double GetStringWidth(byte[] str)
        {
            var font = GraphicsState.TextState.Tf;
            if (font == null)
                PdfParser.Throw("Font is not specified.");
            double width;
            int numberOfSpaces;
            int numberOfOthers;
            font.MeasureString(str, out width, out numberOfOthers, out numberOfSpaces);
            return width / 1000.0d + numberOfOthers * GraphicsState.TextState.Tc + numberOfSpaces * GraphicsState.TextState.Tw;
        }

        /// <summary>
        /// Execute operator delegate.
        /// </summary>
        public void Execute()
        {
            this.m_UserToDeviceMatrix = GetPageMatrix(this.Page, this.m_DeviceDpiX, this.m_DeviceDpiY);

            GraphicsState = new PdfGraphicsState();
            GraphicsState.Matrix = this.m_UserToDeviceMatrix;

            try
            {
                this.m_Reader = Page.Parser.GetContent(Page.PdfObject);
                this.DoLoop();
            }
            finally
            {
                for (int i = 0; i < GraphicsState.ClipPathCount; i++)
                    this.PopClipPath();
                this.m_Reader.Dispose();
            }
        }

        public PdfAnnotations LoadAnnotations()
        {
            List<object> annots = this.Page.PdfObject.GetList("/Annots");
            if (annots == null || annots.Count <= 0)
                return null;
            PdfAnnotations annotations = new PdfAnnotations();
            foreach (object o in annots)
            {
                PdfObject annotObject = o as PdfObject;
                if (annotObject != null)
                {
                    PdfAnnotationBase annotation = PdfAnnotationBase.Parse(annotObject);
                    if (annotation != null)
                        annotations.Add(annotation);
                }
            }
            return annotations;
        }

        public static Matrix GetPageMatrix(PdfPage page, double dpiX, double dpiY)
        {
            var rectangle = page.PageRectangle;

            double pageWidth = rectangle.Width;
            double pageHeight = rectangle.Height;
            double userUnit = 72.0d;
            double x = dpiX / userUnit;
            double y = dpiY / userUnit;

            int rotate = ((int)(page.Rotate) % 360);
            if (rotate < 0)
                rotate += 360;
            // we put the coords in the right direction
            switch (rotate)
            {
                case 90:
                    return new Matrix(0, x, y, 0, 0, 0);
                case 180:
                    return new Matrix(-x, 0, 0, y, pageWidth * x, 0);
                case 270:
                    return new Matrix(0, -x, -y, 0, pageHeight * y, pageWidth * x);
                default:
                    return new Matrix(x, 0, 0, -y, 0, pageHeight * y);
            }
        }
    }
}
