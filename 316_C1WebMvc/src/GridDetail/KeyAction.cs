/*
 * A second KeyAction enum, separate from the one in C1.Web.Mvc.Grid.
 */
namespace C1.Web.Mvc.GridDetail
{
    public enum KeyAction
    {
        None = 0,
        ToggleDetail = 1
    }
}
