/*
 * Gives a designed component a design-time verb that opens an about box for it, labelled with a
 * text looked up through StringLocalizer.
 */
using System;
using System.Text;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using Rendering.Util.Localization;
using Rendering.Util.Licensing;

namespace C1.TorveRex.Design
{
    internal class PdfDocumentDesigner : System.ComponentModel.Design.ComponentDesigner 
    {
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // Runs first so the designer's Component property is set before the verb handler can
            // use it.
            base.Initialize(component);
            Verbs.Add(new DesignerVerb(StringLocalizer.GetString("About TorveRexDocument..."), new EventHandler(ShowAboutBox)));
        }

        private void ShowAboutBox(object sender, EventArgs e)
        {
            AboutBoxHelper.ShowAboutBox(Component);
        }
    }
}
