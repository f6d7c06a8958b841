/*
 * Holds one bar-color override keyed by row and column, where -1 in either means the whole row or
 * column. Each setter calls NotifyChanges from the Notifier base, and Clone copies the three
 * values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BarColor : Notifier,ICloneable
	{
		/// <summary>
		/// Row and column both start at 0, so a new BarColor targets the cell at column 0, row 0
		/// until they are set.
		/// </summary>
		private int _row = 0;
		private int _column = 0;
		private Color _color = Color.Empty;

		public BarColor()
		{

		}

		/// <summary>
		/// Row number. If -1 then color applied to all row
		/// </summary>
		[XmlAttribute]
		[LocalizedDescription("Row number. If -1 then color applied to all row")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(0)]
		public int Row
		{
			get{return _row;}
			set
			{
				_row = value;
                NotifyChanges();
			}
		}

		/// <summary>
		/// Column number. If -1 then color applied to all column
		/// </summary>
		[LocalizedDescription("Column number. If -1 then color applied to all column")]
		[XmlAttribute]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Column 
		{
			get{return _column;}
			set
			{
				_column = value;
                NotifyChanges();
			}
		}

		/// <summary>
		/// Bar color
		/// </summary>
		[XmlAttribute]
		[LocalizedDescription("Bar color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color Color
		{
			get{return _color;}
			set
			{
				_color = value;
                NotifyChanges();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Clone() 
		{
			// Clone writes the fields directly rather than through the setters, so building the
			// copy raises no NotifyChanges.
			BarColor bc = new BarColor();
			bc._color = _color;
			bc._column = _column;
			bc._row   = _row;
			return bc;
		}
	}
}
