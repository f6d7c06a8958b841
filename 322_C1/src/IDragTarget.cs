/*
 * Receives a drag's start, each new pointer location, and its end.
 */
using System.Drawing;

internal interface IDragTarget
{
    void BeginDrag();

    void UpdateDrag(Point location);

    void EndDrag();
}
