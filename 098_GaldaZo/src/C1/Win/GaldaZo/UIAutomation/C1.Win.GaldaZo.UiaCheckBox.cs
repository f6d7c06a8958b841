/*
 * Exposes a C1CheckBox to UI Automation as a CheckBox element with the Toggle pattern, mapping
 * Checked to On or Off. While attached, each CheckedChanged raises a ToggleState property change.
 * Toggle changes the control only by flipping Checked, so its effect is reported by the same
 * handler whenever the control raises CheckedChanged.
 */
using System;
using System.Windows.Automation.Provider;
using System.Windows.Automation;
using C1.Win.Accessibility;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo.UIAutomation
{
    internal class CheckBoxProvider : UiaControl, IToggleProvider
    {
        C1CheckBox _chk;
        internal CheckBoxProvider(C1CheckBox chk)
            : base(chk)
        {
            _chk = chk;
        }
        internal override void Attach()
        {
            if (IsAttached)
            {
                return;
            }

            _chk.CheckedChanged += OnChk_StateChanged; 
            base.Attach();
        }
        internal override void Detach()
        {
            if (IsDetached)
            {
                return;
            }

            _chk.CheckedChanged -= OnChk_StateChanged; 
            base.Detach();
        }

        /// <summary>
        /// The old state is derived from the new one. With Off = 0 and On = 1, 1 minus the new
        /// value gives the opposite, so a change to On (1) reports an old value of Off (0). This
        /// holds because the ToggleState getter never returns Indeterminate.
        /// </summary>
        private void OnChk_StateChanged(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(
                                                                    TogglePatternIdentifiers.ToggleStateProperty,
                                                                    (ToggleState)(1 - (int)ToggleState),
                                                                    ToggleState));
        }

        public override object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.CheckBox.Id;
            }
            return base.GetPropertyValue(propertyId);
        }

        #region ** IRawElementProviderFragment
        /// <summary>
        /// Only the Toggle pattern is offered; Invoke and every other pattern id return null.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if (patternId == TogglePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }
        #endregion

        #region ** IToggleProvider
        /// <summary>
        /// Cycles through the toggle states of the control.
        /// </summary>
        public void Toggle()
        {
            // Flips only between checked and unchecked; the cycle has no indeterminate step.
            _chk.Checked = !_chk.Checked;
        }

        /// <summary>
        /// Gets the toggle state of the control.
        /// </summary>
        public ToggleState ToggleState
        {
            get
            {
                if (_chk.Checked == false)
                {
                    return ToggleState.Off;
                }
                return ToggleState.On;
            }
        }
        #endregion
    }
}
