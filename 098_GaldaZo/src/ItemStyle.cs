/*
 * Adds Clone to the shared style type, returning a new ItemStyle filled by Copy.
 */
using System.Drawing.Drawing2D;
using System.Resources;

using C1.Framework;

internal class ItemStyle : C1.Framework.Style
{
    public ItemStyle Clone()
    {
        ItemStyle style = new ItemStyle();
        style.Copy(this);
        return style;
    }
}
