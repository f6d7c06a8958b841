/*
 * A gauge node that paints shape collections, builds a clip region for a filled shape at a given
 * value, and finds shapes by name. It also receives per-item focus, enter, leave, click and mouse
 * events.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Gauge
{
  internal interface IShapeRenderer : IGaugeNode
  {
    bool IsVisible();

    void Paint(Graphics g, ShapeCollection shapes);

    Region GetClipRegion(C1GaugeFilledShape shape, double value);

    C1GaugeFilledShape FindShape(string name);

    void OnEnter(object item);

    void OnLeave(object item);

    void OnClick(object item);

    void OnMouseLeave(object item);

    void OnMouseDown(object item, MouseEventArgs e);

    void OnMouseMove(object item, MouseEventArgs e);

    void OnMouseUp(object item, MouseEventArgs e);

    void OnFocus(object item);
  }
}
