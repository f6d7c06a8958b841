/*
 * Supplies a designer default initializer that runs for a newly created item. After the base
 * defaults, it clears the item's Margin, Height, Width and both alignment values so they are left
 * unset.
 */
using System.Windows;
using System.Windows.Controls;


using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

namespace C1.Xaml.Schedule.Design
{
	/// <summary>
	/// Runs when a MisaViar is first placed on the design surface.
	/// </summary>
	internal class MisaViarDefaults : DefaultInitializer
	{
		public MisaViarDefaults()
		{
		}

		public override void InitializeDefaults(ModelItem item)
		{
			// Base initialization runs first, so the clears below remove any of these values it
			// may have set.
			base.InitializeDefaults(item);
			item.Properties["Margin"].ClearValue();
			item.Properties["Height"].ClearValue();
			item.Properties["Width"].ClearValue();
			item.Properties["HorizontalAlignment"].ClearValue();
			item.Properties["VerticalAlignment"].ClearValue();
		}
	}
}
