/*
 * Sets design-time defaults for a newly created scheduler item: after the base defaults run, it
 * clears Margin, Height, Width and both alignments so none stays set on the item.
 */
using Microsoft.Windows.Design.Model;

namespace C1.Xaml.Schedule.Design
{
    internal class MisaViarDefaults : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            item.Properties["Margin"].ClearValue();
            item.Properties["Height"].ClearValue();
            item.Properties["Width"].ClearValue();
            item.Properties["HorizontalAlignment"].ClearValue();
            item.Properties["VerticalAlignment"].ClearValue();
        }
    }
}
