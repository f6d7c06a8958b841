/*
 * Holds the settings of the map's pan panel: a pan speed and separate styles for the panel and its
 * marker, each style reporting its own changes back to this tool. Drawing and input go to a
 * PanToolTracker built for the owning map and this tool. The tracker reports a pan by calling
 * OnPan, which raises the internal Pan event with the offsets wrapped in PanEventArgs.
 * ShouldSerialize and Reset compare each value against its default for the designer.
 */
using System;
using System.ComponentModel;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
	#region MapPanTool
	/// <summary>
	/// Represents a pan tool show a pan panel and pan the map if the panel is clicked.
	/// </summary>
	public class MapPanTool : MapSubItem
	{
		internal const float BestRaius = 30f;
		internal const float MinRaius = 15f;
		internal const float MarkerRadius = 5f;
		private const float DefSpeed = 1.5f;

		private readonly C1Map _parentMap;
		private float _speed = DefSpeed;
		private Style _panStyle = new Style();
		private Style _markerStyle = new Style();

		internal MapPanTool(C1Map map)
		{
			_parentMap = map;
			// Both styles take this tool as their change target, so editing a style raises this
			// tool's NotifyChanges.
			_panStyle.SetNotify(this);
			_markerStyle.SetNotify(this);
		}

		/// <summary>
		/// Gets or sets the moving speed of the pan action.
		/// </summary>
		[C1Description("MapPanTool.Speed", "Gets or sets the moving speed of the pan action."),
		C1Category("Behavior"), NotifyParentProperty(true), DefaultValue(DefSpeed)]
		public float Speed
		{
			get
			{
				return _speed;
			}
			set
			{
				if (_speed == value) return;
				_speed = value;
			}
		}

		/// <summary>
		/// Gets or sets the style of the pan panel.
		/// </summary>
		[C1Description("MapPanTool.PanStyle", "Gets or sets the style of the pan panel."),
		C1Category("Appearance"), NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style PanStyle
		{
			get
			{
				return _panStyle;
			}
			set
			{
				if (value == null) throw new ArgumentNullException();
				// Assigning the same instance again returns before any notification is sent.
				if ((object)_panStyle == (object)value) return;
				// The old style is detached first, so it no longer reports changes to this tool.
				if (_panStyle != null) _panStyle.SetNotify(null);
				_panStyle = value;
				if (_panStyle != null) _panStyle.SetNotify(this);
				NotifyChanges();
			}
		}

		private bool ShouldSerializePanStyle()
		{
			return _panStyle.ShouldSerialize();
		}

		private void ResetPanStyle()
		{
			_panStyle.Reset();
			NotifyChanges();
		}

		/// <summary>
		/// Gets or sets the style of the marker.
		/// </summary>
		[C1Description("MapPanTool.MarkerStyle", "Gets or sets the style of the marker."),
		C1Category("Appearance"), NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style MarkerStyle
		{
			get
			{
				return _markerStyle;
			}
			set
			{
				if (value == null) throw new ArgumentNullException();
				if ((object)_markerStyle == (object)value) return;
				if (_markerStyle != null) _markerStyle.SetNotify(null);
				_markerStyle = value;
				if (_markerStyle != null) _markerStyle.SetNotify(this);
				NotifyChanges();
			}
		}

		private bool ShouldSerializeMarkerStyle()
		{
			return _markerStyle.ShouldSerialize();
		}

		private void ResetMarkerStyle()
		{
			_markerStyle.Reset();
			NotifyChanges();
		}

		internal event EventHandler<PanEventArgs> Pan;
		internal void OnPan(float dx, float dy)
		{
			// With no subscribers nothing happens; each call builds new args from the given
			// offsets.
			if (Pan != null) Pan(this, new PanEventArgs(dx, dy));
		}

		internal override MapItemTracker CreateTracker()
		{
			// MapSubItem.Tracker calls this only while no tracker is cached, so one tracker serves
			// this tool.
			PanToolTracker result = new PanToolTracker(_parentMap, this);
			return result;
		}

		internal override bool ShouldSerialize()
		{
			// True if any inherited setting, the speed, or either style differs from its default.
			return base.ShouldSerialize() || _speed != DefSpeed || ShouldSerializePanStyle() || ShouldSerializeMarkerStyle();
		}

		internal override void Reset()
		{
			base.Reset();
			_speed = DefSpeed;
			ResetPanStyle();
			ResetMarkerStyle();
		}

	}

	internal class PanEventArgs : EventArgs
	{
		public PanEventArgs(float dx, float dy)
		{
			X = dx;
			Y = dy;
		}

		public float X { get; private set; }

		public float Y { get; private set; }
	}
	#endregion
}
