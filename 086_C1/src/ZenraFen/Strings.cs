using System.Text;
using C1.Win.Localization;

namespace C1.ZenraFen
{
    /// <summary>
    /// Contains all strings.
    /// </summary>
	public static class Strings 
	{
        /// <summary>
        /// Stays null until a caller assigns it; the lookups below do not read this field.
        /// </summary>
        static System.Resources.ResourceManager _manager;

        /// <summary>
        /// Gets or sets the ResourceManager for use in _manager.
        /// </summary>
		public static System.Resources.ResourceManager ResourceManager 
		{
			get 
			{
				return _manager; 
			}
			set
			{
				_manager = value;
			}

		}

		/// <summary>
		/// Gets the current UI culture.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture 
		{
			get 
			{
				// Follows the calling thread's UI culture on each read instead of a value stored
				// here.
				return System.Globalization.CultureInfo.CurrentUICulture; 
			}
		}		
        /// <summary>
        /// Looks up localized string similar "Cannot save book without any visible sheets.".
        /// </summary>
        public static string CannotSaveWithoutSheets {
            get {
                // The current method is passed so the lookup can use the property's name as its
                // key; the literal is the English text used when no localized entry is returned.
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Cannot save book without any visible sheets.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Cannot save empty book (need at least one sheet).".
        /// </summary>
        public static string CannotSaveEmptyBook {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Cannot save empty book (need at least one sheet).");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Cannot seek to end of stream.".
        /// </summary>
        public static string CannotSeekToEndOfStream {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Cannot seek to end of stream.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Cannot set stream length.".
        /// </summary>
        public static string CannotSetStreamLength {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Cannot set stream length.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Column belongs to another sheet.".
        /// </summary>
        public static string ColumnFromOtherSheet {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Column belongs to another sheet.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Column is already a member of this sheet.".
        /// </summary>
        public static string ColumnAlreadyInSheet {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Column is already a member of this sheet.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Row belongs to another sheet.".
        /// </summary>
        public static string RowFromOtherSheet {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Row belongs to another sheet.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Row is already a member of this sheet.".
        /// </summary>
        public static string RowAlreadyInSheet {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Row is already a member of this sheet.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Sheet belongs to another book.".
        /// </summary>
        public static string SheetFromOtherBook {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Sheet belongs to another book.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Sheet is already a member of this book.".
        /// </summary>
        public static string SheetAlreadyInBook {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Sheet is already a member of this book.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Sheet names must be unique.".
        /// </summary>
        public static string DuplicateSheetName {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Sheet names must be unique.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "This sheet name is already in use.".
        /// </summary>
        public static string SheetNameInUse {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"This sheet name is already in use.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Failed to create storage file.".
        /// </summary>
        public static string CannotCreateStorageFile {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Failed to create storage file.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Failed to create stream.".
        /// </summary>
        public static string CannotCreateStream {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Failed to create stream.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Failed to open storage file.".
        /// </summary>
        public static string CannotOpenStorageFile {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Failed to open storage file.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Failed to create storage stream.".
        /// </summary>
        public static string CannotCreateStorageStream {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Failed to create storage stream.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Failed to open stream.".
        /// </summary>
        public static string CannotOpenStream {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Failed to open stream.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Invalid file format.".
        /// </summary>
        public static string InvalidFileFormat {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Invalid file format.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Invalid parameter in XLSheet ctor ('book' must be non-null).".
        /// </summary>
        public static string BadParamInSheetCtor {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Invalid parameter in XLSheet ctor ('book' must be non-null).");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Invalid parameter in XLStyle ctor ('book' must be non-null).".
        /// </summary>
        public static string BadParamInStyleCtor {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Invalid parameter in XLStyle ctor ('book' must be non-null).");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \ or ?".
        /// </summary>
        public static string InvalidSheetName {
            get {
                // The rule stated in this message (1 to 31 characters, none of : * [ ] / \ ?) is
                // only text here; no check is made in this class.
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"This sheet name is invalid (must be between 1 and 31 characters and not contain any of the following characters: : * [ ] / \ or ?.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Maximum number of columns exceeded ({0:N0}).".
        /// </summary>
        public static string TooManyColsFmt {
            get {
                // The "{0:N0}" placeholder is left for the caller to fill with string.Format,
                // giving the limit with group separators.
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Maximum number of columns exceeded ({0:N0}).");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Maximum number of rows exceeded ({0:N0}).".
        /// </summary>
        public static string TooManyRowsFmt {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Maximum number of rows exceeded ({0:N0}).");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "This file cannot be read because it is password-protected.".
        /// </summary>
        public static string FilePasswordProtected {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"This file cannot be read because it is password-protected.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Sheet '{0}' not found.".
        /// </summary>
        public static string SheetNotFoundFmt {
            get {
                // The caller supplies the sheet name for the "{0}" placeholder.
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Sheet '{0}' not found.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Graphic canvas shape is already a member of this sheet.".
        /// </summary>
        public static string ShapeAlreadyInSheet {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Graphic canvas shape is already a member of this sheet.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Invalid Excel OpenXml file (*.xlsx).".
        /// </summary>
        public static string BadOpenXmlFile {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Invalid Excel OpenXml file (*.xlsx).");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Cannot save this book using this format, it has too many styles.".
        /// </summary>
        public static string CannotSaveBookTooManyStyles {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Cannot save this book using this format, it has too many styles.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Cannot save this book using this format, at least one sheet has too many rows.".
        /// </summary>
        public static string CannotSaveBookTooManyRows {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Cannot save this book using this format, at least one sheet has too many rows.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Cannot save this book using this format, at least one sheet has too many columns.".
        /// </summary>
        public static string CannotSaveBookTooManyCols {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Cannot save this book using this format, at least one sheet has too many columns.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Negative starting index of cell range.".
        /// </summary>
        public static string NegativeStartIndexOfCellRange {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Negative starting index of cell range.");
            }
        }
        
        /// <summary>
        /// Looks up localized string similar "Maximum number of sheets exceeded (32767).".
        /// </summary>
        public static string MaxNoOfSheetsExceeded {
            get {
                // The sheet limit is written into the text itself, not passed as an argument.
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Maximum number of sheets exceeded (32767).");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &quot;This named range is already a member of this workbook.&quot;.
        /// </summary>
        public static string NamedRangeAlreadyInBook {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"This named range is already a member of this workbook.");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to &quot;The workbook must be loaded prior to loading the workseets using the C1XLBook.Load() method.&quot;.
        /// </summary>
        public static string WorkbookMustBeLoaded {
            get {
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"The workbook must be loaded prior to loading the workseets using the C1XLBook.Load() method.");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to &quot;Bad format run data length ({0}).&quot;.
        /// </summary>
        public static string BadFormatRunDataLenFmt {
            get {
                // The caller supplies the bad length for the "{0}" placeholder.
                return StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), @"Bad format run data length ({0}).");
            }
        }		
    }
}
