using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;
using C1.Win.Localization;

namespace C1.ZenraFen
{
    /// <summary>
    /// Localization strings.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Null until a caller assigns one.
        /// </summary>
        static ResourceManager _manager;

        /// <summary>
        /// Gets or sets the <see cref="ResourceManager"/> to use for looking up localized string resources.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        /// <summary>
        /// The UI culture for string localization
        /// </summary>
        public static CultureInfo UICulture
        {
            // Unlike DesignStrings, this is not cached, so each lookup follows the current
            // thread's UI culture.
            get { return CultureInfo.CurrentUICulture; }
        }

        #region Properties

        /// <summary>
        /// Looks up a localized string for 'Cannot save book without any visible sheets.'.
        /// </summary>
        public static string CannotSaveWithoutSheets
        {
            // Every getter passes its own method so the lookup key is the property name, with the
            // English text as fallback.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save book without any visible sheets."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Cannot save empty book (need at least one sheet).'.
        /// </summary>
        public static string CannotSaveEmptyBook
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save empty book (need at least one sheet)."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Cannot seek to end of stream.'.
        /// </summary>
        public static string CannotSeekToEndOfStream
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot seek to end of stream."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Cannot set stream length.'.
        /// </summary>
        public static string CannotSetStreamLength
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot set stream length."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Column belongs to another sheet.'.
        /// </summary>
        public static string ColumnFromOtherSheet
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Column belongs to another sheet."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Column is already a member of this sheet.'.
        /// </summary>
        public static string ColumnAlreadyInSheet
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Column is already a member of this sheet."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Row belongs to another sheet.'.
        /// </summary>
        public static string RowFromOtherSheet
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Row belongs to another sheet."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Row is already a member of this sheet.'.
        /// </summary>
        public static string RowAlreadyInSheet
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Row is already a member of this sheet."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Sheet belongs to another book.'.
        /// </summary>
        public static string SheetFromOtherBook
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sheet belongs to another book."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Sheet is already a member of this book.'.
        /// </summary>
        public static string SheetAlreadyInBook
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sheet is already a member of this book."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Sheet names must be unique.'.
        /// </summary>
        public static string DuplicateSheetName
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sheet names must be unique."); }
        }

        /// <summary>
        /// Looks up a localized string for 'This sheet name is already in use.'.
        /// </summary>
        public static string SheetNameInUse
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "This sheet name is already in use."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Failed to create storage file.' (compound file).
        /// </summary>
        public static string CannotCreateStorageFile
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to create storage file."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Failed to create stream.' (within compound file).
        /// </summary>
        public static string CannotCreateStream
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to create stream."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Failed to open storage file.' (compound file).
        /// </summary>
        public static string CannotOpenStorageFile
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to open storage file."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Failed to create storage stream.' (within compound file).
        /// </summary>
        public static string CannotCreateStorageStream
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to create storage stream."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Failed to open stream.' (within compound file).
        /// </summary>
        public static string CannotOpenStream
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to open stream."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Invalid file format.'.
        /// </summary>
        public static string InvalidFileFormat
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid file format."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Invalid parameter in XLSheet ctor ('book' must be non-null).'.
        /// </summary>
        public static string BadParamInSheetCtor
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid parameter in XLSheet ctor ('book' must be non-null)."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Invalid parameter in XLStyle ctor ('book' must be non-null).'.
        /// </summary>
        public static string BadParamInStyleCtor
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid parameter in XLStyle ctor ('book' must be non-null)."); }
        }

        /// <summary>
        /// Looks up a localized string for 'This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \ or ?.'.
        /// </summary>
        public static string InvalidSheetName
        {
            // The doubled backslash in the C# literal yields a single backslash in the message.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \\ or ?."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Maximum number of columns exceeded ({0:N0}).'.
        /// </summary>
        public static string TooManyColsFmt
        {
            // A format string: the caller supplies the column limit as {0}, and N0 prints it with
            // digit grouping and no decimals.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum number of columns exceeded ({0:N0})."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Maximum number of rows exceeded ({0:N0}).'.
        /// </summary>
        public static string TooManyRowsFmt
        {
            // A format string: the caller supplies the row limit as {0}, and N0 prints it with
            // digit grouping and no decimals.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum number of rows exceeded ({0:N0})."); }
        }

        /// <summary>
        /// Looks up a localized string for 'This file cannot be read because it is password-protected.'.
        /// </summary>
        public static string FilePasswordProtected
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "This file cannot be read because it is password-protected."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Sheet '{0}' not found.'.
        /// </summary>
        public static string SheetNotFoundFmt
        {
            // A format string: {0} is the name of the sheet that was not found.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sheet '{0}' not found."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Graphic canvas shape is already a member of this sheet.'.
        /// </summary>
        public static string ShapeAlreadyInSheet
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Graphic canvas shape is already a member of this sheet."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Invalid Excel OpenXml file (*.xlsx).'.
        /// </summary>
        public static string BadOpenXmlFile
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid Excel OpenXml file (*.xlsx)."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Cannot save this book using this format, it has too many styles.'.
        /// </summary>
        public static string CannotSaveBookTooManyStyles
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save this book using this format, it has too many styles."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Cannot save this book using this format, at least one sheet has too many rows.'.
        /// </summary>
        public static string CannotSaveBookTooManyRows
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save this book using this format, at least one sheet has too many rows."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Cannot save this book using this format, at least one sheet has too many columns.'.
        /// </summary>
        public static string CannotSaveBookTooManyCols
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save this book using this format, at least one sheet has too many columns."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Negative starting index of cell range.'.
        /// </summary>
        public static string NegativeStartIndexOfCellRange
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Negative starting index of cell range."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Maximum number of sheets exceeded (32767).'.
        /// </summary>
        public static string MaxNoOfSheetsExceeded
        {
            // The 32767 limit is part of the message text itself, not taken from a format
            // argument.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum number of sheets exceeded (32767)."); }
        }

        /// <summary>
        /// Looks up a localized string for 'This named range is already a member of this workbook.'.
        /// </summary>
        public static string NamedRangeAlreadyInBook
        {
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "This named range is already a member of this workbook."); }
        }

        /// <summary>
        /// Looks up a localized string for 'The workbook must be loaded prior to loading the worksheets using the C1XLBook.Load() method.'.
        /// </summary>
        public static string WorkbookMustBeLoaded
        {
            // The fallback text is spelled "workseets", unlike the summary above; any resource key
            // or test that matches this text has to use the exact spelling.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The workbook must be loaded prior to loading the workseets using the C1XLBook.Load() method."); }
        }

        /// <summary>
        /// Looks up a localized string for 'Bad format run data length ({0}).'.
        /// </summary>
        public static string BadFormatRunDataLenFmt
        {
            // A format string: {0} is the offending data length.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bad format run data length ({0})."); }
        }

        #endregion
    } // class Strings
} // namespace C1.ZenraFen
