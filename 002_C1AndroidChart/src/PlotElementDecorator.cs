/*
 * Pairs an extra element with the parameters DrawElementBase passes to it after drawing its host.
 */
namespace C1.Android.Chart
{
  internal class PlotElementDecorator
  {
    public PlotElementToDraw Element;
    public object[] Prameters;

    public PlotElementDecorator(PlotElementToDraw element, object[] parameters)
    {
      this.Element = element;
      this.Prameters = parameters;
    }
  }
}
