/*
 * Declares a behavior bound to a chart, with hooks for attach and detach.
 */
using Windows.UI.Input;
namespace C1.UWP.Chart.Interaction
{
    public partial interface IBehavior
    {
        IChartBase Chart { get; set; }
        void OnAttach();
        void OnDetach();
    }
}
