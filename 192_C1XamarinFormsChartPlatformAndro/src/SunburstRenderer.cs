/*
 * Renders the Xamarin.Forms C1Sunburst by reusing FlexPieRenderer with a native C1Sunburst in
 * place of the native FlexPie. Its only extra work is the ChildItemsPath binding, which is added
 * after the pie setup and removed before the pie teardown.
 */
using Android.Content;
using C1.Android.Chart;
using C1.Android.Core;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Chart.C1Sunburst), typeof(C1.Xamarin.Forms.Chart.Platform.Android.SunburstRenderer))]

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    /// <summary>
    /// Renderer class for rendering Sunburst chart.
    /// </summary>
    public class SunburstRenderer : FlexPieRenderer
    {
        /// <summary>
        /// Typed copies of the element pair, so the sunburst-only ChildItemsPath property can be
        /// reached.
        /// </summary>
        private C1Sunburst xElement;
        private C1.Android.Chart.C1Sunburst nElement;

        public SunburstRenderer(Context context) : base(context)
        {
        }

        protected override C1.Android.Chart.FlexPie CreateNativeElement()
        {
            return new C1.Android.Chart.C1Sunburst(Context);
        }

        protected override void InitializeNativeElement()
        {
            // The native cast holds because CreateNativeElement returns a C1Sunburst. The Forms
            // cast relies on this renderer being exported for C1Sunburst.
            nElement = (C1.Android.Chart.C1Sunburst)NElement;
            xElement = (C1Sunburst)XElement;
            base.InitializeNativeElement();
            nElement.SetBinding(C1.Android.Chart.C1Sunburst.ChildItemsPathProperty, xElement, x => x.ChildItemsPath);
        }

        protected override void FinalizeNativeElement()
        {
            // Removed before the base teardown, reversing the order used in
            // InitializeNativeElement.
            nElement.RemoveBinding(C1.Android.Chart.C1Sunburst.ChildItemsPathProperty, xElement, x => x.ChildItemsPath);
            base.FinalizeNativeElement();
        }
    }
}
