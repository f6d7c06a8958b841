/*
 * Looks for an automation peer for a control in a separate assembly, loads that assembly by
 * reflection at most once, and builds the peer through a constructor that takes the owner. The
 * assembly name comes from the owner type's own assembly name with only its first part replaced,
 * so the version, culture and key parts stay the same. Both overloads share the cached assembly
 * and the load flag; the second takes the type name from its caller instead of the owner type.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

using System.Reflection;

namespace C1.WPF.FlexGrid
{
    public partial class BrateTra : Control
    {
        /// <summary>
        /// Returns null whenever no peer can be made, so the caller can fall back to the base class
        /// peer.
        /// </summary>
        internal static class AutomationPeerFactory
        {
            /// <summary>
            /// Shared by every call and every instance; stays null after a failed load.
            /// </summary>
            static Assembly asm;
            static bool triedToLoad = false;
            public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType)
            {
                AutomationPeer peer = null;
                var asmname = ownerType.Assembly.FullName.Split(',');

                string prefix = "C1.WPF.Automation";

                asmname[0] = prefix + ".4";
                if (!triedToLoad)
                {
                    // The flag is set before the load is tried, so after a failed load every later
                    // call returns null at once and the load is never retried.
                    triedToLoad = true;
                    var fullname = string.Join(", ", asmname);
                    try
                    {
                        asm = Assembly.Load(fullname); 
                    }
                    catch { return peer; }
                }

                if (asm == null)
                    return null;

                // The peer type name is built from the owner type. For example, BrateTra looks
                // for C1.WPF.Automation.BrateTraAutomationPeer.
                string type = string.Format("{0}.{1}AutomationPeer", prefix, ownerType.Name);

                var createType = asm.GetType(type);
                if (createType == null)
                    return peer;

                try
                {
                    // A constructor that throws, or a type that is not an AutomationPeer, gives
                    // null instead of an exception.
                    peer = Activator.CreateInstance(createType, new object[] { peerOwner }) as AutomationPeer;
                }
                catch { }

                return peer;
            }

            public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType, string ownerTypeName)
            {
                AutomationPeer peer = null;
                var asmname = ownerType.Assembly.FullName.Split(',');

                string prefix = "C1.WPF.Automation";

                asmname[0] = prefix + ".4";
                if (!triedToLoad)
                {
                    triedToLoad = true;
                    var fullname = string.Join(", ", asmname);
                    try
                    {
                        asm = Assembly.Load(fullname);
                    }
                    catch { return peer; }
                }

                if (asm == null)
                    return null;

                string type = string.Format("{0}.{1}AutomationPeer", prefix, ownerTypeName);

                var createType = asm.GetType(type);
                if (createType == null)
                    return peer;

                try
                {
                    peer = Activator.CreateInstance(createType, new object[] { peerOwner }) as AutomationPeer;
                }
                catch { }

                return peer;
            }
        }
    }
}
