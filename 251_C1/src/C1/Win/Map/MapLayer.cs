using System.ComponentModel;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
	/// <summary>
	/// Contains the features (data) to be shown on a <see cref="C1Map"/>.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class MapLayer : NotifyObject
	{
		private const double DefaultMinZoom = 0;
		private const double DefaultMaxZoom = 20;
		private const bool DefaultVisible = true;
		private string _name = string.Empty;
		private C1Map _map;
		private bool _visible = DefaultVisible;
		private double _minZoom = DefaultMinZoom;
		private double _maxZoom = DefaultMaxZoom;

		/// <summary>
		/// Gets or sets the parent map which contains this layer.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("MapLayer.ParentMap", "Gets or sets the parent map which contains this layer.")]
		[NotifyParentProperty(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1Map ParentMap
		{
			get { return _map; }
			set { _map = value; }
		}

		/// <summary>
		/// Gets or sets the visibility of this layer.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MapLayer.Visible", "Gets or sets the visibility of this layer.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultVisible)]
		public bool Visible
		{
			get { return _visible; }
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
		[C1Category("Behavior")]
		[C1Description("MapLayer.MinZoom", "Gets or sets the minimum zoom which can show this layer.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultMinZoom)]
		public double MinZoom
		{
			get { return _minZoom; }
			set
			{
				if (_minZoom == value) return;
				// MinZoom is clamped to MaxZoom rather than rejected. With MaxZoom 20, setting 25
				// stores 20.
				if (value > _maxZoom) value = _maxZoom;
				_minZoom = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the maximum zoom which can show this layer.	
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MapLayer.MaxZoom", "Gets or sets the maximum zoom which can show this layer.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultMaxZoom)]
		public double MaxZoom
		{
			get { return _maxZoom; }
			set
			{
				if (_maxZoom == value) return;
				// MaxZoom is clamped up to MinZoom. Because of this clamping, setting both
				// properties to a range above the current MaxZoom needs MaxZoom set first.
				if (value < _minZoom) value = _minZoom;
				_maxZoom = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the name of this layer.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("MapLayer.Name", "Gets or sets the name of this layer.")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string Name
		{
			get { return _name; }
			// A name change raises no notification, unlike the other properties.
			set { _name = value; }
		}
		#region infrastructure to support serialization
		internal virtual bool IsModified()
		{
			// This is the inverse of ResetToDefaults below, which changes fields directly without
			// raising a notification.
			return !_visible ||
				_maxZoom != DefaultMaxZoom ||
				_minZoom != DefaultMinZoom ||
				!string.IsNullOrEmpty(_name);
		}

		internal virtual void ResetToDefaults()
		{
			_visible = DefaultVisible;
			_maxZoom = DefaultMaxZoom;
			_minZoom = DefaultMinZoom;
			_name = string.Empty;
		}

		#endregion
	}
}
