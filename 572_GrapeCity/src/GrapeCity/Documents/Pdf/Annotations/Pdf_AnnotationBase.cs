// The annotation model's base (ISO 32000-1, 12.5): an annotation's common entries (Subtype, Rect, Contents, NM, M,
// F, C, CA, Border, AP/AS, StructParent, OC), the pages it is on, its appearance streams, its coordinates converted
// between the file's bottom-up and the page's top-down space, and the parser that makes each kind from its Subtype;
// the page's annotation collection and the flags. Written from its callers (Page, StructTreeRoot, the annotation
// kinds in Annotations/*, the widget).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Numerics;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Layers;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>
    /// The annotation flags (F entry, ISO 32000-1, 12.5.3).
    /// </summary>
    [Flags]
    internal enum AnnotationFlags
    {
        None = 0,
        Invisible = 1,
        Hidden = 2,
        Print = 4,
        NoZoom = 8,
        NoRotate = 16,
        NoView = 32,
        ReadOnly = 64,
        Locked = 128,
        ToggleNoView = 256,
        LockedContents = 512,
    }

    /// <summary>
    /// A list that can be filled while a document is read without counting as a change.
    /// </summary>
    internal class SilentCollection<T> : Collection<T>
    {
        public bool Changed { get; set; }

        internal void AddSilent(T item) => base.InsertItem(Count, item);

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed = true; }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed = true; }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed = true; }
        protected override void ClearItems() { base.ClearItems(); Changed = true; }
    }

    /// <summary>
    /// A page's annotations (its Annots array).
    /// </summary>
    internal class AnnotationCollection : SilentCollection<AnnotationBase>
    {
        public AnnotationCollection(Page page)
        {
            Page = page;
        }

        public Page Page { get; }
    }

    internal abstract class AnnotationBase : PdfIndirectSerializableObject, Structure.IContentItem
    {
        internal static readonly HashSet<string> s_KnownProps = new HashSet<string>
        {
            "Type", "Subtype", "Rect", "Contents", "P", "NM", "M", "F", "AP", "AS", "Border", "C", "StructParent", "OC",
            "CA",
        };

        // set by the redaction mark to its area's bounds (RedactAnnotation.cs)
        private protected RectangleF _rect;
        private GcPdfDocument _doc;
        private PdfDict _unknownProps;

        /// <summary>
        /// The pages that list the annotation in their Annots.
        /// </summary>
        internal readonly SilentCollection<Page> mi_Pages = new SilentCollection<Page>();

        protected AnnotationBase()
        {
            AppearanceStreams = new AppearanceStreams(this);
            Opacity = 1;
            Color = GetDefColor();
        }

        internal abstract string GetPdfType();

        internal virtual HashSet<string> GetKnownProps() => s_KnownProps;

        private protected virtual Color GetDefColor() => Color.Transparent;

        public GcPdfDocument Doc => _doc;

        public IList<Page> Pages => mi_Pages;

        /// <summary>
        /// The first page the annotation is on.
        /// </summary>
        public Page Page => mi_Pages.Count > 0 ? mi_Pages[0] : null;

        /// <summary>
        /// The annotation's rectangle as the file gives it (bottom-up user space).
        /// </summary>
        public RectangleF Rect
        {
            get => _rect;
            set => _rect = value;
        }

        public string Contents { get; set; }

        public string Name { get; set; }

        public DateTime? Modified { get; set; }

        public AnnotationFlags Flags { get; set; }

        /// <summary>The colour (C); the kinds set it without marking the appearance changed.</summary>
        internal Color m_Color;

        public Color Color
        {
            get => m_Color;
            set
            {
                if (m_Color == value)
                    return;
                m_Color = value;
                OnPropertyAffectingAppearanceChanged();
            }
        }

        public float Opacity { get; set; }

        public Border Border { get; set; }

        public int? StructParent { get; set; }

        // an annotation is one content item: StructParents is the key of pages and streams
        int? Structure.IContentItem.StructParents { get => null; set { } }

        public IOptionalContentIdentifier Layer { get; set; }

        /// <summary>
        /// The appearance state (AS) that selects the appearance among the states of AP's sub-dictionaries.
        /// </summary>
        public string AppearanceState { get; set; }

        internal AppearanceStreams AppearanceStreams { get; }

        internal virtual void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            _doc = doc;
            _rect = pdh.GetRect("Rect", RectangleF.Empty);
            Contents = pdh.GetString("Contents", (string)null);
            Name = pdh.GetString("NM", (string)null);
            if (pdh.TryGetString("M", out var m, false))
            {
                var dt = PdfDateTime.Parse(m.ToString());
                if (!dt.IsString)
                    Modified = dt.DateTimeValue;
            }
            Flags = (AnnotationFlags)pdh.GetInt("F", 0);
            if (pdh.TryGetFloatArray("C", out var c, false))
                Color = ColorFromArray(c);
            Opacity = pdh.GetFloat("CA", 1f);
            StructParent = pdh.GetInt("StructParent", null);
            AppearanceState = pdh.GetName("AS", null);
            if (pdh.TryGetDict("AP", out var ap, false))
                AppearanceStreams.Read(doc, ap);
            Layer = pdh.Value.GetObject(doc, "OC", OptionalContentIdentifierParser.Instance);
            pdh.Value.CopyToExcluding(ref _unknownProps, GetKnownProps());
            UpdateCoords();
        }

        /// <summary>
        /// The C entry: no components is transparent, one gray, three RGB, four CMYK.
        /// </summary>
        internal static Color ColorFromArray(float[] c)
        {
            int B(float v) => (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
            switch (c.Length)
            {
                case 1:
                    return Color.FromArgb(B(c[0]), B(c[0]), B(c[0]));
                case 3:
                    return Color.FromArgb(B(c[0]), B(c[1]), B(c[2]));
                case 4:
                    return Color.FromArgb(B((1 - c[0]) * (1 - c[3])), B((1 - c[1]) * (1 - c[3])), B((1 - c[2]) * (1 - c[3])));
                default:
                    return Color.Transparent;
            }
        }

        /// <summary>
        /// Called once the annotation is read and whenever its page changes: kinds with points of their own convert
        /// them to the page's space.
        /// </summary>
        internal virtual void UpdateCoords()
        {
        }

        /// <summary>
        /// Whether the annotation is drawn over the page's content after it rather than before.
        /// </summary>
        internal virtual bool DrawOverPageContent => true;

        internal virtual bool DrawUsePageZoom => true;

        internal virtual bool DrawUsePageRotate => true;

        /// <summary>
        /// The form XObject that shows the annotation: its normal appearance in the current state, if it has one.
        /// </summary>
        internal FormXObject GetRenderFormXObject()
        {
            var normal = AppearanceStreams.Normal;
            return (AppearanceState != null ? normal[AppearanceState] : null) ?? normal.Default;
        }

        /// <summary>
        /// Called when an appearance stream of the annotation is set.
        /// </summary>
        internal void OnAppearancePropertyChanged()
        {
            mi_PdfFlags |= c_flgChanged;
        }

        /// <summary>
        /// Called when a property the annotation's own drawing shows changes: the annotation counts as changed, so
        /// it is written again.
        /// </summary>
        internal void OnPropertyAffectingAppearanceChanged()
        {
            mi_PdfFlags |= c_flgChanged;
        }

        /// <summary>The border styles (S of a border style dictionary) and their names.</summary>
        internal static readonly Util.EnumMap<BorderStyle> BorderStyleMap = new Util.EnumMap<BorderStyle>(BorderStyle.Unknown,
            Tuple.Create(BorderStyle.Solid, (object)"S"), Tuple.Create(BorderStyle.Dashed, (object)"D"),
            Tuple.Create(BorderStyle.Beveled, (object)"B"), Tuple.Create(BorderStyle.Inset, (object)"I"),
            Tuple.Create(BorderStyle.Underline, (object)"U"));

        /// <summary>A highlighting mode entry (H: N, I, O, P); a missing or unknown name gives the default.</summary>
        internal static HighlightingMode ReadHighlightingMode(IPdfDictHolder pdh, string key, HighlightingMode defValue)
        {
            switch (pdh.GetName(key, null))
            {
                case "N": return HighlightingMode.None;
                case "I": return HighlightingMode.Invert;
                case "O": return HighlightingMode.Outline;
                case "P": return HighlightingMode.Push;
                default: return defValue;
            }
        }

        /// <summary>
        /// Draws the annotation itself (when it has no appearance stream) with the page's matrices.
        /// </summary>
        internal virtual void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
        {
        }

        /// <summary>
        /// A point from the file's bottom-up user space to the page's top-down space (flipped against the media box).
        /// </summary>
        internal PointF Convert(PointF p) => Page == null ? p : new PointF(p.X, Page.MediaBox.Bottom - (p.Y - Page.MediaBox.Top));

        internal RectangleF Convert(RectangleF r)
        {
            if (Page == null)
                return r;
            var mb = Page.MediaBox;
            return new RectangleF(r.X, mb.Bottom - (r.Bottom - mb.Top), r.Width, r.Height);
        }

        /// <summary>A quadrilateral from the file's bottom-up space to the page's top-down space.</summary>
        internal Quadrilateral Convert(Quadrilateral q) => Page == null ? q : Convert(q, Page.MediaBox);

        internal static PointF Convert(PointF p, RectangleF mediaBox) => new PointF(p.X, mediaBox.Bottom - (p.Y - mediaBox.Top));

        internal static Quadrilateral Convert(Quadrilateral q, RectangleF mediaBox)
        {
            PointF C(PointF p) => new PointF(p.X, mediaBox.Bottom - (p.Y - mediaBox.Top));
            return new Quadrilateral(C(q.A), C(q.B), C(q.C), C(q.D));
        }

        internal class Parser : PdfObjParser<AnnotationBase, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            private static readonly HashSet<string> s_Subtypes = new HashSet<string>
            {
                "Text", "Link", "FreeText", "Line", "Square", "Circle", "Polygon", "PolyLine", "Highlight",
                "Underline", "Squiggly", "StrikeOut", "Caret", "Stamp", "Ink", "Popup", "FileAttachment", "Sound",
                "Movie", "Screen", "Widget", "PrinterMark", "TrapNet", "Watermark", "3D", "Redact", "RichMedia",
            };

            /// <summary>Whether a Subtype names an annotation kind (ISO 32000-1, table 169), read here or not.</summary>
            public static bool IsAnnotationSubtype(string subtype) => subtype != null && s_Subtypes.Contains(subtype);

            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out AnnotationBase obj)
            {
                obj = Create(value.GetName("Subtype", null));
                if (obj == null)
                    return false;
                obj.Read(parser.Doc, value);
                return true;
            }
        }

        /// <summary>
        /// The annotation of the given Subtype; null for a kind this library does not read (among them, while their
        /// files are out: Text, whose icons have sizes of the artwork in no part, and Line, whose caption needs a text
        /// layout in no part; FreeText).
        /// </summary>
        internal static AnnotationBase Create(string subtype)
        {
            switch (subtype)
            {
                case "Link": return new LinkAnnotation();
                case "Square": return new SquareAnnotation();
                case "Circle": return new CircleAnnotation();
                case "Polygon": return new PolygonAnnotation();
                case "PolyLine": return new PolyLineAnnotation();
                case "Highlight":
                case "Underline":
                case "Squiggly":
                case "StrikeOut": return new TextMarkupAnnotation();
                case "Stamp": return new StampAnnotation();
                case "Ink": return new InkAnnotation();
                case "Popup": return new PopupAnnotation();
                case "Widget": return new WidgetAnnotation();
                case "Watermark": return new WatermarkAnnotation();
                case "Redact": return new RedactAnnotation();
                case "FileAttachment": return new FileAttachmentAnnotation();
                case "Sound": return new SoundAnnotation();
                default: return null;
            }
        }
    }
}
