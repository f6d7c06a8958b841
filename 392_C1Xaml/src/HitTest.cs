/*
 * A hit-test callback returns Stop or Continue to end or carry on testing.
 */
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal enum HitTestResultBehavior
    {
        Stop,
        Continue
    }
    internal delegate HitTestResultBehavior HitTestResultCallback(HitTestResult result);
}
