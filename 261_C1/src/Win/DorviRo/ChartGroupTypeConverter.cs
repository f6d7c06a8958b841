using System;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
#if !NETCOMPACTFRAMEWORK && !WINCE
using System.Resources;
#endif
using System.Xml.Schema;
using System.Reflection;
using System.ComponentModel.Design.Data;

namespace C1.Win.DorviRo
{
	internal class ChartGroupTypeConverter : C1.Win.DorviRoBase.dorviRoTypeConverter
	{
		private static string[] properties = new string[]{"Bar", "Bubble", "HiLoData", "Pie", "Polar", "Radar", "Gantt", "Histogram"};

		private bool isExpandableProperty(string prop)
		{
			foreach(string str in properties)
				if (str.Equals(prop))
					return true;
			return false;
		}

		private string getTypeName(Chart2DTypeEnum ct)
		{
			switch (ct)
			{
				case Chart2DTypeEnum.Bar:
					return "Bar";
				case Chart2DTypeEnum.Gantt:
					return "Gantt";
				case C1.Win.DorviRo.Chart2DTypeEnum.Bubble:
					return "Bubble";
				case C1.Win.DorviRo.Chart2DTypeEnum.Candle:
					return "HiLoData";
				case C1.Win.DorviRo.Chart2DTypeEnum.HiLoOpenClose:
					return "HiLoData";
				case C1.Win.DorviRo.Chart2DTypeEnum.Histogram:
					return "Histogram";
				case C1.Win.DorviRo.Chart2DTypeEnum.Pie:
					return "Pie";
				case C1.Win.DorviRo.Chart2DTypeEnum.Polar:
					return "Polar";
				case C1.Win.DorviRo.Chart2DTypeEnum.Radar:
					return "Radar";
			}
			return string.Empty;
		}		

		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (context != null && attributes != null)
			{
				bool isBrowsable = false;
				foreach (Attribute attr in attributes)
					if (attr is BrowsableAttribute && ((BrowsableAttribute)attr).Browsable)
					{
						isBrowsable = true;
						break;
					}
				

				if (isBrowsable)
				{
					ChartGroup g = null;
					if (value is ChartGroup)
						g = (ChartGroup) value;
					if (g != null)
					{
						string compareString = getTypeName(g.ChartType);

						PropertyDescriptorCollection newCol = new PropertyDescriptorCollection(null);
						
						PropertyDescriptorCollection oldCol = TypeDescriptor.GetProperties(value, attributes);
						foreach (PropertyDescriptor pd in oldCol)
						{
							if (pd.Name == "Is100Percent")
							{
								if (g._isStacked) newCol.Add(pd);
							}
							else if (pd.Name.Equals(compareString) || !isExpandableProperty(pd.Name)) 
								newCol.Add(pd);
						}

						return newCol;
					}
				}
			}

            return base.GetProperties(context, value, attributes);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
