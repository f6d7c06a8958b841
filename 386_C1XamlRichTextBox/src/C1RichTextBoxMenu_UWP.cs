/*
 * Fetches the menu's five named template parts, a root grid and four radial menus, in
 * OnApplyTemplate. When none is missing, it makes this control the DataContext of the template's
 * first visual child, so bindings in the template resolve against the menu. A missing part throws
 * outside design mode. With no template, or in the designer, the method returns with whatever
 * parts were found, and SetMenuVisibility skips the null ones.
 */
using C1.Xaml;
using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    public partial class C1RichTextBoxMenu
    {
        internal Grid _elementRoot;
        internal const string RootElementName = "Root";

        /// <summary>
        /// The four menus among which the selection handler makes exactly one visible.
        /// </summary>
        internal C1RadialMenu _elementContextMenu;
        internal const string ContextMenuElementName = "ContextMenu";
        internal C1RadialMenu _elementContextSelectionMenu;
        internal const string ContextSelectionMenuElementName = "ContextSelectionMenu";
        internal C1RadialMenu _elementTableMenu;
        internal const string TableMenuElementName = "TableMenu";
        internal C1RadialMenu _elementTableSelectionMenu;
        internal const string TableSelectionMenuElementName = "TableSelectionMenu";

        /// <summary>
        /// Sets this control as the DataContext of the template root.
        /// </summary>
        protected void OnAfterApplyTemplate()
        {
            // 1. rely on visual tree:
            if (VisualTreeHelper.GetChildrenCount(this) > 0)
            {
                // The first visual child serves as the root rather than _elementRoot; the two are
                // the same element only when Root is the template's outermost element.
                var root = VisualTreeHelper.GetChild(this, 0) as FrameworkElement;
                if (root != null)
                {
                    // A first child that is not a FrameworkElement skips this step and falls
                    // through without error.
                    root.DataContext = this;
                    return;
                }
            }
            else
            {
                // 2. Visual tree cannot be empty. 
                throw new InvalidOperationException("C1RichTextBoxToolbar.OnApplyTemplate called with an empty template.");
            }
        }
        /// <summary>
        /// Builds visual tree for the 
        /// <see cref="C1RichTextBoxMenu"/> 
        /// control when ApplyTemplate() method is called.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string templateError = string.Empty;
            base.OnApplyTemplate();

            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref templateError);
            // A missing part leaves its field null; errors are checked only once, after all five
            // lookups.
            _elementContextMenu = GetTemplateChild<C1RadialMenu>(ContextMenuElementName, true, ref templateError);
            _elementContextSelectionMenu = GetTemplateChild<C1RadialMenu>(ContextSelectionMenuElementName, true, ref templateError);
            _elementTableMenu = GetTemplateChild<C1RadialMenu>(TableMenuElementName, true, ref templateError);
            _elementTableSelectionMenu = GetTemplateChild<C1RadialMenu>(TableSelectionMenuElementName, true, ref templateError);
            if (!string.IsNullOrEmpty(templateError))
            {
                // Avoid breaking the designer.
                if (Template == null) return;
                if (PlatformIndependent.IsInDesignMode(this)) return;
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1RichTextBoxMenu.\nDetails: {0}", templateError));
            }
            else
            {
                // Runs only when every part was found.
                OnAfterApplyTemplate();
            }
        }
        
        /// <summary>
        /// Returns null for a missing or wrongly typed part and lets ApplyTemplateHelper record the
        /// problem in errors.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject obj = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, obj, required, ref errors);
            return obj as T;
        }
    }
}
