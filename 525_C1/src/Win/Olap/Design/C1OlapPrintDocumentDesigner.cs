/*
 * Adds an About verb to a non-visual print document component at design time; the verb calls the
 * component's public ShowAboutBox method by reflection and does nothing if the component has none.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Win.Olap.Properties;

namespace C1.Win.Olap.Design
{
	internal class C1OlapPrintDocumentDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			string text = string.Format(Resources.About, component.GetType().Name);
			this.Verbs.Add(new DesignerVerb(text, new EventHandler(ShowAboutBox)));
		}

		private void ShowAboutBox(object sender, EventArgs e)
		{
			MethodInfo mi = Component.GetType().GetMethod("ShowAboutBox");
			if (mi != null)
			{
				mi.Invoke(Component, null);
			}
		}
	}
}
