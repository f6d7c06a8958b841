/*
 * Lets a CoreCursor be set on an element as an attached property, backed by a hidden per-element
 * C1CursorHelper. Setting a cursor where none was set creates, attaches and stores a helper.
 * Clearing it to null detaches and removes that helper, and replacing one cursor with another only
 * asks the stored helper to update.
 */
namespace C1.Xaml
{
    using Windows.UI.Core;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using System.ComponentModel;
    
    internal static class CursorExtensions
    {
        public static readonly DependencyProperty CursorProperty =
            DependencyProperty.RegisterAttached("Cursor", typeof(CoreCursor), typeof(CursorExtensions), new PropertyMetadata(null, OnCursorChanged));

        public static CoreCursor GetCursor(this DependencyObject d)
        {
            return (CoreCursor)d.GetValue(CursorProperty);
        }

        public static void SetCursor(this DependencyObject d, CoreCursor value)
        {
            d.SetValue(CursorProperty, value);
        }

        /// <summary>
        /// Holds the helper created for an element, so later cursor changes reuse that one instance
        /// rather than attaching another.
        /// </summary>
        public static readonly DependencyProperty CursorHelperProperty =
            DependencyProperty.RegisterAttached("CursorHelper", typeof(C1CursorHelper), typeof(CursorExtensions), new PropertyMetadata(null));

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1CursorHelper GetCursorHelper(DependencyObject d)
        {
            return (C1CursorHelper)d.GetValue(CursorHelperProperty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void SetCursorHelper(DependencyObject d, C1CursorHelper value)
        {
            d.SetValue(CursorHelperProperty, value);
        }
        private static void OnCursorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = (CoreCursor)e.OldValue;
            var value = (CoreCursor)d.GetValue(CursorProperty);
            // A null old value means no helper exists yet; the callback runs only on a real
            // change, so the new value is non-null.
            if (oldValue == null)
            {
                var helper = new C1CursorHelper();
                // The cast requires the target to be a FrameworkElement.
                helper.Attach((FrameworkElement)d);
                SetCursorHelper(d, helper);
            }
            else
            {
                C1CursorHelper helper = GetCursorHelper(d);
                if (value == null)
                {
                    helper.Detach();
                    SetCursorHelper(d, null);
                }
                else
                {
                    helper.UpdateCursor();
                }
            }
        }
    }
}
