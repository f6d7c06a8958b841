/*
 * Tree node for a group of child filter nodes joined by one FilterCombination. Changes to the
 * Filters list are raised again as a property change on Filters. The node converts itself into a
 * FilterExpression or an Expression by converting each child and dropping null results.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using C1.DataCollection;
using C1.DataFilter;
using SmartAssembly.Attributes;
namespace C1.Win.DataFilter.Model
{
	internal class CombinationFilterNodeModel : FilterNodeModel
	{
		#region Fields

		private FilterCombination _filterCombination;

		#endregion

		#region Properties

		public CombinationFilterNodeModel() : base(NodeType.Combination)
		{
			Filters = new BindingList<FilterNodeModel>();
			// Adds, removes and resets in the list raise PropertyChanged for Filters, so listeners
			// see that the group changed.
			Filters.ListChanged += Filters_ListChanged;
		}

		public CombinationFilterNodeModel(CombinationExpression combinationExpression) : this()
		{
			// Only the combination is copied; the expression's child expressions are not turned
			// into nodes here.
			FilterCombination = combinationExpression.FilterCombination;
		}

		public FilterCombination FilterCombination
		{
			get
			{
				return _filterCombination;
			}
			set
			{
				this.SetField(ref _filterCombination, value, nameof(FilterCombination));
			}
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		public BindingList<FilterNodeModel> Filters { get; }

		private void Filters_ListChanged(object sender, ListChangedEventArgs e)
		{
			OnPropertyChanged(nameof(Filters));
		}
		#endregion

		#region Methods

		public override FilterExpression GetFilterExpression()
		{
			var result = FilterCombination;
			// Children that return null are skipped; with no children, an empty list is still
			// passed on.
			List<FilterExpression> list = Filters?.Select(x => x.GetFilterExpression())?.Where(x => x != null)?.ToList();
			var retVal = C1.DataFilter.Expression.GetFilterExpression(result, list);
			return retVal;
		}			

		public override C1.DataFilter.Expression GetExpression()
		{
			var result = new CombinationExpression
			{
				FilterCombination = FilterCombination
			};
			result.Expressions.AddRange(Filters.Select(x => x.GetExpression()).Where(x => x != null));
			return result;
		}

		#endregion

	}
}
