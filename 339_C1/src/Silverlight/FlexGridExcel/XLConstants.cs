/*
 * Holds the element names, attribute names, attribute values and package file names that XLCell,
 * XLCellFormat and XLColumn read and write. Element names are joined to XLWorkbook.SheetNS, and
 * attribute names are used without a namespace. Several constants share one string, so each must
 * be used in its own role.
 */
namespace C1.Silverlight.FlexGridExcel
{
  /// <summary>
  /// Defines constants for XML parsing and XLWorkbook generation.
  /// </summary>
  internal class XLConstants
  {
      public const string APPLY_FONT = "applyFont";
      public const string APPLY_NUMBER_FORMAT = "applyNumberFormat";
      public const string BEST_FIT = "bestFit";
      public const string BOLD = "b";
      /// <summary>
      /// Same "b" as BOLD. XLCell writes it as the DATA_TYPE value and stores the flag as "1" or
      /// "0" in a CELL_VALUE element.
      /// </summary>
      public const string BOOLEAN = "b";
      public const string CELL = "c";
      public const string CELL_FORMAT = "xf";
      public const string CELL_FORMATS = "cellXfs";
      public const string CELL_VALUE = "v";
      public const string COLOR = "color";
      public const string COLUMN = "col";
      public const string COLUMNS = "cols";
      public const string COUNT = "count";
      public const string CUSTOM_WIDTH = "customWidth";
      /// <summary>
      /// Also "t", like TEXT. DATA_TYPE is an attribute on a cell, while TEXT is an element nested
      /// inside RICH_TEXT_INLINE.
      /// </summary>
      public const string DATA_TYPE = "t";
      public const string FAMILY = "family";
      public const string FONT = "font";
      public const string FONTS = "fonts";
      public const string FONT_ID = "fontId";
      public const string FORMAT_CODE = "formatCode";
      public const string FORMULA = "f";
      public const string HEIGHT = "ht";
      public const string HIDDEN = "hidden";
      public const string ID = "id";
      /// <summary>
      /// XLCell writes this as the DATA_TYPE value for strings and for any unmatched value type,
      /// nesting the text under RICH_TEXT_INLINE and TEXT.
      /// </summary>
      public const string INLINE_STRING = "inlineStr";
      public const string UPPER_ID = "Id";
      public const string MIN = "min";
      public const string MAX = "max";
      public const string NAME = "name";
      public const string NUMBER = "n";
      public const string NUMBER_FORMAT = "numFmt";
      public const string NUMBER_FORMAT_ID = "numFmtId";
      public const string NUMBER_FORMATS = "numFmts";
      public const string OUTLINE_LEVEL = "outlineLevel";
      public const string OUTLINE_PROPERTIES = "outlinePr";
      public const string REFERENCE = "r";
      public const string RELATIONSHIP = "Relationship";
      public const string RICH_TEXT_INLINE = "is";
      public const string ROW = "row";
      public const string SCHEME = "scheme";
      /// <summary>
      /// XLCell.IsSharedString compares this with the DATA_TYPE attribute. STYLE has the same "s"
      /// but is itself the attribute holding the style index.
      /// </summary>
      public const string SHARED_STRING = "s";
      public const string SHARED_STRING_TABLE = "sst";
      public const string SHARED_STRINGS_FILE_NAME = "sharedStrings.xml";
      public const string SHEET = "sheet";
      public const string SHEET_DATA = "sheetData";
      public const string SHEET_PROPERTIES = "sheetPr";
      public const string SIZE = "sz";
      public const string STRING_ITEM = "si";
      public const string STYLE = "s";
      public const string STYLES_FILE_NAME = "styles.xml";
      public const string SUMMARY_BELOW = "summaryBelow";
      public const string TARGET = "Target";
      public const string TEXT = "t";
      public const string VALUE = "value";
      public const string WIDTH = "width";
      public const string WORKBOOK_FILE_NAME = "workbook.xml";
      public const string WORKBOOK_RELATIONS_FILE_NAME = "workbook.xml.rels";
  }
}
