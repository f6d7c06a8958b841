namespace C1.ZenraFen {
  /// <exclude/>
  internal enum BiffRecordType : ushort {
    /// <exclude/>
    Bof = 0x0809,
    /// <exclude/>
    Eof = 0x000A,
    /// <exclude/>
    Font = 0x0031,
    /// <exclude/>
    Format = 0x041E,
    /// <exclude/>
    Style = 0x0293,
    /// <exclude/>
    ExtendedFormat = 0x00E0,
    /// <exclude/>
    SharedStringTable = 0x00FC,
    /// <exclude/>
    Continue = 0x003C,
    /// <exclude/>
    BoundSheet = 0x0085,
    /// <exclude/>
    Dimensions = 0x0200,
    /// <exclude/>
    DefaultRowHeight = 0x0225,
    /// <exclude/>
    DefaultColumnWidth = 0x0055,
    /// <exclude/>
    StandardWidth = 0x0099,
    /// <exclude/>
    Row = 0x0208,
    /// <exclude/>
    ColumnInfo = 0x007D,
    /// <exclude/>
    LabelSst = 0x00FD,
    /// <exclude/>
    Number = 0x0203,
    /// <exclude/>
    RK = 0x027E,
    /// <exclude/>
    MulRK = 0x00BD,
    /// <exclude/>
    MulBlank = 0x00BE,
    /// <exclude/>
    Formula = 0x0006,
    /// <exclude/>
    SharedFormula = 0x04BC,
    /// <exclude/>
    Blank = 0x0201,
    /// <exclude/>
    BoolErr = 0x0205,
    /// <exclude/>
    Label = 0x0204,
    /// <exclude/>
    Palette = 0x0092,
    /// <exclude/>
    String = 0x0207,
    /// <exclude/>
    MergedCells = 0x00E5,
    /// <exclude/>
    Hyperlink = 0x01B8,
    /// <exclude/>
    WriteAccess = 0x005C,
    /// <exclude/>
    Protect = 0x0012,
    /// <exclude/>
    ObjectProtect = 0x0063,
    /// <exclude/>
    ScenarioProtect = 0x00DD,
    /// <exclude/>
    PrintHeaders = 0x002A,
    /// <exclude/>
    PrintGridlines = 0x002B,
    /// <exclude/>
    GridSet = 0x0082,
    /// <exclude/>
    Header = 0x0014,
    /// <exclude/>
    Footer = 0x0015,
    /// <exclude/>
    HorizontalCenter = 0x0083,
    /// <exclude/>
    VerticalCenter = 0x0084,
    /// <exclude/>
    WsBool = 0x0081,
    /// <exclude/>
    LeftMargin = 0x0026,
    /// <exclude/>
    RightMargin = 0x0027,
    /// <exclude/>
    TopMargin = 0x0028,
    /// <exclude/>
    BottomMargin = 0x0029,
    /// <exclude/>
    PageSetup = 0x00A1,
    /// <exclude/>
    Scl = 0x00A0,
    /// <exclude/>
    Window1 = 0x003D,
    /// <exclude/>
    Window2 = 0x023E,
    /// <exclude/>
    Selection = 0x001D,
    /// <exclude/>
    Pane = 0x0041,
    /// <exclude/>
    FilePass = 0x002F,
    /// <exclude/>
    Password = 0x0013,
    /// <exclude/>
    SupBook = 0x01AE,
    /// <exclude/>
    ExternCount = 0x0016,
    /// <exclude/>
    ExternSheet = 0x0017,
    /// <exclude/>
    ExternName = 0x0023,
    /// <exclude/>
    Xct = 0x0059,
    /// <exclude/>
    Crn = 0x005A,
    /// <exclude/>
    Name = 0x0018,
    /// <exclude/>
    Record0894 = 0x0894,
    /// <exclude/>
    AutoFilter = 0x009E,
    /// <exclude/>
    AutoFilterInfo = 0x009D,
    /// <exclude/>
    FilterMode = 0x009B,
    /// <exclude/>
    MsoDrawingGroup = 0x00EB,
    /// <exclude/>
    MsoDrawing = 0x00EC,
    /// <exclude/>
    MsoDrawingSelection = 0x00ED,
    /// <exclude/>
    Record0866 = 0x0866,
    /// <exclude/>
    ImageData = 0x007F,
    /// <exclude/>
    Obj = 0x005D,
    /// <exclude/>
    TextObject = 0x01B6,
    /// <exclude/>
    Note = 0x001C,
    /// <exclude/>
    HyperlinkTooltip = 0x0800,
    /// <exclude/>
    ConditionalFormat = 0x01B0,
    /// <exclude/>
    ConditionalFormatRule = 0x01B1,
    /// <exclude/>
    VerticalPageBreaks = 0x001A,
    /// <exclude/>
    HorizontalPageBreaks = 0x001B,
    /// <exclude/>
    Record01C0 = 0x01C0,
    /// <exclude/>
    RecalcId = 0x01C1,
    /// <exclude/>
    Record0805 = 0x0805,
    /// <exclude/>
    Record0863 = 0x0863,
    /// <exclude/>
    Record0876 = 0x0876,
    /// <exclude/>
    Record0877 = 0x0877,
    /// <exclude/>
    Record0871 = 0x0871,
    /// <exclude/>
    Record0872 = 0x0872,
    /// <exclude/>
    Record0874 = 0x0874,
    /// <exclude/>
    Record0875 = 0x0875,
    /// <exclude/>
    Record00CD = 0x00CD,
    /// <exclude/>
    Record00DC = 0x00DC,
    /// <exclude/>
    Record01AD = 0x01AD,
    /// <exclude/>
    Record0802 = 0x0802,
    /// <exclude/>
    Record0803 = 0x0803,
    /// <exclude/>
    Record0804 = 0x0804,
    /// <exclude/>
    Record0806 = 0x0806,
    /// <exclude/>
    Record0807 = 0x0807,
    /// <exclude/>
    Record080A = 0x080A,
    /// <exclude/>
    Record0862 = 0x0862,
    /// <exclude/>
    Date1904 = 0x0022
  }
}
