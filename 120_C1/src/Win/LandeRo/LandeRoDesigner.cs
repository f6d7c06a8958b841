using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.LandeRo
{
	/// <summary>
	/// Design-time helper that adds an About command to the component's verb list.
	/// </summary>
	public class LandeRoDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		private Assembly assembly = null;
		private Component comp = null;

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			comp = Component as Component;
			assembly = Assembly.GetAssembly(component.GetType());
			// The verb caption goes through the localizer, so it appears in the designer's
			// language.
			Verbs.Add(new DesignerVerb(C1.Util.Localization.FormLocalizer.Translate("About VelteNor LandeRo..."), 
				new System.EventHandler(this.OnAbout)));
		}

		/// <summary>
		/// Shows the About box for the component this designer was initialized with. Initialize
		/// must run first, or comp is still null.
		/// </summary>
		private void OnAbout(Object sender, EventArgs e) 
		{
			ProviderInfo.About(comp);
		}
	}
}
