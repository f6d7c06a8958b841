/*
 * Creates new ribbon items for the collection editor and sends control-host item types through a
 * dialog. CreateInstance asks the server whether the type is a control host. If it is, and the
 * edited collection is known, it shows ControlHostForm and asks the server to create a host of the
 * entered class for that collection, returning the host. Every other case, including a cancelled
 * dialog, falls back to base creation.
 */
using C1.Win.Design.Client.Proxies.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Types;
using System;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal class RibbonItemCollectionEditor : RibbonBaseCollectionEditor
    {
        public RibbonItemCollectionEditor(Type type) : base (type) { }

        protected override string Name => "RibbonItemCollectionEditor";

        protected override object CreateInstance(Type itemType)
        {
            object instance = Context.Instance;
            var pd = Context.PropertyDescriptor;
            object ribbonCollection = null;
            if (instance != null && pd != null)
            {
                ribbonCollection = pd.GetValue(instance);
            }

            // A proxy type carries its server-side identity; any other type is identified from the
            // local Type.
            TypeIdentity id = itemType.IsProxyType() ? ProxyType.GetTypeIdentity(itemType) : TypeIdentity.FromType(itemType);
            var checkItemTypeResponse = Client.SendRequest<CheckItemTypeResponse>(new CheckItemTypeRequest(id));
            if (checkItemTypeResponse.IsControlHost && ribbonCollection != null)
            {
                using (ControlHostForm dlg = new ControlHostForm(Client))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The request carries the dialog's class name and the edited collection,
                        // and the returned host becomes the new item.
                        return Client.SendRequest<CreateAndAddHostControlResponse>(new CreateAndAddHostControlRequest(dlg.ClassName, ribbonCollection)).RibbonControlHost;
                    }
                }
            }

            return base.CreateInstance(itemType);
        }
    }
}
