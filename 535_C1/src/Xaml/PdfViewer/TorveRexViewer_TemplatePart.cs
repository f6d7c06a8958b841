/*
 * Applies the control template. It finds the page list, the two selection thumbs and the search
 * indicator by name, initialises the page list as soon as it is found, and collects a message for
 * every missing or mistyped part. Any error clears _isLoaded and, when a template is set outside
 * design mode, throws with all collected messages.
 */
using C1.Silverlight.PdfViewer.Resources;
using System;
using System.Globalization;
using Windows.ApplicationModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.PdfViewer
{
    partial class TorveRexViewer
    {
        internal bool _isLoaded;

        /// <summary>
        /// Called before the <see cref="Windows.UI.Xaml.Controls.Control.ApplyTemplate()" /> method is called on the current instance.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            
            // The page list is wired up before the thumbs and the search indicator are looked up.
            _elementPageList = GetTemplateChild<C1ListViewer>(PageListElementName, required: true, errors: ref errors);
            if (_elementPageList != null)
            {
                InitializePageListPart();
            }

            _elementSelectionStartThumb = GetTemplateChild<Ellipse>(SelectionStartThumbElementName, required: true, errors: ref errors);
            _elementSelectionEndThumb = GetTemplateChild<Ellipse>(SelectionEndThumbElementName, required: true, errors: ref errors);
            _elementSearchIndicator = GetTemplateChild<StackPanel>(SearchIndicatorElementName, required: true, errors: ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to TorveRexViewer.\nDetails: {0}", errors));
                }
            }
        }

        /// <summary>
        /// Looks up a named part and lets ApplyTemplateHelper add a message to errors for a missing
        /// required or wrongly typed child. It returns the child cast to T, or null.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// The same check for an entry in a root element's resource dictionary.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object res = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, res, required, ref errors);
            return res as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
    }
}
