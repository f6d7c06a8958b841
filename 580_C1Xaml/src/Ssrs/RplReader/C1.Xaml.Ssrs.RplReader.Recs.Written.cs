// Written from its callers (the RPL reader beside it, C1.Xaml.Ssrs.RplReader.cs, and the SSRS document source's page
// importer, 446's C1SSRSDocumentSource), as no part holds it: the rest of the record model of an RPL stream (Report Page
// Layout, the report server's binary page format, [MS-RPL]). A record is a type byte and its content; a container
// record reads child records, each named by a code of its table, up to its finish code 0xFF. The codes the reader's
// file fixes are kept (page content 19, report items 7-14 and 21, measurements 16, report properties 9-15 and 50, image
// data 42, consolidation offsets 37/49); the other codes are this model's own, one for each child a table holds.
// Elements keep their stream offset (the position of their type byte): a container's measurements, a paragraph's text
// runs and a tablix's cells and body rows name the records they mean by it.
namespace C1.Xaml.Ssrs.RplReader.Recs
{
    using System;
    using System.Collections.Generic;
    using Windows.UI;

    public delegate RplRec CreateRplRec();

    #region value kinds

    // The reader's RplSize parses pt, pc, in, mm, cm in this order; the importer names them in words.
    public enum RplSizeType { pt, Point = pt, pc, Pica = pc, @in, Inch = @in, mm, Mm = mm, cm, Cm = cm }

    public enum ByteBool : byte { False, True }
    public enum SortType : byte { None, Asc, Desc }
    public enum ImageRawFormat : byte { BMP, JPEG, GIF, PNG }
    public enum SizingType : byte { AutoSize, Fit, FitProportional, Clip }
    public enum BorderStyle : byte { None, Dotted, Dashed, Solid, Double }
    public enum RplFontStyle : byte { Normal, Italic }
    public enum FontWeight : byte { Thin, ExtraLight, Light, Normal, Medium, SemiBold, Bold, ExtraBold, Heavy }
    public enum TextDecoration : byte { None, Underline, Overline, LineThrough }
    public enum TextAlign : byte { General, Left, Center, Right }
    public enum VerticalAlign : byte { Top, Middle, Bottom }
    public enum Direction : byte { Ltr, Rtl }
    // Horizontal; vertical (top to bottom, lines right to left); turned 270 degrees (lines left to right).
    public enum WritingMode : byte { Horizontal, Tb_rl, Lr_tb }
    public enum BackgroundRepeatType : byte { Repeat, Clip, RepeatX, RepeatY }

    // A value's type, numbered as System.TypeCode, with TimeSpan and DateTimeOffset after String.
    public enum TypeCode : byte
    {
        Empty, Object, DBNull, Boolean, Char, SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Single, Double,
        Decimal, DateTime, String = 18, TimeSpan, DateTimeOffset
    }

    // A tablix cell's state: which of its edges meet a cell with content.
    [Flags]
    public enum ItemState : byte { None = 0, LeftEdgeNotEmpty = 1, TopEdgeNotEmpty = 2, RightEdgeNotEmpty = 4, BottomEdgeNotEmpty = 8 }

    // The kinds of ImageDataProperties.ImagePropertiesType.
    public static class ImagePropertiesType
    {
        public const byte Inline = ImageDataProperties.c_InlineSharedImageDataProperties;
        public const byte NonShared = ImageDataProperties.c_NonSharedImageDataProperties;
        public const byte SharedReference = ImageDataProperties.c_UseSharedImageDataProperties;
    }

    #endregion

    #region measurements

    internal static class RplReaderCounts
    {
        // A count of items of the given size, checked as the reader's OffsetsArrayElement checks its count: refused when
        // negative or when that many items would not fit in the rest of the stream.
        public static int ReadCount(this RplReader rr, int itemSize)
        {
            int count = rr.ReadInt32();
            if (count < 0 || count > int.MaxValue / itemSize)
                throw new RplParsingException();
            rr.CheckSize(count * itemSize);
            return count;
        }
    }

    // Where a child element lies in its container, in millimetres, and the offset of the child it places.
    public struct Measurement
    {
        public static readonly Measurement Empty = new Measurement();
        public float Left, Top, Width, Height;
        public int ZIndex;
        public byte State;
        public long Offset;
    }

    // A count and that many measurements (left, top, width, height as floats, z-index, state byte, offset).
    public class Measurements : RplRec
    {
        public Measurement[] Items;

