/*
 * Extension methods that show a file dialog or a form modally for a design-time component proxy.
 * When the proxy's site yields a UI service, the dialog is parented to that service's dialog owner
 * window.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Values;

namespace C1.Win.Design.Client
{
    public static class ComponentProxyEx
    {
        public static DialogResult ShowDialog(this ComponentProxy proxy, FileDialog dialog)
        {
            // A proxy with no site makes the whole chain null, so the pattern fails and the dialog
            // opens with no owner.
            if (proxy.Site?.GetRequiredService<IDesignerHost>().GetRequiredService<IUIService>() is not IUIService uIService)
                return dialog.ShowDialog();
            else
                return dialog.ShowDialog(uIService.GetDialogOwnerWindow());
        }
        public static DialogResult ShowDialog(this ComponentProxy proxy, Form dialog)
        {
            // TopMost is set before either branch, so it applies whether or not an owner window is
            // found.
            dialog.TopMost = true;
            if (proxy.Site?.GetRequiredService<IDesignerHost>().GetRequiredService<IUIService>() is not IUIService uIService)
                return dialog.ShowDialog();
            else
                return dialog.ShowDialog(uIService.GetDialogOwnerWindow());
        }
    }
}
