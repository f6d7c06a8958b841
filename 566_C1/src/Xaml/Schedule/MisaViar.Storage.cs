// The schedule control's declaration as the storage (309_C1's MisaViaStorage.SL.cs) names it: the storage
// keeps the control that made it. The control's own partial files (MisaViar*.cs) are not built yet (see the
// project file); they are partial declarations of this same class and join it when they are.
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
    public partial class MisaViar : Control
    {
    }
}
