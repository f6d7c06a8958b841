/*
 * Copies an icon: a bitmap icon becomes a new instance with each of its appearance and image
 * properties copied over one by one, and any other icon type uses its own Clone.
 */
using C1.Framework;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Internal class used to clone C1Icon correctly.
	/// </summary>
	internal class C1IconUtil
	{
		public static C1Icon GetClone(C1Icon icon)
		{
			C1BitmapIcon bicon = icon as C1BitmapIcon;
			if (bicon != null)
			{
				C1BitmapIcon ret = new C1BitmapIcon();
				ret.Color = bicon.Color;
				ret.Key = bicon.Key;
				ret.Padding = bicon.Padding;
				ret.Size = bicon.Size;
				ret.ImageIndex = bicon.ImageIndex;
				ret.ImageList = bicon.ImageList;
				ret.ShowAsMonochrome = bicon.ShowAsMonochrome;
				ret.Source = bicon.Source;
				ret.Stretch = bicon.Stretch;
				return ret;
			}
			// A null icon gives null instead of throwing, and a non-bitmap icon whose Clone result
			// is not a C1Icon also gives null.
			return (icon != null) ? icon.Clone() as C1Icon : null;
		}
	}
}
