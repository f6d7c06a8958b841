/*
 * Gives a button's image element a copy of the theme's image style, then applies the holder's
 * alignment, scaling and size to that copy, leaving the theme's style unchanged.
 */
using C1.Framework;

namespace C1.Win.GaldaZo
{
	internal class ButtonImageElement : ImageElement
	{
		private IImageHolder _imageHolder;

		internal ButtonImageElement(IImageHolder imageHolder)
		{
			this._imageHolder = imageHolder;
		}

		internal void ApplyTheme(InputTheme theme)
		{
			base.Style = theme[CoreStyles.ImageElement].Clone();
			base.Style.ImageAlignment = (ImageAlignment)((byte)this._imageHolder.ImageAlign);
			base.Style.ImageScaling = (ImageScaling)((byte)this._imageHolder.ImageScaling);
			base.Size = this._imageHolder.ImageSize;
		}
	}
}
