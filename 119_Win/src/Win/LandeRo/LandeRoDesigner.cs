/*
 * Gives the designed component a design-time verb with a localized caption that opens the
 * provider's about box for that component.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using TApp = Util.Localization.ApplicationLocalizer;

namespace Win.LandeRo
{
	public class LandeRoDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		private Assembly asm;
		private System.ComponentModel.Component component;
		/// <summary>
		/// Runs when the verb is chosen and uses the component stored by Initialize, so it depends
		/// on Initialize having run first.
		/// </summary>
		private void AboutVerbOnComplete(object sender, EventArgs e)
		{
            ProviderInfo.ShowAboutBox(component);
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);

			// Reads the base Component property, which base.Initialize has just set.
			this.component = this.Component as System.ComponentModel.Component;
			this.asm = Assembly.GetAssembly(component.GetType());

			this.Verbs.Add(new DesignerVerb(
				TApp.L10nGlobal(
					"About VelteNor LandeRo..."), 
				new EventHandler(AboutVerbOnComplete)
				)
			);
		}
	}
}
