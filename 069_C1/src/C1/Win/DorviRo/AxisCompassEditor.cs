using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Summary description Editor
	/// </summary>
	public class AxisCompassEditor : C1.Win.DorviRoBase.BaseEnumEditor
	{
		private Type eType;
		protected override string stringFromObject(object o)
		{
			if( o == null )
				return "";
			return Enum.GetName(typeof(CompassEnum ), o);
		}

		protected override object objectFromString(string s)
		{
			return Enum.Parse(
				eType == null? typeof(CompassEnum) : eType, s, true);
		}
		public AxisCompassEditor() : base()
		{

		}

		// on context instance is a ChartAxis or a ChartArea
		// define the compass list based on:
		// - chart axis -> can be different depending on axis type
		// - chart area -> always left, right, etc
		protected override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			Type	cType = context.Instance.GetType();
			// The type is matched by full name. Other types, such as a chart area, get all four
			// directions.
			if(cType.ToString().Equals("C1.Win.DorviRo.Axis"))
			{
				eType = cType.Assembly.CreateInstance("C1.Win.DorviRo.CompassEnum").GetType();
				object	inst = context.Instance;
				System.Reflection.MethodInfo	mi = cType.GetMethod("getAxisCompassEditorInfo");
				object[]	args = new object[2];
				args[0] = false;
				args[1] = false;
				object[] an = args;
				// The method writes its two out values back into args, which are read after the
				// call.
				mi.Invoke(inst, an);
				bool	isVertical = (bool)args[0];
				bool	isPrimary = (bool)args[1];
				string[]	s = null;
				// A vertical axis offers East and West when primary, and North and South
				// otherwise. A horizontal axis offers all four directions.
				if(isVertical)
					if(isPrimary)
						s = new String[2] { "East", "West"};
					else
						s = new String[2] { "North", "South"};
				else
					s = new String[4] { "North", "South", "East", "West" };
				box.Items.AddRange(s);
			}
			else
			{
				box.Items.AddRange(new String[4] { "North", "South", "East", "West" });
			}
		}
	
	}
}
