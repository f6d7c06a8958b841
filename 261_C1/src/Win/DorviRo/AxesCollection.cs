/*
 * Exposes a chart area's three axes as a fixed, read-only list. The constructor fills it once, in
 * X, Y, Y2 order, and both indexers read by that order.
 */
using C1.Win.DorviRo;
using System.ComponentModel;
using C1.Util.Localization;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using C1.Win.DorviRo.Extended;

namespace C1.Win.DorviRo 
{
	[Editor(typeof(AxesCollectionEditor), typeof(UITypeEditor))]
	public class AxesCollection : ReadOnlyCollectionBase 
	{
		internal CartesianChartArea Owner;

		internal AxesCollection(CartesianChartArea owner) 
		{
			this.Owner = owner;

			Area area = Area.FromData(this.Owner);
			// This order fixes positions 0, 1 and 2, which the name indexer depends on.
			InnerList.AddRange(new Axis [] { area.AxisX, area.AxisY, area.AxisY2 });
			InnerList.TrimToSize();
		}

		[C1Description("Gets the specified axis by index.")]
		public Axis this[int index]  
		{                                       
			get  
			{                            
				// An index outside 0 to 2 makes the inner list throw ArgumentOutOfRangeException.
				return (Axis)InnerList[index];
			}                                   
		}  
		
		[C1Description("Gets the specified axis by name.")]
		public Axis this[string AxisName]  
		{
			get 
			{
				// Any name other than Y, y, Y2 or y2, including null, keeps index 0 and returns
				// the X axis. For example, "Y2" gives 2.
				int index = 0;
				switch (AxisName)
				{
					case "Y":
					case "y": index = 1; break;
					case "Y2":
					case "y2": index = 2; break;
				}
				return (Axis)this[index];
			}                                                 
		}

		internal AxesCollectionForSerialization CreateForSerialization() 
		{
			return new AxesCollectionForSerialization(this);
		}
	}

}
