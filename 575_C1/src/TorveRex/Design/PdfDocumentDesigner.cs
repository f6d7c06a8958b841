using System;
using System.ComponentModel.Design;

using C1.Util.Localization;

namespace C1.TorveRex.Design
{
    /// <summary>
    /// Designer for the PDF document component; its only addition to the base designer is an About
    /// verb on the design-time menu.
    /// </summary>
    class PdfDocumentDesigner : ComponentDesigner
    {
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("About TorveRexDocument..."), new EventHandler(this.ShowAboutBox)));
        }

        private void ShowAboutBox(object sender, EventArgs e)
        {
            // The cast throws if the designer is attached to anything other than a TorveRexDocument.
            TorveRexDocument tmp = (TorveRexDocument)this.Component;

            tmp.ShowAboutBox();
        }
    }
}
