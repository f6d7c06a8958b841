/*
 * Supplies the image list that the C1ImageIndexEditor base works from, taken from the C1TopicBar
 * of a C1TopicPage. The page comes from the edit context or, failing that, from the object the
 * topic bar designer has selected.
 */
using System.ComponentModel;
using C1.Win.CalviNix.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// TopicPageImageIndexEditor.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TopicPageImageIndexEditor : C1ImageIndexEditor
	{
		#region Property
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			C1TopicPage page=null;
			// When the context gives no C1TopicPage, the object in
			// C1TopicBarDesigner.s_selectedObj is tried, and null is returned if that is not a
			// page either.
			if ( context == null || !(context.Instance is C1TopicPage) )
			{
				page = C1TopicBarDesigner.s_selectedObj as C1TopicPage;
				if( page == null )
					return null;
			}
			else
				page = (C1TopicPage)context.Instance;
			
			// From this point page is never null. A page with no TopicBar gives null.
			C1TopicBar topicBar = page.TopicBar;
			if (topicBar!=null)
			{
				return topicBar.ImageList;
			}
			return null;
		}
		#endregion
	}
}
