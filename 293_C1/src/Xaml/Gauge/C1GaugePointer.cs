using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Base for pointer needles. The template must contain a FrameworkElement named Root.
    /// </summary>
    [TemplatePart(Name = RootElementName, Type = typeof(FrameworkElement))]
    public abstract class C1GaugePointer : Control
    {
        /// <summary>
        /// Length, width and offset are fractions of the gauge, and changing any of them triggers a
        /// new measure. Thickness has no change callback, so changing it does not trigger a new
        /// measure.
        /// </summary>
        public static readonly DependencyProperty PointerLengthProperty =
            DependencyProperty.Register("PointerLength", typeof(double), typeof(C1GaugePointer), new PropertyMetadata(0.48, OnPointerLengthPropertyChanged));

        public static readonly DependencyProperty PointerWidthProperty =
            DependencyProperty.Register("PointerWidth", typeof(double), typeof(C1GaugePointer), new PropertyMetadata(0.03, OnPointerWidthPropertyChanged));

        public static readonly DependencyProperty OffsetProperty =
            DependencyProperty.Register("Offset", typeof(double), typeof(C1GaugePointer), new PropertyMetadata(-0.1, OnOffsetPropertyChanged));

        public static readonly DependencyProperty ThicknessProperty =
            DependencyProperty.Register("Thickness", typeof(double), typeof(C1GaugePointer), new PropertyMetadata(0.0));
        internal FrameworkElement _elementRoot;
        internal const string RootElementName = "Root";

        private void OnPointerLengthChanged(double oldValue)
        {
            InvalidateMeasure();
        }

        private void OnOffsetChanged(double oldValue)
        {
            InvalidateMeasure();
        }

        private void OnPointerWidthChanged(double oldValue)
        {
            InvalidateMeasure();
        }
        /// <summary>
        /// Looked up from the template on every read, so it is null before the template is applied.
        /// </summary>
        internal UIElement MyContent
        {
            get { return (UIElement)GetTemplateChild(RootElementName); }
        }

        public double PointerLength
        {
            get { return (double)GetValue(PointerLengthProperty); }
            set { SetValue(PointerLengthProperty, value); }
        }

        private static void OnPointerLengthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugePointer;
            var t1 = (double)e.OldValue;
            target.OnPointerLengthChanged(t1);
        }

        public double PointerWidth
        {
            get { return (double)GetValue(PointerWidthProperty); }
            set { SetValue(PointerWidthProperty, value); }
        }

        private static void OnPointerWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugePointer;
            var t1 = (double)e.OldValue;
            target.OnPointerWidthChanged(t1);
        }

        public double Offset
        {
            get { return (double)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        private static void OnOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1GaugePointer;
            var t1 = (double)e.OldValue;
            target.OnOffsetChanged(t1);
        }

        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugePointer"/> class.
        /// </summary>
        public C1GaugePointer() : base()
        {
            DefaultStyleKey = typeof(C1GaugePointer);
        }


        /// <summary>
        /// Main entry routine where C1GaugePointer finds the template objects that it needs to do its job.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;

            base.OnApplyTemplate();

            _elementRoot = GetTemplateChild<FrameworkElement>(RootElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                if (Template == null)
                    return;
                if (PlatformIndependent.IsInDesignMode(this))
                    return;
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1GaugePointer.\nDetails: {0}", errors));
            }
        }

        /// <summary>
        /// Verify that the object has a part with the specified name and type.
        /// </summary>
        /// <typeparam name="T">The expected type of the part.</typeparam>
        /// <param name="childName">The name of the part.</param>
        /// <param name="required">Indicates whether the part is required.</param>
        /// <param name="errors">Error messages from part verification.</param>
        /// <returns>The part, if found and of the specified type, or null otherwise.</returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Verify that the <paramref name="root"/> has a resource with the specified name and type.
        /// </summary>
        /// <typeparam name="T">The expected type of the resource.</typeparam>
        /// <param name="root">The root UI element.</param>
        /// <param name="resourceName">The name of the resource.</param>
        /// <param name="required">Indicates whether the resource is required.</param>
        /// <param name="errors">Error messages from resource verification.</param>
        /// <returns>The resource, if found and of the specified type, or null otherwise.</returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Storyboard shortcut for the generic resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
    }
}
