using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win
{
	/// <summary>
	/// This class extends the VS.NET designer right-click menu to add certain functions specific to C1 controls.
	/// </summary>
	internal class ComponentInfo : ComponentDesigner
	{
		#region Component initialize

		/// <summary>
		/// Adds an "About &lt;product&gt;..." verb using the product attribute of the assembly that
		/// holds ProviderInfo.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// This throws if that assembly has no AssemblyProductAttribute.
			Verbs.Add(new DesignerVerb("About " + ((AssemblyProductAttribute)System.Attribute.GetCustomAttribute(Assembly.GetAssembly(typeof(ProviderInfo)), typeof(AssemblyProductAttribute))).Product + "...", new System.EventHandler(this.OnAbout)));
		}

		private void OnAbout(object sender, System.EventArgs e)
		{
			ProviderInfo.OnAbout();
		}
		#endregion
	}
}
