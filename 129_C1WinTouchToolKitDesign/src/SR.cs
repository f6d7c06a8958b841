/*
 * Resource string lookup for the design-time assembly, plus attributes that localize their text
 * through it. SR<T> builds one ResourceManager per type argument and returns the key itself when a
 * lookup throws. SR fixes the type argument to the design resource class.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Drawing;

namespace C1.Win.TouchToolKit.Design
{
	internal class SR : SR<Resources.Resource>
	{
	}

	[AttributeUsage(AttributeTargets.All)]
	class SRDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		/// <summary>
		/// Set on the first read so the lookup runs only once; afterwards the stored description is
		/// returned.
		/// </summary>
		bool replaced;

		public SRDescriptionAttribute(string description) : base(description)
		{}

		public override string Description
		{
			get
			{
				if (!this.replaced)
				{
					this.replaced = true;
					base.DescriptionValue = SR<TouchToolKit.Design.Resources.Resource>.GetString(base.Description);
				}
				return base.Description;
			}
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	class SRCategoryAttribute : System.ComponentModel.CategoryAttribute
	{
		public SRCategoryAttribute(string category) : base(category)
		{}

		protected override string GetLocalizedString(string value)
		{
			return SR<TouchToolKit.Design.Resources.Resource>.GetString(value);
		}
	}

	class SR<T>
	{
		static readonly ResourceManager _resources;

		static SR()
		{
			var asm = typeof (T).Assembly;
			var names = asm.GetManifestResourceNames();
			foreach (var name in names)
			{
				// A manifest resource named after T's full name selects the type-based manager;
				// otherwise T's namespace is used as the base name.
				if (name.StartsWith(typeof (T).FullName))
				{
					_resources = new ResourceManager(typeof (T));
					return;
				}
			}
			_resources = new ResourceManager(typeof(T).Namespace, typeof(T).Assembly);
		}

		public static string GetString(string name)
		{
			return GetString((CultureInfo)null, name);
		}

		public static string GetString(string name, params object[] args)
		{
			return GetString(null, name, args);
		}

		public static string GetString(CultureInfo culture, string name)
		{
			if (culture == null)
			{
				culture = System.Globalization.CultureInfo.CurrentUICulture;
			}
			try
			{
				return _resources.GetString(name, culture);
			}
			catch
			{
				return name;
			}
		}

		public static string GetString(CultureInfo culture, string name, params object[] args)
		{
			if (culture == null)
			{
				culture = CultureInfo.CurrentUICulture;
			}
			try
			{
				var s = _resources.GetString(name, culture);
				// A missing key yields null from ResourceManager, which string.Format rejects, so
				// the catch returns the key.
				if (args != null && args.Length > 0)
				{
					return string.Format(s, args);
				}
				return s;
			}
			catch
			{
				return name;
			}
		}

		/// <summary>
		/// Unlike the string lookups, failures here propagate.
		/// </summary>
		public static Image GetImage(string name)
		{
			return (Image)_resources.GetObject(name);
		}
	}
}
