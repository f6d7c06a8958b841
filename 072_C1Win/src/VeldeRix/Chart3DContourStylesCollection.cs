using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace C1.Win.VeldeRix
{
	internal class Chart3DContourStylesCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
	{
		public Chart3DContourStylesCollectionEditor(System.Type type) : base(type)
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
		{
			if (obj is Chart3DContourStylesCollection)
			{
				Chart3DContourStylesCollection c = (Chart3DContourStylesCollection)obj;
				// Same chart lookup as the colors editor; Owner must be set before the editor
				// opens.
				m_chart = c.Owner.Group.yj.yl;
			}
			return base.EditValue (context, provider, obj);
		}
	}

	/// <summary>
	/// Represents Styles for Chart3DContour plot. 
	/// </summary>
	[Editor(typeof(Chart3DContourStylesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DContourStylesCollection : CollectionBase
	{
		/// <summary>
		/// Represents contour object.
		/// </summary>
		internal Chart3DContour Owner;
		/// <summary>
		/// Number of generated fill styles. RebuildContours and HasGradientColors compare Count
		/// against this value.
		/// </summary>
		int _count = 100;
		/// <summary>
		/// Represents color sequence.
		/// </summary>
		internal Chart3DColorsCollection Colors;
		internal Chart3DContourStylesCollection() : base() {	}
		/// <summary>
		/// Blends StartColor toward EndColor for each RGB channel, with p clamped to [0, 1]. For
		/// Black to Red at p = 0.5, red is 0 + 255 * 0.5 = 127.5; jz converts it to an int, and
		/// alpha is opaque.
		/// </summary>
		private Color CalcColor(double p)
		{
			Color c1, c2;
			c1 = StartColor;
			c2 = EndColor;

			if (p < 0.0)
			{
				p = 0.0;
			}
			if (p > 1.0)
			{
				p = 1.0;
			}

			int r1, r2, g1, g2, b1, b2;

			r1 = c1.R;
			r2 = c2.R;
			g1 = c1.G;
			g2 = c2.G;
			b1 = c1.B;
			b2 = c2.B;

			return Color.FromArgb(C1.Win.DorviRoBase.ScaleMath.jz(r1 + (r2 - r1) * p), C1.Win.DorviRoBase.ScaleMath.jz(g1 + (g2 - g1) * p), C1.Win.DorviRoBase.ScaleMath.jz(b1 + (b2 - b1) * p));
		}
		private Color CalcColor(double p, Color c1, Color c2)
		{
			if (p < 0.0)
			{
				p = 0.0;
			}
			if (p > 1.0)
			{
				p = 1.0;
			}

			int r1, r2, g1, g2, b1, b2;

			r1 = c1.R;
			r2 = c2.R;
			g1 = c1.G;
			g2 = c2.G;
			b1 = c1.B;
			b2 = c2.B;

			return Color.FromArgb(C1.Win.DorviRoBase.ScaleMath.jz(r1 + (r2 - r1) * p), C1.Win.DorviRoBase.ScaleMath.jz(g1 + (g2 - g1) * p), C1.Win.DorviRoBase.ScaleMath.jz(b1 + (b2 - b1) * p));
		}
		/// <summary>
		/// HSL helper: maps a hue in degrees onto the m1..m2 ramp. It wraps only once, so the input
		/// should stay within (-360, 720).
		/// </summary>
		float InField(float m1, float m2, float hue)
		{ 
			if (hue > 360.0)
			{
				hue -= 360.0F;
			}

			if (hue < 0.0)
			{
				hue += 360.0F;
			}

			if (hue < 60.0)
			{
				return (m1 + (m2 - m1) * hue / 60.0F);
			}

			if (hue < 180.0)
			{
				return m2;
			}

			if (hue < 240.0)
			{
				return (m1 + (m2 - m1) * (240 - hue)/60.0F);
			}
			
			return m1;
		}

		/// <summary>
		/// Calculates colors between min and max colors.
		/// </summary>
		/// <param name="p">position in sequence.</param>
		/// <returns>Calculated color.</returns>
		private Color CalcColorAlt(float p)
		{
			if (p<0)
			{
				p = 0.0F;
			}
			if (p>1)
			{
				p = 1.0F;
			}
			float hu, st, br;
			float h1, h2, s1, s2, b1, b2;

			float n1, n2;

			h1 = this.StartColor.GetHue();
			h2 = this.EndColor.GetHue();
			s1 = this.StartColor.GetSaturation();
			s2 = this.EndColor.GetSaturation();
			b1 = this.StartColor.GetBrightness();
			b2 = this.EndColor.GetBrightness();

			hu = h1 + (h2 - h1) * p;
			st = s1 + (s2 - s1) * p;
			br = b1 + (b2 - b1) * p;

			// Standard HSL conversion: n2 is the upper bound and n1 = 2 * br - n2 is the lower
			// bound.
			if (br <= 0.5)
			{
				n2 = br * (1.0F + st);
			}
			else
			{
				n2 = br + st - br * st;
			}				
			n1 = 2.0F * br - n2;

            return Color.FromArgb((int)(InField(n1, n2, hu + 120.0F) * 255 + 0.5), (int)(InField(n1, n2, hu) * 255 + 0.5), (int)(InField(n1, n2, hu - 120.0F) * 255 + 0.5));
		}


		//Specifies whether to recalculate all collection, when changes appear.
		internal bool updatesEnabled = true;


		/// <summary>
		/// Represents a filling color of a Chart3DContourStylesCollection with the minimum coloring value.
		/// </summary>
		internal Color StartColor = Color.Black;

		/// <summary>
		/// Represents a filling color of a Chart3DContourStylesCollection with the maximum coloring value.
		/// </summary>
		internal Color EndColor = Color.Red;

		/// <summary>
		/// Gets the <see cref="C1.Win.VeldeRix.Chart3DContourStyle"/> by index.
		/// </summary>
		public Chart3DContourStyle this[int i]
		{
			get
			{ return (Chart3DContourStyle)List[i]; }
		}

		/// <summary>
		/// Adds the style to the collection.
		/// </summary>
		public int Add(Chart3DContourStyle style)
		{
			int res = List.Add(style);
			return res;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);

            if (value is Chart3DContourStyle)
            {
                Chart3DContourStyle cs = (Chart3DContourStyle)value;
                cs.Changed += new EventHandler(Style_Changed);
            }
		}

		/// <summary>
		/// Declared virtual rather than override, so CollectionBase never calls it and the Changed
		/// handlers are never detached through this method.
		/// </summary>
		protected virtual void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

            if (value is Chart3DContourStyle)
            {
                Chart3DContourStyle cs = (Chart3DContourStyle)value;
                cs.Changed -= new EventHandler(Style_Changed);
            }
		}

		/// <summary>
		/// Uses InnerList, so OnInsertComplete does not run and these styles get no Changed
		/// handler.
		/// </summary>
		internal void AddStyles(Chart3DContourStyle[] args)
		{
			InnerList.AddRange(args);
		}

		internal void RecalculateColors()
		{
			updatesEnabled = false;
			int oldIndex = -1;
			int index;
			int jump = 0;
			// Styles per color segment. With 100 styles and 3 colors, qoef = 50, so each pair
			// blends over 50 steps.
			double qoef=(_count/(Colors.Count-1f));
			for (int i=0; i < _count; i++)
			{
				// Segment index for style i. With 3 colors, i = 60 gives jy(60 * 2 / 100 = 1.2).
				// The result must stay at most Count - 2, because index + 1 is read.
				index = C1.Win.DorviRoBase.ScaleMath.jy(i * (Colors.Count - 1f) / _count);
				// jump counts the steps since this segment began, and restarts at 0 whenever the
				// segment changes.
				if (index != oldIndex)
				{
					jump = 0;
					oldIndex = index;
				}
				else 
				{
					jump++;
				}
				this[i].FillColor = CalcColor(jump/qoef, Colors[index], Colors[index + 1]);
				// Called for every style while updates are suppressed.
				this[i].LineStyle.EH();	
			}
			updatesEnabled = true;
		}
		internal void RebuildContours()
		{
			// Reallocates the styles only when the count differs; otherwise the existing style
			// objects are kept and only recolored.
			if (Count != _count)
			{
				Clear();
				for (int i = 0; i < _count; i++)
				{
					Add(new Chart3DContourStyle());
				}
			}
			// Must run before RecalculateColors, which needs at least two colors.
			Colors.EnsureDefaultColors();
			RecalculateColors();
			UpdateChartPivat();
		}
		/// <summary>
		/// Unlike RebuildContours, always discards every style, including its line settings, and
		/// restores the count to 100.
		/// </summary>
		internal void ResetStyles()
		{
			_count = 100;
			Clear();
			for (int i = 0; i < _count; i++)
			{
				Add(new Chart3DContourStyle());
			}			
			Colors.EnsureDefaultColors();
			RecalculateColors();
			UpdateChartPivat();
		}
		private void Style_Changed(object o, EventArgs e)
		{
			if (updatesEnabled && this.Owner != null)
                this.Owner.InvalidateLegend();
		}

		private void UpdateChartPivat()
		{
			if (updatesEnabled && this.Owner != null)
                this.Owner.NotifyChanges();
		}

		/// <summary>
		/// True only when every style holds the exact gradient color that RecalculateColors would
		/// write and a default line.
		/// </summary>
		internal bool HasGradientColors
		{
			get
			{ 
				// A single color would make qoef infinite and read past the end of the list; this
				// guard catches an empty list and a single color.
				if (List.Count != _count || Colors.Count < 2)
				{
					return false;
				}
				int jump = 0;
				int oldJump = -1;
				int index;
				Color expected;
				double qoef = _count/(Colors.Count - 1f);
				for (int i = 0; i < _count; i++)
				{
					index = C1.Win.DorviRoBase.ScaleMath.jy(i * (Colors.Count - 1f) / _count);
					if (!(index.Equals(oldJump)))
					{
						jump = 0;
						oldJump = index;
					}
					else 
					{
						jump++;
					}					
					expected = CalcColor(jump/qoef, Colors[index], Colors[index + 1]);
					if (!(this[i].FillColor.Equals(expected)))
					{
						return false;
					}
					if (!this[i].IsDefaultLine)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Checks if the collection contains a specified style.
		/// </summary>
		/// <param name="style">The style to look for.</param>
		/// <returns>True if the collection contains the style, otherwise - false.</returns>
		public bool Contains(Chart3DContourStyle style)
		{
			return (List.Contains(style));
		}
		
		/// <summary>
		/// Copies all Chart3DContourStyle elements of the collection to an array.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The index in the array where copying begins.</param>
		public void CopyTo(Chart3DContourStyle[] array,int index)
		{
			List.CopyTo(array,index);
		}

		/// <summary>
		/// Searches for the specified <see cref="C1.Win.VeldeRix.Chart3DContourStyle"/> and returns the zero-based index of the first occurrence.
		/// </summary>
		/// <param name="style">The style to look for.</param>
		/// <returns>The zero-based index of the style.</returns>
		public int IndexOf(Chart3DContourStyle style)
		{ 
			return List.IndexOf(style);
		}

		/// <summary>
		/// Inserts the chart3DContourStyle into a collection.
		/// </summary>
		/// <param name="index">The position to insert into.</param>
		/// <param name="style">The style to insert.</param>
		public void Insert(int index, Chart3DContourStyle style)
		{
			List.Insert(index,style);
		}

		/// <summary>
		/// Removes the first occurence of the style.
		/// </summary>
		/// <param name="style">The style to remove.</param>
		public void Remove(Chart3DContourStyle style)
		{ 
			List.Remove(style);
		}
	}
}
