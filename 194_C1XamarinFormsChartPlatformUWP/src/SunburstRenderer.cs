/*
 * Creates a native UWP C1Sunburst for a Xamarin.Forms C1Sunburst. Setup and teardown are done by
 * an inner FlexPieRenderer's InitializeBaseElement and FinalizeBaseElement, with the sunburst's
 * ChildItemsPath bound on top.
 */
using C1.UWP.Chart;
using C1.UWP.Chart.Finance;
using Xamarin.Forms;
using C1.UWP.Core;
using Color = Xamarin.Forms.Color;
using Windows.UI;
using Windows.UI.Xaml.Media;
using C1.Xamarin.Forms.Core.Platform.UWP;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{   
    /// <summary>
    ///  Renders <see cref="C1Sunburst"/> implementation in UWP.
    /// </summary>
    public class SunburstRenderer : C1ViewRenderer<C1Sunburst, C1.UWP.Chart.C1Sunburst>
    {
        FlexPieRenderer baseRenderer;

        public static new void Init()
        {
            C1.Xamarin.Forms.Core.Platform.UWP.C1CoreRenderer.Init();
        }

        protected override C1.UWP.Chart.C1Sunburst CreateNativeElement()
        {
            // Created here because InitializeNativeElement and FinalizeNativeElement both use it,
            // and this method is called before either of them.
            baseRenderer = new FlexPieRenderer();

            return new C1.UWP.Chart.C1Sunburst();
        }

        protected override void InitializeNativeElement()
        {
            // The native sunburst is passed where a native FlexPie is expected, so all pie
            // bindings and label handling apply to it as well.
            baseRenderer.InitializeBaseElement(NElement, XElement);
            NElement.SetBinding<C1Sunburst>(C1.UWP.Chart.C1Sunburst.ChildItemsPathProperty, XElement, x => x.ChildItemsPath);
        }

        protected override void FinalizeNativeElement()
        {
            baseRenderer.FinalizeBaseElement(NElement, XElement);
        }
    }
}
