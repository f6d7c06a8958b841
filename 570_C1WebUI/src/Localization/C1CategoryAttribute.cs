using System.ComponentModel;

namespace C1.Web.UI.Localization
{
	/// <summary>
	/// This attributes is used to 
	///  categorized controls.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.All)]
	public class C1CategoryAttribute : CategoryAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1CategoryAttribute"/> class.
		/// </summary>
		public C1CategoryAttribute(string name) : base(name) { }

		/// <summary>
		/// Looks up the localized name of the specified category.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override string GetLocalizedString(string value) {
			// Falls back to the category name itself when no localized text is found or the text
			// is empty.
			string s = C1Localizer.GetString(value);
			if (!string.IsNullOrEmpty(s)) {
				return s;
			}
			return value;
		}
	}	
}
