// Written from its callers: the parts of the report definition that the report class BraneLia, its sections,
// fields and renderer use and that no file of this part declares (the page layout, the fonts, the section and
// group collections, the subsections, the legacy field, the hyperlink, the watermark, the document info and the
// enums of the layout engine). Only the members the callers use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
// a report's fonts are GDI+ fonts on Windows Forms
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.FlexReport.ScriptEngine;
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>How an object is split across pages or columns.</summary>
    public enum SplitBehavior
    {
        /// <summary>Never split: moved whole to the next page.</summary>
        Never,
        /// <summary>Split where needed.</summary>
        SplitIfNeeded,
        /// <summary>Kept on one page if it fits, split otherwise.</summary>
        KeepTogether,
        /// <summary>The object takes no part in the decision.</summary>
        Ignore,
    }

    /// <summary>The kind of break the layout engine inserts.</summary>
    internal enum BreakType
    {
        None,
        Line,
        Column,
        Page,
    }


    /// <summary>How the report's columns are filled.</summary>
    public enum ColumnLayoutEnum
    {
        /// <summary>Top to bottom, then the next column.</summary>
        Down,
        /// <summary>Left to right, then the next row.</summary>
        Across,
        /// <summary>Labels: left to right, starting at the label offset.</summary>
        Labels,
    }

    /// <summary>The page orientation.</summary>
    public enum OrientationEnum
    {
        /// <summary>Landscape when the report is wider than the page, else portrait.</summary>
        Auto,
        /// <summary>Portrait.</summary>
        Portrait,
        /// <summary>Landscape.</summary>
        Landscape,
    }

    /// <summary>The sort order of a sort definition.</summary>
    public enum SortDirection
    {
        /// <summary>Ascending.</summary>
        Ascending,
        /// <summary>Descending.</summary>
        Descending,
    }

    /// <summary>
    /// Holds a font that may be left unset: an unset font falls back to its parent's (a field's to the report's),
    /// and to the default font at the top.
    /// </summary>
    public class FontHolder : IC1Serializable
    {
        private static readonly Font s_DefFont = new Font("Arial", 9);

        internal Font _font;
        private FontHolder _parent;

        internal FontHolder(FontHolder parent)
        {
            _parent = parent;
        }

#if WINFORMS
        /// <summary>A holder with no parent (371's watermark and check mark hold their own fonts).</summary>
        internal FontHolder()
        {
        }
#endif

        internal FontHolder(FontHolder parent, Font font)
        {
            _parent = parent;
            _font = font;
        }

        /// <summary>Occurs when the font changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The holder whose font an unset font takes.</summary>
        internal FontHolder Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        internal virtual Font GetDefaultFont()
        {
            return s_DefFont;
        }

        private Font ActualFont
        {
            get
            {
                if (_font != null)
                    return _font;
                return _parent != null ? _parent.ActualFont : GetDefaultFont();
            }
        }

        /// <summary>Gets or sets the font in effect (null: the parent's).</summary>
        internal Font Font
        {
            get { return ActualFont; }
            set { SetFont(value); }
        }

        /// <summary>Gets or sets the font name.</summary>
        public string Name
        {
            get { return ActualFont.Name; }
            set { SetFont(new Font(value, ActualFont.Size, ActualFont.Style)); }
        }

        /// <summary>Gets or sets the font size in points.</summary>
        public float Size
        {
            get { return ActualFont.Size; }
            set { SetFont(new Font(ActualFont.Name, value, ActualFont.Style)); }
        }

        /// <summary>Gets or sets whether the font is bold.</summary>
        public bool Bold
        {
            get { return ActualFont.Bold; }
            set { SetStyle(FontStyle.Bold, value); }
        }

        /// <summary>Gets or sets whether the font is italic.</summary>
        public bool Italic
        {
            get { return ActualFont.Italic; }
            set { SetStyle(FontStyle.Italic, value); }
        }

        /// <summary>Gets or sets whether the font is underlined.</summary>
        public bool Underline
        {
            get { return ActualFont.Underline; }
            set { SetStyle(FontStyle.Underline, value); }
        }

        /// <summary>Gets or sets whether the font is struck out.</summary>
        public bool Strikeout
        {
            get { return ActualFont.Strikeout; }
            set { SetStyle(FontStyle.Strikeout, value); }
        }

        private void SetStyle(FontStyle flag, bool value)
        {
            Font f = ActualFont;
            SetFont(new Font(f, value ? f.Style | flag : f.Style & ~flag));
        }

        private void SetFont(Font font)
        {
            if (Equals(_font, font))
                return;
            _font = font;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Font"));
        }

        internal bool ShouldSerialize()
        {
            return _font != null;
        }

        internal void Reset()
        {
            SetFont(null);
        }

        /// <summary>Copies the font set in another holder; returns whether it changed.</summary>
        internal bool AssignFrom(FontHolder source)
        {
            Font f = source == null ? null : source._font;
            if (Equals(_font, f))
                return false;
            SetFont(f);
            return true;
        }

        /// <summary>Compares the fonts in effect.</summary>
        public override bool Equals(object obj)
        {
            FontHolder other = obj as FontHolder;
            return other != null && ActualFont.Equals(other.ActualFont);
        }

        /// <summary>The hash of the font in effect.</summary>
        public override int GetHashCode()
        {
            return ActualFont.GetHashCode();
        }

        #region IC1Serializable

        private const string c_Name = "Name";
        private const string c_Size = "Size";
        private const string c_Style = "Style";
        private const string c_CharSet = "CharSet";

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            Font f = ActualFont;
            writer.WriteString(c_Name, f.Name, null);
            writer.WriteFloat(c_Size, f.Size, 0);
            writer.WriteInt(c_Style, (int)f.Style, 0);
            writer.WriteInt(c_CharSet, f.GdiCharSet, 1);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            Font f = ActualFont;
            string name = f.Name;
            float size = f.Size;
            FontStyle style = FontStyle.Regular;
            byte charSet = 1;
            while (reader.ReadProp())
            {
                switch (reader.PropName)
                {
                    case c_Name: name = reader.ReadString(); break;
                    case c_Size: size = reader.ReadFloat(); break;
                    case c_Style: style = (FontStyle)reader.ReadInt(); break;
                    case c_CharSet: charSet = (byte)reader.ReadInt(); break;
                    default: break;
                }
            }
#if WINFORMS
            _font = new Font(name, size, style, System.Drawing.GraphicsUnit.Point, charSet);
#else
            _font = new Font(name, size, style, charSet);
#endif
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            // an unknown property is left unread, as the report objects do
        }

        #endregion
    }

    /// <summary>The report's document properties (title, author, ...), handed to the generated document.</summary>
    public class ReportInfo : IC1Serializable
    {
        private string _title, _author, _subject, _keywords, _creator;

        /// <summary>Occurs when a property changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Gets or sets the title.</summary>
        public string Title { get { return _title; } set { Set(ref _title, value, "Title"); } }
        /// <summary>Gets or sets the author.</summary>
        public string Author { get { return _author; } set { Set(ref _author, value, "Author"); } }
        /// <summary>Gets or sets the subject.</summary>
        public string Subject { get { return _subject; } set { Set(ref _subject, value, "Subject"); } }
        /// <summary>Gets or sets the keywords, separated by commas.</summary>
        public string Keywords { get { return _keywords; } set { Set(ref _keywords, value, "Keywords"); } }
        /// <summary>Gets or sets the creator.</summary>
        public string Creator { get { return _creator; } set { Set(ref _creator, value, "Creator"); } }

        private void Set(ref string field, string value, string name)
        {
            if (field == value)
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        internal bool ShouldSerialize()
        {
            return !string.IsNullOrEmpty(_title) || !string.IsNullOrEmpty(_author) || !string.IsNullOrEmpty(_subject)
                || !string.IsNullOrEmpty(_keywords) || !string.IsNullOrEmpty(_creator);
        }

        internal void Clear()
        {
            _title = _author = _subject = _keywords = _creator = null;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        internal void AssignFrom(ReportInfo source)
        {
            _title = source._title;
            _author = source._author;
            _subject = source._subject;
            _keywords = source._keywords;
            _creator = source._creator;
        }

        internal DocumentInfo ToDocumentInfo()
        {
            var di = new DocumentInfo();
            di.Title = _title;
            di.Author = _author;
            di.Subject = _subject;
            di.Creator = _creator;
            di.SetKeywordsAsText(_keywords);
            return di;
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<ReportInfo>
        {
            public PropsTable()
            {
                RegisterProp("Title", (w, o) => w.WriteIfNotNullOrEmpty("Title", o._title), (r, o) => o._title = r.ReadString());
                RegisterProp("Author", (w, o) => w.WriteIfNotNullOrEmpty("Author", o._author), (r, o) => o._author = r.ReadString());
                RegisterProp("Subject", (w, o) => w.WriteIfNotNullOrEmpty("Subject", o._subject), (r, o) => o._subject = r.ReadString());
                RegisterProp("Keywords", (w, o) => w.WriteIfNotNullOrEmpty("Keywords", o._keywords), (r, o) => o._keywords = r.ReadString());
                RegisterProp("Creator", (w, o) => w.WriteIfNotNullOrEmpty("Creator", o._creator), (r, o) => o._creator = r.ReadString());
            }
        }

        void IC1Serializable.Serialize(C1WriterBase writer) { s_PropsTable.Serialize(writer, this); }
        void IC1Serializable.Deserialize(C1ReaderBase reader) { s_PropsTable.Deserialize(reader, this); }
        void IC1Serializable.ReadProp(C1ReaderBase reader) { }
    }

#if !WINFORMS // the Windows Forms report builds 371's Layout.cs
    /// <summary>
    /// The page and column layout of a report, in twips: the column width, the margins, the number of columns and
    /// how they fill, the paper, the orientation and on which pages the page header and footer print.
    /// </summary>
    public class Layout : IC1Serializable
    {
        private const double c_DefMargin = 1440d;
        private const double c_DefWidth = 9360d;
        // Letter paper, in twips.
        private const double c_DefPageWidth = 12240d;
        private const double c_DefPageHeight = 15840d;

        private readonly BraneLia _owner;
        private double _width = c_DefWidth;
        private double _marginLeft = c_DefMargin, _marginTop = c_DefMargin, _marginRight = c_DefMargin, _marginBottom = c_DefMargin;
        private int _columns = 1;
        private ColumnLayoutEnum _columnLayout;
        private OrientationEnum _orientation;
        private HdrFtrEnum _pageHeader, _pageFooter;
        private double _customWidth, _customHeight;
        private double _labelSpacingX, _labelSpacingY;

        internal Layout(BraneLia owner)
        {
            _owner = owner;
        }

        private void OnPropertyChanged()
        {
            if (_owner != null)
                _owner.OnReportDefinitionChanged();
        }

        private void Set<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged();
        }

        /// <summary>Gets or sets the width of a column (the report's width).</summary>
        public double Width { get { return _width; } set { Set(ref _width, value); } }
        /// <summary>Gets or sets the left margin.</summary>
        public double MarginLeft { get { return _marginLeft; } set { Set(ref _marginLeft, value); } }
        /// <summary>Gets or sets the top margin.</summary>
        public double MarginTop { get { return _marginTop; } set { Set(ref _marginTop, value); } }
        /// <summary>Gets or sets the right margin.</summary>
        public double MarginRight { get { return _marginRight; } set { Set(ref _marginRight, value); } }
        /// <summary>Gets or sets the bottom margin.</summary>
        public double MarginBottom { get { return _marginBottom; } set { Set(ref _marginBottom, value); } }
        /// <summary>Gets or sets the number of columns.</summary>
        public int Columns { get { return _columns; } set { Set(ref _columns, Math.Max(1, value)); } }
        /// <summary>Gets or sets how the columns fill.</summary>
        public ColumnLayoutEnum ColumnLayout { get { return _columnLayout; } set { Set(ref _columnLayout, value); } }
        /// <summary>Gets or sets the orientation.</summary>
        public OrientationEnum Orientation { get { return _orientation; } set { Set(ref _orientation, value); } }
        /// <summary>Gets or sets on which pages the page header prints.</summary>
        public HdrFtrEnum PageHeader { get { return _pageHeader; } set { Set(ref _pageHeader, value); } }
        /// <summary>Gets or sets on which pages the page footer prints.</summary>
        public HdrFtrEnum PageFooter { get { return _pageFooter; } set { Set(ref _pageFooter, value); } }
        /// <summary>Gets or sets the page width (0: the default paper's).</summary>
        public double CustomWidth { get { return _customWidth; } set { Set(ref _customWidth, value); } }
        /// <summary>Gets or sets the page height (0: the default paper's).</summary>
        public double CustomHeight { get { return _customHeight; } set { Set(ref _customHeight, value); } }
        /// <summary>Gets or sets the horizontal space between labels.</summary>
        public double LabelSpacingX { get { return _labelSpacingX; } set { Set(ref _labelSpacingX, value); } }
        /// <summary>Gets or sets the vertical space between labels.</summary>
        public double LabelSpacingY { get { return _labelSpacingY; } set { Set(ref _labelSpacingY, value); } }

        /// <summary>Gets the page size in effect, turned for the orientation.</summary>
        public Size PageSize
        {
            get
            {
                double w = _customWidth > 0 ? _customWidth : c_DefPageWidth;
                double h = _customHeight > 0 ? _customHeight : c_DefPageHeight;
                bool landscape = _orientation == OrientationEnum.Landscape
                    || (_orientation == OrientationEnum.Auto && _marginLeft + _width * _columns + _marginRight > w && w < h);
                if (landscape != (w > h))
                    return new Size(h, w);
                return new Size(w, h);
            }
        }

        internal void OnPageLayoutChanged()
        {
            OnPropertyChanged();
        }

        internal bool ShouldSerialize()
        {
            return _width != c_DefWidth || _marginLeft != c_DefMargin || _marginTop != c_DefMargin || _marginRight != c_DefMargin
                || _marginBottom != c_DefMargin || _columns != 1 || _columnLayout != ColumnLayoutEnum.Down
                || _orientation != OrientationEnum.Auto || _pageHeader != HdrFtrEnum.AllPages || _pageFooter != HdrFtrEnum.AllPages
                || _customWidth != 0 || _customHeight != 0 || _labelSpacingX != 0 || _labelSpacingY != 0;
        }

        /// <summary>Restores the defaults.</summary>
        public void Reset()
        {
            _width = c_DefWidth;
            _marginLeft = _marginTop = _marginRight = _marginBottom = c_DefMargin;
            _columns = 1;
            _columnLayout = ColumnLayoutEnum.Down;
            _orientation = OrientationEnum.Auto;
            _pageHeader = _pageFooter = HdrFtrEnum.AllPages;
            _customWidth = _customHeight = _labelSpacingX = _labelSpacingY = 0;
            OnPropertyChanged();
        }

        /// <summary>Copies another layout.</summary>
        public void AssignFrom(Layout source)
        {
            _width = source._width;
            _marginLeft = source._marginLeft;
            _marginTop = source._marginTop;
            _marginRight = source._marginRight;
            _marginBottom = source._marginBottom;
            _columns = source._columns;
            _columnLayout = source._columnLayout;
            _orientation = source._orientation;
            _pageHeader = source._pageHeader;
            _pageFooter = source._pageFooter;
            _customWidth = source._customWidth;
            _customHeight = source._customHeight;
            _labelSpacingX = source._labelSpacingX;
            _labelSpacingY = source._labelSpacingY;
            OnPropertyChanged();
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<Layout>
        {
            public PropsTable()
            {
                RegisterProp("Width", (w, o) => w.WriteDouble("Width", o._width, c_DefWidth), (r, o) => o._width = r.ReadDouble());
                RegisterProp("Margin", (w, o) => w.WriteDouble("Margin", o._marginLeft, c_DefMargin), (r, o) => o._marginLeft = r.ReadDouble());
                RegisterProp("MarginTop", (w, o) => w.WriteDouble("MarginTop", o._marginTop, c_DefMargin), (r, o) => o._marginTop = r.ReadDouble());
                RegisterProp("MarginRight", (w, o) => w.WriteDouble("MarginRight", o._marginRight, c_DefMargin), (r, o) => o._marginRight = r.ReadDouble());
                RegisterProp("MarginBottom", (w, o) => w.WriteDouble("MarginBottom", o._marginBottom, c_DefMargin), (r, o) => o._marginBottom = r.ReadDouble());
                RegisterProp("Orientation", (w, o) => w.WriteEnum("Orientation", o._orientation, OrientationEnum.Auto), (r, o) => o._orientation = r.ReadEnum<OrientationEnum>());
                RegisterProp("Columns", (w, o) => w.WriteInt("Columns", o._columns, 1), (r, o) => o._columns = r.ReadInt());
                RegisterProp("ColumnLayout", (w, o) => w.WriteEnum("ColumnLayout", o._columnLayout, ColumnLayoutEnum.Down), (r, o) => o._columnLayout = r.ReadEnum<ColumnLayoutEnum>());
                RegisterProp("PageHeader", (w, o) => w.WriteEnum("PageHeader", o._pageHeader, HdrFtrEnum.AllPages), (r, o) => o._pageHeader = r.ReadEnum<HdrFtrEnum>());
                RegisterProp("PageFooter", (w, o) => w.WriteEnum("PageFooter", o._pageFooter, HdrFtrEnum.AllPages), (r, o) => o._pageFooter = r.ReadEnum<HdrFtrEnum>());
                RegisterProp("CustomPageWidth", (w, o) => w.WriteDouble("CustomPageWidth", o._customWidth, 0), (r, o) => o._customWidth = r.ReadDouble());
                RegisterProp("CustomPageHeight", (w, o) => w.WriteDouble("CustomPageHeight", o._customHeight, 0), (r, o) => o._customHeight = r.ReadDouble());
                RegisterProp("LabelSpacingX", (w, o) => w.WriteDouble("LabelSpacingX", o._labelSpacingX, 0), (r, o) => o._labelSpacingX = r.ReadDouble());
                RegisterProp("LabelSpacingY", (w, o) => w.WriteDouble("LabelSpacingY", o._labelSpacingY, 0), (r, o) => o._labelSpacingY = r.ReadDouble());
            }
        }

        void IC1Serializable.Serialize(C1WriterBase writer) { s_PropsTable.Serialize(writer, this); }
        void IC1Serializable.Deserialize(C1ReaderBase reader) { s_PropsTable.Deserialize(reader, this); }
        void IC1Serializable.ReadProp(C1ReaderBase reader) { }
    }
#endif

#if !WINFORMS // 371's Watermark.cs
    /// <summary>
    /// A picture drawn behind (watermark) or over (overlay) the content of each page.
    /// </summary>
    public class Watermark : IC1Serializable
    {
        private readonly BraneLia _owner;
        private PictureHolder _image;
        private PictureAlignEnum _align = PictureAlignEnum.CenterMiddle;

        internal Watermark(BraneLia owner)
        {
            _owner = owner;
        }

        /// <summary>Gets or sets the picture (an image, a file, a URL or an expression; null: none).</summary>
        public PictureHolder Image
        {
            get { return _image; }
            set
            {
                PictureHolder.Assign(ref _image, value);
                OnChanged();
            }
        }

        /// <summary>Gets or sets where the picture is placed on the page.</summary>
        public PictureAlignEnum Align
        {
            get { return _align; }
            set
            {
                if (_align == value)
                    return;
                _align = value;
                OnChanged();
            }
        }

        private void OnChanged()
        {
            if (_owner != null)
                _owner.OnReportDefinitionChanged();
        }

        internal bool ShouldSerialize()
        {
            return (_image != null && _image.ShouldSerialize()) || _align != PictureAlignEnum.CenterMiddle;
        }

        internal void Reset()
        {
            _image = null;
            _align = PictureAlignEnum.CenterMiddle;
        }

        internal void BeforeRender()
        {
            if (_image != null)
                _image.ResetValue();
        }

        internal void AfterRender()
        {
            if (_image != null)
                _image.AfterRender();
        }

        /// <summary>Builds the picture's fragment over the whole page (null when there is no picture).</summary>
        internal RenderImageFragment Render(C1Page page, string name)
        {
            if (_image == null || _image.Type == PictureHolderType.Empty)
                return null;
            _image.CalculateValue(_owner, _owner.RenderDocument.Dictionary);
            var ro = new RenderImage { Name = name };
            if (!string.IsNullOrEmpty(_image.ImageName))
                ro.ImageName = _image.ImageName;
            else if (_image.Image != null)
                ro.Image = new C1Image(_image.Image);
            else
                return null;
            var rf = new RenderImageFragment(ro);
            rf.Bounds = new Rect(0, 0, page.FullWidth, page.FullHeight);
            return rf;
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<Watermark>
        {
            public PropsTable()
            {
                RegisterProp("Image", (w, o) => { if (o._image != null && o._image.ShouldSerialize()) w.WriteObject("Image", o._image, false, false, false); },
                    (r, o) => { o._image = (PictureHolder)r.ReadObject(o._image ?? new PictureHolder()); });
                RegisterProp("Align", (w, o) => w.WriteEnum("Align", o._align, PictureAlignEnum.CenterMiddle), (r, o) => o._align = r.ReadEnum<PictureAlignEnum>());
            }
        }

        void IC1Serializable.Serialize(C1WriterBase writer) { s_PropsTable.Serialize(writer, this); }
        void IC1Serializable.Deserialize(C1ReaderBase reader) { s_PropsTable.Deserialize(reader, this); }
        void IC1Serializable.ReadProp(C1ReaderBase reader) { }
    }
#endif

    /// <summary>
    /// The hyperlink of a field or paragraph item: an address (a script value, so it may be an expression) that
    /// the rendered object links to.
    /// </summary>
    public class ReportHyperlink : IC1Serializable, IScriptContextProvider
    {
        private readonly ScriptStringValue _address;
        private readonly ScriptStringValue _statusText;

        /// <summary>Initializes an empty hyperlink.</summary>
        public ReportHyperlink()
        {
            _address = new ScriptStringValue { Owner = this };
            _statusText = new ScriptStringValue { Owner = this };
        }

        internal IScriptContextProvider Owner { get; set; }
#if WINFORMS

        /// <summary>The link's target as a URL whose value or expression is the hyperlink's address (371's legacy
        /// import sets a C1Report link through it).</summary>
        public ReportLinkTargetBase LinkTarget
        {
            get { return new ReportLinkTargetUrl { Url = _address }; }
        }
#endif

        /// <summary>Gets or sets the address (a URL or a bookmark, with "#").</summary>
        public ScriptStringValue Address
        {
            get { return _address; }
            set { if (_address.SetProp(value)) ((IScriptContextProvider)this).OnChanged(this); }
        }

        /// <summary>Gets or sets the text shown for the link.</summary>
        public ScriptStringValue StatusText
        {
            get { return _statusText; }
            set { if (_statusText.SetProp(value)) ((IScriptContextProvider)this).OnChanged(this); }
        }

        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get { return Owner == null ? null : Owner.ScriptContext; }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            if (Owner != null)
                Owner.OnChanged(this);
        }

        internal bool ShouldSerialize()
        {
            return _address.ShouldSerialize(null) || _statusText.ShouldSerialize(null);
        }

        internal void Reset()
        {
            _address.Clear();
            _statusText.Clear();
        }

        internal void ResetValue()
        {
            _address.ResetValue();
            _statusText.ResetValue();
        }

        internal void AfterRender()
        {
            _address.Deinit();
            _statusText.Deinit();
        }

        internal void AssignFrom(ReportHyperlink source)
        {
            _address.AssignFrom(source._address);
            _statusText.AssignFrom(source._statusText);
        }

        /// <summary>The document hyperlink for the current value (null when the address is empty).</summary>
        internal C1Hyperlink Build()
        {
            string address = _address.Value;
            if (string.IsNullOrEmpty(address))
                return null;
            C1LinkTargetBase target = address.StartsWith("#")
                ? (C1LinkTargetBase)new C1LinkTarget(null, address.Substring(1))
                : new C1LinkTargetFile(address);
            return new C1Hyperlink(target, _statusText.Value);
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : C1PropsTable<ReportHyperlink>
        {
            public PropsTable()
            {
                RegisterProp("Address", (w, o) => { if (o._address.ShouldSerialize(null)) w.WriteObject("Address", o._address, false, false, false); }, (r, o) => r.ReadObject(o._address));
                RegisterProp("StatusText", (w, o) => { if (o._statusText.ShouldSerialize(null)) w.WriteObject("StatusText", o._statusText, false, false, false); }, (r, o) => r.ReadObject(o._statusText));
            }
        }

        void IC1Serializable.Serialize(C1WriterBase writer) { s_PropsTable.Serialize(writer, this); }
        void IC1Serializable.Deserialize(C1ReaderBase reader) { s_PropsTable.Deserialize(reader, this); }
        void IC1Serializable.ReadProp(C1ReaderBase reader) { }
    }
}

// on Windows Forms in C1.Win.FlexReport.Rendering, where 371's Section names it
#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>How the detail rows fill the columns of a page (the bricks' view of <see cref="ColumnLayoutEnum"/>).</summary>
    internal enum ColumnLayout
    {
        None,
        Across,
        Down,
        RowWise = Across,
        ColWise = Down,
#if WINFORMS
        // 371's Section names the directions so
        Horizontal = Across,
        Vertical = Down,
#endif
    }
}
