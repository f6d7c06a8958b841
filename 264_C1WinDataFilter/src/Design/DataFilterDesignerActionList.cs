/*
 * Fills the smart-tag panel of a PriteVel designer with four commands. Three are in the Filters
 * category and forward to the owning PriteVelDesigner, and an About item in the Information
 * category calls the component's ShowAboutBox. The items name their target methods by string, so
 * the private methods below are found by name and must keep those names.
 */
using System.ComponentModel.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.DataFilter.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType()]
	internal class DataFilterDesignerActionList : DesignerActionList
	{
		#region Fields

		private PriteVelDesigner _designer;
		private DesignerActionItemCollection _actions;
		private PriteVel _dataFilter;

		#endregion Fields

		#region Constructor

		public DataFilterDesignerActionList(PriteVelDesigner designer) : base(designer.Component)
		{
			_designer = designer;
			_dataFilter = designer.Component as PriteVel;
		}

		#endregion

		#region Override

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The items are built once and cached, so their captions are read only on the first
			// call.
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection
				{
					new DesignerActionMethodItem(this, "EditFilters", DataFilter.Localization.Strings.DesignStrings.EditFilters, "Filters"),
					new DesignerActionMethodItem(this, "GenerateFilters", DataFilter.Localization.Strings.DesignStrings.GenerateFilters, "Filters"),
					new DesignerActionMethodItem(this, "RemoveFilters", DataFilter.Localization.Strings.DesignStrings.RemoveFilters, "Filters"),
					new DesignerActionMethodItem(this, "ShowAboutBox", PriteVelDesigner.GetAboutVerbCaption(_dataFilter.GetType().Name), "Information")
				};
			}
			return _actions;
		}

		#endregion

		#region Private Methods
		private void ShowAboutBox()
		{
			_dataFilter.ShowAboutBox();
		}

		private void EditFilters()
		{
			_designer.EditFilters();
		}

		private void GenerateFilters()
		{
			_designer.GenerateFilters();
		}

		private void RemoveFilters()
		{
			_designer.RemoveFilters();
		}

		#endregion
	}
}
