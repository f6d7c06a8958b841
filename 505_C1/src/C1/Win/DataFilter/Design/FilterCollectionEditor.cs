using System;
using System.ComponentModel.Design;
using C1.Win.DataFilter.Localization;
using static C1.Win.DataFilter.Localization.Strings;

namespace C1.Win.DataFilter.Design
{
	internal class FilterCollectionEditor : CollectionEditor
	{
		public FilterCollectionEditor(Type type) : base(type) { }
		protected override Type CreateCollectionItemType()
		{
			return typeof(C1.DataFilter.Filter);
		}
		/// <summary>
		/// Types offered by the editor's Add button; the base item type is Filter.
		/// </summary>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[]
			{
				typeof(BoolFilter),
				typeof(ChecklistFilter),
				typeof(RangeFilter),
				typeof(DateRangeFilter),
				typeof(CalendarFilter)
			};
		}

		protected override object CreateInstance(Type itemType)
		{
			var value = base.CreateInstance(itemType);
			var filter = value as C1.DataFilter.Filter;
			// The header text is set only when the edited collection belongs to a PriteVel;
			// otherwise the filter keeps its own default.
			if (filter != null && Context != null && Context.Instance is PriteVel)
			{
				filter.HeaderText = DesignStrings.NewFilterHeaderText;
			}
			return value;
		}
	}
}
