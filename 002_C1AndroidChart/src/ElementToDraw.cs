/*
 * Empty common base for drawable chart elements such as PlotElementToDraw.
 */
namespace C1.Android.Chart
{
  internal class ElementToDraw
  {
    public ElementToDraw()
    {
    }
  }
}
