// In no part under C1.FenleVel: the page settings of a page layout and of the document's pages, written from
// their callers: the page (015's C1Page), the page layout (519's Class1.cs) that owns them, the document's default
// settings and the printer's paper query (018's C1PrintDocument), the RDL importer's page size and the exporters
// (XLS paper kind).
using System;
using System.Drawing.Printing;
using System.Globalization;

namespace C1.FenleVel
{
    /// <summary>A page's paper (its kind, or a custom size), its orientation and its margins.</summary>
    public partial class C1PageSettings : ICloneable
    {
        /// <summary>A paper the settings know by its kind: its name and its size in portrait.</summary>
        public class Paper
        {
            private readonly PaperKind _kind;
            private readonly Unit _width;
            private readonly Unit _height;

            internal Paper(PaperKind kind, double width, double height, UnitTypeEnum units)
            {
                _kind = kind;
                _width = new Unit(width, units);
                _height = new Unit(height, units);
            }

            public PaperKind Kind
            {
                get { return _kind; }
            }

            public string Name
            {
                get { return _kind.ToString(); }
            }

            public Unit Width
            {
                get { return _width; }
            }

            public Unit Height
            {
                get { return _height; }
            }
        }

        // the common papers of System.Drawing.Printing.PaperKind, in their own units
        private static readonly Paper[] s_paperSizes = new Paper[]
        {
            new Paper(PaperKind.Letter, 8.5, 11, UnitTypeEnum.Inch),
            new Paper(PaperKind.Legal, 8.5, 14, UnitTypeEnum.Inch),
            new Paper(PaperKind.Executive, 7.25, 10.5, UnitTypeEnum.Inch),
            new Paper(PaperKind.Tabloid, 11, 17, UnitTypeEnum.Inch),
            new Paper(PaperKind.Ledger, 17, 11, UnitTypeEnum.Inch),
            new Paper(PaperKind.Statement, 5.5, 8.5, UnitTypeEnum.Inch),
            new Paper(PaperKind.A3, 297, 420, UnitTypeEnum.Mm),
            new Paper(PaperKind.A4, 210, 297, UnitTypeEnum.Mm),
            new Paper(PaperKind.A5, 148, 210, UnitTypeEnum.Mm),
            new Paper(PaperKind.B4, 250, 353, UnitTypeEnum.Mm),
            new Paper(PaperKind.B5, 182, 257, UnitTypeEnum.Mm),
            new Paper(PaperKind.Number10Envelope, 4.125, 9.5, UnitTypeEnum.Inch),
            new Paper(PaperKind.DLEnvelope, 110, 220, UnitTypeEnum.Mm),
            new Paper(PaperKind.C5Envelope, 162, 229, UnitTypeEnum.Mm),
        };

        private static readonly Unit s_defaultMargin = new Unit(1, UnitTypeEnum.Inch);

        // the C1d form: the fields as saved (as the binary form keeps them; the orientation does not turn the size again)
        [System.Xml.Serialization.XmlAttribute("PaperKind")] private PaperKind _paperKind;
        [System.Xml.Serialization.XmlAttribute("Width")] private Unit _width;
        [System.Xml.Serialization.XmlAttribute("Height")] private Unit _height;
        [System.Xml.Serialization.XmlAttribute("Landscape")] private bool _landscape;
        [System.Xml.Serialization.XmlAttribute("LeftMargin")] private Unit _leftMargin = s_defaultMargin;
        [System.Xml.Serialization.XmlAttribute("TopMargin")] private Unit _topMargin = s_defaultMargin;
        [System.Xml.Serialization.XmlAttribute("RightMargin")] private Unit _rightMargin = s_defaultMargin;
        [System.Xml.Serialization.XmlAttribute("BottomMargin")] private Unit _bottomMargin = s_defaultMargin;
        [System.Xml.Serialization.XmlAttribute("UsePrinterPaperSize")] private bool _usePrinterPaperSize;
        private object _pageLayout;

