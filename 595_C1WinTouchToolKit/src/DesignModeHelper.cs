using System;

namespace C1.Win.TouchToolKit
{
	internal class DesignModeHelper
    {

		//Being in design time or run.
		public static bool IsInDesignMode
		{
			get
			{
				// Returns true in design mode reported by the license manager, or when the process
				// is named devenv.
				if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
				{
					return true;
				}

				// In some environment, LicenseManger.UsageMode is RuntimeTime.
				// Check whether hosted by VS.
				if (System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToUpper().Equals("DEVENV"))
				{
					return true;
				}

				return false;
			}
		}
	}
}
