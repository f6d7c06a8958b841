/*
 * Exposes a C1Button to UI Automation as a Button-type element whose only control pattern is
 * Invoke. Subscribe adds a Click handler before the base class hooks focus, visibility and
 * enablement and raises the initial name change. After that, each click raises the Invoked event,
 * and Unsubscribe removes the handlers in the same order.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

using C1.Win.Accessibility;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.UIAutomation;

internal class ButtonProvider : UiaControl, IInvokeProvider
{
    private C1Button _button;

    internal ButtonProvider(C1Button button)
        : base(button)
    {
        this._button = button;
    }

    #region Events setup
    internal override void Subscribe()
    {
        // IsSubscribed is set by the base Subscribe, so this check only stops repeat calls once a
        // full Subscribe has run; it stays true after Unsubscribe, so Click is never attached a
        // second time.
        if (IsSubscribed)
            return;

        _button.Click += new EventHandler(OnClick);

        base.Subscribe();
    }
    #endregion

    #region Events cleanup
    internal override void Unsubscribe()
    {
        if (IsDetached)
            return;

        _button.Click -= new EventHandler(OnClick);

        base.Unsubscribe();
    }
    #endregion

    #region Event handlers
    private void OnClick(object sender, EventArgs e)
    {
        UiAutomationExt.RaiseUiaEvent(this,
            InvokePatternIdentifiers.InvokedEvent, null);
    }
    #endregion

    public override object GetPatternProvider(int id)
    {
        if (id == InvokePatternIdentifiers.Pattern.Id)
            return this;
        return null;
    }

    public override object GetPropertyValue(int id)
    {
        if (id == AutomationElementIdentifiers.ControlTypeProperty.Id)
            return ControlType.Button.Id;
        return base.GetPropertyValue(id);
    }

    void IInvokeProvider.Invoke()
    {
        _button.PerformClick();
    }
}
