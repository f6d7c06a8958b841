/*
 * Names five item areas for choosing an image palette.
 */
namespace C1.Win.Ribbon
{
    internal enum StyleImagePalette
    {
        FormItem,
        RibbonItem,
        GalleryItem,
        DropDown,
        StatusBar,
    }
}
