/*
 * A modal property editor for Ribbon icon sets. It runs inside a designer transaction, asks the
 * server for the editor form's model and shows that form. When the user accepts, it writes the
 * chosen icons onto the proxy's icon-set aspect. The value returned is always the same object that
 * came in, because the edit happens on the proxy's aspect and never replaces the property value.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Design.Client.Proxies.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    public sealed class IconSetEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, an instance or a service provider there is nothing to edit, so
            // the value is handed back untouched.
            if (context == null || context.Instance == null || provider == null) return value;

            var svc = provider.GetRequiredService<IWindowsFormsEditorService>();
            if (svc == null) return value;

            var host = (IDesignerHost)context.GetService(typeof(IDesignerHost));
            var proxyValue = ((ObjectProxy)value).GetAspect<IconSetAspect>();
            if (host != null && proxyValue != null)
            {
                var changeService = host.GetRequiredService<IComponentChangeService>();

                // The transaction groups the change so it can be undone as one step; when the
                // dialog is not accepted it is cancelled explicitly.
                using (var dt = host.CreateTransaction("Edit RibbonIconSetEditor"))
                {
                    var client = provider.GetRequiredService<DesignerSession>().Client;
                    var response = client.SendRequest<IconSetEditorResponse>(IconSetEditorRequest.Empty);
                    using (var iconSetForm = new IconSetForm(response.IconSetEditorForm, host, provider))
                    {
                        iconSetForm.EditValue = value;
                        if (svc.ShowDialog(iconSetForm) == DialogResult.OK)
                        {
                            // Announcing the change before and after the icons are set lets the
                            // designer record it for undo and mark the component as modified.
                            changeService.OnComponentChanging(context.Instance, context.PropertyDescriptor);
                            proxyValue.SetIcons(iconSetForm.GetIcons());
                            changeService.OnComponentChanged(context.Instance, context.PropertyDescriptor,
                                null, null);
                            dt.Commit();
                        }
                        else
                        {
                            dt.Cancel();
                        }
                    }
                }
            }
            return value;
        }
    }
}
