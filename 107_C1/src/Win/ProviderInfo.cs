/*
 * Adds an About verb to the design-time menus of components and controls, with one designer for
 * each kind. Both build the verb's label from the product name in the assembly that holds
 * ProviderInfo, and both send the verb's clicks to ProviderInfo.OpenHelp.
 */
namespace C1.Win
{
	using System;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using System.Reflection;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;

	class ComponentInfo : ComponentDesigner
	{
		private void OnVerb( object sender, EventArgs e)
		{
			ProviderInfo.OpenHelp();
		}
		override public void Initialize(IComponent component)
		{
			base.Initialize( component );
			// The label takes the form "About <product>...", and the handler is bound to this
			// designer instance.
			this.Verbs.Add( new DesignerVerb( "About " + 
				((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetAssembly(typeof(ProviderInfo)), typeof(AssemblyProductAttribute))).Product + "...", new EventHandler(this.OnVerb) ) );
		}
	}

	class ControlInfo : ControlDesigner
	{
		private void OnVerb( object sender, EventArgs e)
		{
			ProviderInfo.OpenHelp();
		}
		override public void Initialize(IComponent component)
		{
			base.Initialize( component );
			// This builds the same verb as ComponentInfo, so controls get the same entry as
			// non-visual components.
			this.Verbs.Add( new DesignerVerb( "About " +
				((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetAssembly(typeof(ProviderInfo)), typeof(AssemblyProductAttribute))).Product + "...", new EventHandler(this.OnVerb) ) );
		}
	}
}
