using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;

namespace C1.Win.C1DynamicHelp.Design
{
	/// <summary>
	/// Provides a custom designer C1DynamicHelp control.
	/// </summary>
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	[DoNotObfuscateType]
	[System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
	internal class DynamicHelpDesigner : ControlDesigner
	{
		private DesignerActionListCollection actionLists;

		/// <summary>
		/// Gets or sets a collection of internal or external actions, such as help links or lists of common tasks, that can be performed by a user and executed from within the design environment.
		/// </summary>
		/// <value></value>
		/// <returns>A <see cref="T:System.ComponentModel.Design.DesignerActionListCollection"/> collection that can contain lists of actions or links to internal or external help a designer implementation makes available to the design environment. The default is null.</returns>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The list is built on first access and the same collection is returned
				// afterwards.
				if (actionLists == null)
				{
					actionLists = new DesignerActionListCollection();
					// Component is the C1DynamicHelp being designed. The action list casts it to
					// that type.
					actionLists.Add(new DynamicHelpDesignerActionList(Component));
				}
				return actionLists;
			}
		}
	}
}
