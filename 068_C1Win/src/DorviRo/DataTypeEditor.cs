/*
 * Design-time drop-down editor that lists a fixed set of numeric and date types by short name and
 * turns the chosen name back into a Type by adding the "System." prefix and looking it up. The
 * base enum editor drives it through FillListBox and the two string conversions.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.DorviRo;
using C1.Win.DorviRoBase;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace C1.Win.DorviRo
{
	public class DataTypeEditor : BaseEnumEditor
	{
		/// <summary>
		/// Order sets the order of the drop-down entries.
		/// </summary>
		internal static Type[] SupportedTypes = new Type[] {
			typeof(float),
			typeof(double),
			typeof(DateTime),
			typeof(short),
			typeof(int),
			typeof(long),
			typeof(decimal)
		};

		private String[] GetTypeNames()
		{
			String[] names = (String[])Array.CreateInstance(typeof(String), SupportedTypes.Length);
			for ( int i = 0; i < SupportedTypes.Length; i ++ )
			{
				names[i] = SupportedTypes[i].Name;
			}

			return names;
		}

		// BaseEnumEditor

		protected override string stringFromObject(object o)
		{
			Type type = (Type)o;
			return type.Name;
		}

		protected override object objectFromString(string s)
		{
			// List entries are short names such as Int32, so they need the namespace before
			// Type.GetType can find them.
			if ( !s.StartsWith("System.") )
			{
				s = "System." + s;
			}
			return Type.GetType(s);
		}

		protected override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			string[] names = GetTypeNames();
			box.Items.AddRange(names);
		}

		// UITypeEditor

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// No editor is shown for the Sixth data slot, whose ValueTypes entry is PointF, or for
			// point-kind coordinate arrays; other instances get the drop-down, and a missing
			// instance defers to the base.
			if ((context != null) && (context.Instance != null))
			{
				if (context.Instance is ChartDataArray)
				{
					ChartDataArray dataArray = (ChartDataArray)context.Instance;
					if (dataArray.DataIndex == ChartSeriesValues.ValueSlot.Sixth)
					{
						return UITypeEditorEditStyle.None;
					}
				}
				else if (context.Instance is ChartCoordArray)
				{
					ChartCoordArray coordArray = (ChartCoordArray)context.Instance;
					if (coordArray.coordKind == CoordData2.CoordKind.Point)
					{
						return UITypeEditorEditStyle.None;
					}
				}

				return UITypeEditorEditStyle.DropDown;
			}

			return base.GetEditStyle (context);
		}
	}
}
