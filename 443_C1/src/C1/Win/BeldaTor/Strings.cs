/*
 * Supplies the localizable user-facing texts of the reporting components (error messages,
 * page-range prompts, PDF password prompts and export format names) through static read-only
 * properties. Each getter passes its own MethodBase, obtained with MethodBase.GetCurrentMethod, to
 * StringsManager.GetString together with the English text written in the call. It keeps no state
 * of its own besides a settable ResourceManager and a culture read from the current thread.
 * Several texts carry composite-format placeholders such as {0}, so whoever formats them must
 * supply the matching number of arguments.
 */
using System.Reflection;
using System.Resources;
using System.Globalization;
using C1.Win.Localization;

namespace C1.Win.BeldaTor
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal static partial class Strings
	{
		/// <summary>
		/// Holds whatever ResourceManager was last assigned through the ResourceManager property;
		/// it stays null until a value is set.
		/// </summary>
		static ResourceManager s_ResourceManager;

		/// <summary>
		/// The setter stores the value without validation, so null is accepted and simply clears
		/// the stored manager.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get { return Strings.s_ResourceManager; }
			set { Strings.s_ResourceManager = value; }
		}

		/// <summary>
		/// Reads CultureInfo.CurrentUICulture on every call rather than caching it, so the result
		/// follows the calling thread's UI culture at that moment.
		/// </summary>
		public static CultureInfo UICulture
		{
			get { return System.Globalization.CultureInfo.CurrentUICulture; }
		}
		
		[EndUserLocalizeOptions]
		public static string Error
		{
			// Inside a property getter, GetCurrentMethod returns the accessor method itself
			// (get_Error here), so renaming a property changes the MethodBase that StringsManager
			// receives.
			get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error"); }
		}

		[EndUserLocalizeOptions]
		public static string Warning
		{
			get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Warning"); }
		}

		[EndUserLocalizeOptions]
		public static string DefaultPrintJobName
		{
			// The English text differs from the property name, so the name and the text cannot be
			// derived from each other.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "BeldaTor"); }
		}

		[EndUserLocalizeOptions]
		public static string Null
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Null"); }
		}

		[EndUserLocalizeOptions]
		public static string BarCodeSupplementSpacingOutOfRange
		{
			// Like the bar height and narrow bar width messages below, this states that the value
			// must be strictly greater than 0, so a value of exactly 0 is described as out of
			// range.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "SupplementSpacing should be greater than 0."); }
		}

		[EndUserLocalizeOptions]
		public static string BarCodeAreaTooSmall
		{
			// Holds one placeholder, {0}, for identifying the barcode that did not fit its bounds.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Barcode [{0}] cannot be drawn within specified bounds."); }
		}

		[EndUserLocalizeOptions]
		public static string BarCodeBarHeightOutOfRange
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "BarHeight should be greater than 0."); }
		}

		[EndUserLocalizeOptions]
		public static string BarCodeNarrowBarWidthOutOfRange
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "NarrowBarWidth should be greater than 0."); }
		}

		[EndUserLocalizeOptions]
		public static string BarCodeNarrowWideRatioOutOfRange
		{
			// The message allows either exactly 0 or a value between 2 and 3, so 2.5 and 0 both
			// fall within the described range, while 1 and 4 do not.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "NarrowWideRatio is out of range (should be 0 or between 2 and 3)."); }
		}

		[EndUserLocalizeOptions]
		public static string BarCodeErrorInvalidData
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid barcode data."); }
		}

		[EndUserLocalizeOptions]
		public static string PageRangeInvalidRange
		{
			// Describes a range such as 7-5, where the first page number is larger than the last;
			// equal numbers such as 5-5 are allowed by this wording.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The first page number must be less or equal than last."); }
		}

		[EndUserLocalizeOptions]
		public static string PageRangeSyntaxError
		{
			// {0} receives the offending range text; the example form shows single pages, a closed
			// range (5-7) and an open-ended range (12-) that runs to the last page.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"{0}\" specifies invalid page range, use the form 1, 5-7, 12-"); }
		}

		[EndUserLocalizeOptions]
		public static string PageRangeOutOfRange
		{
			// Takes two arguments: {0} is the range text and {1} is the highest valid page number,
			// so with {1} = 10 the message states that pages must lie between 1 and 10.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"{0}\" specifies invalid page range, it should contain page numbers from 1 to {1}"); }
		}

		[EndUserLocalizeOptions]
		public static string PageRangeAllPages
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "All"); }
		}

		[EndUserLocalizeOptions]
		public static string PdfOptionsErrorOwnerPwdMismatch
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Owner passwords you typed do not match."); }
		}

		[EndUserLocalizeOptions]
		public static string PdfOptionsErrorUserPwdMismatch
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "User passwords you typed do not match."); }
		}

		[EndUserLocalizeOptions]
		public static string PdfOptionsRestrictionsWarning
		{
			// Written as a yes/no question, so its caller is expected to ask for confirmation
			// before proceeding without an owner password.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "If owner password is not specified, any document restrictions will be ignored. Do you want to continue?"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSInvalidParameters
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Report cannot be generated because invalid parameters were specified."); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportCsv
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "CSV"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportPdf
		{
			// The same English text appears again in ExportPdf, but each property passes its own
			// accessor to StringsManager, so the two entries remain distinct.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adobe PDF"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportExcel
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Microsoft Excel"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportXlsx
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open XML Excel"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportWord
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Microsoft Word"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportDocx
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open XML Word"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportBmp
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bmp image"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportEmf
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enhanced metafile"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportGif
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gif image"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportJpeg
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Jpeg image"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportPng
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Png image"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportTiff
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tiff image"); }
		}

		[EndUserLocalizeOptions]
		public static string SSRSExportMhtml
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Web archive (MHTML)"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportGif
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "GIF images"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportJpeg
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "JPEG images"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportPng
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "PNG images"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportBmp
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "BMP images"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportTiff
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "TIFF images"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportEmf
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Compressed metafiles"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportPdf
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adobe PDF"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportHtml
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "HTML document"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportRtf
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "RTF document"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportDocx
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open XML Word"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportXls
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Microsoft Excel"); }
		}

		[EndUserLocalizeOptions]
		public static string ExportXlsx
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open XML Excel"); }
		}

		[EndUserLocalizeOptions]
		public static string SaveAsFmt
		{
			// {0} is filled with a format name, so for example the ExportPdf text would produce
			// "Save as Adobe PDF".
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save as {0}"); }
		}

		[EndUserLocalizeOptions]
		public static string ParameterCanNotBeNull
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value of [{0}] parameter cannot be null."); }
		}

		[EndUserLocalizeOptions]
		public static string ParameterCanNotBeEmpty
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value of [{0}] parameter cannot be empty."); }
		}

		[EndUserLocalizeOptions]
		public static string ParameterInvalidValue
		{
			// Takes four arguments: {0} is the parameter name, {1} its declared type, and {2} and
			// {3} describe the rejected value, so all four must be supplied when this text is
			// formatted.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Parameter [{0}] has [{1}] type, [{2}]({3}) cannot be used as parameter value."); }
		}
	}
}