        /// <summary>Settings of the current locale's paper (see GetCurrentLocaleDefaultPaperSize), portrait,
        /// with one-inch margins.</summary>
        public C1PageSettings()
        {
            double width, height, offset;
            UnitTypeEnum units;
            GetCurrentLocaleDefaultPaperSize(out width, out height, out offset, out units);
            _paperKind = units == UnitTypeEnum.Inch ? PaperKind.Letter : PaperKind.A4;
            _width = new Unit(width, units);
            _height = new Unit(height, units);
        }

        /// <summary>A copy of <paramref name="source"/>, not owned by any page layout.</summary>
        public C1PageSettings(C1PageSettings source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            AssignFrom(source);
        }

        /// <summary>Settings taken from the printing framework's page settings (sizes in hundredths of an inch).</summary>
        public C1PageSettings(PageSettings pageSettings)
            : this()
        {
            AssignFrom(pageSettings);
        }

        /// <summary>The papers the settings know by kind.</summary>
        public static Paper[] PaperSizes
        {
            get { return (Paper[])s_paperSizes.Clone(); }
        }

        /// <summary>The paper of <paramref name="kind"/>, or null for a custom or unknown kind.</summary>
        public static Paper PaperByKind(PaperKind kind)
        {
            foreach (Paper paper in s_paperSizes)
                if (paper.Kind == kind)
                    return paper;
            return null;
        }

        /// <summary>The paper the current locale uses: Letter (in inches) where it measures in US units, A4 (in
        /// millimetres) elsewhere. <paramref name="offset"/> is the printable area's offset, none here.</summary>
        public static void GetCurrentLocaleDefaultPaperSize(out double width, out double height, out double offset, out UnitTypeEnum units)
        {
            offset = 0;
            if (!RegionInfo.CurrentRegion.IsMetric)
            {
                width = 8.5;
                height = 11;
                units = UnitTypeEnum.Inch;
            }
            else
            {
                width = 210;
                height = 297;
                units = UnitTypeEnum.Mm;
            }
        }

        /// <summary>The settings a new document starts with.</summary>
        public static C1PageSettings CreateDefaultPageSettings()
        {
            return new C1PageSettings();
        }

        /// <summary>The paper's kind; setting a known kind sets the paper's size too.</summary>
        public PaperKind PaperKind
        {
            get { return _paperKind; }
            set
            {
                _paperKind = value;
                Paper paper = PaperByKind(value);
                if (paper != null)
                {
                    _width = _landscape ? paper.Height : paper.Width;
                    _height = _landscape ? paper.Width : paper.Height;
                }
            }
        }

        /// <summary>The page's width as it is turned (the paper's height in landscape): the page areas (519's
        /// ResolvePageLayout) lay out over Width and Height.</summary>
        public Unit Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>The page's height as it is turned.</summary>
        public Unit Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public bool Landscape
        {
            get { return _landscape; }
            set
            {
                // turning the page swaps its width and height
                if (value != _landscape)
                {
                    Unit w = _width;
                    _width = _height;
                    _height = w;
                }
                _landscape = value;
            }
        }

        public Unit LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }

