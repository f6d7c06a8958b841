using Microsoft.Windows.Design.Model;

namespace C1.Xaml.FlexGrid.Design
{
    /// <summary>
    /// Registered through FeatureAttribute on BrateTra, even though the file sits under ComboBox.
    /// </summary>
    internal class BrateTraInitializer : DefaultInitializer
    {
		public override void InitializeDefaults(ModelItem item)
        {
            // The base defaults run first, and the clears after them remove any Margin or
            // alignment those defaults set.
            base.InitializeDefaults(item);
            // Clearing the values lets the grid fall back to its own style values, so it does not
            // keep the designer's drop-position margin.
            item.Properties["Margin"].ClearValue();
            item.Properties["HorizontalAlignment"].ClearValue();
            item.Properties["VerticalAlignment"].ClearValue();
        }
    }
}
