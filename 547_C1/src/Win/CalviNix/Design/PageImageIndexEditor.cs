/*
 * Supplies the image list that the C1ImageIndexEditor base works from, taken from the C1DockingTab
 * that owns the C1DockingTabPage being edited.
 */
using System.ComponentModel;
using C1.Win.CalviNix.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// PageImageIndexEditor.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class PageImageIndexEditor : C1ImageIndexEditor
	{
		#region Property
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			if (context!=null && context.Instance is C1DockingTabPage)
			{
				// Despite its name, page holds the owning C1DockingTab, and the image list comes
				// from that tab control.
				C1DockingTab page = ((C1DockingTabPage)context.Instance).Owner;
				if (page!=null)
				{
					return page.ImageList;
				}
			}
			// A missing context, a non-page instance or a page with no Owner all end here with
			// null.
			return null;
		}
		#endregion
	}
}
