/*
 * Assembly-internal enums that classify serialization scope types and view types, each with
 * explicit integer values.
 */
namespace C1.Web.Mvc.Serialization
{
    internal enum ScopeType
    {
        Simple = 0,
        IDictionary = 1,
        IEnumerable = 2,
        Complex = 3,
        SystemDrawingColor = 4,
        CultureInfo = 5
    }

    internal enum ViewType
    {
        CSHtmlHelper = 0,
        VBHtmlHelper = 1,
        TagHelper = 2
    }
}
