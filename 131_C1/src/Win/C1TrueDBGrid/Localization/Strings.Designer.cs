#pragma warning disable 1591

namespace C1.Win.C1TrueDBGrid.Localization {
	using System;
	using System.Reflection;
	using System.Resources;
	using Win.Localization;

	/// <summary>
	/// A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.AttributeUsage(AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : Win.Localization.C1DescriptionAttribute {
	
		public C1DescriptionAttribute(string key, string description) : base(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), key, description) {
		}
	}

	[global::System.AttributeUsage(AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : Win.Localization.C1CategoryAttribute {
	
		public C1CategoryAttribute(string categoryName) : base(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), categoryName) {
		}
		public C1CategoryAttribute(string key, string categoryName) : base(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), key, categoryName) {
		}
	}

	/// <summary>
	/// Provides access to the strings in the current assembly's resources.
	/// </summary>
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	public static class Strings {
		private static ResourceManager _rm;
		private static System.Globalization.CultureInfo _ci;
		/// <summary>
		/// Gets or sets the resource manager used for the current assembly's resources.
		/// </summary>
		public static ResourceManager ResourceManager {
			get { return _rm; }
			set { _rm = value; }
		}
		/// <summary>
		/// Gets or sets the UI culture used for the current assembly's resources.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture {
			get { if (_ci == null) { _ci = System.Globalization.CultureInfo.CurrentUICulture; } return _ci; }
		}
		internal static void SetItemsFromString(System.Windows.Forms.Control ctl, string items) {
			if (items == null) 
				return;
			var cb = ctl as System.Windows.Forms.ComboBox;
			if (cb != null) {
				cb.Items.Clear();
				foreach (string str in items.Split('|')) 
					cb.Items.Add(str);
				return;
			}
			var lb = ctl as System.Windows.Forms.ListBox;
			if (lb != null) {
				lb.Items.Clear();
				foreach (string str in items.Split('|')) 
					lb.Items.Add(str);
				return;
			}
		}

		/// <summary>Looks up a localized string similar to Drag a column header here to group by that column</summary>
		public static string DragColumnHeaderHere {
			get { return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "DragColumnHeaderHere", "Drag a column header here to group by that column", UICulture); }
		}

		/// <summary>Looks up a localized string similar to Invalid file name.</summary>
		public static string InvalidFileName {
			get { return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "InvalidFileName", "Invalid file name.", UICulture); }
		}

		/// <summary>Looks up a localized string similar to Invalid length.</summary>
		public static string InvalidLength {
			get { return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "InvalidLength", "Invalid length.", UICulture); }
		}

		/// <summary>Looks up a localized string similar to The name of an expression column cannot be empty.</summary>
		public static string NameOfExpressionColumnCannotBeEmpty {
			get { return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "NameOfExpressionColumnCannotBeEmpty", "The name of an expression column cannot be empty.", UICulture); }
		}

		/// <summary>Looks up a localized string similar to Rows cannot be added while columns are grouped.</summary>
		public static string NotAllowedAddRowsWhenColumnsGrouped {
			get { return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "NotAllowedAddRowsWhenColumnsGrouped", "Rows cannot be added while columns are grouped.", UICulture); }
		}

		/// <summary>Looks up a localized string similar to (null)</summary>
		public static string NullString {
			get { return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "NullString", "(null)", UICulture); }
		}

		/// <summary/>
		public static class ValueFilterEditor {
			private static System.Collections.Hashtable _strings;
			static ValueFilterEditor() {
				_strings = new System.Collections.Hashtable();
				_strings.Add("_lbSelectAll.Items", "(Select All)");
				_strings.Add("NullString", "(null)");
			}
			/// <summary>
			/// Looks up a localized string similar to (Select All).
			/// </summary>
			public static string Item(string key, System.Globalization.CultureInfo culture) {
				return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "ValueFilterEditor."+key, (string)_strings[key], culture);
			}
		}

		/// <summary/>
		public static class ConditionFilterEditor {
			private static System.Collections.Hashtable _strings;
			static ConditionFilterEditor() {
				_strings = new System.Collections.Hashtable();
				_strings.Add("_cmbOp1.Items", "(Not Set)|Equals|does Not Equal|is Greater than|is Less than|is Greater than or Equal to|is Less than or Equal to|Contains|does Not Contain|Begins with|Ends with");
			}
			/// <summary>
			/// Looks up a localized string similar to (Not Set)|Equals|does Not Equal|is Greater than|is Less than|is Greater than or Equal to|is Less than or Equal to|Contains|does Not Contain|Begins with|Ends with.
			/// </summary>
			public static string Item(string key, System.Globalization.CultureInfo culture) {
				return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "ConditionFilterEditor."+key, (string)_strings[key], culture);
			}
		}

		/// <summary/>
		public static class C1PrintProgress {
			private static System.Collections.Hashtable _strings;
			static C1PrintProgress() {
				_strings = new System.Collections.Hashtable();
				_strings.Add("Pass", "(Pass {0}/{1})");
				_strings.Add("ProcessingRowOf", "Processing row {0} of {1}");
				_strings.Add("PreparingDocument", "Preparing document...");
				_strings.Add("PreparingDocumentComplete", "Preparing document, {0:P} complete");
				_strings.Add("RenderingDocument", "Rendering document...");
				_strings.Add("RenderingDocumentComplete", "Rendering document, {0:P} complete");
			}
			/// <summary>
			/// Looks up a localized string similar to (Pass {0}/{1}).
			/// </summary>
			public static string Item(string key, System.Globalization.CultureInfo culture) {
				return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "C1PrintProgress."+key, (string)_strings[key], culture);
			}
		}

		/// <summary/>
		public static class PrintOptionsForm {
			private static System.Collections.Hashtable _strings;
			static PrintOptionsForm() {
				_strings = new System.Collections.Hashtable();
				_strings.Add("BreakOnAnyColumn", "Break on any column");
				_strings.Add("BreakOnSplits", "Break on splits");
				_strings.Add("ClipColumnsInPage", "Clip columns in page");
				_strings.Add("DoNotStretch", "Do not stretch");
				_strings.Add("DoNotWrapText", "Do not wrap text");
				_strings.Add("Export", "Export");
				_strings.Add("ExportTo", "Export to {0}");
				_strings.Add("ExportToHTML", "Export to HTML");
				_strings.Add("ExportToPDF", "Export to PDF");
				_strings.Add("FitColumnsOnOnePage", "Fit columns on one page");
				_strings.Add("Fixed", "Fixed");
				_strings.Add("None", "None");
				_strings.Add("PleaseProvideaFileName", "Please provide a file name");
				_strings.Add("Print", "Print");
				_strings.Add("PrintPreview", "Print Preview");
				_strings.Add("StretchAllColumns", "Stretch all columns");
				_strings.Add("StretchLastColumn", "Stretch last column");
				_strings.Add("StretchToFit", "Stretch to fit");
				_strings.Add("StretchUpToValue", "Stretch up to value");
				_strings.Add("WrapAllText", "Wrap all text");
				_strings.Add("WrapLikeColumns", "Wrap like columns");
			}
			/// <summary>
			/// Looks up a localized string similar to Break on any column.
			/// </summary>
			public static string Item(string key, System.Globalization.CultureInfo culture) {
				return StringsManager.GetString(typeof(C1.Win.C1TrueDBGrid.Localization.Strings), "PrintOptionsForm."+key, (string)_strings[key], culture);
			}
		}
	}
}

#pragma warning restore 1591
