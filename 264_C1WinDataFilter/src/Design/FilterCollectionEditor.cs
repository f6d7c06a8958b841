/*
 * Collection editor for filter lists. The base item type is Filter, the add choices are limited to
 * five concrete filter kinds, and a new instance gets a localized default header when the edit
 * happens on a PriteVel.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;
using C1.Win.DataFilter.Localization;
using C1.DataFilter;

namespace C1.Win.DataFilter.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType()]
	internal class FilterCollectionEditor : CollectionEditor
	{
		#region Constructor
		public FilterCollectionEditor(Type type)
			: base(type)
		{
		}
		#endregion

		protected override Type CreateCollectionItemType()
		{
			return typeof(Filter);
		}

		protected override Type[] CreateNewItemTypes()
		{
			// Only these five types can be added; the base Filter type itself is not offered.
			return new[] 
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
			// The base class creates the object first, so the header set below replaces whatever
			// the constructor gave.
			var instance = base.CreateInstance(itemType); 
			var filter = instance as Filter;
			// The default caption is set only for Filter instances created while editing a
			// PriteVel. Other contexts keep the header text the constructor gave.
			if (filter != null && Context != null && Context.Instance is PriteVel)
			{
				filter.HeaderText = Strings.DesignStrings.NewFilterHeaderText;
			}
			return instance;
		}
	}
}
