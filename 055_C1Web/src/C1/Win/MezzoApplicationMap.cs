/*
 * Declares an eight-value slot index enum and three internal interfaces. One interface returns an
 * owning Assembly, one returns a display name, and one applies a name.
 */
using System.Reflection;
using System.Web.UI;
using System.Windows.Forms;
using System.Security.Permissions;

namespace C1.Win
{
	internal enum SlotIndex
	{
		Slot0 = 0,
		Slot1 = 1,
		Slot2 = 2,
		Slot3 = 3,
		Slot4 = 4,
		Slot5 = 5,
		Slot6 = 6,
		Slot7 = 7
	}

	#region private interface

	internal interface IAssemblyProvider
	{
		Assembly GetOwningAssembly();
	}

	internal interface INameProvider
	{
		string GetDisplayName();
	}

	internal interface INameSetter
	{
		void ApplyName(string name);
	}
	#endregion

} // end of root namespace
