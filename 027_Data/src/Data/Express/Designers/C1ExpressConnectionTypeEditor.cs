/*
 * Provides a design-time drop-down for choosing a connection type. EditValue returns the value
 * unchanged when no drop-down can be shown; otherwise it fills the list from the
 * ConnectionTypeEnum members and lets DisplayValue show it and return the result.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using C1.Data.SchemaObjects;

namespace C1.Data.Express.Designers
{
	#region ** C1ExpressConnectionTypeEditor
	public class C1ExpressConnectionTypeEditor : C1ExpressDropDownEditor 
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (!DropDownAvailable(context, provider))
			{
				return value;
			}
			this.FillListControl();
			return DisplayValue(value);
		}

		// combines the texts and values from getting entries
		protected internal override void FillListControl()
		{
			base.FillListControl();

			// Names and values are fetched separately and paired by index. The C1Xml member is
			// skipped, so it never appears in this list.
			string[] enumStrings = Enum.GetNames(typeof(ConnectionTypeEnum));
			IList enumValues = Enum.GetValues(typeof(ConnectionTypeEnum));
			for(int i = 0; i < enumStrings.Length; i++)
			{
				if ((ConnectionTypeEnum)enumValues[i] == ConnectionTypeEnum.C1Xml)
				{
					continue;
				}

				AddListItem(enumValues[i], enumStrings[i]);
			}
		}
	}
	#endregion //** C1ExpressConnectionTypeEditor
}
