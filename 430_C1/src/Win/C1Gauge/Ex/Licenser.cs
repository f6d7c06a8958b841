// Written from its caller (C1Gauge, which checks its licence as it is created and shows the about box;
// no part holds it): it hands both to the licence provider of the suite (C1.Util.Licensing.ProviderInfo),
// which refuses when no licence is held.
using System;
using C1.Util.Licensing;

namespace C1.Win.C1Gauge
{
	internal static class Licenser
	{
		/// <summary>
		/// Checks the licence of a control being created; throws the LicenseException of a refusal.
		/// </summary>
		internal static void Initialize(Type type, object instance)
		{
			ProviderInfo.Validate(type, instance);
		}

		internal static void ShowAboutBox(object instance)
		{
			ProviderInfo.ShowAboutBox(instance);
		}
	}
}
