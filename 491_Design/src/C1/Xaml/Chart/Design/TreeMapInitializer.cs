/*
 * Sets designer defaults on the given model item. It builds a collection of five sample slices
 * through ModelFactory and binds the item to their Name and Value properties. It then attaches a
 * data label showing each name and sets a 100 by 100 size before handing the item to the base
 * initializer.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.Xaml.Chart.Design {
	class TreeMapInitializer : BaseInitializer {

		public override void InitializeDefaults(ModelItem item, EditingContext context) {
			// Types are resolved by name through GetC1ControlType, and the sample items reuse the
			// pie slice and slice collection types.
			var dataLabelType = GetC1ControlType("DataLabel");
			var dataItemType = GetC1ControlType("FlexPieSlice");
			var dataItemCollectionType = GetC1ControlType("FlexPieSliceCollection");

			// Items
			var itemsSource = ModelFactory.CreateItem(context, new TypeIdentifier(dataItemCollectionType.FullName));
			// Value is set as text, giving five items whose values 20, 15, 10, 10 and 5 total 60.
			var item1 = ModelFactory.CreateItem(context, new TypeIdentifier(dataItemType.FullName));
			item1.Properties["Name"].SetValue("Group1");
			item1.Properties["Value"].SetValue("20");
			itemsSource.Properties["Items"].Collection.Add(item1);

			var item2 = ModelFactory.CreateItem(context, new TypeIdentifier(dataItemType.FullName));
			item2.Properties["Name"].SetValue("Group2");
			item2.Properties["Value"].SetValue("15");
			itemsSource.Properties["Items"].Collection.Add(item2);

			var item3 = ModelFactory.CreateItem(context, new TypeIdentifier(dataItemType.FullName));
			item3.Properties["Name"].SetValue("Group3");
			item3.Properties["Value"].SetValue("10");
			itemsSource.Properties["Items"].Collection.Add(item3);

			var item4 = ModelFactory.CreateItem(context, new TypeIdentifier(dataItemType.FullName));
			item4.Properties["Name"].SetValue("Group4");
			item4.Properties["Value"].SetValue("10");
			itemsSource.Properties["Items"].Collection.Add(item4);

			var item5 = ModelFactory.CreateItem(context, new TypeIdentifier(dataItemType.FullName));
			item5.Properties["Name"].SetValue("Group5");
			item5.Properties["Value"].SetValue("5");
			itemsSource.Properties["Items"].Collection.Add(item5);

			// Both binding paths name slice properties set above, so BindingName reads each Name
			// and Binding reads each Value.
			item.Properties["ItemsSource"].SetValue(itemsSource);
			item.Properties["BindingName"].SetValue("Name");
			item.Properties["Binding"].SetValue("Value");

			// Data Label
			var dataLabel = ModelFactory.CreateItem(context, new TypeIdentifier(dataLabelType.FullName));
			// The label content is the literal text {name}, matching the Name path given to
			// BindingName.
			dataLabel.Properties["Content"].SetValue("{name}");
			item.Properties["DataLabel"].SetValue(dataLabel);

			item.Properties["Width"].SetValue(100.0);
			item.Properties["Height"].SetValue(100.0);
			// The base initializer runs last, after every property above has been set.
			base.InitializeDefaults(item, context);
		}
	}
}
