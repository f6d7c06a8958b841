/*
 * Holds a legend's title, item layout and item collection, and wires the title and the items to
 * report their changes to the legend so edits propagate upward. Designer serialization asks
 * HasNonDefaultValues, which combines the base state, layout, title and items, and ResetAll
 * restores each of them.
 */
using System.ComponentModel;
using C1.Win.Map.Localization;
using C1.Win.Map.Design;
using System.Drawing.Design;
using C1.FlexMap;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a map legend.
	/// </summary>
	public class MapLegend : MapSubItem
	{
		private readonly MapSubItemTitle _title = new MapSubItemTitle();
		private const MapLegendLayout DefaultLayout = MapLegendLayout.AutoTable;
		private MapLegendLayout _layout;
		private readonly MapLegendItemsCollection _items = new MapLegendItemsCollection();

		/// <summary>
		/// Initializes a new instance of the <see cref="MapLegend"/> class.
		/// </summary>
		public MapLegend()
		{
			_title.SetNotifier(this);
			// Items added to the collection get the collection as their notifier, and the
			// collection forwards to this legend, so edits to single items reach it too.
			_items.SetNotifyTarget(this);
		}

		#region public properties

		/// <summary>
		/// Gets the title of this legend.		
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapLegend.Title", "Gets the title of this legend.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapSubItemTitle Title
		{
			get { return _title; }
		}

		private bool ShouldSerializeTitle()
		{
			return _title.HasNonDefaultValues();
		}

		private void ResetTitle()
		{
			_title.ResetAll();
			NotifyChanges();
		}

		/// <summary>
		/// Gets or sets the layout method of legend items.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MapLegend.Layout", "Gets or sets the layout method of legend items.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultLayout)]
		public MapLegendLayout Layout
		{
			get { return _layout; }
			set
			{
				if (_layout == value) return;
				_layout = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the collection of legend items.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("MapLegend.Items", "Gets the collection of legend items.")]
		[NotifyParentProperty(true)]
		[Editor(typeof(MapLegendItemsCollectionEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapLegendItemsCollection Items
		{
			get { return _items; }
		}

		private bool ShouldSerializeItems()
		{
			// Items are serialized only when at least one exists; an empty collection counts as
			// default.
			return _items != null && _items.Count > 0;
		}

		private void ResetItems()
		{
			_items.Clear();
			NotifyChanges();
		}

		#endregion

		#region overridden infrastructures for serialization

		/// <summary>
		/// Any single non-default part makes the whole legend worth serializing.
		/// </summary>
		internal override bool HasNonDefaultValues()
		{
			return base.HasNonDefaultValues() ||
				_layout != DefaultLayout ||
				ShouldSerializeTitle() ||
				ShouldSerializeItems();
		}


		/// <summary>
		/// Resets the base state and layout first, then the title and items; ResetTitle and
		/// ResetItems each raise a change notification.
		/// </summary>
		internal override void ResetAll()
		{
			base.ResetAll();
			_layout = DefaultLayout;
			ResetTitle();
			ResetItems();
		}

		#endregion
	}
}
