/*
 * Declares the sheet enumerations for content type, cell alignment and text direction; an unset
 * field holds the 0 member, such as General or Context.
 */
namespace C1.Web.Mvc.Sheet
{
    public enum ContentType
    {
        Xlsx = 0,
        Workbook = 1
    }

    public enum HAlignType
    {
        General = 0,
        Left = 1,
        Center = 2,
        Right = 3,
        Fill = 4,
        Justify = 5
    }

    public enum TextDirectionType
    {
        Context = 0,
        LeftToRight = 1,
        RightToLeft = 2
    }

    public enum VAlignType
    {
        Top = 0,
        Center = 1,
        Bottom = 2,
        Justify = 3
    }
}
