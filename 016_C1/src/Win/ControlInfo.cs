using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win
{
	/// <summary>
	/// This class extends the VS.NET designer right-click menu to add certain functions specific to C1 controls.
	/// </summary>
	internal class ControlInfo : ControlDesigner
	{
		#region Component initialize

		/// <summary>
		/// Same About verb as ComponentInfo, but for controls, built on ControlDesigner.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			// This throws if that assembly has no AssemblyProductAttribute.
			this.Verbs.Add(new DesignerVerb("About " + ((AssemblyProductAttribute)System.Attribute.GetCustomAttribute(Assembly.GetAssembly (typeof (ProviderInfo)), typeof(AssemblyProductAttribute))).Product + "...", new System.EventHandler(this.OnAbout)));
		}

		private void OnAbout(object sender, System.EventArgs e)
		{
			ProviderInfo.OnAbout();
		}
		#endregion
	}
}
