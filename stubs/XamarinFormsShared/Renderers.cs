// A plain stand-in for the renderer bases that Xamarin.Forms' iOS, Android and UWP renderer layers share, compiled
// into each of stubs/XamarinFormsiOS (Xamarin.Forms.Platform.iOS), stubs/XamarinFormsAndroid
// (Xamarin.Forms.Platform.Android) and stubs/XamarinFormsUWP (Xamarin.Forms.Platform.UAP) in its platform's namespace:
// ExportRendererAttribute, IVisualElementRenderer, ElementChangedEventArgs<T>, the element-following half of
// ViewRenderer<TView,TNativeView> (it follows its element, hands a new element to OnElementChanged and forwards the
// element's property changes), Platform's renderer table, the renderers registered by the loaded assemblies, and for
// iOS and UWP Platform.CreateRenderer (Android makes its renderers with a Context instead). The native halves stand
// beside it in each project. Called members only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    /// <summary>Registers a renderer type (the second) for an element type (the first), read when the platform starts.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
            ElementType = handler;
            RendererType = target;
        }

        // HandlerAttribute keeps the two types internal to Xamarin.Forms.Core
        internal Type ElementType { get; }
        internal Type RendererType { get; }
    }
}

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

        static readonly Internals.Registrar<IRegisterable> registered = new Internals.Registrar<IRegisterable>();
        static readonly HashSet<Assembly> read = new HashSet<Assembly>();

        /// <summary>
        /// Makes the renderer registered for the element's type or its nearest base type, as Registrar.RegisterAll
        /// registers them at Forms.Init: from each loaded assembly's ExportRenderer attributes, an assembly loaded since
        /// being read at the next call (a device app has its assemblies loaded before Forms.Init). The table is this
        /// platform's own, not Registrar.Registered, since the tests and examples load the iOS and Android stand-ins
        /// into one process.
        /// </summary>
        static IVisualElementRenderer MakeRenderer(VisualElement element, params object[] args)
        {
            lock (read)
            {
                foreach (var assembly in Device.GetAssemblies())
                    if (read.Add(assembly))
                        foreach (ExportRendererAttribute export in assembly.GetCustomAttributes(typeof(ExportRendererAttribute)))
                            registered.Register(export.ElementType, export.RendererType);
                return registered.GetHandlerForObject<IVisualElementRenderer>(element, args);
            }
        }
#if !__ANDROID__

        /// <summary>Makes the renderer registered for the element's type (or the platform's default) and gives it the element.</summary>
        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            var renderer = MakeRenderer(element) ?? DefaultRenderer(element);
            renderer?.SetElement(element);
            return renderer;
        }
#endif
    }
}
