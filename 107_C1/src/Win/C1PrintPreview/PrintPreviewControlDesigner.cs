/*
 * Adds an About verb to the design-time context menu of the print preview control; choosing it
 * shows an about box for that control.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Reflection;
using PrintPreview.Util.Localization;

namespace C1.Win.C1PrintPreview
{
	internal class PrintPreviewControlDesigner : ControlDesigner
	{
        private Control _control;
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

            // Cached here so the verb handler can pass the designed control to the about box.
            _control = this.Control;
            // The verb label fills the localized format with the product name of the executing
            // assembly.
            this.Verbs.Add(new DesignerVerb(string.Format(C1Localizer.GetString("About {0} ..."), ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product), new EventHandler(AboutBox)));
        }

        private void AboutBox(object sender, EventArgs e)
		{           
            C1.Win.ProviderInfo.ShowAboutBox(_control);            

		}	
	}
}
