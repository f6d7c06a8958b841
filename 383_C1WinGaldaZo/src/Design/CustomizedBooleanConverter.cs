/*
 * Base for boolean converters whose drop-down list depends on another property of the edited
 * object. For one selected object, Util.GetValueOfBooleanProperty on the name a subclass returns
 * decides it; otherwise the BooleanConverter default applies.
 */
using System.ComponentModel;

namespace C1.Win.GaldaZo.Design
{
	internal abstract class CustomizedBooleanConverter: BooleanConverter
	{
		#region "Abstract"
		public abstract string GetPropertyName();
		#endregion

		#region "Overrider methods"
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object obj = context.Instance;
				
				if ((obj != null) && (!(obj is object[])))
					return Util.GetValueOfBooleanProperty(obj, this.GetPropertyName());
			}

			return base.GetStandardValuesSupported(context);
		}
		#endregion
	}
}
