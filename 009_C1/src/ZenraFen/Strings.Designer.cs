namespace C1.ZenraFen
{
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    public static class Strings
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager
        {
            get => _resourceManager;
            set => _resourceManager = value;
        }

        public static CultureInfo UICulture => CultureInfo.CurrentUICulture;

        /// <summary>Looks up a localized string similar to Cannot save book without any visible sheets..</summary>
        public static string CannotSaveWithoutSheets => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save book without any visible sheets.");


        /// <summary>Looks up a localized string similar to Cannot save empty book (need at least one sheet)..</summary>
        public static string CannotSaveEmptyBook => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save empty book (need at least one sheet).");


        /// <summary>Looks up a localized string similar to Cannot seek to end of stream..</summary>
        public static string CannotSeekToEndOfStream => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot seek to end of stream.");


        /// <summary>Looks up a localized string similar to Cannot set stream length..</summary>
        public static string CannotSetStreamLength => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot set stream length.");


        /// <summary>Looks up a localized string similar to Column belongs to another sheet..</summary>
        public static string ColumnFromOtherSheet => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Column belongs to another sheet.");


        /// <summary>Looks up a localized string similar to Column is already a member of this sheet..</summary>
        public static string ColumnAlreadyInSheet => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Column is already a member of this sheet.");


        /// <summary>Looks up a localized string similar to Row belongs to another sheet..</summary>
        public static string RowFromOtherSheet => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Row belongs to another sheet.");


        /// <summary>Looks up a localized string similar to Row is already a member of this sheet..</summary>
        public static string RowAlreadyInSheet => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Row is already a member of this sheet.");


        /// <summary>Looks up a localized string similar to Sheet belongs to another book..</summary>
        public static string SheetFromOtherBook => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sheet belongs to another book.");


        /// <summary>Looks up a localized string similar to Sheet is already a member of this book..</summary>
        public static string SheetAlreadyInBook => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sheet is already a member of this book.");


        /// <summary>Looks up a localized string similar to Sheet names must be unique..</summary>
        public static string DuplicateSheetName => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sheet names must be unique.");


        /// <summary>Looks up a localized string similar to This sheet name is already in use..</summary>
        public static string SheetNameInUse => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "This sheet name is already in use.");


        /// <summary>Looks up a localized string similar to Failed to create storage file..</summary>
        public static string CannotCreateStorageFile => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to create storage file.");


        /// <summary>Looks up a localized string similar to Failed to create stream..</summary>
        public static string CannotCreateStream => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to create stream.");


        /// <summary>Looks up a localized string similar to Failed to open storage file..</summary>
        public static string CannotOpenStorageFile => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to open storage file.");


        /// <summary>Looks up a localized string similar to Failed to create storage stream..</summary>
        public static string CannotCreateStorageStream => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to create storage stream.");


        /// <summary>Looks up a localized string similar to Failed to open stream..</summary>
        public static string CannotOpenStream => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Failed to open stream.");


        /// <summary>Looks up a localized string similar to Invalid file format..</summary>
        public static string InvalidFileFormat => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid file format.");


        /// <summary>Looks up a localized string similar to Invalid parameter in XLSheet ctor ('book' must be non-null)..</summary>
        public static string BadParamInSheetCtor => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid parameter in XLSheet ctor ('book' must be non-null).");


        /// <summary>Looks up a localized string similar to Invalid parameter in XLStyle ctor ('book' must be non-null)..</summary>
        public static string BadParamInStyleCtor => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid parameter in XLStyle ctor ('book' must be non-null).");


        /// <summary>Looks up a localized string similar to This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \ or ?..</summary>
        public static string InvalidSheetName => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \\ or ?.");


        /// <summary>Looks up a localized string similar to Maximum number of columns exceeded ({0:N0})..</summary>
        public static string TooManyColsFmt => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum number of columns exceeded ({0:N0}).");


        /// <summary>Looks up a localized string similar to Maximum number of rows exceeded ({0:N0})..</summary>
        public static string TooManyRowsFmt => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum number of rows exceeded ({0:N0}).");


        /// <summary>Looks up a localized string similar to This file cannot be read because it is password-protected..</summary>
        public static string FilePasswordProtected => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "This file cannot be read because it is password-protected.");


        /// <summary>Looks up a localized string similar to Sheet &apos;{0}&apos; not found..</summary>
        public static string SheetNotFoundFmt => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sheet '{0}' not found.");


        /// <summary>Looks up a localized string similar to Graphic canvas shape is already a member of this sheet..</summary>
        public static string ShapeAlreadyInSheet => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Graphic canvas shape is already a member of this sheet.");


        /// <summary>Looks up a localized string similar to Invalid Excel OpenXml file (*.xlsx)..</summary>
        public static string BadOpenXmlFile => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid Excel OpenXml file (*.xlsx).");


        /// <summary>Looks up a localized string similar to Cannot save this book using this format, it has too many styles..</summary>
        public static string CannotSaveBookTooManyStyles => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save this book using this format, it has too many styles.");


        /// <summary>Looks up a localized string similar to Cannot save this book using this format, at least one sheet has too many rows..</summary>
        public static string CannotSaveBookTooManyRows => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save this book using this format, at least one sheet has too many rows.");


        /// <summary>Looks up a localized string similar to Cannot save this book using this format, at least one sheet has too many columns..</summary>
        public static string CannotSaveBookTooManyCols => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save this book using this format, at least one sheet has too many columns.");


        /// <summary>Looks up a localized string similar to Negative starting index of cell range..</summary>
        public static string NegativeStartIndexOfCellRange => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Negative starting index of cell range.");


        /// <summary>Looks up a localized string similar to Maximum number of sheets exceeded (32767)..</summary>
        public static string MaxNoOfSheetsExceeded => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum number of sheets exceeded (32767).");


        /// <summary>Looks up a localized string similar to This named range is already a member of this workbook..</summary>
        public static string NamedRangeAlreadyInBook => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "This named range is already a member of this workbook.");


        /// <summary>Looks up a localized string similar to The workbook must be loaded prior to loading the workseets using the C1XLBook.Load() method..</summary>
        public static string WorkbookMustBeLoaded => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The workbook must be loaded prior to loading the workseets using the C1XLBook.Load() method.");


        /// <summary>Looks up a localized string similar to Bad format run data length ({0})..</summary>
        public static string BadFormatRunDataLenFmt => C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bad format run data length ({0}).");

    }
}
