using C1.Util.Localization;
using System.ComponentModel;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Specifies the attachment point for a <see cref="ChartLabel"/>.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRo.AttachMethodData.TypeConverter))]
	public class AttachMethodData
	{
		ChartLabel _label;

		/// <summary>
		/// -1 means an index or coordinate has not been set yet.
		/// </summary>
		int _GroupIndex = -1,
			_SeriesIndex = -1,
			_PointIndex = -1;

		/// <summary>
		/// -1 is also the default coordinate, so an X or Y of -1 cannot be told apart from an unset
		/// value.
		/// </summary>
		double _X = -1, _Y = -1;

		/// <summary>
		/// A standalone instance has no label, so changing its properties raises no notification.
		/// </summary>
		internal void NotifyLabelChanged()
		{
			if (_label != null)
			{
				_label.NotifyChanges();
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="AttachMethodData"/> class.
		/// </summary>
		public AttachMethodData()
		{
		}

		internal AttachMethodData(ChartLabel label)
		{
			_label = label;
		}

		/// <summary>
		/// Changing the owner does not copy or reset the attachment values.
		/// </summary>
		internal void SetLabel(ChartLabel label)
		{	
			_label = label;
		}

		/// <summary>
		/// Only the values are copied and the owning label is kept, and no change notification is
		/// raised.
		/// </summary>
		internal void CopyFrom(AttachMethodData dat)
		{
			_GroupIndex = dat._GroupIndex;
			_SeriesIndex = dat._SeriesIndex;
			_PointIndex = dat._PointIndex;
			_X = dat._X;
			_Y = dat._Y;
		}
		/// <summary>
		/// Gets or sets the group index of the data point to attach a label when the
		/// label specifies DataIndex attachment.
		/// </summary>
		[C1Description("AttachData.GroupIndex", "Gets or sets the group index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int GroupIndex
		{
			get
			{
				return _GroupIndex;
			}
			set
			{
				// Every setter notifies the label even when the new value equals the old one.
				_GroupIndex = value;
				NotifyLabelChanged();
			}
		}

		/// <summary>
		/// Gets or sets the series index of the data point to attach a label when the
		/// label specifies DataIndex attachment.
		/// </summary>
		[C1Description("AttachData.SeriesIndex", "Gets or sets the series index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int SeriesIndex
		{
			get
			{
				return _SeriesIndex;
			}
			set
			{
				_SeriesIndex = value;
				NotifyLabelChanged();

			}
		}

		/// <summary>
		/// Gets or sets the point index of the data point to attach a label when the
		/// label specifies DataIndex attachment.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("AttachData.PointIndex", "Gets or sets the point index of the data point to attach a label when the label specifies DataIndex attachment")]
		public int PointIndex
		{
			get
			{
				return _PointIndex;
			}
			set
			{
				_PointIndex = value;
				NotifyLabelChanged();
			}
		}

		/// <summary>
		/// Gets or sets the X coordinate (data or client) when the label species
		/// Coordinate or DataCoordinate attachment.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("AttachData.X", "Gets or sets the X coordinate (data or client) when the label species Coordinate or DataCoordinate attachment")]
		public double X
		{
			get
			{
				return _X;
			}
			set
			{
				_X = value;
				NotifyLabelChanged();
			}
		}

		/// <summary>
		/// Gets or sets the Y coordinate (data or client) when the label species
		/// Coordinate or DataCoordinate attachment.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("AttachData.Y", "Gets or sets the Y coordinate (data or client) when the label species Coordinate or DataCoordinate attachment")]
		public double Y
		{
			get
			{
				return _Y;
			}
			set
			{
				_Y = value;
				NotifyLabelChanged();
			}
		}

		/// <summary>
		/// Doubles are compared exactly, so two values that differ only by rounding are treated as
		/// different.
		/// </summary>
		internal bool IsSameAs(AttachMethodData dat)
		{
			// The owning label is left out, so two instances attached to different labels can
			// still count as the same.
			return dat._X == _X &&
				   dat._Y == _Y &&
				   dat._PointIndex == _PointIndex &&
				   dat._SeriesIndex == _SeriesIndex &&
				   dat._GroupIndex == _GroupIndex;
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				// Parsing the string goes into the object taken from the context, or into a new
				// one, rather than always building a fresh instance.
				object o = this.CreateContextObject(obj, typeof(C1.Win.DorviRo.AttachMethodData));
				return base.ObjFromString (o, str);
			}
		}
	}
}
