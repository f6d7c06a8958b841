namespace C1.Xaml.Calendar
{
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;

    /// <summary>
    /// Class performing selection of template identified presentation of <see cref="C1.Xaml.Calendar.DaySlot"/>.
    /// </summary>
    public class DaySlotTemplateSelector : C1DataTemplateSelector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DaySlotTemplateSelector"/> class.
        /// </summary>
        public DaySlotTemplateSelector()
        {
        }

        /// <summary>
        /// Selects an instance of DataTemplate to use for the specified item.
        /// </summary>
        /// <param name="item">The data item.</param>
        /// <param name="container">The container in which the data item will be presented.</param>
        /// <returns>The instance of DataTemplate to use for the specified item, or null.</returns>
        protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
        {
            var slot = item as DaySlot;
            if (slot != null)
            {
                // Both templates come from this selector's own resources. An entry that is not a
                // DataTemplate yields null.
                return (slot.IsBolded ? this.Resources["BoldedDay"] : this.Resources["UnboldedDay"]) as DataTemplate;
            }
            // Items other than DaySlot are left to the base selector.
            return base.SelectTemplateCore(item, container);
        }
    }
}
