using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	/// <summary>
	/// Specifies the name or key of the group under which a property or event is displayed 
	/// in a visual designer.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : CategoryAttribute
	{
		/// <summary>Initializes a new instance of the C1CategoryAttribute class using the specified name or key.</summary>
		/// <param name="name">The category name or key of the group under which the associated property or event is to be displayed. 
		/// For a list of predefined category names/keys, see <see cref="CategoryAttribute.Appearance">CategoryAttribute.Appearance </see>.</param>
		public C1CategoryAttribute(string name) : base(name) { }

		/// <summary>
		/// Looks up the localized version of the specified string.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override string GetLocalizedString(string value)
		{
			// When no localized key is found, the name is shown as given, so a category without a
			// resource still appears under its own name.
			string s = StringsManager.GetLocalizedKey(value);
			if (s == null)
			{
				return value;
			}
			return s;
		}
	}
}
