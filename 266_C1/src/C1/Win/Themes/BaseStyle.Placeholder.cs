namespace C1.Win.Themes
{
    /// <summary>
    /// Placeholder of the theme style base class that IDropDownForm.ApplyStyle names. The real class,
    /// 066_C1Win/src/Themes/BaseStyle.cs, stays out of the build until the theme engine it derives
    /// from (StyledPropertyCollection) is built; then this file goes.
    /// </summary>
    public abstract class BaseStyle
    {
    }
}
