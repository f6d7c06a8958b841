using System;
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Expandable type converter that does not convert to or from strings.
	/// </summary>
	public class dorviRoTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType.Equals(typeof(string)))
			{
				return false;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				return false;
			}
			return base.CanConvertTo(context, type);
		}
	}
}
