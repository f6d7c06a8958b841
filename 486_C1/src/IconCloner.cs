/*
 * Copies an icon. A C1BitmapIcon is rebuilt property by property and shares the source's Image and
 * ImageList references. Any other icon kind goes through its own Clone, and null gives null.
 */
using C1.Framework;

internal class IconCloner // helper class
{
	#region helper methods

	public static C1Icon CloneIcon(C1Icon icon)
	{
		C1BitmapIcon iconSrc = icon as C1BitmapIcon;
		if (iconSrc != null)
		{
			C1BitmapIcon iconDst = new C1BitmapIcon()
			{
				Color        = iconSrc.Color,
				Key          = iconSrc.Key,
				Padding      = iconSrc.Padding,
				Size         = iconSrc.Size,
				ImageIndex   = iconSrc.ImageIndex,
				ImageList    = iconSrc.ImageList,
				ShowAsMonochrome = iconSrc.ShowAsMonochrome,
				Source       = iconSrc.Source,
				Stretch      = iconSrc.Stretch
			};

			return iconDst;
		}

		return (icon?.Clone()) as C1Icon;
	}

	#endregion helper methods
} // class IconCloner