        protected override void Read(RplReader rr)
        {
            int count = rr.ReadCount(29);
            Items = new Measurement[count];
            for (int i = 0; i < count; i++)
            {
                Items[i].Left = rr.ReadFloat();
                Items[i].Top = rr.ReadFloat();
                Items[i].Width = rr.ReadFloat();
                Items[i].Height = rr.ReadFloat();
                Items[i].ZIndex = rr.ReadInt32();
                Items[i].State = rr.ReadByte();
                Items[i].Offset = rr.ReadInt64();
            }
        }
    }

    public struct MeasuredChild
    {
        public RplRec Child;
        public Measurement Measurement;
    }

    // A count and that many offsets.
    public class OffsetsRec : RplValueRec<long[]>
    {
        protected override void Read(RplReader rr)
        {
            int count = rr.ReadCount(sizeof(long));
            Value = new long[count];
            for (int i = 0; i < count; i++)
                Value[i] = rr.ReadInt64();
        }
    }

    #endregion

    #region properties and styles

    // One group of an element's properties: those its definition shares with other elements, or its own.
    public class ElementProperties : RplContainerRec
    {
        private readonly RecTable _table;

        public ElementProperties(RecTable table)
        {
            _table = table;
        }

        protected override RecTable Table
        {
            get { return _table; }
        }

        public RplRec GetChild(byte recType)
        {
            return Children.FindByRecType(recType);
        }
    }

    // An element's properties record: its shared properties, written in place (0x00) or named by the offset they were
    // first read from (0x02), and its own (0x01), up to 0xFF. A value is looked for in its own, then the shared.
    public abstract class ElementPropertiesRec : RplRec
    {
        public const byte c_SharedProps = 0;
        public const byte c_NonSharedProps = 1;
        public const byte c_UseSharedProps = 2;

        public ElementProperties Shared;
        public ElementProperties NonShared;

        protected abstract RecTable PropTable { get; }

        protected override void Read(RplReader rr)
        {
            for (byte t = rr.ReadByte(); t != 0xff; t = rr.ReadByte())
            {
                switch (t)
                {
                    case c_SharedProps:
                        long offset = rr.Offset;
                        Shared = new ElementProperties(PropTable) { RecType = t };
                        Shared.ReadRec(rr);
                        rr.AddSharedProperties(offset, Shared);
                        break;
                    case c_UseSharedProps:
                        Shared = rr.GetSharedProperties(rr.ReadInt64(), new ElementProperties(PropTable) { RecType = c_SharedProps });
                        break;
                    case c_NonSharedProps:
                        NonShared = new ElementProperties(PropTable) { RecType = t };
                        NonShared.ReadRec(rr);
                        break;
                    default:
                        throw RplReader.CreateUnexpectedRecordException(t, c_SharedProps, c_NonSharedProps, c_UseSharedProps);
                }
            }
        }

        public RplRec GetChild(byte recType)
        {
            RplRec rec = NonShared != null ? NonShared.GetChild(recType) : null;
            if (rec == null && Shared != null)
                rec = Shared.GetChild(recType);
            return rec;
        }

        public T GetValue<T>(byte recType)
        {
            RecTableItem rti;
            if (!PropTable.TryGetValue(recType, out rti))
                throw new RplParsingException(C1.Xaml.Ssrs.Strings.RplReader.ValueNotExists, GetType().Name, recType);
            return GetValue(recType, (T)rti.DefaultValue);
        }

        public T GetValue<T>(byte recType, T defValue)
        {
            RplRec rec = GetChild(recType);
            if (rec == null)
                return defValue;
            RplValueRec<T> vrec = rec as RplValueRec<T>;
            if (vrec == null)
                throw new RplParsingException(C1.Xaml.Ssrs.Strings.RplReader.ValueNotExists, GetType().Name, recType);
            return vrec.Value;
        }

        public ElementStyle GetSharedStyle(byte styleRecType)
        {
            return Shared != null ? Shared.GetChild(styleRecType) as ElementStyle : null;
        }

        public ElementStyle GetNonSharedStyle(byte styleRecType)
        {
            return NonShared != null ? NonShared.GetChild(styleRecType) as ElementStyle : null;
        }

        // The style every element's table holds (CommonTable).
        public ElementStyle GetSharedStyle()
        {
            return GetSharedStyle(ReportItemProperties.c_Style);
        }

        public ElementStyle GetNonSharedStyle()
        {
            return GetNonSharedStyle(ReportItemProperties.c_Style);
        }

