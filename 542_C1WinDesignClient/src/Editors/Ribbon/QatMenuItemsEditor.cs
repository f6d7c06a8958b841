/*
 * Opens a modal dialog for the Quick Access Toolbar menu items of a ribbon proxy. It first fetches
 * the dialog's data from the server, then shows QatItemsEditorForm inside a designer transaction.
 * On OK it sends an update request with the chosen items' proxies, wrapped in component-change
 * notifications, and commits. Otherwise it cancels the transaction.
 */
using C1.Win.Design.Client.Proxies.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal class QatMenuItemsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || provider == null)
            {
                return value;
            }

            // An instance that is not a proxy, or has no QAT aspect, leaves the value unchanged.
            var qat = context.Instance?.ToObjectProxy()?.GetAspect<RibbonQatAspect>();
            if (qat == null)
            {
                return value;
            }

            IDesignerHost host = (IDesignerHost)context.GetService(typeof(IDesignerHost));

            var session = provider.GetRequiredService<DesignerSession>();
            // The form data is requested before the transaction is opened, and whichever button
            // closes the dialog it is not used again.
            var response = session.Client.SendRequest<QatItemsEditorResponse>(QatItemsEditorRequest.Empty);

            var cs = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
            using (DesignerTransaction t = host.CreateTransaction("Edit RibbonQat MenuItems"))
            {
                using (QatItemsEditorForm f = new QatItemsEditorForm(qat, true, response.QatItemsEditorForm, host))
                {
                    if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Changing is raised before the server update and Changed after it, with
                        // null old and new values.
                        cs.OnComponentChanging(context.Instance, context.PropertyDescriptor);
                        session.Client.SendRequest<UpdateQatMenuItemsResponse>(new UpdateQatMenuItemsRequest(qat.Proxy, f.QatList.Select(item => item.Proxy).ToArray()));
                        cs.OnComponentChanged(context.Instance, context.PropertyDescriptor, null, null);
                        t.Commit();
                    }
                    else
                    {
                        t.Cancel();
                    }
                }
            }

            // The original value is returned in every case; the edit itself is applied on the
            // server through the update request.
            return value;
        }

    }
}
