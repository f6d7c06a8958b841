/*
 * Lets the client-handler drop-down work on super panel behavior settings by setting the inspected
 * control to the settings' Owner before the base editor runs, so the base skips its own
 * context.Instance lookup.
 */
using System;
using C1.Web.UI.Design.UITypeEditors;
using C1.Web.UI.Controls.C1SuperPanel.BehaviorSettings;
using System.ComponentModel;

namespace C1.Web.UI.Design
{
    public class C1SuperPanelClientHandlerUITypeEditor : C1ClientHandlerUITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _inspectedControl = ((SuperPanelBehaviorSettings)context.Instance).Owner;
            return base.EditValue(context, provider, value);
        }
    }
}
