// A plain stand-in for Xamarin.Forms.Platform.iOS's renderer bases (ViewRenderer<TView,TNative>,
// ElementChangedEventArgs<T>, IVisualElementRenderer, Platform, ExportRendererAttribute): the renderer is a UIKit
// view that follows its element, hands a new element to OnElementChanged, forwards the element's property changes
// and hosts the native control made by its subclass. Called members only.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UIKit;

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

namespace Xamarin.Forms.Platform.iOS
{
    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        UIView NativeView { get; }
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

    public abstract class ViewRenderer<TView, TNativeView> : UIView, IVisualElementRenderer
        where TView : View where TNativeView : UIView
    {
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;
        public UIView NativeView => this;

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

        protected void SetNativeControl(TNativeView control)
        {
            Control?.RemoveFromSuperview();
            Control = control;
            if (control != null)
                AddSubview(control);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
                Element.PropertyChanged -= OnElementPropertyChanged;
            base.Dispose(disposing);
        }
    }

    public static class Platform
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

        /// <summary>Makes the renderer registered for the element's type and gives it the element.</summary>
        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            var renderer = Internals.Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element);
            renderer?.SetElement(element);
            return renderer;
        }
    }
}
