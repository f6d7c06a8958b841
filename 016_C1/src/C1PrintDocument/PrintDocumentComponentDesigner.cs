/*
 * Adds a design-time "About" verb to a component's designer; the verb's caption is a localized
 * format string filled with the executing assembly's product name, and choosing it shows an about
 * box for the designed component.
 */
using System;
using System.Text;
using System.Reflection;
using C1.Util.Localization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.C1PrintDocument
{
	internal class PrintDocumentComponentDesigner : ComponentDesigner
	{
		private System.ComponentModel.Component _component;

		private void AboutBox(object sender, System.EventArgs e)
		{
			C1.Win.ProviderInfo.ShowAboutBox(_component);
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			// Stored so AboutBox can pass it later; the "as" cast leaves it null when the
			// component does not derive from Component.
			_component = this.Component as System.ComponentModel.Component;
			this.Verbs.Add(new DesignerVerb(
				string.Format(Localizer.GetString("About {0} ..."), 
				((System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyProductAttribute))).Product),
				new EventHandler(AboutBox)));
		}
	}
}
