using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.C1Tile.Localization
{
	/// <summary>
	/// Localized message texts for the tile control. Each property passes its own accessor method
	/// to StringsManager together with the built-in English text, which serves as the fallback when
	/// no localized resource is found.
	/// </summary>
	public static class Strings
	{
		/// <summary>
		/// Settable so a host can supply its own resources. The getters below go through
		/// StringsManager and never read this field directly.
		/// </summary>
		private static System.Resources.ResourceManager s_ResourceManager;
		public static System.Resources.ResourceManager ResourceManager
		{
			get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
		}

		/// <summary>
		/// Always mirrors the current thread's UI culture, so it can change between calls.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture
		{
			get { return System.Globalization.CultureInfo.CurrentUICulture; }
		}
		#region C1Tile sorted by MethodName

		/// <summary>
		/// Tile.{0} property is mapped twice.
		/// </summary>
		public static string PropertyMappedTwice
		{
			get
			{
				// GetCurrentMethod resolves to the get_ accessor. Renaming a property therefore
				// changes the key that is looked up.
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tile.{0} property is mapped twice.");
			}
		}

		/// <summary>
		/// Lookup.DataSource must support IList or IListSource interfaces.
		/// </summary>
		public static string InsufficientDataSource
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Lookup.DataSource must support IList or IListSource interfaces.");
			}
		}

		/// <summary>
		/// Default Template
		/// </summary>
		public static string DefaultTemplate
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Default Template");
			}
		}

		///<summary>
		///{0} has already been added to a collection.
		///</summary>
		public static string AlreadyAdded
		{
			get
			{
				// The {0} placeholder must stay in translations, because callers pass a single
				// format argument.
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} has already been added to a collection.");
			}
		}

		/// <summary>
		/// '{0}' is not valid for '{1}'. It must be greater than or equal to {2}.
		/// </summary>
		public static string MustBeGreaterOrEqual
		{
			get
			{
				// Takes three format arguments: value, property name and lower bound.
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "'{0}' is not valid for '{1}'. It must be greater than or equal to {2}.");
			}
		}

		/// <summary>
		/// '{0}' is not valid for '{1}'. It must be less than or equal to {2}.
		/// </summary>
		public static string MustBeLessOrEqual
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "'{0}' is not valid for '{1}'. It must be less than or equal to {2}.");
			}
		}

		/// <summary>
		/// Set Property 'Index'
		/// </summary>
		public static string SetIndexPropertyTransaction
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Set Property 'Index'");
			}
		}

		/// <summary>
		/// Move '{0}' from '{1}' to '{2}'
		/// </summary>
		public static string MoveItemTransaction
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move '{0}' from '{1}' to '{2}'");
			}
		}

		/// <summary>
		/// Load '{0}' from XML file
		/// </summary>
		public static string LoadTransaction
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load '{0}' from XML file");
			}
		}

		/// <summary>
		/// Definition of a C1TileControl is not found.
		/// </summary>
		public static string XmlDefinitionNotFound
		{
			get
			{
				return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Definition of a C1TileControl is not found.");
			}
		}


		#endregion
	}
}
