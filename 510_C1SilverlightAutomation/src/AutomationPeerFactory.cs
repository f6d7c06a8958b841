using System;
using System.Reflection;
using System.Linq;
using System.Windows.Automation.Peers;

namespace C1.Silverlight.Automation
{
    /// <summary>
    /// Automation peer factory
    /// This uses C1.Silverlight.Automation code library, which is only available in some installations of c1.silverlight assemblies.
    /// </summary>
    public static class AutomationPeerFactory
    {
        /// <summary>
        /// Instantiates an automation peer in C1.Silverlight.Automation assembly
        /// </summary>
        public static AutomationPeer CreateAutomationPeer(object peerOwner, Type ownerType)
        {
            AutomationPeer ap = null;
            // The owner assembly's full name is split so its version, culture and public key token
            // carry over and only the simple name is replaced; the companion assembly must match
            // them.
            string[] assName = ownerType.Assembly.FullName.Split(',');
            assName[0] = "C1.Silverlight.Automation";
            Assembly ass = null;
            // The parts keep the leading spaces from the original name, so joining with ", "
            // doubles them.
            string assemblyFullName = string.Join(", ", assName);
            try
            {
                ass = Assembly.Load(assemblyFullName);
            }
            catch
            {
                return ap; // we are troubled...
            }
            // For an owner type named C1Button this looks up
            // C1.Silverlight.Automation.C1ButtonAutomationPeer.
            string automationPeerFullName = string.Format("{0}.{1}AutomationPeer", assName[0], ownerType.Name);

            Type APType = ass.GetType(automationPeerFullName);

            if (APType == null)
            {
                return ap; // lost ourselves...
            }


            // A constructor failure, or a type that is not an AutomationPeer, leaves the result
            // null.
            try
            {
                ap = Activator.CreateInstance(APType, new object[] { peerOwner }) as AutomationPeer;
            }
            catch
            { }

            return ap;
        }
    }
}
