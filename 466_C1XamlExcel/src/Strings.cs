/*
 * Holds the fixed English message texts for the library's exceptions as static read-only
 * properties, each getter returning the same string literal on every call. Properties whose names
 * end in Fmt are composite format strings with a {0} placeholder, which must be filled through
 * string.Format or a similar call before use. The rest are complete messages, and nothing here
 * localizes or varies the text.
 */
namespace C1.Xaml.Excel
{
    internal static class Strings
    {
        #region Exception strings

        /// <summary>
        /// Covers a book that has sheets but none of them visible, unlike CannotSaveEmptyBook,
        /// which covers a book with no sheets at all.
        /// </summary>
        public static string CannotSaveWithoutSheets 
        { 
            get { return "Cannot save book without any visible sheets."; } 
        }

        public static string CannotSaveEmptyBook 
        { 
            get { return "Cannot save empty book (need at least one sheet)."; } 
        }

        public static string CannotSeekToEndOfStream 
        { 
            get { return "Cannot seek to end of stream."; } 
        }

        public static string CannotSetStreamLength 
        { 
            get { return "Cannot set stream length."; } 
        }

        /// <summary>
        /// The column, row and sheet messages come in pairs: one for an item owned by another
        /// container, and one for an item already in this container.
        /// </summary>
        public static string ColumnFromOtherSheet   
        { 
            get { return "Column belongs to another sheet."; } 
        }

        public static string ColumnAlreadyInSheet   
        { 
            get { return "Column is already a member of this sheet."; } 
        }

        public static string RowFromOtherSheet   
        { 
            get { return "Row belongs to another sheet."; } 
        }

        public static string RowAlreadyInSheet   
        { 
            get { return "Row is already a member of this sheet."; } 
        }

        public static string SheetFromOtherBook     
        { 
            get { return "Sheet belongs to another book."; } 
        }

        public static string SheetAlreadyInBook     
        { 
            get { return "Sheet is already a member of this book."; } 
        }

        public static string DuplicateSheetName     
        { 
            get { return "Sheet names must be unique."; } 
        }

        public static string SheetNameInUse         
        { 
            get { return "This sheet name is already in use."; } 
        }

        public static string CannotCreateStorageFile 
        { 
            get { return "Failed to create storage file."; } 
        }

        public static string CannotCreateStream 
        { 
            get { return "Failed to create stream."; } 
        }

        public static string CannotOpenStorageFile 
        { 
            get { return "Failed to open storage file."; } 
        }

        public static string CannotCreateStorageStream 
        { 
            get { return "Failed to create storage stream."; } 
        }

        public static string CannotOpenStream 
        { 
            get { return "Failed to open stream."; } 
        }

        public static string InvalidFileFormat 
        { 
            get { return "Invalid file format."; } 
        }

        /// <summary>
        /// The constructor messages name XLSheet and XLStyle literally and give a null book
        /// parameter as the cause.
        /// </summary>
        public static string BadParamInSheetCtor 
        { 
            get { return "Invalid parameter in XLSheet ctor ('book' must be non-null)."; } 
        }

        public static string BadParamInStyleCtor 
        { 
            get { return "Invalid parameter in XLStyle ctor ('book' must be non-null)."; } 
        }

        public static string InvalidSheetName       
        { 
            // The doubled backslash in the literal yields one backslash in the text, so the listed
            // forbidden characters are colon, asterisk, both square brackets, slash, backslash and
            // question mark, and the length is given as 1 to 31 characters.
            get { return "This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \\ or ?."; } 
        }

        public static string TooManyColsFmt 
        { 
            // The {0:N0} specifier formats the limit as a number with group separators and no
            // decimals under the current culture, so 16384 renders as 16,384 in en-US.
            get { return "Maximum number of columns exceeded ({0:N0})."; } 
        }

        public static string TooManyRowsFmt 
        { 
            get { return "Maximum number of rows exceeded ({0:N0})."; } 
        }

        public static string FilePasswordProtected  
        { 
            get { return "This file cannot be read because it is password-protected."; } 
        }

        public static string SheetNotFoundFmt       
        { 
            // The {0} placeholder takes the sheet name and is wrapped in single quotes in the
            // message.
            get { return "Sheet '{0}' not found."; } 
        }

        public static string ShapeAlreadyInSheet
        {
            get { return "Graphic canvas shape is already a member of this sheet."; }
        }

        public static string BadOpenXmlFile
        {
            get { return "Invalid Excel OpenXml file (*.xlsx)."; }
        }

        /// <summary>
        /// The three CannotSaveBook messages describe a save in a chosen format whose limits on
        /// styles, rows or columns the book exceeds.
        /// </summary>
        public static string CannotSaveBookTooManyStyles
        {
            get { return "Cannot save this book using this format, it has too many styles."; }
        }

        public static string CannotSaveBookTooManyRows
        {
            get { return "Cannot save this book using this format, at least one sheet has too many rows."; }
        }

        public static string CannotSaveBookTooManyCols
        {
            get { return "Cannot save this book using this format, at least one sheet has too many columns."; }
        }

        public static string NegativeStartIndexOfCellRange
        {
            get { return "Negative starting index of cell range."; }
        }
        
        public static string MaxNoOfSheetsExceeded
        {
            // The 32767 limit is written into the text itself rather than supplied through a
            // placeholder.
            get { return "Maximum number of sheets exceeded (32767)."; }
        }

        public static string NamedRangeAlreadyInBook
        {
            get { return "This named range is already a member of this workbook."; }
        }

        public static string WorkbookMustBeLoaded
        {
            get { return "The workbook must be loaded prior to loading the workseets using the C1XLBook.Load() method."; }
        }

        public static string BadFormatRunDataLenFmt
        {
            // The {0} placeholder has no format specifier, so the length is inserted in its
            // default string form.
            get { return "Bad format run data length ({0})."; }
        }
        
        #endregion
    }
}
