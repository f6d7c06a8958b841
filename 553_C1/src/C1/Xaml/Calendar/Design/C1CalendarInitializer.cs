/*
 * Applies the designer's defaults to a newly created calendar, then clears Margin and both
 * alignments. Clearing runs after the base call so that any value the base sets for them is
 * removed.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace C1.Xaml.Calendar.Design
{
	internal class C1CalendarInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
			base.InitializeDefaults(item);
			item.Properties["Margin"].ClearValue();
			item.Properties["HorizontalAlignment"].ClearValue();
			item.Properties["VerticalAlignment"].ClearValue();
		}
	}
}
