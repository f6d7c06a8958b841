/*
 * Declares the presenter's Source dependency property, its constructor and its template handling.
 * A change of Source reaches the instance through the static callback, which passes the old value
 * to OnSourceChanged. OnApplyTemplate looks up the required Canvas part named "Content". It keeps
 * _isLoaded true only when no error was reported, and otherwise throws outside design mode unless
 * no template is set. The generic helpers check template parts and resources and collect problems
 * in one shared error string.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using Windows.UI.Xaml.Controls;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.RichTextBox
{
    public partial class C1RichTextPresenter
    {
        public static readonly DependencyProperty SourceProperty;
        public C1RichTextPresenterSource Source
        {
            get => (C1RichTextPresenterSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// True only while Dispose(true) clears Source, so OnSourceChanged detaches the old source
        /// without attaching the new null value or remeasuring.
        /// </summary>
        private bool disposing;
        private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = d as C1RichTextPresenter;
            var old = (C1RichTextPresenterSource)e.OldValue;
            presenter.OnSourceChanged(old);
        }

        /// <summary>
        /// Set to true before the content lookup and reset to false when any required part fails
        /// verification.
        /// </summary>
        internal bool _isLoaded;
        internal Canvas _elementContent;
        internal const string ContentElementName = "Content";

        public C1RichTextPresenter()
        {
            DefaultStyleKey = typeof(C1RichTextPresenter);
            SetCustomDefaultValues();
        }

        protected override void OnApplyTemplate()
        {
            // Collects verification messages through ref; it stays empty only when every required
            // part was found with the right type.
            string errorText = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            // required is true, so a missing or non-Canvas "Content" part adds a message to
            // errorText.
            _elementContent = GetTemplateChild<Canvas>(ContentElementName, true, ref errorText);

            if (!string.IsNullOrEmpty(errorText))
            {
                _isLoaded = false;
                if (Template == null) return; // and don't throw exception for Blend
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1RichTextPresenter.\nDetails: {0}", errorText));
            }
        }

        /// <summary>
        /// Looks up the named part, lets ApplyTemplateHelper record a problem in errors, and
        /// returns the part cast to T, or null when it is absent or of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
                where T : class
        {
            var obj = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, obj, required, ref errors);
            return obj as T;
        }

        /// <summary>
        /// Same check as GetTemplateChild, but reads from the Resources dictionary of root instead
        /// of the template.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
                where T : class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Typed shortcut for the common Storyboard case.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
    }
}
