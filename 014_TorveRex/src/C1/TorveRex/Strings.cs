/*
 * Exposes localized error messages as static properties. Each property calls
 * StringsManager.GetString with its own accessor's MethodInfo and an English fallback text. The
 * class also holds a settable static ResourceManager and reports the current UI culture.
 */
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.TorveRex
{
	public static class Strings
	{
		/// <summary>
		/// Backing store for the ResourceManager property, which only reads and writes this field;
		/// it stays null until assigned.
		/// </summary>
		static ResourceManager _manager;

		public static ResourceManager ResourceManager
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

		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				return System.Globalization.CultureInfo.CurrentUICulture;
			}
		}

		public static class Errors
		{
			/// <summary>
			/// Each message property builds its lookup from MethodInfo.GetCurrentMethod(), so
			/// renaming a property changes the key it is looked up by.
			/// </summary>
			public static string ClosedDocument
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Pdf document is closed: call Clear() to start a new one before adding any content."); }
			}

			public static string CannotFindAttachment
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find file to include as attachment."); }
			}

			public static string ObjectNotAPage
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Object is not a PdfPage."); }
			}

			public static string DuplicateAcroFieldName
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "AcroField name must be unique."); }
			}

			public static string UnsupportedRotationAngle
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This field supports only 0, 90, 180 and 270 degrees rotation.");
				}
			}
		}
	}
}
