/*
 * Defines what a container accepts: anything, only toolbars, or only docking tabs.
 */
namespace C1.Win.CalviNix
{
    internal enum ContainerEnum
    {
        Any, ToolbarsOnly, DockingTabsOnly
    }
}
