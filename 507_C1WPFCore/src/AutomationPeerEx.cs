/*
 * Extension helpers for WPF automation peers: one creates the peer for an element, and GetParents
 * lazily walks up the peer tree.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace C1.WPF.Core
{
    internal static class AutomationPeerEx
    {
        public static AutomationPeer FromElement(FrameworkElement element)
        {
            return UIElementAutomationPeer.CreatePeerForElement(element);
        }

        /// <summary>
        /// Lazy iterator: a null peer yields nothing, and includeSelf puts the peer first; the walk
        /// stops when GetParent returns null.
        /// </summary>
        internal static IEnumerable<AutomationPeer> GetParents(this AutomationPeer peer, bool includeSelf = true)
        {
            if (peer == null)
            {
                yield break;
            }
            if (includeSelf)
            {
                yield return peer;
            }

            var parent = peer;
            while ((parent = parent.GetParent()) != null)
            {
                yield return parent;
            }
        }
        /// <summary>
        /// Instance methods win over extension methods in C# overload resolution, so this call
        /// forwards to AutomationPeer.GetParent.
        /// </summary>
        internal static AutomationPeer GetParent(this AutomationPeer peer)
        {
            return peer.GetParent();
        }
    }
}
