/*
 * Array converter that lets the grid expand the array's elements for one selected object only when
 * its TextDetached property reads true; otherwise ArrayConverter decides.
 */
using System.ComponentModel;

namespace C1.Win.GaldaZo.Design
{
	internal class LinesPropertyConverter : ArrayConverter
	{
		#region "Overrider methods"
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null )
			{
				object obj = context.Instance;

				if ((obj != null) && (!(obj is object[])))
					return Util.GetValueOfBooleanProperty(obj, "TextDetached");
			}

			return base.GetPropertiesSupported(context);
		}
		#endregion
	}
}
