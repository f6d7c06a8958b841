// Written from the callers (443's Parameter, Border, CornerRadius, the export filters' options): the strings class
// whose type the library's localized C1Category/C1Description attributes name; StringsManager looks the keys up
// under it as it does for Strings.
using System.Globalization;
using System.Resources;

namespace C1.Win.BeldaTor
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal static class AttrStrings
	{
		public static ResourceManager ResourceManager { get; set; }

		public static CultureInfo UICulture
		{
			get { return CultureInfo.CurrentUICulture; }
		}
	}
}
