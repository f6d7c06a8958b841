using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
	/// <summary>
	/// The licence check the sizer's components run when they are created. The licence runtime that
	/// issues product and trial licences stands in no part, so no licence is ever found and the
	/// check refuses every instance.
	/// </summary>
	internal static class ProviderInfo
	{
		internal static void Validate(Type type, object instance)
		{
			// No licence is found: refused, at run time and at design time alike.
			throw new LicenseException(type, instance);
		}

		internal static void ShowAboutBox(object instance)
		{
			System.Windows.Forms.MessageBox.Show(instance.GetType().FullName + Environment.NewLine + "Unlicensed.", "About");
		}
	}
}
