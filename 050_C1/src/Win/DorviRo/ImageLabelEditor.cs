using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using C1.Util;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Editor of the Image property of ImageLabel.
	/// </summary>
	/// <remarks>
	/// <para>Inherited from Microsoft ImageEditor.</para>
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageLabelEditor : ImageEditor
	{
		
		/// <exclude/>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Only forwards to the standard image editor; kept as an override point for this type.
			return base.EditValue(context, provider, value);
		}
	}
}
