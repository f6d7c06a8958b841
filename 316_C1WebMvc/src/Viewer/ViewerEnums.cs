/*
 * Declares the viewer enumerations for mouse tool, page view mode and zoom mode, each with
 * explicit integer values.
 */
namespace C1.Web.Mvc.Viewer
{
    public enum MouseMode
    {
        SelectTool = 0,
        MoveTool = 1,
        RubberbandTool = 2,
        MagnifierTool = 3
    }

    public enum ViewMode
    {
        Single = 0,
        Continuous = 1
    }

    public enum ZoomMode
    {
        Custom = 0,
        PageWidth = 1,
        WholePage = 2
    }
}
