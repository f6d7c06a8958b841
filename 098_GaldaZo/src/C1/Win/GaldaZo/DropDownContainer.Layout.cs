/*
 * Styles a drop-down item's image: ApplyImageStyle starts from a clone of the theme's
 * image-element style and overrides alignment, scaling and size with the owning item's values.
 */
namespace C1.Win.GaldaZo
{
	internal class ImageStyleElement : C1.Framework.ImageElement
	{
		#region Fields
		private IDropDownItemLayout _owner;
		#endregion Fields

		#region Internals
		internal ImageStyleElement(IDropDownItemLayout owner)
		{
			_owner = owner;
		}

		internal void ApplyImageStyle(SplitButtonTheme theme)
		{
			this.Style = theme[CoreStyles.ImageElement].Clone();
			this.Style.ImageAlignment = (C1.Framework.ImageAlignment)_owner.ImageAlign;
			this.Style.ImageScaling = (C1.Framework.ImageScaling)_owner.ImageScaling;
			this.Size = _owner.ImageSize;
		}
		#endregion Internals
	}
}
