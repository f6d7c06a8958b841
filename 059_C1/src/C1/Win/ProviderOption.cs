/*
 * Names eight options, Option0 through Option7, which take the values zero through seven.
 */
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Util.Localization;
using Win = C1.Win;

namespace C1.Win
{
	/// <exclude/>
	internal enum ProviderOption
	{
		Option0,
		Option1,
		Option2,
		Option3,
		Option4,
		Option5,
		Option6,
		Option7
	}
}
