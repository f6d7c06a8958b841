// Written from the callers in src/ZenraFen (the workbook writer's enums, in no built part): the record numbers are
// the BIFF8 record types of the Excel binary file format, the OBJ sub-record ids (ft) and BOF substream types from
// the same format, the shape types from the Office drawing (Escher) format.
namespace C1.ZenraFen
{
    internal enum RecordType : ushort { AUTOFILTER = 0x9e, AUTOFILTERINFO = 0x9d, BLANK = 0x201, BOF = 0x809, Bof = 0x809, BOOLERR = 0x205, BOTTOMMARGIN = 0x29, BottomMargin = 0x29, BOUNDSHEET8 = 0x85, BookExt = 0x863, CF = 0x1b1, COLBREAK = 0x1a, COLINFO = 0x7d, CONDFMT = 0x1b0, CONTINUEFRT11 = 0x875, Continue = 0x3c, DBQUERYEXT = 0x803, DEFAULTROWHEIGHT = 0x225, DEFCOLWIDTH = 0x55, DIMENSIONS = 0x200, DROPDOWNOBJIDS = 0x874, EOF = 0xa, Eof = 0xa, EXTSTRING = 0x804, FEAT11 = 0x872, FEATHDR = 0x867, FEATHDR11 = 0x871, FILTERMODE = 0x9b, FOOTER = 0x15, Footer = 0x15, FORMULA = 0x6, Gridset = 0x82, HCENTER = 0x83, HCenter = 0x83, HEADER = 0x14, Header = 0x14, HLINK = 0x1b8, bgc = 0x1b8, HLINKTOOLTIP = 0x800, IMDATA = 0x7f, ImageData = 0x7f, LABEL = 0x204, LABELSST = 0xfd, LEFTMARGIN = 0x26, LeftMargin = 0x26, MERGECELLS = 0xe5, MSODRAWING = 0xec, MsoDrawing = 0xec, MSODRAWINGGROUP = 0xeb, MsoDrawingGroup = 0xeb, MSODRAWINGSELECTION = 0xed, MsoDrawingSelection = 0xed, MULBLANK = 0xbe, MULRK = 0xbd, NOTE = 0x1c, Note = 0x1c, NUMBER = 0x203, OBJ = 0x5d, Obj = 0x5d, OBJPROTECT = 0x63, PANE = 0x41, PARAMQRY = 0xdc, PRINTGRIDLINES = 0x2b, PrintGridlines = 0x2b, PRINTHEADERS = 0x2a, PrintHeaders = 0x2a, PROTECT = 0x12, QSI = 0x1ad, QSIF = 0x807, QSIR = 0x806, QSISXTAG = 0x802, RIGHTMARGIN = 0x27, RightMargin = 0x27, RK = 0x27e, ROW = 0x208, Row = 0x208, ROWBREAK = 0x1b, SCENPROTECT = 0xdd, SETUP = 0xa1, Setup = 0xa1, SST = 0xfc, STANDARDWIDTH = 0x99, SXSTRING = 0xcd, TOPMARGIN = 0x28, TopMargin = 0x28, TXO = 0x1b6, TextObject = 0x1b6, Txo = 0x1b6, TXTQUERY = 0x805, VCENTER = 0x84, VCenter = 0x84, WINDOW2_BIFF8 = 0x23e, WSBOOL = 0x81, WsBool = 0x81, XF = 0xe0, bgd = 0x31, FONT = 0x31, FORMAT = 0x41e, CODEPAGE = 0x42, WINDOW1 = 0x3d, DATEMODE = 0x22, STYLE = 0x293, EXTSST = 0xff }
    internal enum PropertyId { End = 0x0, Macro = 0x4, Button = 0x5, Gmo = 0x6, Cbls = 0xa, Rbo = 0xb, Sbs = 0xc, Notes = 0xd, SbsFormula = 0xe, GboData = 0xf, EdoData = 0x10, RboData = 0x11, CblsData = 0x12, LbsData = 0x13, CblsFormula = 0x14, Cmo = 0x15 }
    internal enum ObjectKind { Picture = 0x8 }
    internal enum BofType { WORKBOOK = 0x5, WORKSHEET = 0x10 }
    internal enum ShapeType { NotPrimitive = 0x0, Rectangle = 0x1, RoundRectangle = 0x2, Line = 0x14, LINE = 0x14, PictureFrame = 0x4b, EMF = 0x4b, HostControl = 0xc9, CHECKBOX = 0xc9, TextBox = 0xca, TEXT_BOX = 0xca, COMBOBOX = 0xcb }
    internal enum AnchorType { TWO_CELL = 0x0, ONE_CELL = 0x2, FreeFloating = 0x3 }
    internal enum VerticalAlignment { Undefined = -1, General = 0x0, Left = 0x1, Center = 0x2, Right = 0x3, Justify = 0x5, outofmargin = -2 }
    internal enum HorizontalAlignment2 { Undefined = -1, Top = 0x0, Center = 0x1, Bottom = 0x2, screenUnknownRes = -2 }
    internal enum BorderWeight { None = 0x0, Thin = 0x1, Medium = 0x2, Thick = 0x5 }
    internal enum FillPattern { None = 0x0, Solid = 0x1, bgTransparent = -1 }
    internal enum TextOrientation { Horizontal = 0x0, Rotate90 = 0x5a, rotate90 = 0x5a, Rotate180 = 0xb4, rotate270 = 0x10e, noflip = -1 }
    internal enum StyleFlags { feNumberFormat = 0x4, feFont = 0x8, feFormatAlignment = 0x10, feBorder = 0x20, fePattern = 0x40, feProtection = 0x80 }
    internal enum FillStyleMode { txTransparent = 0x0 }
    internal enum CellAlignment { error = -1, Default = 0x0, LeftTop = 0x1, CenterTop = 0x2, RightTop = 0x3, JustifyTop = 0x4, LeftMiddle = 0x5, CenterMiddle = 0x6, RightMiddle = 0x7, JustifyMiddle = 0x8, LeftBottom = 0x9, CenterBottom = 0xa, RightBottom = 0xb, JustifyBottom = 0xc, hcenter = 0xd, hright = 0xe, justifyCenter = 0xf, justifyRight = 0x10, distJustify = 0x11 }
    internal enum ImagePlacement { NONE = 0x0, CROP = 0x1, ADJUST = 0x2 }
    internal enum ImageScaling { NONE = 0x0, CELL = 0x1, SCALE = 0x2 }
    internal enum DiagonalDirection { None = 0x0, Forward = 0x1, Backward = 0x2 }
    internal enum ShadowMode { None = 0x0 }
    internal enum LineDashStyle { Solid = 0x0 }
    internal enum ArrowHeadStyle { None = 0x0 }
    internal enum FillFormat { None = 0x0 }
}
