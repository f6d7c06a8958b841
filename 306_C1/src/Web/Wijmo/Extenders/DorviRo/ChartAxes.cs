using System.ComponentModel;
using System.Web.UI;
using C1.Web.Wijmo.Extenders.Localization;

namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>
	/// Defines the settings for both horizontal and vertical Chart axes.
	/// </summary>
	public class ChartAxes : Settings, IJsonEmptiable
    {
		#region Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="ChartAxes"/> class.
		/// </summary>
		public ChartAxes()
			: base()
		{
			this.X = new ChartAxis();
			this.Y = new ChartAxis();

			// The Y axis starts with settings that differ from a new ChartAxis: hidden, labels
			// centred, placed on the west side, with major gridlines shown.
			this.Y.Visible = false;
            this.Y.Labels.TextAlign = ChartAxisAlignment.Center;
            this.Y.Compass = ChartCompass.West;
			this.Y.GridMajor.Visible = true;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the properties of X axis.
		/// </summary>
		[WidgetOption]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[C1Description("DorviRo.ChartAxes.X")]
		[C1Category("Category.Misc")]
		public ChartAxis X
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the properties of Y axis.
		/// </summary>
		[WidgetOption]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[C1Description("DorviRo.ChartAxes.Y")]
		[C1Category("Category.Misc")]
		public ChartAxis Y
		{
			get;
			set;
		}

	    bool IJsonEmptiable.IsEmpty
	    {
	        get { return !ShouldSerialize(); }
	    }

	    internal bool ShouldSerialize()
		{
			// X and Y are dereferenced without a null check, so neither may be set to null.
			if (this.X.ShouldSerialize())
			{
				return true;
			}
			if (this.Y.ShouldSerialize())
			{
				return true;
			}
			// Y is hidden by the constructor, so showing it marks the axes as changed even when
			// Y.ShouldSerialize reports nothing.
			if (this.Y.Visible)
			{
				return true;
			}
			return false;
		}

		#endregion
	}
}
