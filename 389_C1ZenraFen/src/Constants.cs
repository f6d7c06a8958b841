using System;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
	/// <summary>
	/// Binary workbook record type codes, as found in each record header. The values must match the
	/// file format exactly.
	/// </summary>
	internal enum BiffCode : ushort {
		UNKNOWN         = 0x0000,

		// Special Records
		BOF             = 0x0809,
		EOF             = 0x000A,
		FONT            = 0x0031,
		FORMAT          = 0x041E,
		STYLE           = 0x0293,
		XF              = 0x00E0,
		SST             = 0x00FC,
		CONTINUE        = 0x003C,
		BOUNDSHEET      = 0x0085,
		DIMENSIONS      = 0x0200,

		// Rows and Columns
		DEFROWHEIGHT    = 0x0225,
		DEFCOLWIDTH     = 0x0055,
		STANDARDWIDTH   = 0x0099,
		ROWINFO         = 0x0208,
		COLINFO         = 0x007D,

		// cells
		LABELSST        = 0x00FD, // index to a string in SST
		NUMBER          = 0x0203, // IEEE Double
		RK              = 0x027E, // RK Encoded Number
		MULRK           = 0x00BD, // Multiple adjacent RK values
		MULBLANK        = 0x00BE, // Multiple Blank cells
		FORMULA         = 0x0006, // cell formula
		SHRFMLA         = 0x04BC, // Shared Formula
		ARRAY           = 0x0221, // array formula
		TABLE           = 0x0236, // file data table
		BLANK           = 0x0201,
		BOOLERR         = 0x0205,
		LABEL           = 0x0204,
		PALETTE         = 0x0092,

		/// <summary>
		/// A string result record comes after the formula record whose cached value is text.
		/// </summary>
		STRINGRESULT    = 0x0207, // string value (following a formula value)
		MERGEDCELLS     = 0x00E5, // combination of adjacent cells
		HLINK           = 0x01B8,

		// Page Setup
		WRITEACCESS     = 0x005C,
		PROTECT         = 0x0012,
		OBJECTPROTECT   = 0x0063,
		SCENPROTECT     = 0x00DD,
		PRINTHEADERS    = 0x002A,
		PRINTGRIDLINES  = 0x002B,
		GRIDSET         = 0x0082,
		HEADER          = 0x0014,
		FOOTER          = 0x0015,
		HCENTER         = 0x0083,
		VCENTER         = 0x0084,
		WSBOOL          = 0x0081,
		LEFTMARGIN      = 0x0026,
		RIGHTMARGIN     = 0x0027,
		TOPMARGIN       = 0x0028,
		BOTTOMMARGIN    = 0x0029,
		HEADERFOOTER    = 0x089C,
		SETUP           = 0x00A1,
		SCL             = 0x00A0,

        //Theme
        CFEX            = 0x087B,
        XFCRC           = 0x087C,
 	   	XFEXT           = 0x087D,
        STYLEEXT        = 0x0892,
        THEME           = 0x0896,
     
      

        // Window
       	WINDOW1         = 0x003D,
       	WINDOW2         = 0x023E,
       	SELECTION       = 0x001D,
       	PANE            = 0x0041,

		// FileAccess
		FILEPASS        = 0x002F,
		PASSWORD        = 0x0013,

		//Links
		SUPBOOK         = 0x01AE,
		EXTERNCOUNT     = 0x0016,
		EXTERNSHEET     = 0x0017,
		EXTERNNAME      = 0x0023,
		XCT             = 0x0059,
		CRN             = 0x005A,

		//Names
		NAME            = 0x0018,
		NAMECOMMENT     = 0x0894,

		//AutoFilter
		AUTOFILTER      = 0x009E,
		AUTOFILTERINFO  = 0x009D,
		FILTERMODE      = 0x009B,

		// Drawing / MsOfficeDrawing Records
		MSODRAWINGGROUP   = 0x00EB,
		MSODRAWING        = 0x00EC,
		MSODRAWINGSELECTION = 0x00ED,
		MSODRAWINGEX      = 0x0866,
		HFPICTURE         = 0x0866,
		UNK_DRWGRPH_CONT  = 0x003C, // a drawing group continued in CONTINUE records
		UNK_DRWGRPH_CONT2 = 0x0812, // ... or in CONTINUEFRT records

		// Office drawing record types written inside the drawing records
		MSOFBTBSTORECONTAINER = 0xF001,
		MSOFBTSPGRCONTAINER = 0xF003,
		MSOFBTBSE         = 0xF007,
		MSOFBTSPGR        = 0xF009,
		MSOFBTSP          = 0xF00A,
		MSOFBTCLIENTTEXTBOX = 0xF00D,
		MSOFBTCLIENTANCHOR = 0xF010,
		MSOFBTCLIENTDATA  = 0xF011,
		IMDATA            = 0x007F,
		OBJ               = 0x005D,
		TXO               = 0x01B6,

		// Notes
		NOTE              = 0x001C,
		QUICKTIP          = 0x0800,

		// Queries
		QUERYTABLE        = 0x0878,

		CONDFMT           = 0x01B0,
		CF                = 0x01B1,

		VERTICALPAGEBREAK   = 0x001A,
		HORIZONTALPAGEBREAK = 0x001B,

		REFMODE           = 0x000F,
		CALCMODE          = 0x000D,
		GUTS              = 0x0080,

		//? Unknown
		UNK_1             = 0x01C0,
		UNK_2             = 0x01C1,
		UNK_4             = 0x0805,
		BOOKEXT           = 0x0863,


		UNK_XML_BOOK_2    = 0x0876, // olny in xml
		UNK_XML_SHEET_STYLE   = 0x0877, // only in xml

		UNK_XML_SHEET_1   = 0x0871,
		UNK_XML_SHEET_2   = 0x0872,
		UNK_XML_SHEET_3   = 0x0874,
		UNK_XML_SHEET_4   = 0x0875,


		UNK_DB_SHEET_1    = 0x00CD,
		UNK_DB_SHEET_2    = 0x00DC,
		UNK_DB_SHEET_3    = 0x01AD,
		UNK_DB_SHEET_4    = 0x0802,
		UNK_DB_SHEET_5    = 0x0803,
		UNK_DB_SHEET_6    = 0x0804,
		UNK_DB_SHEET_7    = 0x0806,
		UNK_DB_SHEET_8    = 0x0807,
		UNK_DB_SHEET_9    = 0x080A,

		// http://www.mp3-tech.ru/cgi/lang.cgi/ru/open_doc_book_microsoft_excel_97_file_structure_definition/4285
		DV                = 0x01BE,

		// http://www.mp3-tech.ru/cgi/lang.cgi/ru/open_doc_book_microsoft_excel_97_file_structure_definition/3927
		DVAL              = 0x01B2,

		// http://www.mp3-tech.ru/cgi/lang.cgi/ru/open_doc_book_microsoft_excel_97_file_structure_definition/4282
		SHEETEXT          = 0x0862,
		
		DATEMODE			= 0x0022,
		BITMAP				= 0x00e9
	};


