/*
 * Supplies the image list that the C1ImageIndexEditor base works from by following the
 * C1SideCaption being edited to its Owner, then to that owner's CommandHolder, and then to the
 * holder's ImageList.
 */
using System.ComponentModel;
using C1.Win.CalviNix.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.CalviNix.Design
{
    /// <summary>
    /// SideImageIndexEditor.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class SideImageIndexEditor : C1ImageIndexEditor
	{
		#region Property
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			if (context!=null && context.Instance is C1SideCaption)
			{
				C1SideCaption caption = (C1SideCaption)context.Instance;
				// Owner is checked before CommandHolder is read, so a caption without an owner
				// returns null instead of throwing.
				if( caption.Owner == null )
					return null;
				CalviNixHolder holder = caption.Owner.CommandHolder;
				if (holder!=null)
				{
					return holder.ImageList;
				}
			}
			// Null is also returned for a missing context, a non-caption instance or an owner with
			// no CommandHolder.
			return null;
		}
		#endregion
	}
}
