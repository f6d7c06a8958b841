/*
 * Lists three point-and-figure scaling modes; Traditional is zero, the enum's default.
 */
namespace C1.Web.Mvc.Finance
{
    public enum PointAndFigureScaling
    {
        Traditional,
        Fixed,
        Dynamic
    }
}
