/*
 * Supplies the compass directions offered in a design-time drop-down list and converts between the
 * chosen text and enum values. For an Axis instance, FillListBox asks the axis through reflection
 * which directions fit, and records the enum type that objectFromString later parses into. For any
 * other instance, all four names are listed.
 */
using C1.Util.Localization;
using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	public class AxisCompassEditor : C1.Win.DorviRoBase.BaseEnumEditor
	{
		private Type _type;

		protected override string stringFromObject(object o)
		{
			if (o == null)
				return "";
			return System.Enum.GetName(typeof(CompassEnum), o);
		}

		protected override object objectFromString(string s)
		{
			// Parses case-insensitively, and falls back to CompassEnum until FillListBox has set
			// _type from an Axis.
			return System.Enum.Parse(_type == null ?
				typeof(CompassEnum) : _type, s, true);
		}

		public AxisCompassEditor()
		{
		}

		protected override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			Type type = context.Instance.GetType();
			if (type.ToString().Equals("C1.Win.DorviRo.Axis"))
			{
				_type = type.Assembly.CreateInstance("C1.Win.DorviRo.CompassEnum").GetType();
				Object axis = context.Instance;
				MethodInfo getAxisPosition = type.GetMethod("getAxisCompassEditorInfo");

				// Results are read back from this array after Invoke, which updates it for
				// by-reference parameters.
				Object[] args = { false, false };
				getAxisPosition.Invoke(axis, args);

				bool shouldHorizontal = (bool)args[0];
				bool shouldUpDown = (bool)args[1];

				string[] names = null;
				// Example: horizontal plus up-down lists East and West only, while horizontal
				// alone lists North and South.
				if (shouldHorizontal)
				{
					if (shouldUpDown)
						names = new string[] { "East", "West" };
					else
						names = new string[] { "North", "South" };
				}
				else
				{
					names = new string[] { "North", "South", "East", "West" };
				}
				box.Items.AddRange(names);
			}
			else
			{
				box.Items.AddRange(
								 new string[]
									{
											"North",
											"South",
											"East",
											"West"
									}
			   );
			}
		}
	}
}
