/*
 * String converter that, for one selected object, accepts typed text only when its TextDetached
 * property reads true; otherwise StringConverter decides.
 */
using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo.Design
{
	internal class TextPropertyConverter : StringConverter
	{
		#region "Overrider methods"
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (context != null)
			{
				object obj = context.Instance;

				if ((obj != null) && (!(obj is object[])) && type.Equals(typeof(string)))
					return Util.GetValueOfBooleanProperty(obj, "TextDetached");
			}

			return base.CanConvertFrom(context, type);
		}
		#endregion
	}
}
