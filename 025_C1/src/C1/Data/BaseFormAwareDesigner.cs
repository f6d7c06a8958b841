/*
 * Sets a new BaseFormAwareComponent's BindingContextCtrl to the first Form found in its site's
 * container, after the base defaults run; other component types, or a missing site or container,
 * leave it unchanged.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Data
{
    public class BaseFormAwareDesigner : C1DataComponentDesigner
    {
        public override void OnSetComponentDefaults()
        {
            base.OnSetComponentDefaults();
            BaseFormAwareComponent comp = Component as BaseFormAwareComponent;
            if (comp == null)
                return;
            if (Component.Site == null)
                return;
            IContainer cont = Component.Site.Container;
            if (cont == null)
                return;
            for (int idx = 0; idx < cont.Components.Count; idx++)
            {
                IComponent cur = cont.Components[idx];
                if (cur is Form)
                {
                    // Returning here keeps the earliest Form in container order, so any later
                    // forms are ignored.
                    comp.BindingContextCtrl = cur as Form;
                    return;
                }
            }
        }
    }
}
