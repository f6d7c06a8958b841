/*
 * Supplies the image list that the C1ImageIndexEditor base works from, taken from the
 * CalviNixHolder that owns the CalviNix instance being edited.
 */
using System.ComponentModel;
using C1.Win.CalviNix.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// ImageIndexEditor.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ImageIndexEditor : C1ImageIndexEditor
	{
		#region Property
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			// Only a CalviNix instance leads to a holder, so a missing context or any other
			// instance type falls through to null.
			if (context!=null && context.Instance is CalviNix)
			{
				CalviNixHolder holder = ((CalviNix)context.Instance).Owner;
				if (holder!=null)
				{
					return holder.ImageList;
				}
			}
			// Null is also returned when the CalviNix has no Owner.
			return null;
		}
		#endregion
	}
}
