using System;
using System.Diagnostics;
using System.ComponentModel;

namespace C1.Util.Licensing
{
	static internal class LicenseHelper
	{
		/// <summary>
		/// Calls to this method are compiled away unless the calling build defines the WPF symbol.
		/// </summary>
		[Conditional("WPF")]
		static internal void License(Type type, System.Windows.FrameworkElement instance)
		{
			try
			{
				ProviderInfoWPF.Validate(type, instance);
			}
			catch
			{
				// Don't throw here or the Visual Studio designer will be useless if we don't have a valid CompleteEdition license when upgrading from
				// a trial to CompleteEdition. The Visual Studio Designer creates the derived class would raise a license exception by default in derived class
				// constructors even if the base constructor didn't throw. This violates an MS guideline that controls should throw only when invoking a method,
				// accessing a property, or raising an event on a control that hasn't been licensed and not in control constructors.
			}
		}
	}
}
