/*
 * Exposes the designer's user-facing texts as static read-only properties, grouped in nested
 * static classes. Each getter asks StringsManager for its text. It passes the getter method from
 * MethodBase.GetCurrentMethod(), the English text written beside it, and a null CultureInfo. The
 * method object carries its declaring nested type, so renaming a property or moving it to another
 * nested class changes what the lookup receives. Several texts contain composite-format
 * placeholders, so callers must supply the matching arguments.
 */
using System;
using System.Globalization;

namespace C1.Win.Localization.Design
{
	/// <summary>
	/// Hides the class from editor IntelliSense listings while leaving it public.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class DesignLocalizationStrings
	{
		public static string Warning
		{
			// GetCurrentMethod here yields the get_Warning accessor itself. Each getter must
			// therefore make the call directly, because a shared helper would pass the helper's
			// own method instead.
			get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Warning", (CultureInfo)null); }
		}
		public static string Question
		{
			get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Question", (CultureInfo)null); }
		}
		public static string None
		{
			get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "None", (CultureInfo)null); }
		}
		public static string Error
		{
			get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error", (CultureInfo)null); }
		}

		/// <summary>
		/// The two nested classes named Errors are told apart by their declaring types, which
		/// travel with each accessor's method object.
		/// </summary>
		public static class RootResourceGroup
		{
			public static string ReadOnlyFile
			{
				get
				{
					// {0} must be filled with string.Format before the text is shown.
					return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "File [{0}] is readonly, overwrite?", (CultureInfo)null);
				}
			}

			public static class Errors
			{
				public static string SaveToFile
				{
					get
					{
						// Takes two format arguments, {0} and {1}; the bare \r characters split
						// the message across lines.
						return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Error occurred when saving resources to file:\r[{0}]\rException message:\r[{1}]", (CultureInfo)null);
					}
				}
			}
		}

		public static class StringsDesigner
		{
			public static string AllStringsCaption
			{
				get
				{
					return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "All", (CultureInfo)null);
				}
			}

			public static class Errors
			{
				public static string CantInitializeDte
				{
					get
					{
						return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Localizer can be used under MS Visual Studio only.", (CultureInfo)null);
					}
				}
			}
		}

		public static class Localizer
		{
			/// <summary>
			/// Supplies the caption of the single Localize designer action.
			/// </summary>
			public static string DesignActionCaption
			{
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Localize...", (CultureInfo)null); }
			}

			public static string CultureAlreadyExists
			{
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Culture [{0}] already added to the current translation.", (CultureInfo)null); }
			}
			
			public static string LoadResXStringsException
			{
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Exception occurs during loading strings from resource file:\r{0}\rException message:\r{1}", (CultureInfo)null); }
			}

			public static string SaveQuestion
			{
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The translation has been changed, save?", (CultureInfo)null); }
			}

			public static string NewTranslation
			{
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Select product to translate", (CultureInfo)null); }
			}

			public static string SaveAsDialogCaption
			{
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Select project to store translation", (CultureInfo)null); }
			}

			public static string ImageResourceNotFound
			{
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Resource image with name [{0}] is not found.", (CultureInfo)null); }
			}

			public static string InvariantCultureDescription
			{
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invariant culture", (CultureInfo)null); }
			}

			public static string DeleteCultureWarning
			{
				// Singular counterpart of DeleteCulturesWarning. Both take two format arguments,
				// and {1} is the number of strings affected.
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "You have selected {0} culture to delete, there are {1} strings of this culture. Are you sure?", (CultureInfo)null); }
			}

			public static string DeleteCulturesWarning
			{
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "You have selected {0} cultures to delete, there are {1} strings of these cultures. Are you sure?", (CultureInfo)null); }
			}

			public static string CantCreateLocalizedFolder
			{
				// Besides {0} and {1}, the text uses \r line breaks like the other error texts.
				get { return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can't create the [{0}] folder in the project.\rError message:\r{1}", (CultureInfo)null); }
			}

			public static class OpenTranslationDialog
			{
				public static string SolutionMask
				{
					get
					{
						// For example, formatting with MySolution yields Solution 'MySolution'.
						return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Solution '{0}'", (CultureInfo)null);
					}
				}

				public static string NoCultures
				{
					get
					{
						return StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can't build list of cultures", (CultureInfo)null);
					}
				}
			}
		}
	}
}
