/*
 * Caption text with a small horizontal margin that is not hit-testable, so mouse hits go to the
 * header beneath it.
 */
using C1.Framework;

internal class HeaderLabel : TextElement
{
    public HeaderLabel()
    {
        Style = new Style { Margins = new Thickness(3, 0) };
        HitTestable = false;
    }
}
