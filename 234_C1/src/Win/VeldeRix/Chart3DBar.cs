/*
 * Keeps a chart group's bar settings: row and column widths, whether each dimension is fixed or
 * histogram, the bars' z origin, and a collection of per-cell color overrides. Setters push
 * changes to the owning Chart3DGroup through Update, which does nothing while no owner is set.
 * SetBarColor and GetBarColor use the color collection as a lookup keyed by column and row. When a
 * color is read, -1 acts as a wildcard for a whole row, a whole column or every bar.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Win.VeldeRix;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRoBase;


namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DBar
	{
		// orgingin of the bars
		private double	_origin = 0;
		private Chart3DGroup _Owner;
		private Chart3DData _Data;
		internal Chart3DGroup	Owner{set{_Owner=value;}}
		internal Chart3DData Data{set{this._Data=value;}}
		// width of the bars
		private float _barColWidth =  80.0f, _barRowWidth = 80.0f;
		private bool _colWidthFixed = true, _rowWidthFixed = true;

		// bar colors
		private BarColorCollection _colors = new BarColorCollection();
		
		internal Chart3DBar()
		{
			// No owner is assigned in this constructor or the width constructor, so _Owner is
			// still null here and the colors collection gets a null owner.
			_colors.Owner = _Owner;
		}

		internal Chart3DBar(Chart3DGroup group, Chart3DData data)
		{
			this._Owner = group;
			this._Data = data;
			_colors.Owner = _Owner;
		}
		
		internal Chart3DBar(float rowWidth, float colWidth, bool rowFixed, bool colFixed)
		{
			_barRowWidth = rowWidth;
			_barColWidth = colWidth;
			_colWidthFixed = colFixed;
			_rowWidthFixed = rowFixed; 
			_colors.Owner = _Owner;
		}

		/// <summary>
		/// Bar column width(%)
		/// </summary>
		[LocalizedDescription("Bar column width(%)")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(80.0f)]
		public float ColumnWidth
		{
			get{return _barColWidth;}
			set
			{
				_barColWidth = value;
				Update();
			}
		}

		/// <summary>
		/// Bar row width(%)
		/// </summary>
		[LocalizedDescription("Bar row width(%)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(80.0f)]
		[XmlAttribute]
		public float RowWidth
		{
			get{return _barRowWidth;}
			set
			{
				_barRowWidth = value;
				Update();
			}
		}

		/// <summary>
		/// Is column width fixed
		/// </summary>
		[LocalizedDescription("Is column width fixed")]
		[XmlAttribute]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		internal bool IsColFixed
		{
			get{return _colWidthFixed;}
			set
			{
				_colWidthFixed = value;
				Update();
			}
		}

		/// <summary>
		/// Is row width fixed
		/// </summary>
		[XmlAttribute]
		[DefaultValue(true)]
		[LocalizedDescription("Is row width fixed")]
		[RefreshProperties(RefreshProperties.Repaint)]
		internal bool IsRowFixed
		{
			get{return _rowWidthFixed;}
			set
			{
				_rowWidthFixed = value;
				Update();
			}
		}

		/// <summary>
		/// Gets or sets row format
		/// </summary>
		[XmlAttribute]
		[LocalizedDescription("Gets or sets row format")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(BarFormatEnum.Fixed)]
		public BarFormatEnum RowFormat
		{
			get
			{
				// RowFormat is not stored separately; it is derived from IsRowFixed, so true maps
				// to Fixed and false to Histogram.
				if (IsRowFixed) return BarFormatEnum.Fixed;
				return BarFormatEnum.Histogram;
			}
			set
			{
				if(value==BarFormatEnum.Fixed)
					IsRowFixed = true;
				else
					IsRowFixed = false;
				Update();
			}
		}

		/// <summary>
		/// Gets or sets column format
		/// </summary>
		[XmlAttribute]
		[LocalizedDescription("Gets or sets column format")]
		[DefaultValue(BarFormatEnum.Fixed)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public BarFormatEnum ColumnFormat
		{
			get
			{
				if (IsColFixed) return BarFormatEnum.Fixed;
				return BarFormatEnum.Histogram;
			}
			set
			{
				if(value==BarFormatEnum.Fixed)
					IsColFixed = true;
				else
					IsColFixed = false;
				Update();
			}
		}

		/// <summary>
		/// Bar origin(z-coordinate)
		/// </summary>
		[XmlAttribute]
		[LocalizedDescription("Bar origin(z-coordinate)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(0)]
		public double Origin
		{
			get{return _origin;}
			set
			{
				_origin = value;
				// Origin also asks the owner to refresh the chart, before the NotifyChanges that
				// Update sends.
				if(_Owner != null)
					_Owner.RefreshChart();
				Update();
			}
		}
		
		/// <summary>
		/// Gets bar color collection
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets bar color collection.")]
		[SerializedType(typeof(BarColor))]
		public BarColorCollection Colors
		{
			get{return _colors;}
		}
		
		/// <summary>
		/// Returns false when there is no data, no data set, or the set's layout is PointData, and
		/// true for any other layout.
		/// </summary>
		private bool isMyData()
		{	
			if(_Data == null || _Data.Set == null || _Data.Set.DataLayout==DataLayoutEnum.PointData)
				return false;
			return true;
		}

		/// <summary>
		/// Sets Bar Column/Row Color
		/// </summary>
		/// <param name="column"></param>
		/// <param name="row"></param>
		/// <param name="color"></param>
		public void SetBarColor(int column, int row, Color color)
		{
			bool iscolor = true;
		
			// An existing entry with exactly this column and row has its color replaced in place,
			// so this method never adds a second entry for the same pair.
			for(int i=0; i<_colors.Count; i++)
			{
				if(_colors[i].Column == column && _colors[i].Row == row)
				{
					_colors[i].Color = color;
					iscolor = false;
					break;
				}
			}
			// With no match a new entry is appended. Its property setters raise NotifyChanges on
			// the BarColor before it is added to the collection.
			if(iscolor)
			{
				BarColor bc = new BarColor();
				bc.Row = row;
				bc.Column = column;
				bc.Color = color;
				_colors.Add(bc);
			}

			Update();
		}

		/// <summary>
		/// Returns the previously set bar color
		/// </summary>
		/// <param name="column"></param>
		/// <param name="row"></param>
		/// <returns></returns>
		public Color GetBarColor(int column, int row)
		{
			int i;
			Color allcol = Color.Empty;
		
			// First pass: an exact column/row match is returned at once. Meanwhile the last (-1,
			// -1) entry seen is kept as the fallback for every bar.
			for(i=0;i<_colors.Count;i++)
			{
				if(_colors[i].Column == column && _colors[i].Row == row)
					return _colors[i].Color;
				if(_colors[i].Column == -1 && _colors[i].Row == -1)
					allcol = _colors[i].Color;
			}
			// Second pass: a whole-column entry (column, -1) or a whole-row entry (-1, row) is
			// returned, whichever comes first in the list. With entries (2,-1,Red) then
			// (-1,3,Blue), GetBarColor(2,3) returns Red. With no match at all, the (-1,-1) color
			// or Color.Empty is returned.
			for(i=0;i<_colors.Count;i++)
			{
				if(_colors[i].Column == column && _colors[i].Row == -1)
					return _colors[i].Color;

				if(_colors[i].Column == -1 && _colors[i].Row == row)
					return _colors[i].Color;
			}
			return allcol;
		}

		private void Update()
		{
			if(_Owner!=null)
				_Owner.NotifyChanges();
		}

		internal bool IsDefault()
		{
			// True only when nothing differs from the constructor defaults: no colors, origin 0,
			// both widths 80 and both dimensions fixed.
			return (_colors.Count==0 && _origin ==0 && _barColWidth == 80 && _barRowWidth == 80 && _colWidthFixed && _rowWidthFixed);
		}

	}
}
