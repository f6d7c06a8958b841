/*
 * Registers an About verb on this control's design-time menu; choosing it shows a licensing about
 * box for the component being designed.
 */
using System;

namespace C1.Win.ElteRo.Design
{
    public class ReportDesignerDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            this.Verbs.Add(new System.ComponentModel.Design.DesignerVerb(C1.Win.ElteRo.Strings.ReportDesignerDesigner.About, new System.EventHandler(ShowAboutBox)));
        }
        private void ShowAboutBox(object sender, System.EventArgs e)
        {
            // Component is assigned by base.Initialize, so this handler relies on Initialize
            // having already run.
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Component);
        }
    }
}
