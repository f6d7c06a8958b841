/*
 * Seeds a pie chart newly created in the designer with four sample slices, and adds a variant that
 * renames the element. PieChartInitializer builds a FlexPieSliceCollection model item, fills its
 * Items with the FlexPieSlice items Slice1 through Slice4, and assigns it to the chart's
 * ItemsSource with Name and Value bindings. It sets the size and name before calling the base
 * initializer. SunburstInitializer overrides the one-argument InitializeDefaults, calls the base
 * version of that overload, then sets its own name.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;

namespace C1.Xaml.Chart.Design
{
    /// <summary>
    /// Chart Initializer.
    /// </summary>
    internal class PieChartInitializer : BaseInitializer
    {
        /// <summary>
        /// Called when the ModelItem is first created to add additional child items.

        /// </summary>
        /// <param name="item">ModelItem that was created for you.</param>
        /// <param name="context">EditingContext passed to your Initializer.</param>
        public override void InitializeDefaults(ModelItem item, EditingContext context)
        {
            // Both lookups must find a type, because a null result makes the FullName calls below
            // throw.
            Type slicesType = GetC1ControlType("FlexPieSliceCollection");
            Type sliceType = GetC1ControlType("FlexPieSlice");

            ModelItem slices = ModelFactory.CreateItem(context, new TypeIdentifier(slicesType.FullName));
            TypeIdentifier sliceTypeId = new TypeIdentifier(sliceType.FullName);

            ModelItem slice1 = ModelFactory.CreateItem(context, sliceTypeId);
            slice1.Properties["Name"].SetValue("Slice1");
            // The values 1 through 4 sum to 10, so as pie shares Slice1 is 1/10, or 10 percent,
            // and Slice4 is 4/10, or 40 percent.
            slice1.Properties["Value"].SetValue("1");
            slices.Properties["Items"].Collection.Add(slice1);

            ModelItem slice2 = ModelFactory.CreateItem(context, sliceTypeId);
            slice2.Properties["Name"].SetValue("Slice2");
            slice2.Properties["Value"].SetValue("2");
            slices.Properties["Items"].Collection.Add(slice2);

            ModelItem slice3 = ModelFactory.CreateItem(context, sliceTypeId);
            slice3.Properties["Name"].SetValue("Slice3");
            slice3.Properties["Value"].SetValue("3");
            slices.Properties["Items"].Collection.Add(slice3);

            ModelItem slice4 = ModelFactory.CreateItem(context, sliceTypeId);
            slice4.Properties["Name"].SetValue("Slice4");
            slice4.Properties["Value"].SetValue("4");
            slices.Properties["Items"].Collection.Add(slice4);

            item.Properties["ItemsSource"].SetValue(slices);
            // The pie binds slice labels through BindingName, not the BindingX property that the
            // radar and FlexChart initializers set.
            item.Properties["BindingName"].SetValue("Name");
            item.Properties["Binding"].SetValue("Value");
            item.Properties["Width"].SetValue(300.0);
            item.Properties["Height"].SetValue(300.0);

            item.Name = "flexPie";
            base.InitializeDefaults(item, context);
        }
    }

    internal class SunburstInitializer : PieChartInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            // The base call comes first, so the name set next is the one that stays on the item.
            base.InitializeDefaults(item);
            item.Name = "sunburst";
        }
    }
}
