/*
 * Base renderer that pairs a Forms view with a native UWP FrameworkElement. On each element change
 * it tears down the previous pair, then asks the subclass to create and initialize a native
 * control and installs it. A static constructor copies license settings once per closed generic
 * type, and measurement reports the native control's desired size.
 */
using Windows.Foundation;
using Windows.UI.Xaml;
using C1.UWP.Core;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  public abstract class C1ViewRenderer<X, N> : ViewRenderer<X, N> where X : View where N : FrameworkElement
  {
    static C1ViewRenderer()
    {
      C1.UWP.Core.LicenseManager.Key = Core.LicenseManager.Key;
      C1.UWP.Core.LicenseManager.ValidProductCodes = Core.LicenseManager.ValidProductCodes;
      C1.UWP.Core.LicenseManager.AppNameOverrride = global::Xamarin.Forms.Application.Current.ToString();
    }

    #region ** object model

    protected X XElement { get; private set; }
    protected N NElement { get; private set; }

    protected abstract N CreateNativeElement();
    protected abstract void InitializeNativeElement();

    /// <summary>
    /// Sealed so every subclass follows this order: XElement is assigned before CreateNativeElement
    /// and InitializeNativeElement run, and bindings are set up before the control goes to
    /// SetNativeControl.
    /// </summary>
    protected sealed override void OnElementChanged(ElementChangedEventArgs<X> e)
    {
      base.OnElementChanged(e);

      // Both must be set for teardown; FinalizeNativeElement runs before the references are
      // cleared so it can still reach them.
      if (XElement != null && NElement != null)
      {
        FinalizeNativeElement();
        XElement = default(X);
        NElement = default(N);
      }

      if (e.NewElement != null)
      {
        XElement = e.NewElement;
        NElement = CreateNativeElement();
        InitializeNativeElement();
        SetNativeControl(NElement);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        FinalizeNativeElement();
      }
      base.Dispose(disposing);
    }

    protected virtual void FinalizeNativeElement() { }

    /// <summary>
    /// The base call still runs to measure the control, but its result is replaced by the native
    /// element's own DesiredSize.
    /// </summary>
    protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
    {
      if (NElement != null)
      {
        base.MeasureOverride(availableSize);
        return NElement.DesiredSize;
      }
      else
      {
        return base.MeasureOverride(availableSize);
      }
    }

    #endregion
  }
}