        public Unit TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }

        public Unit RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }

        public Unit BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }

        /// <summary>Whether the document takes the printer's paper size in place of these settings'.</summary>
        public bool UsePrinterPaperSize
        {
            get { return _usePrinterPaperSize; }
            set { _usePrinterPaperSize = value; }
        }

        /// <summary>The page layout that owns the settings, or null.</summary>
        internal object PageLayout
        {
            get { return _pageLayout; }
        }

        /// <summary>Called by the page layout that takes (or gives up, with null) the settings.</summary>
        internal void SetPageLayout(object pageLayout)
        {
            _pageLayout = pageLayout;
        }

        public void AssignFrom(C1PageSettings source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            _paperKind = source._paperKind;
            _width = source._width;
            _height = source._height;
            _landscape = source._landscape;
            _leftMargin = source._leftMargin;
            _topMargin = source._topMargin;
            _rightMargin = source._rightMargin;
            _bottomMargin = source._bottomMargin;
            _usePrinterPaperSize = source._usePrinterPaperSize;
        }

        /// <summary>Takes the paper, orientation and margins of the printing framework's page settings.</summary>
        public void AssignFrom(PageSettings pageSettings)
        {
            if (pageSettings == null)
                throw new ArgumentNullException("pageSettings");
            PaperSize paper = pageSettings.PaperSize;
            _paperKind = paper.Kind;
            _landscape = pageSettings.Landscape;
            _width = new Unit(_landscape ? paper.Height : paper.Width, UnitTypeEnum.InHs);
            _height = new Unit(_landscape ? paper.Width : paper.Height, UnitTypeEnum.InHs);
            Margins margins = pageSettings.Margins;
            _leftMargin = new Unit(margins.Left, UnitTypeEnum.InHs);
            _topMargin = new Unit(margins.Top, UnitTypeEnum.InHs);
            _rightMargin = new Unit(margins.Right, UnitTypeEnum.InHs);
            _bottomMargin = new Unit(margins.Bottom, UnitTypeEnum.InHs);
        }

        /// <summary>The printing framework's page settings for these, on <paramref name="printerSettings"/>'s
        /// printer; every length must be absolute (it is given in hundredths of an inch).</summary>
        public PageSettings ToPageSettings(C1PrintDocument document, PrinterSettings printerSettings)
        {
            PageSettings result = printerSettings != null ? new PageSettings(printerSettings) : new PageSettings();
            // the framework's paper is given in portrait
            int width = ToHundredths(_landscape ? _height : _width, "Width");
            int height = ToHundredths(_landscape ? _width : _height, "Height");
            Paper known = PaperByKind(_paperKind);
            result.PaperSize = known != null
                ? new PaperSize(_paperKind.ToString(), width, height) { RawKind = (int)_paperKind }
                : new PaperSize("Custom", width, height);
            result.Landscape = _landscape;
            result.Margins = new Margins(ToHundredths(_leftMargin, "LeftMargin"), ToHundredths(_rightMargin, "RightMargin"),
                ToHundredths(_topMargin, "TopMargin"), ToHundredths(_bottomMargin, "BottomMargin"));
            return result;
        }

        private static int ToHundredths(Unit value, string propertyName)
        {
            LengthAbs length = value.AsUnit as LengthAbs;
            if (length == null || !IsAbsolute(length.Units))
                throw new InvalidOperationException(string.Format(Localization.Strings.C1PageSettings.Errors.InvalidUnits, propertyName, value.AsUnit));
            return (int)Math.Round(Utils.ConvertUnits(length.Value, length.Units, UnitTypeEnum.InHs));
        }

        private static bool IsAbsolute(UnitTypeEnum units)
        {
            switch (units)
            {
                case UnitTypeEnum.Inch:
                case UnitTypeEnum.Mm:
                case UnitTypeEnum.Cm:
                case UnitTypeEnum.Pica:
                case UnitTypeEnum.Point:
                case UnitTypeEnum.Twip:
                case UnitTypeEnum.InHs:
                    return true;
                default:
                    return false;
            }
        }

        public C1PageSettings Clone()
        {
            return new C1PageSettings(this);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>Whether pages of these settings and of <paramref name="other"/> are laid out alike: the same
        /// size, orientation and margins.</summary>
        public bool IsSameLayout(C1PageSettings other)
        {
            return other != null
                && _width == other._width && _height == other._height && _landscape == other._landscape
                && _leftMargin == other._leftMargin && _topMargin == other._topMargin
                && _rightMargin == other._rightMargin && _bottomMargin == other._bottomMargin;
        }

        /// <summary>Whether these settings equal <paramref name="other"/>.</summary>
        public bool Compare(C1PageSettings other)
        {
            return Compare(this, other);
        }

        /// <summary>Whether two settings are equal (two nulls are).</summary>
        public static bool Compare(C1PageSettings a, C1PageSettings b)
        {
            if (a == null || b == null)
                return a == b;
            return a.IsSameLayout(b) && a._paperKind == b._paperKind && a._usePrinterPaperSize == b._usePrinterPaperSize;
        }
    }
}
