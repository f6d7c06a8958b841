/*
 * Designer initializer for a newly created rich text box: after the base defaults are applied, it
 * clears any Height, Width and alignment values so the control's own defaults take effect.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.WPF.RichTextBox.DesignTools
{
    internal class RichTextBoxItemInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            // size and alignment
            item.Properties["Height"].ClearValue();
            item.Properties["Width"].ClearValue();
            item.Properties["HorizontalAlignment"].ClearValue();
            item.Properties["VerticalAlignment"].ClearValue();
        }
    }
}
