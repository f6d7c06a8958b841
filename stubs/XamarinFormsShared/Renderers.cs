// A plain stand-in for the renderer bases that Xamarin.Forms' iOS, Android and UWP renderer layers share, compiled
// into each of stubs/XamarinFormsiOS (Xamarin.Forms.Platform.iOS), stubs/XamarinFormsAndroid
// (Xamarin.Forms.Platform.Android) and stubs/XamarinFormsUWP (Xamarin.Forms.Platform.UAP) in its platform's namespace:
// IVisualElementRenderer, ElementChangedEventArgs<T>, the element-following half of ViewRenderer<TView,TNativeView>
// (it follows its element, hands a new element to OnElementChanged and forwards the element's property changes),
// Platform's renderer table, and for iOS and UWP ExportRendererAttribute and Platform.CreateRenderer (Android makes
// its renderers with a Context instead). The native halves stand beside it in each project. Called members only.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

#if !__ANDROID__
namespace Xamarin.Forms
{
    /// <summary>Registers a renderer type for an element type (read by Registrar when the platform starts).</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
#endif

#if __IOS__
namespace Xamarin.Forms.Platform.iOS
#elif __ANDROID__
namespace Xamarin.Forms.Platform.Android
#else
namespace Xamarin.Forms.Platform.UWP
#endif
{
    public interface IVisualElementRenderer : IRegisterable
#if !__IOS__ && !__ANDROID__
        , IDisposable
#endif
    {
        VisualElement Element { get; }
#if __IOS__
        UIKit.UIView NativeView { get; }
#elif __ANDROID__
        global::Android.Views.View View { get; }
#else
        Windows.UI.Xaml.FrameworkElement ContainerElement { get; }
#endif
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement NewElement { get; }
        public TElement OldElement { get; }
    }

    public partial class ViewRenderer<TView, TNativeView>
    {
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TView)element);

        public void SetElement(TView element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>Stops following the element (on disposal).</summary>
        void ReleaseElement()
        {
            if (Element != null)
                Element.PropertyChanged -= OnElementPropertyChanged;
        }

        /// <summary>Hosts the native control made by the subclass in place of the previous one.</summary>
        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveNative(Control);
            Control = control;
            if (control != null)
                AddNative(control);
        }
    }

    public static partial class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers =
            new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer GetRenderer(VisualElement element)
            => renderers.TryGetValue(element, out var renderer) ? renderer : null;

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
        {
            renderers.Remove(element);
            renderers.Add(element, renderer);
        }
#if !__ANDROID__

        /// <summary>Makes the renderer registered for the element's type (or the platform's default) and gives it the element.</summary>
        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            var renderer = Internals.Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element)
                ?? DefaultRenderer(element);
            renderer?.SetElement(element);
            return renderer;
        }
#endif
    }
}
