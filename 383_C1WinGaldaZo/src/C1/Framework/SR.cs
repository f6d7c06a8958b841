// Written from its callers (245's TypedCollection, CharSetInternal, PatternParser, AlphabetReadingMapEntryConverter,
// StringResources and localized attributes; 383's CharacterFilterBuilder): the string-resource reader they name as
// C1.Framework.SR<T>, which stands in no part. T names the resource table (its full name is the resource's name).
using System.Globalization;
using System.Resources;

namespace C1.Framework
{
	internal class SR<T>
	{
		private static readonly ResourceManager _resources = new ResourceManager(typeof(T));

		public static string GetString(string name)
		{
			return GetString(name, null);
		}

		/// <summary>
		/// The text stored under <paramref name="name"/> in the current UI culture, formatted with
		/// <paramref name="args"/> when any are given; a name the table lacks comes back as itself.
		/// </summary>
		public static string GetString(string name, params object[] args)
		{
			string text = null;
			try
			{
				text = _resources.GetString(name, CultureInfo.CurrentUICulture);
			}
			catch (MissingManifestResourceException)
			{
			}
			if (text == null)
				return name;
			return args != null && args.Length > 0 ? string.Format(CultureInfo.CurrentCulture, text, args) : text;
		}
	}
}
