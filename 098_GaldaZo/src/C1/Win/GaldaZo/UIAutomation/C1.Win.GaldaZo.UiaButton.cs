/*
 * Exposes a C1Button to UI Automation as a Button element that supports only the Invoke pattern.
 * Attach adds a Click subscription on top of the base focus, visibility and enabled subscriptions,
 * so each click raises the Invoked event while the provider is attached. Detach removes that
 * subscription.
 */
using System;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using C1.Win.Accessibility;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.UIAutomation
{
    internal class ButtonProvider : UiaControl, IInvokeProvider
    {
        private C1Button _ctrl;

        internal ButtonProvider(C1Button ctrl)
            : base(ctrl)
        {
            _ctrl = ctrl;
        }

        /// <summary>
        /// The guard uses the base flag, which only base.Attach sets. No flag is ever cleared, so a
        /// second Attach, even after Detach, returns at once.
        /// </summary>
        internal override void Attach()
        {
            if (IsAttached)
            {
                return;
            }

            _ctrl.Click += OnCtrlClick;
            base.Attach();
        }

        internal override void Detach()
        {
            if (IsDetached)
            {
                return;
            }

            _ctrl.Click -= OnCtrlClick;
            base.Detach();
        }

        private void OnCtrlClick(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(InvokePatternIdentifiers.InvokedEvent, null);
        }

        #region ** IRawElementProviderFragment
        /// <summary>
        /// Returns itself only for the Invoke pattern id; any other pattern id gets null.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if (patternId == InvokePatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return null;
        }

        public override object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Button.Id;
            }
            return base.GetPropertyValue(propertyId);
        }
        #endregion

        #region ** IInvokeProvider
        /// <summary>
        /// Delegates to the button's PerformClick. A Click raised by it reaches OnCtrlClick like a
        /// user click.
        /// </summary>
        void IInvokeProvider.Invoke()
        {
            _ctrl.PerformClick();
        }
        #endregion
    }
}