#if !WINDOWS_UWP // the UWP workbook declares these in 466_C1XamlExcel/src/Types.cs
    public enum CompatibilityMode
    {
        Excel2003, Excel2007, NoLimits,
        // the binary format's name for the Excel 2003 limits (307's grid exporter)
        Biff8 = Excel2003
    }

    public enum CalculationMode
    {
        Manual, Auto, AutoNoTable
    }

    public enum ConsolidationFunction
    {
        Sum, Count, Average, Max, Min, Product, CountNums, StdDev, StdDevp, Var, Varp
    }

    /// <summary>
    /// Bit flags for formula records; several can be combined in one value.
    /// </summary>
    [Flags]
    internal enum FormulaFlags
    {
        RecalcAlways = 0x1,
        CalcOnOpen = 0x2,
        PartShared = 8,
        Array = 0x20,
        ArrayShared = 0x2000,
        DTR = 0x40000,
        DT2D = 0x80000,
        RowDeleted = 0x100000,
        ColumnDeleted = 0x200000
    }

    internal enum FormulaType
    {
        Cell, Shared, Array, ReArray, Table, NamedRange, DataValidation
    }

    [Flags]
    internal enum AttributeFlags : byte
    {
        /// <summary>
        /// All (0xfc) covers Format through Protection and leaves out Internal (1).
        /// </summary>
        Internal = 1,
        Format = 4,
        Font = 8,
        Align = 16,
        Border = 32,
        Background = 64,
        Protection = 128,
        None = 0,
        All = 0xfc
    }
#pragma warning restore 1591
#endif

    internal delegate void BiffProgressEventHandler(object sender, BiffProgressEventArgs e);
#if !WINDOWS_UWP

#pragma warning disable 1591
    /// <summary>
    /// Binary reading and writing in the tokens always reports Biff8 through Token.BiffVersion.
    /// </summary>
    public enum FileFormat
    {
        Biff8, OpaqueBiff8, OpenXml, OpenXmlTemplate, OpenXmlMacro, Csv,
        /// <summary>The binary format (Biff8), which a file of no other known type is read and written as.</summary>
        Default = Biff8
    }

    /// <summary>
    /// Names are kept because the member names themselves are used.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AnchorType : ushort
    {
        Default = 0x0000,
        Picture = 0x0002,
        Comment = 0x0003,
    }
#pragma warning restore 1591
#endif
}
