using System.Drawing;
using System.ComponentModel;
using C1.Win.Map.Localization;
using C1.Win.Map.Design;
using System.Drawing.Design;
using C1.FlexMap;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents an item in a <see cref="MapLegend"/>.
	/// </summary>
	public class MapLegendItem : NotifyObject, IVisualElement
	{
		#region fields
		private MapLegendItemKind _kind = DefaultKind;
		private MarkerShape _shape = DefaultMarkerShape;
		private string _label = string.Empty;
		private CustomShape _customShape;
		private readonly Style _style = new Style();
		private const MapLegendItemKind DefaultKind = MapLegendItemKind.None;
		private const MarkerShape DefaultMarkerShape = MarkerShape.None;
		private static readonly SizeF DefaultSize = new SizeF(10, 10);
		private SizeF _size = DefaultSize;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="D:MapLegendItem"/> class.
		/// </summary>
		public MapLegendItem()
		{
			// Style edits are reported through this legend item.
			_style.SetNotifier(this);
		}

		#region public properties

		/// <summary>
		/// Gets the style for this legend item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapLegendItem.Style", "Gets the style for this legend item.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style Style
		{
			get { return _style; }
		}

		private bool ShouldSerializeStyle()
		{
			return _style.HasLocalValues();
		}

		private void ResetStyle()
		{
			_style.ClearValues();
			NotifyChanges();
		}
		/// <summary>
		/// Gets or sets the graphic kind of this legend item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapLegendItem.Kind", "Gets or sets the graphic kind of this legend item.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultKind)]
		public MapLegendItemKind Kind
		{
			get { return _kind; }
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
		[C1Category("Appearance")]
		[C1Description("MapLegendItem.Label", "Gets or sets the caption of this legend item.")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string Label
		{
			get { return _label; }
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
		[C1Category("Appearance")]
		[C1Description("MapLegendItem.Shape", "Gets or sets the shape for marker legend item.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultMarkerShape)]
		public MarkerShape Shape
		{
			get { return _shape; }
			set
			{
				if (_shape == value) return;
				_shape = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the custom shape if <see cref="Shape"/> property is <see cref="MarkerShape.Custom"/>.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapLegendItem.CustomShape", "Gets or sets the custom shape if Shape property is Custom.")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(CustomShapeConverter))]
		public CustomShape CustomShape
		{
			get { return _customShape; }
			set
			{
				if (_customShape == value) return;
				// Unlinks the old shape so its later edits no longer reach this item.
				if (_customShape != null)
				{
					_customShape.SetNotifier(null);
				}
				_customShape = value;
				if (_customShape != null)
				{
					_customShape.SetNotifier(this);
				}
				// The shape is always re-linked, but a redraw is requested only when Shape is
				// Custom, since otherwise the custom shape is not drawn.
				if (_shape == MarkerShape.Custom)
				{
					NotifyChanges();
				}
			}
		}

		private bool ShouldSerializeCustomShape()
		{
			return _customShape != null;
		}

		private void ResetCustomShape()
		{
			CustomShape = null;
		}

		/// <summary>
		/// Gets or sets the size of this legend item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapLegendItem.Size", "Gets or sets the size of this legend item.")]
		[NotifyParentProperty(true)]
		public SizeF Size
		{
			get { return _size; }
			set
			{
				if (_size == value) return;
				_size = value;
				NotifyChanges();
			}
		}

		private bool ShouldSerializeSize()
		{
			// SizeF has no constant form, so ShouldSerialize/Reset stand in for a DefaultValue
			// attribute.
			return _size != DefaultSize;
		}

		private void ResetSize()
		{
			Size = DefaultSize;
		}

		#endregion

		#region serialization related
		internal virtual bool IsModified()
		{
			return
				_kind != DefaultKind ||
				_shape != DefaultMarkerShape ||
				!string.IsNullOrEmpty(_label) ||
				ShouldSerializeCustomShape() ||
				ShouldSerializeSize() ||
				ShouldSerializeStyle();
		}

		internal virtual void ResetToDefaults()
		{
			// Kind, shape and label are assigned without notification; the reset helpers below
			// still notify.
			_kind = DefaultKind;
			_shape = DefaultMarkerShape;
			_label = string.Empty;
			ResetCustomShape();
			ResetSize();
			ResetStyle();
		}
		#endregion
	}

}
