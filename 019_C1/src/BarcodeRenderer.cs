/*
 * Holds barcode settings and hands measuring and drawing to a symbology object chosen by Kind,
 * which receives this renderer and can record a failure through SetStage. On the symbology side,
 * coordinates and sizes are in 1/300-inch units, converted here with the Graphics DPI. TryGetSize
 * and TryDraw clear Stage and StageIndex before each attempt. CreateImage measures first, then
 * draws into a metafile of matching pixel size, and CreateBitmap rasterizes that metafile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

class BarcodeRenderer
{
    internal const float DefaultRotation = 0f;
    internal const BarCodeEncoding DefaultKind = BarCodeEncoding.Gs1;
    internal const bool DefaultEnabled = false;
    internal const string DefaultFontFamily = "Courier New";
    internal const float DefaultFontSize = 8f;

    internal static readonly Color DefaultForeColor = Color.Black;
    internal static readonly Color DefaultBackColor = Color.Transparent;
    internal static readonly Font DefaultFont = new Font(DefaultFontFamily, DefaultFontSize);

    string _text;
    float _rotation;
    bool _allowOverflow;
    BarcodeError _stage;
    int _stageIndex;
    BarcodeModel _details;
    DigitChecks _symbology;
    Color _foreColor = DefaultForeColor;
    Color _backColor = DefaultBackColor;
    BarCodeEncoding _kind = DefaultKind;
    Font _font = DefaultFont;

    public BarcodeRenderer()
    {
        // _kind is set to an invalid value first so that the Kind setter sees a change and builds
        // _symbology and _details. Without this, the field initializer already equals DefaultKind,
        // and both would stay null.
        _kind = (BarCodeEncoding)(-1);
        Kind = DefaultKind;
    }

    /// <summary>
    /// Lets the symbology record the failing stage and position; TryGetSize and TryDraw reset them
    /// to None and -1.
    /// </summary>
    protected internal void SetStage(BarcodeError stage, int index)
    {
        _stage = stage;
        _stageIndex = index;
    }

    internal bool HasBorder
    {
        get { return _symbology.UsesRotation; }
    }

    internal bool HasFill
    {
        get { return _symbology.UsesAlignment; }
    }

    /// <summary>
    /// Leading and Trailing live on the current symbology object, which a Kind change replaces.
    /// </summary>
    internal float Leading
    {
        get { return _symbology.LeftMargin; }
        set { _symbology.LeftMargin = value; }
    }

    internal float Trailing
    {
        get { return _symbology.TopMargin; }
        set { _symbology.TopMargin = value; }
    }

    public bool TryGetSize(out SizeF size)
    {
        _stage = BarcodeError.None;
        _stageIndex = -1;
        return _symbology.TryMeasure(out size);
    }

    public bool TryDraw(Graphics graph, float x, float y)
    {
        _stage = BarcodeError.None;
        _stageIndex = -1;
        // Converts pixel coordinates to 1/300-inch units; for example, x 96 at 96 dpi becomes 300.
        x = x / graph.DpiX * 300f;
        y = y / graph.DpiY * 300f;
        return _symbology.TryDraw(graph, x, y);
    }

    public Image CreateImage(Graphics graph, EmfType type)
    {
        SizeF size;
        if (!TryGetSize(out size))
        {
            return null;
        }
        // Converts the measured 1/300-inch size to device pixels plus one; for example, a width of
        // 600 at 96 dpi gives 193. The HDC only serves as the metafile's reference device and is
        // released right after.
        Rectangle bounds = new Rectangle(0, 0, (int)(size.Width * graph.DpiX / 300f) + 1, (int)(size.Height * graph.DpiY / 300f) + 1);
        Metafile metafile = new Metafile(graph.GetHdc(), bounds, MetafileFrameUnit.Pixel, type);
        graph.ReleaseHdc();
        using (Graphics metafileGraph = Graphics.FromImage(metafile))
        {
            TryDraw(metafileGraph, 0f, 0f);
        }
        return metafile;
    }

    public Bitmap CreateBitmap(Graphics graph, EmfType type)
    {
        Image image = CreateImage(graph, type);
        if (image == null)
        {
            return null;
        }
        // Rasterizes the metafile, then disposes it, and tags the bitmap with the source Graphics
        // DPI.
        Bitmap bitmap = new Bitmap(image);
        image.Dispose();
        bitmap.SetResolution(graph.DpiX, graph.DpiY);
        return bitmap;
    }

    public BarcodeError Stage
    {
        get { return _stage; }
    }

    public int StageIndex
    {
        get { return _stageIndex; }
    }

    public string Text
    {
        get { return _text; }
        set { _text = value; }
    }

    public float Rotation
    {
        get { return _rotation; }
        set { _rotation = value; }
    }

    public bool IsRotated
    {
        // Only the remainder after % 360 is tested, so 360 and -720 count as unrotated, as does
        // 0.005, while 359.995 stays above the threshold.
        get { return Math.Abs(_rotation % 360f) >= 0.01; }
    }

    public Color ForeColor
    {
        get { return _foreColor; }
        set { _foreColor = value; }
    }

    public Color BackColor
    {
        get { return _backColor; }
        set { _backColor = value; }
    }

    public BarCodeEncoding Kind
    {
        get { return _kind; }
        set
        {
            // Assigning the same value does nothing. A new value builds a fresh symbology and a
            // fresh Details layout, so earlier Details settings are not carried over. An unlisted
            // value throws ArgumentException.
            if (_kind != value)
            {
                _kind = value;
                switch (_kind)
                {
                    case BarCodeEncoding.Gs1:
                        _symbology = new Gs1EncoderBase(this);
                        break;
                    case BarCodeEncoding.Code93:
                        _symbology = new Code93Barcode(this);
                        break;
                    case BarCodeEncoding.Matrix:
                        _symbology = new MatrixRenderer(this);
                        break;
                    case BarCodeEncoding.Composite:
                        _symbology = new CompositeRenderer(this);
                        break;
                    case BarCodeEncoding.Digit:
                        _symbology = new DigitBarcodeBase(this);
                        break;
                    case BarCodeEncoding.DataMatrix:
                        _symbology = new DataMatrixRenderer(this);
                        break;
                    case BarCodeEncoding.Rss:
                        _symbology = new RssRenderer(this);
                        break;
                    case BarCodeEncoding.Postnet:
                        _symbology = new PostnetBarcode(this);
                        break;
                    case BarCodeEncoding.FourState:
                        _symbology = new FourStateBarcode(this);
                        break;
                    case BarCodeEncoding.IntelligentMail:
                        _symbology = new IntelligentMailBarcode(this);
                        break;
                    case BarCodeEncoding.Supplement:
                        _symbology = new SupplementRenderer(this);
                        break;
                    default:
                        throw new ArgumentException();
                }
                _details = _symbology.CreateLayout();
            }
        }
    }

    public bool AllowOverflow
    {
        get { return _allowOverflow; }
        set { _allowOverflow = value; }
    }

    public Font Font
    {
        get { return _font; }
        set { _font = value; }
    }

    /// <summary>
    /// ExpandableObjectConverter lets a property grid expand Details into its own properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public BarcodeModel Details
    {
        get { return _details; }
    }
}
