/*
 * When the designer creates a rich text box, runs the default initialization and then clears its
 * size and alignment values.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.WPF.RichTextBox.DesignTools
{
	class RichTextBoxItemInitializer : Microsoft.VisualStudio.DesignTools.Extensibility.Model.DefaultInitializer
	{
		public override void InitializeDefaults(Microsoft.VisualStudio.DesignTools.Extensibility.Model.ModelItem item)
		{
			base.InitializeDefaults(item);

			// These clears run after the base call, so they also drop any of these values the base
			// step set.
			item.Properties["Height"].ClearValue();
			item.Properties["Width"].ClearValue();
			item.Properties["HorizontalAlignment"].ClearValue();
			item.Properties["VerticalAlignment"].ClearValue();
		}
	}
}
