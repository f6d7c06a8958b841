using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Editor(typeof(C1.Win.VeldeRix.Chart3DAxisCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DAxisCollection : System.Collections.ReadOnlyCollectionBase
	{
		internal Chart3DArea Area;

		internal Chart3DAxisCollection()
		{
			
		}

		internal Chart3DAxisCollection(Chart3DArea area)
		{
			Area = area;
		}

		/// <summary>
		/// Return the Axis of a specific index
		/// </summary>
		public Chart3DAxis this[int index]
		{
			get
			{
				return((Chart3DAxis)InnerList[index]); 
			}
		}

		/// <summary>
		/// Return the Axis of a specific name
		/// </summary>
		public Chart3DAxis this[string name]
		{
			get
			{
				// Only the single letters X, Y and Z in either case are matched; any other name
				// returns null instead of throwing.
				if(name.Equals("X")||name.Equals("x"))return this[0];
				if(name.Equals("Y")||name.Equals("y"))return this[1];
				if(name.Equals("Z")||name.Equals("z"))return this[2];
				return null;
			}
		}

		internal void Add(Chart3DAxis axis)
		{
			InnerList.Add(axis);
		}

		/// <summary>
		/// Slots 0, 1 and 2 must already exist, since indexing past the list throws. A null
		/// argument keeps the axis already in that slot.
		/// </summary>
		internal void SetAxes(Chart3DAxis XAxis, Chart3DAxis YAxis, Chart3DAxis ZAxis)
		{
			if(XAxis!=null)
			{
				InnerList[0] = XAxis;
				Area.XAxis=XAxis;
			}
			if(YAxis!=null)
			{
				InnerList[1] = YAxis;
				Area.YAxis=YAxis;
			}
			if(ZAxis!=null)
			{
				InnerList[2] = ZAxis;
				Area.ZAxis=ZAxis;
			}
			// Every axis is attached again, including ones not replaced, so all three point at the
			// current chart and area.
			foreach(Chart3DAxis axis in this)
			{
				axis.Attach(Area.mChart, Area);
			}
			// Ranges are recalculated only after all axes are attached, then the area is
			// invalidated once.
			UpdateAxes();
		}

		/// <summary>
		/// Gets the axis title font
		/// </summary>
		[LocalizedDescription("Gets the axis title font")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Font AxisTitleFont
		{
			get
			{
				return Area.View.AxisTitleFont;
			}
			set
			{
				Area.View.AxisTitleFont = value;
			}
		}

		/// <summary>
		/// Gets the axis label font
		/// </summary>
		[LocalizedDescription("Gets the axis label font")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Font AxisFont
		{
			get
			{
				return Area.View.AxisFont;
			}
			set
			{
				Area.View.AxisFont = value;
			}
		}

		public override string ToString()
		{
			return "(Collection)";
		}

		/// <summary>
		/// to invalidate the axes, especially the axis scale useful when chart3d control changes its properties(size)
		/// </summary>
		internal void UpdateAxes()
		{
			foreach(Chart3DAxis axis in this)
			{
				axis.RecalculateRange();
			}
			Area.Invalidate();
		}

		/// <summary>
		/// Uses the area's axis fields rather than the list; SetAxes keeps the two in step.
		/// </summary>
		internal void Draw(System.Drawing.Graphics graphics, bool NoRounding)
		{
			Area.XAxis.DrawAxis(graphics,NoRounding);
			Area.YAxis.DrawAxis(graphics,NoRounding);
			Area.ZAxis.DrawAxis(graphics,NoRounding);
		}

		/// <summary>
		/// copy the contents of this collection to the axis array
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(Chart3DAxis[] array, int index)
		{
			InnerList.CopyTo(array, index);
		}

	}
}
