/*
 * Enum converter that, for one selected object, offers its drop-down list only when
 * Util.GetValueOfBooleanProperty reports CurrentTimeZone as false; otherwise EnumConverter
 * decides.
 */
using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo.Design
{
	internal class DaylightTimeAdjustmentPropertyConverter : EnumConverter
	{
		#region "Contructors"
		public DaylightTimeAdjustmentPropertyConverter(Type type) : base(type)
		{}
		#endregion

		#region "Overrider methods"
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object obj = context.Instance;

				if ((obj != null) && (!(obj is object[])))
					return !Util.GetValueOfBooleanProperty(obj, "CurrentTimeZone");
			}

			return base.GetStandardValuesSupported(context);
		}
		#endregion
	}
}
