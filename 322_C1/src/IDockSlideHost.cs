/*
 * Exposes a dock host and whether it allows auto-hide.
 */
using C1.Win.CalviNix;

internal interface IDockSlideHost
{
    bool AllowsAutoHide { get; }

    CalviNixDock DockHost { get; }
}