        // The values every element has: names, label, tool tip, style.
        protected static RecTable CommonTable()
        {
            var t = new RecTable();
            t.Add(ReportItemProperties.c_UniqueName, () => new StringRec(), null);
            t.Add(ReportItemProperties.c_ID, () => new StringRec(), null);
            t.Add(ReportItemProperties.c_Name, () => new StringRec(), null);
            t.Add(ReportItemProperties.c_Bookmark, () => new StringRec(), null);
            t.Add(ReportItemProperties.c_Label, () => new StringRec(), null);
            t.Add(ReportItemProperties.c_ToolTip, () => new StringRec(), null);
            t.Add(ReportItemProperties.c_Style, () => new ElementStyle(), null);
            return t;
        }
    }

    public class ReportItemProperties : ElementPropertiesRec
    {
        public const byte c_UniqueName = 0;
        public const byte c_ID = 1;
        public const byte c_Name = 2;
        public const byte c_Bookmark = 3;
        public const byte c_Label = 4;
        public const byte c_ToolTip = 5;
        public const byte c_Style = 6;
        public const byte c_Action = 7;
        public const byte c_ToggleItem = 8;
        public const byte c_IsToggle = 25;
        public const byte c_IsToggleExpanded = 26;
        public const byte c_CanSort = 27;
        public const byte c_SortState = 28;
        public const byte c_ValueTypeCode = 29;
        public const byte c_ImageSizing = 41;
        public const byte c_ImageData = 42;
        public const byte c_DynamicImage = 43;

        private static readonly RecTable ChildTable;
        static ReportItemProperties()
        {
            ChildTable = CommonTable();
            ChildTable.Add(c_Action, () => new ActionInfo(), null);
            ChildTable.Add(c_ToggleItem, () => new StringRec(), null);
            ChildTable.Add(c_IsToggle, () => new EnumRec<ByteBool>(), ByteBool.False);
            ChildTable.Add(c_IsToggleExpanded, () => new EnumRec<ByteBool>(), ByteBool.False);
            ChildTable.Add(c_CanSort, () => new EnumRec<ByteBool>(), ByteBool.False);
            ChildTable.Add(c_SortState, () => new EnumRec<SortType>(), SortType.None);
            ChildTable.Add(c_ValueTypeCode, () => new EnumRec<TypeCode>(), TypeCode.String);
            ChildTable.Add(c_ImageSizing, () => new EnumRec<SizingType>(), SizingType.AutoSize);
            ChildTable.Add(c_ImageData, () => new ImageDataProperties(), null);
            ChildTable.Add(c_DynamicImage, () => new DynamicImageData(), null);
        }

        protected override RecTable PropTable
        {
            get { return ChildTable; }
        }

        public string UniqueName
        {
            get { return GetValue<string>(c_UniqueName); }
        }

        public string Name
        {
            get { return GetValue<string>(c_Name); }
        }

        // The name of the text box whose toggle shows or hides this item.
        public string ToggleItem
        {
            get { return GetValue<string>(c_ToggleItem); }
        }

        public string GetToolTip()
        {
            return GetValue<string>(c_ToolTip);
        }
    }

    public class SectionElementProperties : ElementPropertiesRec
    {
        public const byte c_Style = ReportItemProperties.c_Style;

        private static readonly RecTable ChildTable = CommonTable();

        protected override RecTable PropTable
        {
            get { return ChildTable; }
        }
    }

    public class ParagraphProperties : ElementPropertiesRec
    {
        private static readonly RecTable ChildTable = CommonTable();

        protected override RecTable PropTable
        {
            get { return ChildTable; }
        }
    }

    public class TextRunProperties : ElementPropertiesRec
    {
        public const byte c_ToolTip = ReportItemProperties.c_ToolTip;
        public const byte c_Style = ReportItemProperties.c_Style;
        public const byte c_Action = ReportItemProperties.c_Action;
        public const byte c_Value = 24;

        private static readonly RecTable ChildTable;
        static TextRunProperties()
        {
            ChildTable = CommonTable();
            ChildTable.Add(c_Action, () => new ActionInfo(), null);
            ChildTable.Add(c_Value, () => new StringRec(), null);
        }

        protected override RecTable PropTable
        {
            get { return ChildTable; }
        }
    }

