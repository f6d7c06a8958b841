/*
 * Image element for a menu button that takes its style from the theme and its alignment, scaling
 * and size from the owning image holder.
 */
using C1.Framework;
using System.Drawing;

namespace C1.Win.GaldaZo
{
  internal class ButtonImageElement : ImageElement
  {
    IImageHolder _owner;

    internal ButtonImageElement(IImageHolder imageHolder) : base()
    {
      _owner = imageHolder;
    }

    internal void ApplyTheme(InputTheme theme)
    {
      Style = theme[CoreStyles.ImageElement].Clone();
      Style.ImageAlignment = (ImageAlignment)_owner.ImageAlign;
      Style.ImageScaling = (ImageScaling)_owner.ImageScaling;
      Size = _owner.ImageSize;
    }

  }
}
