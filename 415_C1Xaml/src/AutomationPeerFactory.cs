/*
 * Builds UI Automation peers by reflection from a companion assembly. GetPeerType derives that
 * assembly's identity from the owner type's assembly-qualified name, loads it once into a static
 * cache and looks up a type named after the owner type. Each CreateAutomationPeer overload then
 * constructs that type, passing the owner, and in the second overload the selector control, as
 * constructor arguments. A failed lookup or construction yields null rather than an exception.
 */
using System;
using System.Reflection;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
    public static class AutomationPeerFactory
    {
        /// <summary>
        /// Creates an AutomationPeer for specified type and peerOwner combination.
        /// </summary>
        /// <param name="peerOwner">Peer's owner</param>
        /// <param name="ownerType">Peer's owner's type</param>
        /// <returns>An AutomationPeer instance.</returns>
        public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType)
        {
            var automationPeer = (AutomationPeer)null;
            var objType = GetPeerType(peerOwner, ownerType);
            try
            {
                // Activator picks the constructor that matches the argument types. If none
                // matches, or the constructor throws, the empty catch leaves the result null. A
                // created object that is not an AutomationPeer also becomes null through the as
                // cast.
                if (objType != null)
                    automationPeer = Activator.CreateInstance(objType, peerOwner) as AutomationPeer;
            }
            catch
            {
            }
            return automationPeer;
        }

        /// <summary>
        /// Creates an AutomationPeer for specified type and peerOwner combination with an owning selector control.
        /// </summary>
        /// <param name="peerOwner">Peer's owner</param>
        /// <param name="ownerType">Peer's owner's type</param>
        /// <param name="owningSelectorControl">Owning selector control</param>
        /// <returns>An AutomationPeer instance.</returns>
        public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType, Control owningSelectorControl)
        {
            var automationPeer = (AutomationPeer)null;
            var objType = GetPeerType(peerOwner, ownerType);
            try
            {
                // Works like the two-argument overload, except the peer type needs a constructor
                // that accepts both the owner and the selector control.
                if (objType != null)
                    automationPeer = Activator.CreateInstance(objType, peerOwner, owningSelectorControl) as AutomationPeer;
            }
            catch
            {
            }
            return automationPeer;
        }

        /// <summary>
        /// Cached companion assembly shared by all callers; it stays null if the single load
        /// attempt failed.
        /// </summary>
        private static Assembly asm;
        private static bool triedToLoad;

        private static Type GetPeerType(object peerOwner, Type ownerType)
        {
            // An assembly-qualified name splits into type name, assembly name, Version, Culture
            // and PublicKeyToken, so elements 2 to 4 carry the identity parts reused below.
            string[] strArray = ownerType.AssemblyQualifiedName.Split(new char[] { ',' });
            string str1 = "";
            string str2;
            
            str2 = "C1.Xaml.Automation";
            str1 = str2;
            // Element 0 held the type's full name; overwriting it with the companion assembly name
            // lets the same array supply the whole assembly identity.
            strArray[0] = str1 ?? "";

            if (!triedToLoad)
            {
                // The flag is set before loading, so a failed load is not retried. Later calls
                // fall through to the null check and return null.
                triedToLoad = true;
                string name = string.Join(", ", new string[] { strArray[0], strArray[2], strArray[3], strArray[4] });
                try
                {
                    asm = Assembly.Load(new AssemblyName(name));
                }
                catch
                {
                    return null;
                }
            }

            if (asm == null)
            {
                return null;
            }

            // For an owner type named C1ComboBox this looks for
            // C1.Xaml.Automation.C1ComboBoxAutomationPeer, and GetType returns null if no such
            // type exists.
            string typeName = string.Format("{0}.{1}AutomationPeer", (object)str1, (object)ownerType.Name);

            Type objType = asm.GetType(typeName);
            return objType;
        }
    }
}
