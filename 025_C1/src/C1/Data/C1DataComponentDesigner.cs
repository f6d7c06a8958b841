/*
 * Adds an About verb to a component's design-time verbs, labelled with the Product value of its
 * assembly's AssemblyProductAttribute, which opens C1.Win.ProviderInfo.ShowAboutBox for the
 * component.
 */
using System;
namespace C1.Data {
	public class C1DataComponentDesigner : System.ComponentModel.Design.ComponentDesigner {
		System.ComponentModel.Design.DesignerVerb aboutVerb = null;
		protected virtual void AboutBox (Object sender, System.EventArgs e) {
			C1.Win.ProviderInfo.ShowAboutBox(Component);
		}
		public override System.ComponentModel.Design.DesignerVerbCollection Verbs {
			get {
				System.ComponentModel.Design.DesignerVerbCollection verbs = base.Verbs;

				if (aboutVerb == null) {
					aboutVerb = new System.ComponentModel.Design.DesignerVerb("About " + ((System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute(Component.GetType().Assembly, typeof(System.Reflection.AssemblyProductAttribute))).Product + "...", new EventHandler(AboutBox));
				}

				// The verb is built once and added only when missing, so repeated reads never list
				// it twice.
				if (verbs.IndexOf(aboutVerb) == -1) {
					verbs.Add(aboutVerb);
				}
				return verbs;
			}
		}
	}
}
