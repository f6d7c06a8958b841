using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
    /// <summary>
    /// An automation peer class for C1TabControl class.
    /// </summary>
    public class C1TabControlAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider
    {
        /// <summary>
        /// Held as dynamic so SelectedItem and SelectedIndex resolve at run time on whatever owner
        /// is passed, and a missing member throws only when first used.
        /// </summary>
        dynamic _owner;

        /// <summary>
        /// Creates a new instance of the <see cref="C1TabControlAutomationPeer"/> class.
        /// </summary>
        public C1TabControlAutomationPeer(FrameworkElement owner) : base(owner)
        {
            _owner = owner;
        }

        /// <summary>   
        /// Gets the control type for the element that is associated with the UI Automation peer. 
        /// </summary>
        /// <returns>The <see cref="AutomationControlType"/> for the element.</returns> 
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Tab;
        }

        /// <summary>
        /// Gets the class name for the element that is associated with this AutomationPeer.
        /// </summary>
        /// <returns>The class name.</returns>
        protected override string GetClassNameCore()
        {
            return _owner.GetType().Name;
        }

        /// <summary>
        /// Gets the accessible name for the object. 
        /// </summary>
        /// <returns>The accessible name.</returns>
        protected override string GetNameCore()
        {
            var name = base.GetNameCore();
            if (string.IsNullOrEmpty(name))
            {
                // A name from the labelling element is used only when no name was set directly on
                // the owner.
                var looped = this.GetLabeledByCore();
                if (looped != null)
                {
                    name = looped.GetName();
                }

                if (string.IsNullOrEmpty(name))
                {
                    // Last resort so the peer always reports some readable name.
                    name = _owner.ToString();
                }
            }

            return name;
        }

        ///<summary>
        ///Gets the control pattern that is associated with the specified PatternInterface.
        ///</summary>
        ///<param name="patternInterface">An enumeration value that specifies the control pattern.</param>
        ///<returns>The requested pattern peer.</returns>
        protected override object GetPatternCore(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Selection)
            {
                return this;
            }

            return base.GetPatternCore(patternInterface);
        }

        bool ISelectionProvider.CanSelectMultiple => false;

        /// <summary>
        /// Tells clients a tab control always keeps one tab selected.
        /// </summary>
        bool ISelectionProvider.IsSelectionRequired => true;

        IRawElementProviderSimple[] ISelectionProvider.GetSelection()
        {
            // With no selected item the selection is reported as null, not as an empty array.
            if (_owner.SelectedItem == null)
            {
                return null;
            }

            var list = new List<IRawElementProviderSimple>(1);
            // The index counts only tab item peers among the children, so it lines up with
            // SelectedIndex only while every tab exposes a C1TabItemAutomationPeer in order.
            AutomationPeer peer = this.GetPeerForSelectedItem(_owner.SelectedIndex);
            if (peer != null)
            {
                var provider = this.ProviderFromPeer(peer);
                list.Add(provider);
            }

            return list.ToArray();
        }

        AutomationPeer GetPeerForSelectedItem(int index)
        {
            IList<AutomationPeer> list = new List<AutomationPeer>();
            foreach (AutomationPeer item in this.GetChildrenCore())
            {
                if (item is C1TabItemAutomationPeer)
                {
                    list.Add(item);
                }
            }

            // An index at or past the number of tab peers yields null, and GetSelection then
            // returns an empty array rather than failing.
            if (index < list.Count)
            {
                return list[index];
            }

            return null;
        }
    }
}
