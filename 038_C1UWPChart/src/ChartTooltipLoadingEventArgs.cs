/*
 * Carries a chart hit-test result and its tooltip text, both set once by the constructor and
 * read-only afterwards.
 */
namespace C1.UWP.Chart
{
    public class ChartTooltipLoadingEventArgs
    {
        public ChartTooltipLoadingEventArgs(ChartHitTestInfo hitTestInfo, string text)
        {
            HitTestInfo = hitTestInfo;
            Text = text;
        }

        public ChartHitTestInfo HitTestInfo { get; private set; }

        public string Text { get; private set; }
    }
}
