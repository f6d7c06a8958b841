/*
 * Creates UI automation peers by finding a type named after the owner's class in a separately
 * loaded automation assembly and constructing it with the owner, plus a selector control in the
 * second overload. Both overloads use GetPeerType, which tries to load that assembly only once and
 * caches it in static fields shared by all callers. When the assembly, the type or a matching
 * constructor is unavailable, the result is null instead of an exception.
 */
using System;
using System.Linq;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using System.Reflection;

namespace C1.Xaml
{
	public static class AutomationPeerFactory
	{
		public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType)
		{
			AutomationPeer peer = null;
			var peerType = GetPeerType(peerOwner, ownerType);
			if (peerType != null)
				try
				{
					peer = Activator.CreateInstance(peerType, peerOwner) as AutomationPeer;
				}
                catch
                {
                }
			return peer;
		}

		public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType, Control owningSelectorControl)
		{
			AutomationPeer peer = null;
			var peerType = GetPeerType(peerOwner, ownerType);
			if (peerType != null)
				try
				{
					peer = Activator.CreateInstance(peerType, peerOwner, owningSelectorControl) as AutomationPeer;
				}
                catch
                {
                }
			return peer;
		}
		static Assembly asm = null;
		static bool triedToLoad = false;

		private static Type GetPeerType(object peerOwner, Type ownerType)
		{
			// AssemblyQualifiedName splits into type name, assembly name, Version, Culture and
			// PublicKeyToken; slot 0 is overwritten so the join below keeps the owner's version,
			// culture and key under the automation assembly's name.
			string[] asmName = ownerType.AssemblyQualifiedName.Split(',');

			asmName[0] = automationAssembly ?? "";

			string fullName;

			if (!triedToLoad)
			{
				// The flag is set before the load, so a failed load is never retried; asm stays
				// null and every later call returns null at the check below.
				triedToLoad = true;

				string automationAssemblyName = string.Join(", ", asmName[0], asmName[2], asmName[3], asmName[4]);

				try
				{
					asm = Assembly.Load(new AssemblyName(automationAssemblyName));
				}
                catch
                {
                    return null;
                }
			}

			if (asm == null)
				return null;

			// For example, an owner type named Widget maps to
			// C1.Xaml.Automation.WidgetAutomationPeer.
			fullName = string.Format("{0}.{1}AutomationPeer", automationNamespace, ownerType.Name);

			return asm.GetType(fullName);
		}

		static string automationNamespace = "C1.Xaml.Automation";

		static string automationAssembly = "C1.UWP.Automation";        
	}
}
