/*
 * Supplies the image list that the C1ImageIndexEditor base works from, taken from the C1OutBar
 * that holds the C1OutPage being edited.
 */
using System.ComponentModel;
using C1.Win.CalviNix.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// OutPageImageIndexEditor.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class OutPageImageIndexEditor : C1ImageIndexEditor
	{
		#region Property
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			if (context!=null && context.Instance is C1OutPage)
			{
				// Parent is converted with as, so it becomes null when the page has no parent or
				// its parent is not a C1OutBar.
				C1OutBar outBar=((C1OutPage)context.Instance).Parent as C1OutBar;
				if (outBar!=null)
				{
					return outBar.ImageList;
				}
			}
			// A missing context, a non-page instance or a page without a C1OutBar parent all end
			// here with null.
			return null;
		}
		#endregion
	}
}
