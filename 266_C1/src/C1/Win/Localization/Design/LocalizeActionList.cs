using System.ComponentModel.Design;
using System.ComponentModel;

namespace C1.Win.Localization.Design
{
	/// <summary>
	/// Designer action list to support strings localization.
	/// </summary>
	public class LocalizeActionList : DesignerActionList
	{
		/// <summary>
		/// The designer is kept so the instance action can open the translation editor for it.
		/// </summary>
		private ComponentDesigner _designer;
		/// <summary>
		/// Constructor.
		/// </summary>
		public LocalizeActionList(IComponent component, ComponentDesigner designer) : base(component)
		{
			_designer = designer;
		}

		/// <summary>
		/// Gets the set of commands contained by this action list.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The item's member name must match the Localize method exactly; the designer invokes
			// it by name, and true also shows it in the designer verbs.
			return new DesignerActionItemCollection()
			{
				new DesignerActionMethodItem(this, "Localize", DesignLocalizationStrings.Localizer.DesignActionCaption, true)
			};
		}

		/// <summary>
		/// Localize action list call method.
		/// </summary>
		public void Localize()
		{
			// Entry point invoked by the action item on the smart tag panel.
			StringsDesigner.DoOpenDesigner(_designer);
		}

		/// <summary>
		/// Static method to display language localization dialog.
		/// </summary>
		public static void Localize(ComponentDesigner designer)
		{
			// Lets a component designer open the editor without creating an action list.
			StringsDesigner.DoOpenDesigner(designer);
		}
	}
}
