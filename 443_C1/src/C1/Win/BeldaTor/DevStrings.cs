// Written from its callers in this part (Serialization/TypeAliases.cs): the document library's developer messages,
// looked up by each getter through the localization's StringsManager as Strings.cs does; the texts are the library's
// own (446_C1XamlDocument's Strings.TypeAliases states them). Only the members that built files call.
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.BeldaTor
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal static class DevStrings
	{
		/// <summary>{0} is the alias, {1} the type it was meant for.</summary>
		public static string AliasAlreadyUsed
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Alias [{0}] cannot be used for type [{1}] because it is already used."); }
		}

		/// <summary>{0} is the alias, {1} the id already taken.</summary>
		public static string IdAlreadyUsed
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Id [{0}] cannot be used for type [{1}] because it is already used."); }
		}

		/// <summary>{0} is the alias, {1} the type that already has one.</summary>
		public static string TypeAlreadyAliased
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Alias [{0}] cannot be used for type [{1}] because this type already has a registered alias."); }
		}
	}
}
