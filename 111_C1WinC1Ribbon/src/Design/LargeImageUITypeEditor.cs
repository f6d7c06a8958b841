/*
 * Gives the base image editor the large image of a RibbonItem, both for the thumbnail and as the
 * starting image of a C1ImageEditorPicker; other components get no image.
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.C1Ribbon.Design
{
	internal class LargeImageUITypeEditor : BaseImageUITypeEditor
	{
		internal override Image GetImage(Component item)
		{
			if(item is RibbonItem)
			{
				return ((RibbonItem)item).LargeImage;
			}
			return null;
		}

		internal override ImagePicker GetImagePicker(Component item)
		{
			Image image = null;
			if(item is RibbonItem)
			{
				image = ((RibbonItem)item).LargeImage;
			}
			return new C1ImageEditorPicker(image);
		}
	}
}
