using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.Util.Localization;


namespace C1.Win.C1Sizer.Design
{
	/// <summary>
	/// No-frills designer that adds an about verb to a component.
	/// </summary>
	internal class SizerLightDesigner : ComponentDesigner
	{
		/// <summary>
		/// Adds an About verb for components that need no other design-time behaviour.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);

			// add an about verb to the component
			string text = C1Localizer.GetString("About C1Sizer...");
			Verbs.Add(new DesignerVerb(text, new EventHandler(ShowAboutBox)));
		}
		void ShowAboutBox(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(Component);
		}
	}
}
