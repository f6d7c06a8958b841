#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using C1.Xaml.Document;
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
    /// <summary>
    /// Groups pass their client width down to each section through this.
    /// </summary>
    interface ISubreportChildBrick
    {
        void SetWidth(double width);
    }
}
