// Written from its callers (TorveVia's licensing: LoadLicense, CanRun, SaveLicense, GetLicenseKey, ClearLicense): the licence holder of the web 3D
// chart, over the web chart base's licence handler (050's baseLicenseHandler), whose check stays in force.
using System;

namespace C1.Web.MiviToBase
{
	internal class LicenseHolder
	{
		private readonly baseLicenseHandler _handler = new baseLicenseHandler();

		internal void LoadLicense(Type type, object instance)
		{
			_handler.CheckLicense(type, instance);
		}

		internal bool CanRun()
		{
			return !_handler.IsEval;
		}

		internal void SaveLicense(bool save)
		{
			_handler.nag(save);
		}

		internal string GetLicenseKey()
		{
			return _handler.GetRunTimeSupportInfo();
		}

		internal void ClearLicense()
		{
			_handler.Dispose();
		}
	}
}
