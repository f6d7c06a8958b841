/*
 * Style keys for the form's icon, caption and window button areas.
 */
namespace C1.Win.Ribbon
{
    internal enum XFormAreaStyles
    {
        FormIcon,
        FormIconArea,
        WindowCaptionArea,
        WindowButtonArea,
        WindowButton,
  }
}
