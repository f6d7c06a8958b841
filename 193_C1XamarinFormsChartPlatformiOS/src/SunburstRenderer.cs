using C1.iOS.Core;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Chart.C1Sunburst), typeof(C1.Xamarin.Forms.Chart.Platform.iOS.SunburstRenderer))]
namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
  /// <summary>
  /// View renderer for <see cref="C1Sunburst"/>.
  /// </summary>
  public class SunburstRenderer : C1.Xamarin.Forms.Core.Platform.iOS.C1ViewRenderer<C1Sunburst, C1.iOS.Chart.C1Sunburst>
  {
    private FlexPieRenderer baseRenderer;
    /// <summary>
    /// Initializes Xamarin Forms core renderers.
    /// </summary>
    public static void Init()
    {
      C1.Xamarin.Forms.Core.Platform.iOS.C1CoreRenderer.Init();
    }

    /// <summary>
    /// Initializes a new instance of the native control.
    /// </summary>
    /// <returns>A new instance of C1Sunburst.</returns>
    protected override C1.iOS.Chart.C1Sunburst CreateNativeElement()
    {
      // The helper renderer is created here, before InitializeNativeElement runs, so that the
      // shared pie setup can be reused for the sunburst without subclassing.
      baseRenderer = new FlexPieRenderer();
      return new C1.iOS.Chart.C1Sunburst();
    }

    /// <summary>
    /// Initializes the new instance of native C1Sunburst.
    /// </summary>
    protected override void InitializeNativeElement()
    {
      // Shared pie settings are bound first, then the sunburst-only ChildItemsPath binding is
      // added on top.
      baseRenderer.InitializeBaseElement(NElement, XElement);
      NElement.SetBinding(C1.iOS.Chart.C1Sunburst.ChildItemsPathProperty, XElement, (C1Sunburst x) => x.ChildItemsPath, null, true);
   }

    /// <summary>
    /// Finalizes the native C1Sunburst instance.
    /// </summary>
    protected override void FinalizeNativeElement()
    {
      // Teardown runs in reverse order of setup: the sunburst binding is removed before the shared
      // pie bindings are released.
      NElement.RemoveBinding(C1.iOS.Chart.C1Sunburst.ChildItemsPathProperty, XElement, (C1Sunburst x) => x.ChildItemsPath, null, true);
      baseRenderer.FinalizeBaseElement(NElement, XElement);
    }
  }
}
