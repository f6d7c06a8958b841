/*
 * Draws chart header and footer titles through the owner's visual-effect parameter sets, stores
 * polygon and coordinate data as semicolon-separated strings with short type names, and edits
 * hatch styles in the PropertyGrid. Title drawing picks a parameter set by title kind and falls
 * back per layer to the stock drawing. The serializers copy data out of a ChartData2 in their
 * constructor and back with ApplyTo or SaveToPolygon. The hatch editor lists enum names with
 * aliases merged and parses them back.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	internal class ChartTitlePainter : C1.Win.DorviRoBase.baseChartTitle
	{
		public override void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			DorviRo dorviro = this.m_owner as DorviRo;
			if (dorviro != null)
			{
				System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(this.m_location, this.m_size);
				// Any style name not starting with "Header" is drawn as a footer.
				string key = this.Style.u().StartsWith("Header") ? "Header" : "Footer";
				// A zero-width or zero-height title draws nothing at all, not even the stock
				// drawing.
				if (rectangle.Width > 0 && rectangle.Height > 0)
				{
					Util.VisualEffects.ParameterSet smartPainter = dorviro.SmartPainterEngine.d(key);
					string key2 = key + ".Text";
					Util.VisualEffects.ParameterSet smartPainter2 = dorviro.SmartPainterEngine.d(key2);
					bool flag = smartPainter != null && smartPainter.Enabled;
					bool flag2 = smartPainter2 != null && smartPainter2.Enabled;
					// Background and text each use their own parameter set ("Header" and
					// "Header.Text"), so one layer can use effects while the other takes the
					// non-effect path; only when neither is enabled does the whole title go to
					// base.Draw.
					if (flag || flag2)
					{
						if (flag)
						{
							// With an enabled background effect, a non-opaque title gets no
							// background at all.
							if (this.Style.Opaque)
							{
								dorviro.SmartPainterEngine.a(g, this.Style.BackColor, rectangle, key);
							}
						}
						else
						{
							this.m_ChartStyle.Draw(g, rectangle, "", null);
						}
						if (flag2)
						{
							if (this.Text.Length > 0)
							{
								dorviro.SmartPainterEngine.a(g, this.Text, this.Style.Font, this.Style.ForeColor, rectangle, key2);
							}
						}
						else
						{
							this.h(g, r);
						}
					}
					else
					{
						base.Draw(g, r);
					}
				}
			}
			else
			{
				// Titles owned by anything other than a DorviRo always take the stock drawing,
				// with no effect lookup.
				base.Draw(g, r);
			}
		}
	}

	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	internal class CoordHolderSerializer
	{
		const string sSysPrefix = "System.";

		string sDataTypes = String.Empty;
		string sX = String.Empty;
		string sY = String.Empty;

		public CoordHolderSerializer()
		{
		}

		/// <summary>
		/// A null source, or one with no coordinate data, leaves both coordinate strings and the
		/// type list empty.
		/// </summary>
		public CoordHolderSerializer(ChartData2 src)
		{
			if (src == null) return;
			CoordData2 t = (CoordData2)src.CoordData;
			if (t != null)
			{
				XArray = t.xValues;
				YArray = t.yValues;
				this.StoreDataTypes(t);
			}
		}

		public void ApplyTo(ChartData2 t)
		{
			if (t == null) return;

			CoordData2 t2 = (CoordData2)t.CoordData;
			if (t2 != null)
			{
				t2.xValues = XArray;
				t2.yValues = YArray;
				this.RestoreDataTypes(t2);
			}
		}

		/// <summary>
		/// Strips the "System." prefix, so System.Double is stored as "Double"; NameToType adds the
		/// prefix back to any name without a dot.
		/// </summary>
		private string TypeToName(System.Type type)
		{
			string s = type.ToString();
			if (s.StartsWith(sSysPrefix))
				s = s.Substring(sSysPrefix.Length);
			return s;
		}

		private System.Type NameToType(string s)
		{
			string s2 = s;
			if (s2.IndexOf('.') < 0)
				s2 = sSysPrefix + s;

			// Type.GetType returns null for a name it cannot resolve, so such a type entry is
			// restored as null.
			System.Type type = System.Type.GetType(s2);
			return type;
		}

		private void RestoreDataTypes(CoordData2 t)
		{
			// Extra names beyond the length of dataTypes are ignored, and an empty string leaves
			// dataTypes unchanged.
			if (sDataTypes != null && !sDataTypes.Equals(string.Empty))
			{
				string[] parts = sDataTypes.Split(';');

				for(int i=0; i<parts.Length; i++)
				{
					if (i < t.dataTypes.Length)
						t.dataTypes[i] = NameToType(parts[i]);
				}			
			}
		}

		private void StoreDataTypes(CoordData2 t)
		{
			System.Type[] types = t.dataTypes;
			// Only the first two types, X then Y, are stored, e.g. "Double;DateTime"; dataTypes
			// needs at least two entries.
			sDataTypes = TypeToName(types[0]) + ";" + TypeToName(types[1]);
		}

		[DefaultValue("")]
		public string XCoords
		{
			get { return sX; }
			set { sX = value; }
		}

		[DefaultValue("")]
		public string YCoords
		{
			get { return sY; }
			set { sY = value; }
		}

		string FormatArray(double[] arr)
		{
			return C1.Win.DorviRoBase.ChartPainter.a(arr, ';');
		}

		double[] ParseArray(string s)
		{
			return C1.Win.DorviRoBase.ChartPainter.a(s, ';');
		}

		/// <summary>
		/// Each read parses the stored string again, and each write replaces it with the formatted
		/// array.
		/// </summary>
		internal double[] XArray
		{
			get { return ParseArray(sX); }
			set { sX = FormatArray(value); }
		}

		internal double[] YArray
		{
			get { return ParseArray(sY); }
			set { sY = FormatArray(value); }
		}
	}

	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	internal class PolygonDataSerializer : CoordHolderSerializer
	{
		int nSeriesIndex = -1;
		PolygonSourceEnum src = PolygonSourceEnum.Arrays;

		public PolygonDataSerializer()
		{
		}

		/// <summary>
		/// Copies the series index and polygon source on top of the coordinates the base
		/// constructor stored.
		/// </summary>
		public PolygonDataSerializer(PolygonData data) : base(data)
		{
			nSeriesIndex = data.c;
			src = data.b;
		}

		public void SaveToPolygon(PolygonData t)
		{
			// Coordinates and data types are written first, then the polygon source and series
			// index.
			base.ApplyTo(t);
			t.b = src;
			t.c = nSeriesIndex;
		}

		[XmlAttribute, DefaultValue(PolygonSourceEnum.Arrays)]
		public PolygonSourceEnum PolygonSource
		{
			get { return src; }
			set { this.src = value; }
		}

		[XmlAttribute, DefaultValue(-1)]
		public int SeriesIndex
		{
			get { return nSeriesIndex; }
			set { this.nSeriesIndex = value; }
		}
	}

	/// <summary>
	/// Editor for hatch style enumeration members. Draws a sample of the
	/// pattern in the PropertyGrid.
	/// </summary>
	internal class PatternEditor : C1.Win.DorviRoBase.BaseEnumEditor
	{
		protected override void FillListBox(ListBox list, ITypeDescriptorContext context)
		{		
			Type t = typeof(System.Drawing.Drawing2D.HatchStyle);
			string[] names = System.Enum.GetNames(t);

			// Three fewer slots than enum names, because Min, Max and Cross are skipped; in
			// HatchStyle they share values with Horizontal and LargeGrid, which are listed with
			// those aliases instead.
			string[] fixnames = (string[]) Array.CreateInstance(typeof(string), names.Length - 3 );
			int count = 0;
			int i;

			for (i = 0; i < names.Length; i++)
			{
				switch( names[i] )
				{
					case "Min": 
					case "Max": 
					case "Cross" : 
						continue;

					case "Horizontal":
						fixnames[count++] = "Horizontal/Min";
						continue;

					case "LargeGrid":
						fixnames[count++] = "LargeGrid/Cross/Max";
						continue;

				}

				fixnames[count++] = names[i];
			}

			list.Items.AddRange(fixnames);			
		}


		protected override string stringFromObject(object obj)
		{
			return obj.ToString();
		}

		protected override object objectFromString(string str)
		{
			// Keeps only the text before the first slash, so "LargeGrid/Cross/Max" parses as
			// LargeGrid.
			int nPos = str.IndexOf('/');
			if( nPos > 0 )
				str = str.Substring(0, nPos);
			return (System.Drawing.Drawing2D.HatchStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.HatchStyle), str);
		}


		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			// The sample's colors come from the edited object's BackColor and ForeColor properties
			// when it has them, otherwise black and white.
			Color c1 = Color.Black, c2 = Color.White;

			try
			{
				HatchStyleEnum style = (HatchStyleEnum)e.Value;
				if (e.Context != null && e.Context.Instance != null)
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(e.Context.Instance);
					c1 = (Color)props["BackColor"].GetValue(e.Context.Instance);
					c2 = (Color)props["ForeColor"].GetValue(e.Context.Instance);			
				}

				// if no style, use a plain brush
				Brush br = null;
			
				// No hatch style, or an empty foreground color, fills the sample with the plain
				// background color.
				if (style == HatchStyleEnum.None || c2.IsEmpty)
				{
					br = new SolidBrush(c1);
				}
				else
				{
					// Use a hatch brush to fill the rectangle
					br = new HatchBrush((HatchStyle)style, c2, c1);
				}

				if (br != null)
				{
					e.Graphics.FillRectangle(br, e.Bounds);
					br.Dispose();
				}
			}
			catch {}
		}
	}
}