    // A style's values, up to 0xFF.
    public class StyleProps : RplContainerRec
    {
        public const byte c_BorderColor = 0;
        public const byte c_BorderColorLeft = 1;
        public const byte c_BorderColorRight = 2;
        public const byte c_BorderColorTop = 3;
        public const byte c_BorderColorBottom = 4;
        public const byte c_BorderStyle = 5;
        public const byte c_BorderStyleLeft = 6;
        public const byte c_BorderStyleRight = 7;
        public const byte c_BorderStyleTop = 8;
        public const byte c_BorderStyleBottom = 9;
        public const byte c_BorderWidth = 10;
        public const byte c_BorderWidthLeft = 11;
        public const byte c_BorderWidthRight = 12;
        public const byte c_BorderWidthTop = 13;
        public const byte c_BorderWidthBottom = 14;
        public const byte c_PaddingLeft = 15;
        public const byte c_PaddingRight = 16;
        public const byte c_PaddingTop = 17;
        public const byte c_PaddingBottom = 18;
        public const byte c_FontStyle = 19;
        public const byte c_FontFamily = 20;
        public const byte c_FontSize = 21;
        public const byte c_FontWeight = 22;
        public const byte c_Format = 23;
        public const byte c_TextDecoration = 24;
        public const byte c_TextAlign = 25;
        public const byte c_VerticalAlign = 26;
        public const byte c_Color = 27;
        public const byte c_LineHeight = 28;
        public const byte c_Direction = 29;
        public const byte c_WritingMode = 30;
        public const byte c_Language = 32;
        public const byte c_BackgroundImage = 33;
        public const byte c_BackgroundColor = 34;
        public const byte c_BackgroundRepeat = 35;

