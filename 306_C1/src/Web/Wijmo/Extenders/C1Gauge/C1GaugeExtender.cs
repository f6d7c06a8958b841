// C1GaugeExtender and the gauge option types it and its pointer name: stand in no part; written here from their
// callers (C1LinearGaugeExtender, C1RadialGaugeExtender, GaugePointer): a gauge extender whose options are its size,
// its pointer, its labels and its major and minor ticks, each written to the client widget as an object.
using System.ComponentModel;
using System.Web.UI;

namespace C1.Web.Wijmo.Extenders.C1Gauge
{
	/// <summary>The shape of a gauge's pointer.</summary>
	public enum Shape
	{
		Tri,
		Rect,
		Circle
	}

	/// <summary>Where ticks stand against the gauge's face.</summary>
	public enum Position
	{
		Inside,
		Outside,
		Center
	}

	/// <summary>The mark drawn for a tick.</summary>
	public enum Marker
	{
		Rect,
		Circle,
		Tri,
		Diamond,
		Cross
	}

	/// <summary>The gauge's value labels.</summary>
	public class GaugeLabel : Settings
	{
		[WidgetOption]
		[DefaultValue(0d)]
		public double Offset
		{
			get { return GetPropertyValue("Offset", 0d); }
			set { SetPropertyValue("Offset", value); }
		}
	}

	/// <summary>The gauge's major or minor ticks.</summary>
	public class GaugeTick : Settings
	{
		[WidgetOption]
		public double Factor
		{
			get { return GetPropertyValue("Factor", 1d); }
			set { SetPropertyValue("Factor", value); }
		}

		[WidgetOption]
		public double Interval
		{
			get { return GetPropertyValue("Interval", 5d); }
			set { SetPropertyValue("Interval", value); }
		}

		[WidgetOption]
		public Position Position
		{
			get { return GetPropertyValue("Position", Position.Inside); }
			set { SetPropertyValue("Position", value); }
		}

		[WidgetOption]
		public double Offset
		{
			get { return GetPropertyValue("Offset", 0d); }
			set { SetPropertyValue("Offset", value); }
		}

		[WidgetOption]
		public Marker Marker
		{
			get { return GetPropertyValue("Marker", Marker.Rect); }
			set { SetPropertyValue("Marker", value); }
		}

		[WidgetOption]
		public bool Visible
		{
			get { return GetPropertyValue("Visible", false); }
			set { SetPropertyValue("Visible", value); }
		}
	}

	/// <summary>The base of the linear and radial gauge extenders.</summary>
	[TargetControlType(typeof(Control))]
	public abstract class C1GaugeExtender : WidgetExtenderControlBase
	{
		private GaugePointer _pointer;
		private GaugeLabel _labels;
		private GaugeTick _tickMajor;
		private GaugeTick _tickMinor;

		/// <summary>The gauge's width in pixels.</summary>
		[WidgetOption]
		public virtual int Width
		{
			get { return GetPropertyValue("Width", 0); }
			set { SetPropertyValue("Width", value); }
		}

		/// <summary>The gauge's height in pixels.</summary>
		[WidgetOption]
		public virtual int Height
		{
			get { return GetPropertyValue("Height", 0); }
			set { SetPropertyValue("Height", value); }
		}

		[WidgetOption]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GaugePointer Pointer
		{
			get { return _pointer; }
			set { _pointer = value; }
		}

		[WidgetOption]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GaugeLabel Labels
		{
			get { return _labels; }
			set { _labels = value; }
		}

		[WidgetOption]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GaugeTick TickMajor
		{
			get { return _tickMajor; }
			set { _tickMajor = value; }
		}

		[WidgetOption]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GaugeTick TickMinor
		{
			get { return _tickMinor; }
			set { _tickMinor = value; }
		}

		protected override void InitProperties()
		{
			base.InitProperties();
			_pointer = new GaugePointer();
			_labels = new GaugeLabel();
			_tickMajor = new GaugeTick { Factor = 2, Interval = 10, Visible = true };
			_tickMinor = new GaugeTick { Factor = 1, Interval = 5 };
		}

		/// <summary>Whether the major ticks differ from the gauge's defaults.</summary>
		public virtual bool ShouldSerializeTickMajor()
		{
			return true;
		}

		/// <summary>Whether the minor ticks differ from the gauge's defaults.</summary>
		public virtual bool ShouldSerializeTickMinor()
		{
			return true;
		}
	}
}

namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>The style of a drawn part of a chart or gauge (a pointer, a range, the cap); written from its callers,
	/// which create it and ask whether it holds anything to write.</summary>
	public class ChartStyle : Settings
	{
		/// <summary>Whether the style holds a value to write: none of its options is set.</summary>
		public bool ShouldSerialize()
		{
			return WidgetJson.Serialize(this) != "{}";
		}
	}
}
