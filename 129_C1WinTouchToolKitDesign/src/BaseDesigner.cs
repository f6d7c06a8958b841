/*
 * Base designer for the toolkit's components. It adds a context-menu verb that calls the
 * component's public AboutBox method by reflection, and a smart-tag action list bound to the
 * component.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.TouchToolKit.Design
{
	#region BaseDesigner

	[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
	class BaseDesigner : ComponentDesigner
	{
		#region Verbs
		
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// The resource format receives the component's runtime type name, so each derived
			// component shows its own name in the verb.
			string aboutVerbText = string.Format(Design.SR.GetString("ContextMenu.About.C1"), component.GetType().Name);
			Verbs.Add(new DesignerVerb(aboutVerbText, ShowAboutBox));
		}

		void ShowAboutBox(object sender, EventArgs e)
		{
			try
			{
				Component.GetType().GetMethod("AboutBox").Invoke(Component, null);
			}
			catch { }
		}

		#endregion

		#region ActionLists

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection lists = base.ActionLists;
				lists.Add(new DesignerActionList(Component));
				return lists;
			}
		}

		#endregion
	}

	#endregion
}