        private static readonly RecTable ChildTable;
        static StyleProps()
        {
            var black = Color.FromArgb(255, 0, 0, 0);
            ChildTable = new RecTable();
            for (byte i = c_BorderColor; i <= c_BorderColorBottom; i++)
                ChildTable.Add(i, () => new ColorRec(), black);
            for (byte i = c_BorderStyle; i <= c_BorderStyleBottom; i++)
                ChildTable.Add(i, () => new EnumRec<BorderStyle>(), BorderStyle.None);
            for (byte i = c_BorderWidth; i <= c_BorderWidthBottom; i++)
                ChildTable.Add(i, () => new RplSizeRec(), RplSize.Def_1pt);
            for (byte i = c_PaddingLeft; i <= c_PaddingBottom; i++)
                ChildTable.Add(i, () => new RplSizeRec(), RplSize.Empty);
            ChildTable.Add(c_FontStyle, () => new EnumRec<RplFontStyle>(), RplFontStyle.Normal);
            ChildTable.Add(c_FontFamily, () => new StringRec(), "Arial");
            ChildTable.Add(c_FontSize, () => new RplSizeRec(), RplSize.Def_FontSize);
            ChildTable.Add(c_FontWeight, () => new EnumRec<FontWeight>(), FontWeight.Normal);
            ChildTable.Add(c_Format, () => new StringRec(), null);
            ChildTable.Add(c_TextDecoration, () => new EnumRec<TextDecoration>(), TextDecoration.None);
            ChildTable.Add(c_TextAlign, () => new EnumRec<TextAlign>(), TextAlign.General);
            ChildTable.Add(c_VerticalAlign, () => new EnumRec<VerticalAlign>(), VerticalAlign.Top);
            ChildTable.Add(c_Color, () => new ColorRec(), black);
            ChildTable.Add(c_LineHeight, () => new RplSizeRec(), RplSize.Empty);
            ChildTable.Add(c_Direction, () => new EnumRec<Direction>(), Direction.Ltr);
            ChildTable.Add(c_WritingMode, () => new EnumRec<WritingMode>(), WritingMode.Horizontal);
            ChildTable.Add(c_Language, () => new StringRec(), null);
            ChildTable.Add(c_BackgroundImage, () => new BackgroundImage(), null);
            ChildTable.Add(c_BackgroundColor, () => new ColorRec(), Color.FromArgb(0, 255, 255, 255));
            ChildTable.Add(c_BackgroundRepeat, () => new EnumRec<BackgroundRepeatType>(), BackgroundRepeatType.Repeat);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // An element's style record: its values.
    public class ElementStyle : StyleProps
    {
        public StyleProps Props
        {
            get { return this; }
        }
    }

    // A page's watermark style.
    public class Style : ElementStyle
    {
        public StyleProps GetProps()
        {
            return this;
        }
    }

    #endregion

    #region actions and images

    // An item's actions: the list of them.
    public class ActionInfo : RplContainerRec
    {
        public const byte c_Actions = 2;

        private static readonly RecTable ChildTable = new RecTable();
        static ActionInfo()
        {
            ChildTable.Add(c_Actions, () => new ActionInfoContent(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // A count and that many actions.
    public class ActionInfoContent : RplRec
    {
        public Action[] Items;

        protected override void Read(RplReader rr)
        {
            int count = rr.ReadInt32();
            if (count < 0 || count > rr.Stream.Length - rr.Stream.Position)
                throw new RplParsingException();
            Items = new Action[count];
            for (int i = 0; i < count; i++)
            {
                Items[i] = new Action();
                Items[i].ReadRec(rr);
            }
        }
    }

    // One action: a hyperlink, a bookmark in the report, or a drill-through to another report.
    public class Action : RplContainerRec
    {
        public const byte c_Bookmark = 3;
        public const byte c_Label = 4;
        public const byte c_Hyperlink = 10;
        public const byte c_ReportName = 15;

        private static readonly RecTable ChildTable = new RecTable();
        static Action()
        {
            ChildTable.Add(c_Bookmark, () => new StringRec(), null);
            ChildTable.Add(c_Label, () => new StringRec(), null);
            ChildTable.Add(c_Hyperlink, () => new StringRec(), null);
            ChildTable.Add(c_ReportName, () => new StringRec(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // The picture the server drew for a chart, map or gauge: a byte count and the bytes, read as the reader's BytesRec.
    public class DynamicImageData : BytesRec
    {
        public byte[] Data => Value;
    }

    #endregion

    #region elements

    // An element: its offset, its children up to 0xFF, and the measurements that place the children.
    public abstract class ReportElementBase : RplContainerRec
    {
        public const byte c_ElementProps = 15;

        public long Offset;

        protected override void Read(RplReader rr)
        {
            Offset = rr.Offset - 1;
            base.Read(rr);
        }

        // The children of the given kinds, each with the measurement that names its offset, in the measurements' order.
        public IEnumerable<MeasuredChild> GetChildren(params byte[] recTypes)
        {
            var ms = Children.FindByRecType(c_Measurements) as Measurements;
            if (ms == null)
                yield break;
            var byOffset = new Dictionary<long, RplRec>();
            foreach (var c in Children)
            {
                var e = c as ReportElementBase;
                if (e != null && Array.IndexOf(recTypes, c.RecType) >= 0)
                    byOffset.TryAdd(e.Offset, c);
            }
            foreach (var m in ms.Items)
            {
                RplRec c;
                if (byOffset.TryGetValue(m.Offset, out c))
                    yield return new MeasuredChild { Child = c, Measurement = m };
            }
        }

        protected static RecTable ItemTable(bool withReportItems)
        {
            var t = new RecTable();
            t.Add(c_ElementProps, () => new ReportItemProperties(), null);
            t.Add(c_Measurements, () => new Measurements(), null);
            if (withReportItems)
                AddReportItems(t);
            return t;
        }

        protected static void AddReportItems(RecTable t)
        {
            t.Add(c_RichTextBox, () => new RichTextBox(), null);
            t.Add(c_Line, () => new Line(), null);
            t.Add(c_Image, () => new Image(), null);
            t.Add(c_Rectangle, () => new Rectangle(), null);
            t.Add(c_Chart, () => new Chart(), null);
            t.Add(c_SubReport, () => new SubReport(), null);
            t.Add(c_Tablix, () => new Tablix(), null);
            t.Add(c_GaugePanel, () => new GaugePanel(), null);
            t.Add(c_Map, () => new Map(), null);
        }
    }

    // A page header, page footer or body: its properties, report items and their measurements.
    public abstract class SectionElementBase : ReportElementBase
    {
        private static readonly RecTable ChildTable;
        static SectionElementBase()
        {
            ChildTable = new RecTable();
            ChildTable.Add(c_ElementProps, () => new SectionElementProperties(), null);
            ChildTable.Add(c_Measurements, () => new Measurements(), null);
            AddReportItems(ChildTable);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }

        public SectionElementProperties GetProperties()
        {
            return Children.FindByRecType(c_ElementProps) as SectionElementProperties;
        }
    }

    public class PageHeaderElement : SectionElementBase { }
    public class PageFooterElement : SectionElementBase { }
    public class BodyElement : SectionElementBase { }

    // The body area of a page: its bodies (one, or a subreport's) and their measurements.
    public class BodyAreaElement : ReportElementBase
    {
        private static readonly RecTable ChildTable = new RecTable();
        static BodyAreaElement()
        {
            ChildTable.Add(SubReport.c_Body, () => new BodyElement(), null);
            ChildTable.Add(c_Measurements, () => new Measurements(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    public abstract class ReportItem : ReportElementBase
    {
        private static readonly RecTable PlainTable = ItemTable(false);

        protected override RecTable Table
        {
            get { return PlainTable; }
        }

        public ReportItemProperties Properties
        {
            get { return Children.FindByRecType(c_ElementProps) as ReportItemProperties; }
        }

        protected override void Read(RplReader rr)
        {
            base.Read(rr);
            rr.ReportItems.Add(this);
        }
    }

    // The report items read from a stream, found by their names (the first item read of a name).
    public class ReportItemCollection : List<ReportItem>
    {
        private readonly Dictionary<string, ReportItem> _byName = new Dictionary<string, ReportItem>();

        public new void Add(ReportItem item)
        {
            base.Add(item);
            if (item.Properties != null && item.Properties.Name != null)
                _byName.TryAdd(item.Properties.Name, item);
        }

        public bool TryGetValue(string name, out ReportItem item)
        {
            item = null;
            return name != null && _byName.TryGetValue(name, out item);
        }
    }

    public class Line : ReportItem { }
    public class Chart : ReportItem { }
    public class GaugePanel : ReportItem { }
    public class Map : ReportItem { }

    public class Image : ReportItem
    {
        public const byte c_ImageSizing = ReportItemProperties.c_ImageSizing;
        public const byte c_ImageData = ReportItemProperties.c_ImageData;
    }

    public class Rectangle : ReportItem
    {
        private static readonly RecTable ChildTable = ItemTable(true);

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    public class SubReport : ReportItem
    {
        public const byte c_Body = 6;

        private static readonly RecTable ChildTable = ItemTable(false);
        static SubReport()
        {
            ChildTable.Add(c_Body, () => new BodyElement(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // A text box: its paragraphs and their text runs.
    public class RichTextBox : ReportItem
    {
        public const byte c_DynamicImage = ReportItemProperties.c_DynamicImage;
        public const byte c_Paragraph = 22;
        public const byte c_TextRun = 23;

        private static readonly RecTable ChildTable = ItemTable(false);
        static RichTextBox()
        {
            ChildTable.Add(c_Paragraph, () => new Paragraph(), null);
            ChildTable.Add(c_TextRun, () => new TextRun(), null);
        }

        // Set when another item's ToggleItem names this text box.
        public bool IsToggle;

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // A paragraph: its properties and the offsets of its text runs.
    public class Paragraph : RplContainerRec
    {
        public const byte c_UniqueName = ReportItemProperties.c_UniqueName;
        public const byte c_Properties = ReportElementBase.c_ElementProps;
        public const byte c_TextRuns = 24;

        private static readonly RecTable ChildTable = new RecTable();
        static Paragraph()
        {
            ChildTable.Add(c_Properties, () => new ParagraphProperties(), null);
            ChildTable.Add(c_TextRuns, () => new OffsetsRec(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }

        public ParagraphProperties Properties
        {
            get { return Children.FindByRecType(c_Properties) as ParagraphProperties; }
        }

        public long[] Offsets
        {
            get { return GetValue<long[]>(c_TextRuns, null); }
        }
    }

    // A run of text of one style: its offset and properties.
    public class TextRun : RplContainerRec
    {
        public const byte c_Properties = ReportElementBase.c_ElementProps;

        private static readonly RecTable ChildTable = new RecTable();
        static TextRun()
        {
            ChildTable.Add(c_Properties, () => new TextRunProperties(), null);
        }

        public long Offset;

        protected override RecTable Table
        {
            get { return ChildTable; }
        }

        protected override void Read(RplReader rr)
        {
            Offset = rr.Offset - 1;
            base.Read(rr);
        }
    }

    #endregion

    #region tablix

    // A table, matrix or list: its report items and body rows, named by offset, and its structure (column widths, row
    // heights and rows of cells that name them).
    public class Tablix : ReportItem
    {
        public const byte c_BodyRow = 24;
        public const byte c_Structure = 25;

        private static readonly RecTable ChildTable = ItemTable(true);
        static Tablix()
        {
            ChildTable.Add(c_BodyRow, () => new TablixBodyRow(), null);
            ChildTable.Add(c_Structure, () => new TablixStructure(), null);
        }

        public Dictionary<long, ReportItem> ReportItems = new Dictionary<long, ReportItem>();
        public Dictionary<long, TablixBodyRow> BodyRows = new Dictionary<long, TablixBodyRow>();

        protected override RecTable Table
        {
            get { return ChildTable; }
        }

        public TablixStructure Structure
        {
            get { return Children.FindByRecType(c_Structure) as TablixStructure; }
        }

        protected override void Read(RplReader rr)
        {
            base.Read(rr);
            foreach (var c in Children)
            {
                if (c is ReportItem)
                    ReportItems[((ReportItem)c).Offset] = (ReportItem)c;
                else if (c is TablixBodyRow)
                    BodyRows[((TablixBodyRow)c).Offset] = (TablixBodyRow)c;
            }
        }
    }

    public class TablixStructure : RplContainerRec
    {
        public const byte c_ColumnWidths = 0;
        public const byte c_RowHeights = 1;
        public const byte c_Row = 2;

        private static readonly RecTable ChildTable = new RecTable();
        static TablixStructure()
        {
            ChildTable.Add(c_ColumnWidths, () => new ColumnsWidths(), null);
            ChildTable.Add(c_RowHeights, () => new RowHeights(), null);
            ChildTable.Add(c_Row, () => new TablixRow(), null);
        }

        public List<TablixRow> Rows = new List<TablixRow>();

        protected override RecTable Table
        {
            get { return ChildTable; }
        }

        public ColumnsWidths ColumnsWidths
        {
            get { return Children.FindByRecType(c_ColumnWidths) as ColumnsWidths; }
        }

        public RowHeights RowHeights
        {
            get { return Children.FindByRecType(c_RowHeights) as RowHeights; }
        }

        protected override void Read(RplReader rr)
        {
            base.Read(rr);
            foreach (var c in Children)
                if (c is TablixRow)
                    Rows.Add((TablixRow)c);
        }
    }

    public struct ColumnWidth
    {
        public float Width;
    }

    public struct RowHeight
    {
        public float Height;
    }

    // A count and that many column widths (floats, millimetres).
    public class ColumnsWidths : RplRec
    {
        public ColumnWidth[] Items;

        protected override void Read(RplReader rr)
        {
            int count = rr.ReadCount(4);
            Items = new ColumnWidth[count];
            for (int i = 0; i < count; i++)
                Items[i].Width = rr.ReadFloat();
        }
    }

    // A count and that many row heights (floats, millimetres).
    public class RowHeights : RplRec
    {
        public RowHeight[] Items;

        protected override void Read(RplReader rr)
        {
            int count = rr.ReadCount(4);
            Items = new RowHeight[count];
            for (int i = 0; i < count; i++)
                Items[i].Height = rr.ReadFloat();
        }
    }

    // A row of the structure: corner cells, header cells and the body row cells it shows.
    public class TablixRow : RplContainerRec
    {
        public const byte c_Corner = 0;
        public const byte c_RowColumnHeader = 1;
        public const byte c_BodyRowCells = 2;

        private static readonly RecTable ChildTable = new RecTable();
        static TablixRow()
        {
            ChildTable.Add(c_Corner, () => new TablixCorner(), null);
            ChildTable.Add(c_RowColumnHeader, () => new TablixRowColumnHeader(), null);
            ChildTable.Add(c_BodyRowCells, () => new TablixBodyRowCells(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // A cell: the offset of its report item, its column and row, spans and state.
    public abstract class TablixCellBase : RplContainerRec
    {
        public const byte c_CellContent = 0;
        public const byte c_ColIndex = 1;
        public const byte c_RowIndex = 2;
        public const byte c_ColSpan = 3;
        public const byte c_RowSpan = 4;
        public const byte c_CellState = 5;

        protected static readonly RecTable CellTable = new RecTable();
        static TablixCellBase()
        {
            CellTable.Add(c_CellContent, () => new Int64Rec(), 0L);
            CellTable.Add(c_ColIndex, () => new Int32Rec(), -1);
            CellTable.Add(c_RowIndex, () => new Int32Rec(), -1);
            CellTable.Add(c_ColSpan, () => new Int32Rec(), 1);
            CellTable.Add(c_RowSpan, () => new Int32Rec(), 1);
            CellTable.Add(c_CellState, () => new EnumRec<ItemState>(), ItemState.None);
        }

        protected override RecTable Table
        {
            get { return CellTable; }
        }
    }

    public class TablixCorner : TablixCellBase { }
    public class TablixBodyCell : TablixCellBase { }

    public class TablixRowColumnHeader : TablixCellBase
    {
        public const byte c_RowHeaderRowOrder = 6;

        private static readonly RecTable ChildTable = new RecTable();
        static TablixRowColumnHeader()
        {
            ChildTable.Add(CellTable);
            ChildTable.Add(c_RowHeaderRowOrder, () => new StringRec(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // The offset of the body row whose cells a structure row shows.
    public class TablixBodyRowCells : RplRec
    {
        public long Offset;

        protected override void Read(RplReader rr)
        {
            Offset = rr.ReadInt64();
        }
    }

    // A body row: its offset, its row index, and its cells (each 0x00 and a cell) up to 0xFF.
    public class TablixBodyRow : RplRec
    {
        public long Offset;
        public int RowIndex;
        public List<TablixBodyCell> Cells = new List<TablixBodyCell>();

        protected override void Read(RplReader rr)
        {
            Offset = rr.Offset - 1;
            RowIndex = rr.ReadInt32();
            for (byte t = rr.ReadByte(); t != 0xff; t = rr.ReadByte())
            {
                if (t != 0)
                    throw RplReader.CreateUnexpectedRecordException(t, 0, 0xff);
                var cell = new TablixBodyCell { RecType = t };
                cell.ReadRec(rr);
                Cells.Add(cell);
            }
        }
    }

    #endregion

    #region pages

    public abstract class PageContentBase : RplContainerRec { }

    // A page of an RPL 10.3 stream: the page (its properties, header and footer), the body area, and the measurements
    // of the body area, header and footer, in that order.
    public class PageContent_10_3 : PageContentBase
    {
        public const byte c_Page = 1;
        public const byte c_PageDef = 3;
        public const byte c_Measurements = RplRec.c_Measurements;
        public const byte c_BodyArea = 17;

        private static readonly RecTable ChildTable = new RecTable();
        static PageContent_10_3()
        {
            ChildTable.Add(c_PageDef, () => new Page(), null);
            ChildTable.Add(c_BodyArea, () => new BodyAreaElement(), null);
            ChildTable.Add(c_Measurements, () => new Measurements(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // A page of an RPL 10.6 stream: the page and its report sections.
    public class PageContent_10_6 : PageContentBase
    {
        public const byte c_Section = 20;

        private static readonly RecTable ChildTable = new RecTable();
        static PageContent_10_6()
        {
            ChildTable.Add(PageContent_10_3.c_PageDef, () => new Page(), null);
            ChildTable.Add(c_Section, () => new ReportSection(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // A report section of a 10.6 page: as a 10.3 page's body area, header, footer and their measurements.
    public class ReportSection : ReportElementBase
    {
        private static readonly RecTable ChildTable = new RecTable();
        static ReportSection()
        {
            ChildTable.Add(PageContent_10_3.c_BodyArea, () => new BodyAreaElement(), null);
            ChildTable.Add(Page.c_PageHeader, () => new PageHeaderElement(), null);
            ChildTable.Add(Page.c_PageFooter, () => new PageFooterElement(), null);
            ChildTable.Add(c_Measurements, () => new Measurements(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    public class Page : RplContainerRec
    {
        public const byte c_PageHeader = 4;
        public const byte c_PageFooter = 5;

        private static readonly RecTable ChildTable = new RecTable();
        static Page()
        {
            ChildTable.Add(PageContent_10_3.c_Page, () => new PageProperties(), null);
            ChildTable.Add(c_PageHeader, () => new PageHeaderElement(), null);
            ChildTable.Add(c_PageFooter, () => new PageFooterElement(), null);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    // A page's size and margins (floats, millimetres) and its watermark style.
    public class PageProperties : RplContainerRec
    {
        public const byte c_WatermarkStyle = 6;
        public const byte c_PageHeight = 16;
        public const byte c_PageWidth = 17;
        public const byte c_MarginTop = 18;
        public const byte c_MarginLeft = 19;
        public const byte c_MarginBottom = 20;
        public const byte c_MarginRight = 21;

        private static readonly RecTable ChildTable = new RecTable();
        static PageProperties()
        {
            ChildTable.Add(c_WatermarkStyle, () => new Style(), null);
            for (byte i = c_PageHeight; i <= c_MarginRight; i++)
                ChildTable.Add(i, () => new FloatRec(), 0f);
        }

        protected override RecTable Table
        {
            get { return ChildTable; }
        }
    }

    #endregion
}
