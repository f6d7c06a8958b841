/*
 * Configures the map's pan tool: movement speed, plus a pan-panel style and a marker style whose
 * changes notify this item. CreateRenderer hands the map and this tool to a PanToolBehavior, and
 * RaisePanning delivers horizontal and vertical deltas as PanEventArgs to handlers of the internal
 * Renderer event. HasNonDefaultValues and ResetAll cover the speed and both styles for
 * serialization.
 */
using System;
using System.ComponentModel;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
	/// <summary>
	/// Indicates a tool to pan the map.
	/// </summary>
	public class MapPanTool : MapSubItem
	{
		internal const float OuterOffset = 30f;
		internal const float MiddleOffset = 15f;
		internal const float InnerOffset = 5f;
		#region fields
		private const float DefaultSpeed = 1.5f;
		private float _speed = DefaultSpeed;
		private Style _panStyle = new Style();
		private Style _markerStyle = new Style();
		private readonly C1Map _map;
		#endregion

		internal MapPanTool(C1Map map)
		{
			_map = map;
			// Both styles get this tool as their notifier, the same link the setters move when a
			// style is replaced.
			_panStyle.SetNotifier(this);
			_markerStyle.SetNotifier(this);
		}

		#region public properties

		/// <summary>
		/// Gets or sets the moving speed of the pan action.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MapPanTool.Speed", "Gets or sets the moving speed of the pan action.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultSpeed)]
		public float Speed
		{
			get { return _speed; }
			set
			{
				if (_speed == value) return;
				// Unlike the style setters, this stores the value without calling NotifyChanges.
				_speed = value;
			}
		}

		/// <summary>
		/// Gets or sets the style of the pan panel.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapPanTool.PanStyle", "Gets or sets the style of the pan panel.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style PanStyle
		{
			get { return _panStyle; }
			set
			{
				// Null is rejected and assigning the current instance does nothing; otherwise the
				// old style is detached from this tool before the new one is attached, so it stops
				// reporting here.
				if (value == null) throw new ArgumentNullException();
				if (_panStyle == value) return;
				if (_panStyle != null) _panStyle.SetNotifier(null);
				_panStyle = value;
				if (_panStyle != null) _panStyle.SetNotifier(this);
				NotifyChanges();
			}
		}

		private bool ShouldSerializePanStyle()
		{
			return _panStyle.HasLocalValues();
		}

		private void ResetPanStyle()
		{
			_panStyle.ClearValues();
			NotifyChanges();
		}

		/// <summary>
		/// Gets or sets the style of the marker.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapPanTool.MarkerStyle", "Gets or sets the style of the marker.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style MarkerStyle
		{
			get { return _markerStyle; }
			set
			{
				if (value == null) throw new ArgumentNullException();
				if (_markerStyle == value) return;
				if (_markerStyle != null) _markerStyle.SetNotifier(null);
				_markerStyle = value;
				if (_markerStyle != null) _markerStyle.SetNotifier(this);
				NotifyChanges();
			}
		}

		private bool ShouldSerializeMarkerStyle()
		{
			return _markerStyle.HasLocalValues();
		}

		private void ResetMarkerStyle()
		{
			_markerStyle.ClearValues();
			NotifyChanges();
		}
		#endregion

		#region pan event
		/// <summary>
		/// The new modifier hides an inherited member with the same name; this event carries
		/// PanEventArgs.
		/// </summary>
		internal new event EventHandler<PanEventArgs> Renderer;

		/// <summary>
		/// Raises the pan event.
		/// </summary>
		/// <param name="dx">The horizontal movement.</param>
		/// <param name="dy">The vertical movement.</param>
		internal void RaisePanning(float dx, float dy)
		{
			// Nothing is raised when no handler is attached; for example, RaisePanning(10, -5)
			// delivers DeltaX 10 and DeltaY -5.
			if (Renderer != null)
			{
				Renderer(this, new PanEventArgs(dx, dy));
			}
		}
		#endregion

		internal override ItemRenderer CreateRenderer()
		{
			return new PanToolBehavior(_map, this);
		}

		#region serialization infrastructures
		internal override bool HasNonDefaultValues()
		{
			return base.HasNonDefaultValues() || _speed != DefaultSpeed || ShouldSerializePanStyle() || ShouldSerializeMarkerStyle();
		}

		internal override void ResetAll()
		{
			base.ResetAll();
			_speed = DefaultSpeed;
			ResetPanStyle();
			ResetMarkerStyle();
		}
		#endregion
	}
}

/// <summary>
/// Carries one pan step's horizontal and vertical movement; both values are fixed at construction.
/// </summary>
internal class PanEventArgs : EventArgs
{
	public PanEventArgs(float dx, float dy)
	{
		this.DeltaX = dx;
		this.DeltaY = dy;
	}
	public float DeltaX
	{
		get;
		private set;
	}
	public float DeltaY
	{
		get;
		private set;
	}
}
