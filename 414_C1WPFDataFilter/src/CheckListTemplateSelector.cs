using C1.WPF.DataFilter.Resources;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.DataFilter
{
	/// <summary>
	/// Represents logic to select the appropriate Checklist items template.
	/// </summary>
	public class CheckListTemplateSelector : DataTemplateSelector
	{
		#region Public Properties
		/// <summary>
		/// Gets or sets normal template of a CheckListItem.
		/// </summary>
		public DataTemplate NormalTemplate
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets summary template of a CheckListItem.
		/// </summary>
		public DataTemplate SummaryTemplate
		{
			get; set;
		}
		#endregion

		/// <summary>
		/// Called to select the appropriate template.
		/// </summary>
		/// <param name="item">A <see cref="ChecklistItem"/>.</param>
		/// <param name="container">The template container.</param>
		/// <returns>A <see cref="DataTemplate"/>.</returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// item must be a ChecklistItem; any other item, or null, makes the cast yield null and
			// throws. Entries with a SummaryValue get the summary template, all others the normal
			// one.
			if ((item as ChecklistItem).SummaryValue == null)
			{
				return NormalTemplate;
			}
			else
			{
				return SummaryTemplate;
			}
		}
	}
}
