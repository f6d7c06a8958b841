/*
 * Selects the rendering path: the default one or Direct2D.
 */
namespace C1.UWP.Chart
{
    public enum RenderMode
    {
        Default,
        Direct2D
    }
}
