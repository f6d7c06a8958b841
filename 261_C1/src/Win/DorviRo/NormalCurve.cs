using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.DorviRoBase;
using C1.Win.DorviRoBase.ChartServices;
using System.Xml.Serialization;
using DorviRo;
using System.ComponentModel.Design;
using DesignObject;
using C1.Win.DorviRoBase.Compatibility;

namespace C1.Win.DorviRo
{
	#region NormalCurve class

	/// <summary>
	/// The NormalCurve class contains properties that are associated with the attributes of
	/// a Normal (Gaussian) curve that may be displayed along with histogram data.
	/// </summary>
	[Browsable(true)]
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Always)]
	public class NormalCurve :
		iNotifyChanges
	{
		#region NormalCurve Implementation
		internal Histogram OwnerHistogram = null;
		internal bool VisibleValue = false;
		internal ChartLineStyle LineStyleBacking = null;
		internal FillStyle FillStyleBacking = null;
		internal bool ForegroundEnabled = false, AntiAliasEnabled = true;
		/// <summary>
		/// Both constructors call this so every instance starts with the styles that the
		/// ShouldSerialize methods treat as unchanged.
		/// </summary>
		private void InitializeDefaults()
		{
			this.LineStyleBacking = new ChartLineStyle(this);
			// ShouldSerializeLineStyle compares against Color.Black, so change both together or an
			// untouched style gets saved.
			this.LineStyleBacking.b = Color.Black;
			this.LineStyleBacking.f = false;
			this.LineStyleBacking.j = true;
			this.FillStyleBacking = new FillStyle(this);
			// ShouldSerializeFillStyle tests for Transparent as the default, so keep the two in
			// step.
			this.FillStyleBacking.Color1 = Color.Transparent;
		}
		/// <summary>
		/// No owner is set here, so changes made to this instance notify no histogram.
		/// </summary>
		private NormalCurve()
		{
			InitializeDefaults();
		}
		/// <summary>
		/// Creates a new NormalCurve object.
		/// </summary>
		internal NormalCurve(Histogram histogram)
		{
			OwnerHistogram = histogram;
			InitializeDefaults();
		}
		internal bool HasDefaultSettings()
		{
			// This is true only when nothing differs from the initial state: anti-aliasing on, and
			// every other flag and style at its default.
			return !ShouldSerializeLineStyle() && !ShouldSerializeFillStyle() && !ForegroundEnabled && AntiAliasEnabled && !VisibleValue;
		}
		#endregion

		/// <summary>
		/// Gets or sets whether the Normal (Gaussian) curve is displayed on top of the chart data
		/// display.
		/// </summary>
		[DefaultValue(false), XmlAttribute]
		[C1.Util.Localization.C1Description("Gets or sets whether the Normal (Gaussian) curve is displayed on top of the chart data display.")]
		public bool ForegroundDisplay
		{
			get { return ForegroundEnabled; }
			set { ForegroundEnabled = value; NotifyChanges(); }
		}
		/// <summary>
		/// Gets of sets the ChartLineStyle object for the Normal curve.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets of sets the ChartLineStyle object for the Normal curve.")]
		public ChartLineStyle LineStyle
		{
			get { return LineStyleBacking; }
			// The assigned style is re-parented to this curve so its later edits notify here. A
			// null value throws before NotifyChanges runs.
			set { this.LineStyleBacking = value; LineStyleBacking.j = true; LineStyleBacking.a(this); NotifyChanges(); }
		}
		/// <summary>
		/// Indicates whether the <see cref="LineStyle"/> property should be serialized at design time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLineStyle()
		{ return this.LineStyleBacking.b != Color.Black || LineStyleBacking.um != 1 || LineStyleBacking.d != 0; }

		public FillStyle FillStyle
		{
			get { return this.FillStyleBacking; }
			// Setting parent lets edits to the fill style reach this curve. A null value throws
			// here.
			set { this.FillStyleBacking = value; FillStyleBacking.parent = this; NotifyChanges(); 
			}
		}
		/// <summary>
		/// Indicates whether the <see cref="FillStyle"/> property should be serialized at design time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFillStyle()
		{
			// Color1 is checked apart from the other fill settings because this curve's default
			// fill is Transparent. A null fill gives nothing to save.
			return this.FillStyleBacking != null && (!this.FillStyleBacking.IsDefaultExcludingColor1 || this.FillStyleBacking.Color1 != Color.Transparent);
		}

		/// <summary>
		/// Gets or sets whether the Normal curve is drawn using anti-aliasing.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(true)]
		[C1.Util.Localization.C1Description("Gets or sets whether the Normal curve is drawn using anti-aliasing.")]
		public bool UseAntiAlias
		{
			get { return this.AntiAliasEnabled; }
			set { this.AntiAliasEnabled = value; NotifyChanges(); }
		}
		/// <summary>
		/// Gets or sets whether the Normal curve is drawn.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(false)]
		[C1.Util.Localization.C1Description("Gets or sets whether the Normal curve is drawn.")]
		public bool Visible
		{
			get { return VisibleValue; }
			set { VisibleValue = value; NotifyChanges(); }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// Without an owner, a change only updates this object's own state.
			if (OwnerHistogram != null)
				OwnerHistogram.NotifyChanges();
		}
	}
	#endregion
}
