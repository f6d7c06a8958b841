/*
 * Exposes a C1CheckBox to UI Automation as a CheckBox with the Toggle pattern. Subscribe adds a
 * CheckedChanged handler before the base class hooks the common events, and each change is
 * reported as a ToggleState property change. Toggle flips Checked directly.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

using C1.Win.Accessibility;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.UIAutomation;

internal class CheckBoxProvider : UiaControl, IToggleProvider
{
    C1CheckBox _cb;

    internal CheckBoxProvider(C1CheckBox cb) : base(cb)
    {
        this._cb = cb;
    }

    #region Events setup
    internal override void Subscribe()
    {
        if (IsSubscribed)
            return;

        _cb.CheckedChanged += new EventHandler(OnCheckedChanged);

        base.Subscribe();
    }
    #endregion

    #region Events cleanup
    internal override void Unsubscribe()
    {
        if (IsDetached)
            return;

        _cb.CheckedChanged -= new EventHandler(OnCheckedChanged);

        base.Unsubscribe();
    }
    #endregion

    #region Event handlers
    private void OnCheckedChanged(object sender, EventArgs e)
    {
        // The old state is derived as On minus the current state: if the box is now On (1), the
        // old state is 1 - 1 = 0, Off; if it is now Off (0), the old state is 1, On.
        UiAutomationExt.RaiseUiaEvent(this,
            new AutomationPropertyChangedEventArgs(TogglePatternIdentifiers.ToggleStateProperty,
            (ToggleState)((int)ToggleState.On - (int)ToggleState), ToggleState));
    }
    #endregion

    public override object GetPropertyValue(int id)
    {
        if (id == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.CheckBox.Id;
        return base.GetPropertyValue(id);
    }

    public override object GetPatternProvider(int id)
    {
        if (id == TogglePatternIdentifiers.Pattern.Id)
            return this;

        return null;
    }

    #region UIAutomation interfaces

    public void Toggle()
    {
        this._cb.Checked = !this._cb.Checked;
    }

    public ToggleState ToggleState
    {
        // Only On and Off are ever reported; Indeterminate never is.
        get { return (_cb.Checked) ? ToggleState.On : ToggleState.Off; }
    }
    #endregion
}
