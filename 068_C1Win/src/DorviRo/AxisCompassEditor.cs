using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Edits the compass position of an axis.
	/// </summary>
	public class AxisCompassEditor : C1.Win.DorviRoBase.BaseEnumEditor
	{
		Type enumType;

		protected override string stringFromObject(object o)
		{
			// if the property value is null, return empty string
			if(o == null)
				return "";

			// return the property's value's name
			return Enum.GetName(typeof(CompassEnum),o);
		}

		protected override object objectFromString(string s)
		{
			// Uses the enum type found by FillListBox when it has been set, and falls back to
			// CompassEnum. The parse ignores case.
			return Enum.Parse(enumType == null ? typeof(CompassEnum) : enumType,s, true);
		}

		protected override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			// put all property values in the parent's list box
			Type cType = context.Instance.GetType();
			// The compass choices are narrowed only when the edited object's type name matches
			// exactly. Other owners get all four directions.
			if (cType.ToString().Equals("C1.Win.DorviRo.Axis"))
			{
				enumType = cType.Assembly.CreateInstance("C1.Win.DorviRo.CompassEnum").GetType();
				Object o = context.Instance;
				MethodInfo mi = cType.GetMethod("getAxisCompassEditorInfo");
				Object[] paramarray = { false,false };
				// The reflected call fills the two flags through its argument array, which is read
				// back below.
				mi.Invoke(o,paramarray);
				bool bIsAxisHorz = (bool)paramarray[0];
				bool bIsOppo = (bool)paramarray[1];
				string[] arr = null;
				if(bIsAxisHorz)
				{
					if(bIsOppo)
						arr = new string[]{"East","West"};
					else
						arr = new string[]{"North","South"};
				}
				else
				{
					arr = new string[]{"North","South","East","West"};
				}

				box.Items.AddRange(arr);
				return;
			}

			box.Items.AddRange(new object[]{"North","South","East","West"});
		}
	}
}
