using System;
using System.Reflection;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.ComponentModel;
using System.Security;

// ReSharper disable once CheckNamespace
namespace C1.Win.C1SplitContainer.Localization.Strings
{
	/// <summary>
	/// Localizable description attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : Win.Localization.C1DescriptionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the C1DescriptionAttribute class.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="description">Description.</param>
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(DesignStrings), key, description)
		{
		}
	}

	/// <summary>
	/// Localizable category attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the C1CategoryAttribute class.
		/// </summary>
		/// <param name="categoryName">Category name</param>
		public C1CategoryAttribute(string categoryName)
			: base(typeof(DesignStrings), categoryName)
		{
		}

		/// <summary>
		/// Initializes a new instance of the C1CategoryAttribute class.
		/// </summary>
		/// <param name="categoryName">Category name</param>
		/// <param name="key">Key</param>
		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(DesignStrings), key, categoryName)
		{
		}
	}


	/// <summary>
	/// C1.Win.C1SplitContainer.Localization.DesignStrings class.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		/// <summary>
		/// Gets or sets resource manager
		/// </summary>
		public static ResourceManager ResourceManager { get; set; }

		/// <summary>
		/// The culture is taken once on first access and kept; later changes to CurrentUICulture
		/// are not seen here.
		/// </summary>
		static CultureInfo _ci;

		/// <summary>
		/// Gets UICulture info.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				if (_ci == null)
				{
					_ci = CultureInfo.CurrentUICulture;
				}
				return _ci;
			}
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string Categorized
		{
			// GetCurrentMethod passes the getter, so the resource key comes from the property
			// name, and the literal is the fallback text.
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Categorized"); }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string Alphabetic
		{
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Alphabetic"); }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string Reset
		{
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Reset"); }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string Description
		{
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Description"); }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string CollectionEditorTitle
		{
			// Placeholders {0} and {1} are filled in by the caller; any translation must keep
			// both.
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0}.{1} Collection Editor"); }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string PanelName
		{
			// A translation must keep the {0} placeholder for the panel number or name.
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Panel {0}"); }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string AddNewPanel
		{
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add a new C1SplitterPanel"); }
		}

		/// <summary>
		/// Gets resource string.
		/// </summary>
		public static string EditImageCollection
		{
			get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Image Collection"); }
		}
	}

		/// <summary>
		/// Container class for smart tag action strings.
		/// </summary>
		public static class Actions
		{
			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string AddPanel
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Panel"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string EditPanels
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Panels"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string VisualStyle
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Visual Style"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string SplitterWidth
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Splitter Width"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string SplitterColor
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Splitter Color"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string FixedLineColor
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Fixed Line Color"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string HeaderHeight
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Header Height"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string LineBelowHeader
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Line Below Header"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string About
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About C1SplitContainer"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string DockInParentContainer
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Dock in Parent Container"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string UndockInParentContainer
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Undock in Parent Container"); }
			}
			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string Text
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string TextAlign
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text Align"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string BorderWidth
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Border Width"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string Dock
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Dock"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string KeepRelativeSize
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Keep Relative Size"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string Resizable
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Resizable"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string ResizeWhileDraggingSplitter
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Resize While Dragging Splitter"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string Collapsible
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Collapsible"); }
			}

			/// <summary>
			/// Gets resource string.
			/// </summary>
			public static string ShowCloseButton
			{
				get { return Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Show Close Button"); }
			}
		}
}
