using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.Map
{
	#region MapDistanceScale

	/// <summary>
	/// Represents a distance scale showed in the <see cref="C1.Win.Map.C1Map"/> control.
	/// </summary>
	public class MapDistanceScale : MapSubItem
	{
		private const int DefBarWidth = 2;
		private const bool DefShowMetric = true;
		private const bool DefShowImperial = true;

		private readonly C1Map _parentMap;
		private Style _barStyle = new Style();
		private int _barWidth = DefBarWidth;
		private bool _showMetric = DefShowMetric;
		private bool _showImperial = DefShowImperial;

		internal MapDistanceScale(C1Map map)
		{
			_parentMap = map;
			// Subscribe to the default style so changes to it make this scale bar notify its
			// owner.
			_barStyle.SetNotify(this);
		}

		/// <summary>
		/// Gets or sets the style of the scale bar.
		/// </summary>
		[C1Description("MapDistanceScale.BarStyle", "Gets or sets the style of the scale bar."), C1Category("Appearance"),
		NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style BarStyle
		{
			get
			{
				return _barStyle;
			}
			set
			{
				// The bar style may never be null; ShouldSerialize and Reset call it without a
				// check.
				if (value == null) throw new ArgumentNullException();
				// Detach the old style before attaching the new one, so changes to the old style
				// stop reaching this item.
				if (_barStyle != null) _barStyle.SetNotify(null);
				_barStyle = value;
				if (_barStyle != null) _barStyle.SetNotify(this);
				NotifyChanges();
			}
		}

		private bool ShouldSerializeBarStyle()
		{
			return _barStyle.ShouldSerialize();
		}

		private void ResetBarStyle()
		{
			_barStyle.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets or sets the width of the scale bar.
		/// </summary>
		[C1Description("MapDistanceScale.BarWidth", "Gets or sets the width of the scale bar."), C1Category("Appearance"),
		NotifyParentProperty(true), DefaultValue(DefBarWidth)]
		public int BarWidth
		{
			get
			{
				return _barWidth;
			}
			set
			{
				if (_barWidth == value) return;
				_barWidth = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether show the scale bar which has imperial unit.
		/// </summary>
		[C1Description("MapDistanceScale.ShowImperial", "Gets or sets a value indicating whether show the scale bar which has imperial unit."),
		C1Category("Appearance"), NotifyParentProperty(true), DefaultValue(DefShowImperial)]
		public bool ShowImperial
		{
			get
			{
				return _showImperial;
			}
			set
			{
				if (_showImperial == value) return;
				_showImperial = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether show the scale bar which has metric unit.
		/// </summary>
		[C1Description("MapDistanceScale.ShowMetric", "Gets or sets a value indicating whether show the scale bar which has metric unit."),
		C1Category("Appearance"), NotifyParentProperty(true), DefaultValue(DefShowMetric)]
		public bool ShowMetric
		{
			get
			{
				return _showMetric;
			}
			set
			{
				if (_showMetric == value) return;
				_showMetric = value;
				NotifyChanges();
			}
		}

		internal override bool ShouldSerialize()
		{
			// Any field that differs from its default, or a non-default bar style, makes this item
			// serialize.
			return base.ShouldSerialize() || _barWidth != DefBarWidth || _showImperial != DefShowImperial || _showMetric != DefShowMetric || _barStyle.ShouldSerialize();
		}

		internal override void Reset()
		{
			base.Reset();
			// Fields are set directly to avoid a notification for each one; ResetBarStyle then
			// sends one notice at the end.
			_barWidth = DefBarWidth;
			_showImperial = DefShowImperial;
			_showMetric = DefShowMetric;
			ResetBarStyle();
		}
	}
	#endregion

	#region MapLayer, MapLayersCollection
	/// <summary>
	/// Represents a layer of the <see cref="C1.Win.Map.C1Map"/> control.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapLayer : NotifyObject
	{
		private const double DefMinZoom = 0.0;
		private const double DefMaxZoom = 20.0;
		private const bool DefVisible = true;

		private C1Map _parentMap;
		private string _name = string.Empty;
		private bool _visible = DefVisible;
		private double _minZoom = DefMinZoom;
		private double _maxZoom = DefMaxZoom;

		/// <summary>
		/// Gets or sets the parent map which contains this layer.
		/// </summary>
		[C1Description("MapLayer.ParentMap", "Gets or sets the parent map which contains this layer.")]
		[C1Category("Misc"), NotifyParentProperty(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1Map ParentMap
		{
			get
			{
				return _parentMap;
			}
			set
			{
				_parentMap = value;
			}
		}

		/// <summary>
		/// Gets or sets the visibility of this layer.
		/// </summary>
		[C1Description("MapLayer.Visible", "Gets or sets the visibility of this layer.")]
		[C1Category("Behavior"), NotifyParentProperty(true), DefaultValue(DefVisible)]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible == value) return;
				_visible = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the minimum zoom which can show this layer.
		/// </summary>
		[C1Description("MapLayer.MinZoom", "Gets or sets the minimum zoom which can show this layer.")]
		[C1Category("Behavior"), NotifyParentProperty(true), DefaultValue(DefMinZoom)]
		public double MinZoom
		{
			get
			{
				return _minZoom;
			}
			set
			{
				if (_minZoom == value) return;
				// MinZoom is capped at MaxZoom; with MaxZoom 20, setting 25 stores 20, so Min
				// never goes above Max.
				if (value > _maxZoom) value = _maxZoom;
				_minZoom = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the maximum zoom which can show this layer.
		/// </summary>
		[C1Description("MapLayer.MaxZoom", "Gets or sets the maximum zoom which can show this layer.")]
		[C1Category("Behavior"), NotifyParentProperty(true), DefaultValue(DefMaxZoom)]
		public double MaxZoom
		{
			get
			{
				return _maxZoom;
			}
			set
			{
				if (_maxZoom == value) return;
				// MaxZoom is raised to MinZoom; with MinZoom 5, setting 3 stores 5.
				if (value < _minZoom) value = _minZoom;
				_maxZoom = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the name of this layer.
		/// </summary>
		[C1Description("MapLayer.Name", "Gets or sets the name of this layer.")]
		[C1Category("Misc"), NotifyParentProperty(true), DefaultValue("")]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Renaming sends no change notification, since the name does not affect drawing.
				_name = value;
			}
		}

		internal virtual bool ShouldSerialize()
		{
			// A layer serializes when any property differs from its default, including a name that
			// is not empty.
			return _visible != DefVisible || _maxZoom != DefMaxZoom || _minZoom != DefMinZoom || !string.IsNullOrEmpty(_name);
		}

		internal virtual void Reset()
		{
			// Values are reset directly, without range clamping or notification.
			_visible = DefVisible;
			_maxZoom = DefMaxZoom;
			_minZoom = DefMinZoom;
			_name = string.Empty;
		}
	}

	/// <summary>
	/// Represents the collection of <see cref="C1.Win.Map.MapLayer"/>.
	/// </summary>
	public class MapLayersCollection : MapCollectionBase<MapLayer>
	{
		private readonly C1Map _map;

		internal MapLayersCollection(C1Map map)
		{
			_map = map;
		}

		internal override MapLayer CreateNew()
		{
			// Layers cannot be created by the collection, so AddNew throws; layers must be made by
			// the caller and then added.
			throw new NotSupportedException();
		}

		internal override void OnInsertComplete(int index, MapLayer item)
		{
			base.OnInsertComplete(index, item);
			// Besides the notify link, a layer in this collection points back to the map, and
			// loses that pointer when removed.
			item.ParentMap = _map;
		}

		internal override void OnRemove(int index, MapLayer item)
		{
			base.OnRemove(index, item);
			item.ParentMap = null;
		}

		internal override void OnClear()
		{
			// The base detaches notify links, and then each layer's map pointer is cleared while
			// the layers are still listed.
			base.OnClear();
			foreach (MapLayer layer in this)
				layer.ParentMap = null;
		}
	}
	#endregion

	#region MapLegend, MapLegendsCollection
	/// <summary>
	/// Represents a legend shapes a color scale.
	/// </summary>
	public class MapLegend : MapSubItem
	{
		private const FlexMap.MapLegendLayout DefLayout = FlexMap.MapLegendLayout.AutoTable;

		private readonly MapSubItemTitle _title = new MapSubItemTitle();
		private FlexMap.MapLegendLayout _layout = DefLayout;
		private readonly MapLegendItemsCollection _items = new MapLegendItemsCollection();

		/// <summary>
		/// Create a instance of <see cref="C1.Win.Map.MapLegend"/>.
		/// </summary>
		public MapLegend()
		{
			// Title and items forward their changes through this legend to its owner.
			_title.SetNotify(this);
			_items.SetNotify(this);
		}

		/// <summary>
		/// Gets the title of this legend.
		/// </summary>
		[C1Description("MapLegend.Title", "Gets the title of this legend."),
		C1Category("Appearance"), NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapSubItemTitle Title
		{
			get
			{
				return _title;
			}
		}

		private bool ShouldSerializeTitle()
		{
			return _title.ShouldSerialize();
		}

		private void ResetTitle()
		{
			_title.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets or sets the layout method of legend items.
		/// </summary>
		[C1Description("MapLegend.Layout", "Gets or sets the layout method of legend items."),
		C1Category("Behavior"), NotifyParentProperty(true), DefaultValue(DefLayout)]
		public FlexMap.MapLegendLayout Layout
		{
			get
			{
				return _layout;
			}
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
		[C1Description("MapLegend.Items", "Gets the collection of legend items.")]
		[C1Category("Misc"), NotifyParentProperty(true)]
		[Editor("C1.Win.Map.Design.MapLegendItemsCollectionEditor, C1.Win.Map.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapLegendItemsCollection Items
		{
			get
			{
				return _items;
			}
		}

		private bool ShouldSerializeItems()
		{
			// An empty item list is not serialized.
			return _items != null && _items.Count > 0;
		}

		private void ResetItems()
		{
			_items.Clear();
			NotifyChanges();
		}

		internal override bool ShouldSerialize()
		{
			return base.ShouldSerialize() || _layout != DefLayout || ShouldSerializeTitle() || ShouldSerializeItems();
		}

		internal override void Reset()
		{
			base.Reset();
			// Layout is set directly; ResetTitle and ResetItems each send a notification.
			_layout = DefLayout;
			ResetTitle();
			ResetItems();
		}
	}

	/// <summary>
	/// Represents the collection of <see cref="C1.Win.Map.MapLegend"/>.
	/// </summary>
	public class MapLegendsCollection : MapCollectionBase<MapLegend>
	{
		internal override MapLegend CreateNew()
		{
			return new MapLegend();
		}
	}
	#endregion

	#region MapLegendItem, MapLegendItemCollection

	/// <summary>
	/// Represents an item in the legends collection associated with a map. Each item has a name and a color.
	/// </summary>
	public class MapLegendItem : NotifyObject, ICustomShapeHolder
	{
		private const FlexMap.MapLegendItemKind DefKind = FlexMap.MapLegendItemKind.None;
		private const FlexMap.MarkerShape DefShape = FlexMap.MarkerShape.None;
		/// <summary>
		/// The default size is 10 by 10; Size is serialized only when it differs from it.
		/// </summary>
		private static readonly SizeF DefSize = new SizeF(10f, 10f);

		private CustomShape _customShape;
		private readonly Style _style = new Style();
		private FlexMap.MapLegendItemKind _kind = DefKind;
		private string _label = string.Empty;
		private FlexMap.MarkerShape _shape = DefShape;
		private SizeF _size = DefSize;

		/// <summary>
		/// Create an instance of <see cref="C1.Win.Map.MapLegendItem"/>.
		/// </summary>
		public MapLegendItem()
		{
			_style.SetNotify(this);
		}

		/// <summary>
		/// Gets the style for this legend item.
		/// </summary>
		[C1Description("MapLegendItem.Style", "Gets the style for this legend item."), C1Category("Appearance"),
		NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style Style
		{
			get
			{
				return _style;
			}
		}

		private bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		private void ResetStyle()
		{
			_style.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets or sets the graphic kind of this legend item.
		/// </summary>
		[C1Description("MapLegendItem.Kind", "Gets or sets the graphic kind of this legend item."), C1Category("Appearance"),
		NotifyParentProperty(true), DefaultValue(DefKind)]
		public FlexMap.MapLegendItemKind Kind
		{
			get
			{
				return _kind;
			}
			set
			{
				if (_kind == value) return;
				_kind = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the caption of this legend item.
		/// </summary>
		[C1Description("MapLegendItem.Label", "Gets or sets the caption of this legend item."), C1Category("Appearance"),
		NotifyParentProperty(true), DefaultValue("")]
		public string Label
		{
			get
			{
				return _label;
			}
			set
			{
				if (_label == value) return;
				_label = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the shape for marker legend item.
		/// </summary>
		[C1Description("MapLegendItem.Shape", "Gets or sets the shape for marker legend item."), C1Category("Appearance"),
		NotifyParentProperty(true), DefaultValue(DefShape)]
		public FlexMap.MarkerShape Shape
		{
			get
			{
				return _shape;
			}
			set
			{
				if (_shape == value) return;
				_shape = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the custom shape if Shape property is Custom.
		/// </summary>
		[C1Description("MapLegendItem.CustomShape", "Gets or sets the custom shape if Shape property is Custom."),
		C1Category("Appearance"), NotifyParentProperty(true), 
        TypeConverter("C1.Win.Map.Design.CustomShapeConverter, C1.Win.Map.4.Design")]
		public CustomShape CustomShape
		{
			get
			{
				return _customShape;
			}
			set
			{
				// same shape, nothing to do here
				if ((object)_customShape == (object)value) return;
				// abandon the previous shape
				if (_customShape != null) _customShape.SetNotify(null);
				// set the new shape
				_customShape = value;
				// attach to the new shape
				if (_customShape != null) _customShape.SetNotify(this);
				// notify container
				if (_shape == FlexMap.MarkerShape.Custom)
					NotifyChanges();
			}
		}

		private bool ShouldSerializeCustomShape()
		{
			return _customShape != null;
		}

		private void ResetCustomShape()
		{
			// Goes through the setter, so the old shape is also detached.
			CustomShape = null;
		}

		/// <summary>
		/// Gets or sets the size of this legend item.
		/// </summary>
		[C1Description("MapLegendItem.Size", "Gets or sets the size of this legend item."), C1Category("Appearance"), NotifyParentProperty(true)]
		public SizeF Size
		{
			get
			{
				return _size;
			}
			set
			{
				if (_size == value) return;
				_size = value;
				NotifyChanges();
			}
		}
		private bool ShouldSerializeSize()
		{
			return _size != DefSize;
		}

		private void ResetSize()
		{
			Size = DefSize;
		}

		internal virtual bool ShouldSerialize()
		{
			return _kind != DefKind || _shape != DefShape || !string.IsNullOrEmpty(_label) || ShouldSerializeCustomShape() || ShouldSerializeSize() 
				|| _style.ShouldSerialize();
		}

		internal virtual void Reset()
		{
			// Kind, shape and label are set directly with no notification; the later reset calls
			// send their own.
			_kind = DefKind;
			_shape = DefShape;
			_label = string.Empty;
			ResetCustomShape();
			ResetSize();
			ResetStyle();
		}
	}

	/// <summary>
	/// Represents the collection of <see cref="C1.Win.Map.MapLegendItem"/>.
	/// </summary>
	public class MapLegendItemsCollection : MapCollectionBase<MapLegendItem>
	{
		internal override MapLegendItem CreateNew()
		{
			return new MapLegendItem();
		}
	}
	#endregion
}
