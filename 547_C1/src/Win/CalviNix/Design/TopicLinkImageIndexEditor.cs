/*
 * Supplies the image list that the C1ImageIndexEditor base works from, taken from the C1TopicPage
 * of a C1TopicLink. The link comes from the edit context or, failing that, from the object the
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
	/// TopicLinkImageIndexEditor.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TopicLinkImageIndexEditor : C1ImageIndexEditor
	{
		#region Property
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			C1TopicLink topicLink;
			// When the context gives no C1TopicLink, the object in
			// C1TopicBarDesigner.s_selectedObj is tried. If that is not a C1TopicLink either,
			// there is no link to read.
			if ( context == null || !(context.Instance is C1TopicLink) )
			{
				topicLink = C1TopicBarDesigner.s_selectedObj as C1TopicLink;
				if( topicLink == null )
					return null;
			}
			else
				topicLink = (C1TopicLink)context.Instance;
			
			// From this point topicLink is never null. A link with no TopicPage gives null.
			C1TopicPage topicPage = topicLink.TopicPage;
			if (topicPage!=null)
			{
				return topicPage.ImageList;
			}
			return null;
		}
		#endregion
	}
}
