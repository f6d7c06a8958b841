/*
 * A central catalog of message and caption texts, grouped into nested static classes by the area
 * that uses them. Each property asks StringsManager.GetString for its text, passing the current
 * method and a default. The nested MethodBase hides System.Reflection.MethodBase, so
 * GetCurrentMethod returns null, and GetString returns the default unchanged. Each property
 * therefore returns exactly its literal. Texts containing {0}, {1} and so on are composite format
 * strings that callers fill with String.Format, so the arguments passed must cover the highest
 * placeholder index used.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace C1.Xaml.Document
{
	internal static class Strings
	{
        /// <summary>
        /// Because this type is declared inside Strings, it wins name lookup over
        /// System.Reflection.MethodBase in every property below.
        /// </summary>
        private class MethodBase
        {
            /// <summary>
            /// Always returns null; the result is only passed on to GetString.
            /// </summary>
            public static MethodBase GetCurrentMethod()
            {
                return null;
            }
        }

        private static class StringsManager
        {
            /// <summary>
            /// Ignores the method argument and returns defaultValue as given, so a null method is
            /// harmless.
            /// </summary>
            public static string GetString(MethodBase method, string defaultValue)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Plain captions with no placeholders, usable without formatting.
        /// </summary>
        public static string Error { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error"); } }
        public static string Warning { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Warning"); } }

		/// <summary>
		/// {0} takes the printer's name, which appears inside the brackets of the message.
		/// </summary>
		public static string CanNoCreatePrintJob { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Can not create print job for [{0}] printer."); } }
		public static string PrintError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error while printing on [{0}] printer."); } }
		public static string DefaultPrintJobName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "BeldaTor"); } }
		/// <summary>
		/// {0} is the string that failed and {1} the type name. For example, "abc" and "Int32"
		/// give: String [abc] does not represent an instance of type [Int32].
		/// </summary>
		public static string InvalidString { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "String [{0}] does not represent an instance of type [{1}]."); } }

		/// <summary>
		/// Alias registration conflicts. In all three texts, {0} is the alias or id and {1} the
		/// type it was meant for.
		/// </summary>
		public static class TypeAliases
		{
			public static string AliasAlreadyUsed { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Alias [{0}] cannot be used for type [{1}] because it is already used."); } }
			public static string IdAlreadyUsed { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Id [{0}] cannot be used for type [{1}] because it is already used."); } }
			public static string TypeAlreadyAliased { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Alias [{0}] cannot be used for type [{1}] because this type already has a registered alias."); } }
		}

		public static class BarCode
		{
			/// <summary>
			/// BarHeight, NarrowBarWidth and SupplementSpacing all state the same rule: the value
			/// must be greater than 0. Only AreaTooSmall takes an argument.
			/// </summary>
			public static string SupplementSpacingOutOfRange { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "SupplementSpacing should be greater than 0."); } }
			public static string AreaTooSmall { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Barcode [{0}] cannot be drawn within specified bounds."); } }
			public static string BarHeightOutOfRange { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "BarHeight should be greater than 0."); } }
			public static string NarrowBarWidthOutOfRange { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "NarrowBarWidth should be greater than 0."); } }
			public static string NarrowWideRatioOutOfRange { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "NarrowWideRatio is out of range (should be 0 or between 2 and 3)."); } }
			public static string BarCodeErrorInvalidData { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid barcode data."); } }
			public static string InvalidBarCodeNone { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "RenderBarCode.BarCodeType cannot be set to BarCodeType.None."); } }
		}

		public static class Serializer
		{
			/// <summary>
			/// {0} is the type name and {1} the item the type was specified for; the remaining
			/// serializer texts take a single type, node or reference name as {0}.
			/// </summary>
			public static string CanNotResolveType { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] specified for [{1}] cannot be resolved."); } }
			public static string TypeNameNotSpecified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "[{0}] has no type specified."); } }
			public static string CannotSerializeObject { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot serialize object of type [{0}]."); } }
			public static string NoParameterlessConstructor { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] has no parameterless constructor."); } }
			public static string ReferenceAlreadyResolved { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reference [{0}] already resolved."); } }
			public static string IC1SerializableNotSupported { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] does not support IC1Serializable interface."); } }
			public static string ExpectedEnumerationType { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] is not enumeration."); } }
			public static string IListNotSupported { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Type [{0}] does not support IList interface."); } }
			/// <summary>
			/// The \r\n sequence puts the inner error text, {1}, on its own line after the node
			/// name {0}.
			/// </summary>
			public static string ReadObjectError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Exception during deserialize [{0}] node, error:\r\n{1}"); } }
			public static string UnknownType { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unknown type [{0}]."); } }
		}

		public static class OutputRangeForm
		{
			/// <summary>
			/// Validation texts for entered page ranges and page lists; neither takes arguments.
			/// </summary>
			public static string InvalidPagesRange { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The first page number must be less or equal than last."); } }
			public static string InvalidPagesList { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The list of pages is invalid."); } }
		}

		public static class PdfOptionsFormBase
		{
			/// <summary>
			/// Password confirmation texts. RestrictionsWarning is phrased as a yes-or-no question
			/// rather than an error.
			/// </summary>
			public static string ErrorOwnerPwdMismatch { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Owner passwords you typed do not match."); } }
			public static string ErrorUserPwdMismatch { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "User passwords you typed do not match."); } }
			public static string RestrictionsWarning { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "If owner password is not specified, any document restrictions will be ignored. Do you want to continue?"); } }
		}

		public static class BeldaTorSource
		{
			/// <summary>
			/// {0} takes the name of the source that lacks the requested generation mode.
			/// </summary>
			public static string PaginatedNotSupported { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} does not support Paginated mode of generation."); } }
			public static string NonPaginatedNotSupported { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} does not support non Paginated mode of generation."); } }
		}

		public static class OutputRange
		{
			public static string AllPages { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "All"); } }
			/// <summary>
			/// {0} and {1} are the first and last page; for example, 3 and 7 give "From 3 to 7".
			/// </summary>
			public static string RangeOfPages { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "From {0} to {1}"); } }
			public static string NoPages { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Empty"); } }
		}

		public static class PageLayout
		{
			/// <summary>
			/// The text of the ArgumentException thrown when PageLayout.CheckRenderObject rejects
			/// an object.
			/// </summary>
			public static string ObjectAlreadyAddedToDocument { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Object already added to the document."); } }
		}

		public static class SSRS
		{
			public static string InvalidParameters { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Report cannot be generated because invalid parameters were specified."); } }
			public static string DocumentLocationNotSpecified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1SSRSDocumentSource.DocumentLocation property not specified."); } }
			/// <summary>
			/// {0:X2} and {1:X2} format integers as at least two uppercase hex digits, so 10 and
			/// 255 give "[0x0A] record does not contain [0xFF] record."
			/// </summary>
			public static string ChildRecNotFound { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "[0x{0:X2}] record does not contain [0x{1:X2}] record."); } }

			/// <summary>
			/// Display names of export formats, one nested class per format, each exposing only a
			/// placeholder-free FormatName.
			/// </summary>
			public static class Exports
			{
				public static class Csv
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "CSV"); } }
					public static string NullEncoding { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Encoding cannot be NULL."); } }
					/// <summary>
					/// {0} takes the name of the rejected encoding.
					/// </summary>
					public static string InvalidEncoding { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} encoding cannot be specified for CsvExporter, only ASCII, UTF-7, UTF-8, or Unicode can be used."); } }
				}

				public static class Pdf
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Adobe PDF"); } }
				}

				public static class Excel
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Microsoft Excel"); } }
				}

				public static class Xlsx
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open XML Excel"); } }
				}

				public static class Word
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Microsoft Word"); } }
				}

				public static class Docx
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open XML Word"); } }
				}

				public static class Bmp
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bmp image"); } }
				}

				public static class Emf
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enhanced metafile"); } }
				}

				public static class Gif
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gif image"); } }
				}

				public static class Jpeg
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Jpeg image"); } }
				}

				public static class Png
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Png image"); } }
				}

				public static class Tiff
				{
					public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tiff image"); } }
				}

                public static class Mhtml
                {
                    public static string FormatName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Web archive (MHTML)"); } }
                }
			}
		}

		public static class Parameter
		{
			public static string Null { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Null"); } }
			/// <summary>
			/// {0} is the parameter name, here and in ParameterCanNotBeEmpty.
			/// </summary>
			public static string ParameterCanNotBeNull { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value of [{0}] parameter cannot be null."); } }
			public static string ParameterCanNotBeEmpty { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value of [{0}] parameter cannot be empty."); } }
			/// <summary>
			/// Takes four arguments: {0} is the parameter name, {1} its declared type, and {2} and
			/// {3} describe the rejected value, printed as {2}({3}).
			/// </summary>
			public static string InvalidValue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Parameter [{0}] has [{1}] type, [{2}]({3}) cannot be used as parameter value."); } }
		}

		public static class Style
		{
			public static class Errors
			{
				/// <summary>
				/// {0} receives the offending value as written; the text contrasts it with absolute
				/// units. CharSpacingNotAbs, RadiusNotAbs and DistanceNotAbs work the same way.
				/// </summary>
				public static string OffsetNotAbs { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Spacing or Padding specified as [{0}] while it must be specified in absolute units."); ; } }
				public static string RadiusNotAbs { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "RadiusX or RadiusY is specified as [{0}] while it must be specified in absolute units."); ; } }
				public static string CharSpacingNotAbs { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "CharSpacing specified as [{0}] while it must be specified in absolute units."); ; } }
				public static string DistanceNotAbs { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Shadow.Distance specified as [{0}] while it must be specified in absolute units."); ; } }
				/// <summary>
				/// No placeholder; the allowed range of 0 to 100 is fixed in the text.
				/// </summary>
				public static string Transparency { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Transparency value should be between 0 and 100."); ; } }
			}
		}

		public static class NamedCollection
		{
			public static class Errors
			{
				/// <summary>
				/// {0} is the duplicate name.
				/// </summary>
				public static string NameAlreadyExists { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Item with name [{0}] already exists."); ; } }
			}
		}

		public static class DictionaryItem
		{
			public static class Errors
			{
				public static string NameCantBeNullOrEmpty { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Name of DictionaryItem can't be null or empty."); ; } }
			}
		}

		public static class C1PageSettings
		{
			public static class Errors
			{
				/// <summary>
				/// {0} is the numeric paper size code that was not recognized.
				/// </summary>
				public static string InvalidPaperSize { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid paper size with code {0}."); ; } }
				public static string InvalidSize { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Size in C1PageSettings can't be specified as [{0}], it should be specified in absolute units."); ; } }
				/// <summary>
				/// Unlike InvalidSize, the margin text also allows percentages; {0} is the rejected
				/// value in both.
				/// </summary>
				public static string InvalidMarginSize { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Size of margin in C1PageSettings can't be specified as [{0}], it should be specified in absolute units or in percents."); ; } }
			}
		}

		public static class OwnedCollection
		{
			public static class Errors
			{
				public static string ItemAlreadyHasOwner { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The added item already has the owner."); ; } }
			}
		}

		public static class Unit
		{
			public static class Errors
			{
				/// <summary>
				/// {0} is the unit text that could not be handled.
				/// </summary>
				public static string UnsupportedUnits { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unsupported unit of measurement: [{0}]."); ; } }
			}
		}
	}
}
