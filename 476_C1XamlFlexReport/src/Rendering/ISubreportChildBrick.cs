using C1.Xaml.Document;
using Windows.Foundation;

namespace C1.Xaml.FlexReport.Rendering
{
    /// <summary>
    /// Groups pass their client width down to each section through this.
    /// </summary>
    interface ISubreportChildBrick
    {
        void SetWidth(double width);
    }
}
