/*
 * Supplies the smart-tag panel of a PriteVel at design time: the item list is built once and
 * cached, and each item calls a private method of this list that forwards to the owning
 * PriteVelDesigner or, for the about item, to the control itself.
 */
using System.ComponentModel.Design;
using C1.Win.DataFilter.Localization;
using static C1.Win.DataFilter.Localization.Strings;

namespace C1.Win.DataFilter.Design
{
	internal class DataFilterDesignerActionList : System.ComponentModel.Design.DesignerActionList
	{
		private PriteVelDesigner _designer;
		private DesignerActionItemCollection _actions;
		private PriteVel _dataFilter;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataFilterDesignerActionList"/> class.
		/// </summary>
		/// <param name="designer">The ControlDesigner.</param>
		public DataFilterDesignerActionList(PriteVelDesigner designer) : base(designer.Component)
		{
			_designer = designer;
			_dataFilter = designer.Component as PriteVel;
		}

		/// <summary>
		/// Gets the collection of DesignerActionItem objects contained in the list.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();
				// Each method name string is matched by name to a private method below, so
				// renaming one of them breaks its item; the first three share the "Filters"
				// category and the about item sits under "Information".
				_actions.Add(new DesignerActionMethodItem(this, "EditFilters", DesignStrings.EditFilters, "Filters"));
				_actions.Add(new DesignerActionMethodItem(this, "GenerateFilters", DesignStrings.GenerateFilters, "Filters"));
				_actions.Add(new DesignerActionMethodItem(this, "RemoveFilters", DesignStrings.RemoveFilters, "Filters"));
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", PriteVelDesigner.GetAboutVerbCaption(_dataFilter.GetType().Name), "Information"));
			}
			return _actions;
		}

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
	}
}
