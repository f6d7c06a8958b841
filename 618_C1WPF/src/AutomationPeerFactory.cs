// Joined into C1.WPF from the Silverlight copy (428_C1Silverlight/src/AutomationPeerFactory.cs, namespace
// C1.Silverlight): no C1.WPF part holds it. It looks for the peers in the automation assembly its code names, which
// no project builds, so it gives no peer.
using System;
using System.Reflection;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace C1.WPF
{
	/// <summary>
	/// Helper class with helpers that creates Peer using Reflection, because in SL
	/// version of C1Tools Peers are not used
	/// </summary>
	public static class AutomationPeerFactory
	{
		private static Assembly asm;
		/// <summary>
		/// Static, so the automation assembly load is tried only once per process. After a failed
		/// load, asm stays null and every later call returns null without retrying.
		/// </summary>
		private static bool triedToLoad = false;

		/// <summary>
		/// Creates the automation peer using Reflection
		/// </summary>
		/// <param name="peerOwner">The owner of peer.</param>
		/// <param name="ownerType">The owner type.</param>
		/// <returns></returns>
		public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType)
		{
			AutomationPeer peer = null;
			Type automationPeerType = GetPeerType(peerOwner, ownerType);
			if (automationPeerType != null)
			{
				try
				{
					// A missing constructor or a throwing peer constructor gives null instead of
					// an exception, so callers must accept a null peer.
					peer = Activator.CreateInstance(automationPeerType, peerOwner) as AutomationPeer;
				}
				catch
				{

				}
			}
			return peer;
		}

		/// <summary>
		/// Creates the automation peer using Reflection
		/// </summary>
		/// <param name="peerOwner">The owner of peer.</param>
		/// <param name="ownerType">The owner type.</param>
		/// <param name="owningSelectorControl">The owning selector control.</param>
		/// <returns></returns>
		public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType, Control owningSelectorControl)
		{
			AutomationPeer peer = null;
			Type automationPeerType = GetPeerType(peerOwner, ownerType);
			if (automationPeerType != null)
			{
				try
				{
					peer = Activator.CreateInstance(automationPeerType, peerOwner, owningSelectorControl) as AutomationPeer;
				}
				catch
				{
				}
			}

			return peer;
		}

		/// <summary>
		/// Gets the type of automation peer.
		/// </summary>
		/// <param name="peerOwner">The peer owner.</param>
		/// <param name="ownerType">Type of the owner.</param>
		/// <returns></returns>
		private static Type GetPeerType(object peerOwner, Type ownerType)
		{
			string[] asmStr = ownerType.Assembly.FullName.Split(new[] { ',' });
			string nameSpace = "";
			nameSpace = "C1.Silverlight.Automation";

			// Only the simple name is replaced. The version, culture and public key token parts of
			// the owner's assembly name are kept when the automation assembly is loaded.
			asmStr[0] = nameSpace + ".5";
			if (!triedToLoad)
			{
				triedToLoad = true;
				string asmName = string.Join(", ", asmStr);
				try
				{
					asm = Assembly.Load(asmName);
				}
				catch
				{
					return null;
				}
			}
			
			if (asm == null) return null;
			
			// Peers are found by naming convention: the owner type's simple name plus
			// "AutomationPeer", inside nameSpace.
			var typeName = string.Format("{0}.{1}AutomationPeer", nameSpace,
				ownerType.Name);
			Type type = asm.GetType(typeName);
			return type;

		}
	}
}
