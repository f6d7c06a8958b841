using System.Windows;
using System.Windows.Data;

namespace C1.Silverlight.OrgChart
{
	/// <summary>
	/// Base class for custom data template selector classes.
	/// </summary>
	public class DataTemplateSelector
	{
		/// <summary>
		/// Returns <see cref="DataTemplate"/> instance.
		/// </summary>
		/// <param name="item">The object to find a data template for.</param>
		/// <param name="container">The container that hosts the bound data. Could be Null if there is no container.</param>
		/// <returns>A data template that is suitable for the specified item.</returns>
		/// <remarks>To return suitable <see cref="DataTemplate"/> by a data item override this method.</remarks>
		public virtual DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Returning null means this base selector picks no template for any item, so without
			// an override every item gets no template from this selector.
			return null;
		}
	}

	/// <summary>
	/// Specifies a template for displaying a hierarchy of data in a <see cref="OrgChartBase"/> control.
	/// </summary>
	public class HierarchicalDataTemplate : DataTemplate
	{
		/// <summary>
		/// Kept as an unevaluated Binding rather than a collection, so the same template can
		/// produce the children of each data item it is applied to.
		/// </summary>
		private Binding _itemsSource;

		/// <summary>
		/// Gets or sets the binding expression that generates nested children of the data.
		/// </summary>
		public Binding ItemsSource
		{
			get
			{
				return _itemsSource;
			}
			set
			{
				_itemsSource = value;
			}
		}

		/// <summary>
		/// Null unless set. This template then holds no separate template for the item.
		/// </summary>
		private DataTemplate _itemTemplate;

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> that is applied to the current data object.
		/// </summary>
		public DataTemplate ItemTemplate
		{
			get
			{
				return _itemTemplate;
			}
			set
			{
				_itemTemplate = value;
			}
		}
	}
}
