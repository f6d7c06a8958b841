/*
 * Two designers, one for components and one for controls, each add the same designer verb to their
 * design-time menu. Its caption is "About", then the product name read from this assembly's
 * AssemblyProductAttribute, then "...", and choosing it calls ProviderInfo.W.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win
{
	#region ComponentInfo
	internal class ComponentInfo : ComponentDesigner
	{
		private void ShowAbout(object sender, System.EventArgs e)
		{
			ProviderInfo.W();
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Designer verb
			Verbs.Add(new DesignerVerb("About " +
																	((AssemblyProductAttribute)Attribute.GetCustomAttribute(
																															Assembly.GetAssembly(typeof(ProviderInfo)),
																															typeof(AssemblyProductAttribute))).Product + "...",
																	new System.EventHandler(ShowAbout)));
		}
	}
	#endregion

	#region ControlInfo
	/// <summary>
	/// Mirrors ComponentInfo for controls, so they get the same About verb on top of
	/// ControlDesigner's behavior.
	/// </summary>
	internal class ControlInfo : ControlDesigner
	{
		private void ShowAbout(object sender, System.EventArgs e)
		{
			ProviderInfo.W();
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Designer verb
			Verbs.Add(new DesignerVerb("About " +
																((AssemblyProductAttribute)Attribute.GetCustomAttribute(
																														Assembly.GetAssembly(typeof(ProviderInfo)),
																														typeof(AssemblyProductAttribute))).Product + "...",
																	new System.EventHandler(ShowAbout)));
		}
	}
	#endregion
}
