/*
 * Provides an inherited attached RichTextBox property that links ribbon tools to a C1RichTextBox
 * and keeps them refreshed. Because the property is registered with Inherits set, assigning it on
 * a container reaches the descendant elements, and OnRichTextBoxChanged runs for each element
 * whose value changes. That callback calls Update when the element is an IUpdateableTool, detaches
 * the handlers it stored for the previous box, and attaches new ones to the new box. The handler
 * delegates are kept in private attached properties on the same element, so the exact instance
 * that was added can be found and removed later.
 */
using System;
using System.Windows;
using C1.WPF.Core;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// This helper class manages the RichTextBox dependency property on RichTextBoxToggleTool, C1BoldTool, C1ItalicTool, C1FontSizeMenuTool, etc.)
    /// </summary>
    public class RichTextBoxTool : DependencyObject
    {
        #region Depedency properties

        #region RichTextBox
        /// <summary>Identifies the <c>RichTextBox</c> dependency property.</summary>
        public static DependencyProperty RichTextBoxProperty = DependencyProperty.RegisterAttached("RichTextBox", typeof(C1RichTextBox), typeof(RichTextBoxTool), new FrameworkPropertyMetadata(null, OnRichTextBoxChanged) { Inherits = true });

        /// <summary>
        /// Sets the RichTextBox.
        /// </summary>
        public static void SetRichTextBox(DependencyObject obj, C1RichTextBox richTextBox)
        {
            // Setting this on a parent is enough for the tools below it, through property
            // inheritance.
            obj.SetValue(RichTextBoxProperty, richTextBox);
        }

        /// <summary>
        /// Gets the RichTextBox.
        /// </summary>
        public static C1RichTextBox GetRichTextBox(DependencyObject obj)
        {
            // Returns null when no value is set locally or inherited, since null is the metadata
            // default.
            return (C1RichTextBox)obj.GetValue(RichTextBoxProperty);
        }
        #endregion

        #region TextChangedHandlerProperty
        /// <summary>
        /// Holds the TextChanged delegate this element added to its current box. It is private, has
        /// no change callback, and is used only to find the delegate again when unsubscribing.
        /// </summary>
        private static DependencyProperty TextChangedHandlerProperty = DependencyProperty.RegisterAttached("TextChangedHandler", typeof(EventHandler<C1TextChangedEventArgs>), typeof(RichTextBoxTool));
        #endregion

        #region SelectionChangedHandlerProperty
        private static DependencyProperty SelectionChangedHandlerProperty = DependencyProperty.RegisterAttached("SelectionChangedHandler", typeof(EventHandler), typeof(RichTextBoxTool));
        #endregion

        #region DocumentChangedHandlerProperty
        private static DependencyProperty DocumentChangedHandlerProperty = DependencyProperty.RegisterAttached("DocumentChangedHandler", typeof(EventHandler), typeof(RichTextBoxTool));
        #endregion

        #region ViewModeChangedHandlerProperty
        private static DependencyProperty ViewModeChangedHandlerProperty = DependencyProperty.RegisterAttached("ViewModeHandler", typeof(EventHandler<PropertyChangedEventArgs<TextViewMode>>), typeof(RichTextBoxTool));
        #endregion

        #region IsReadOnlyChangedHandlerProperty
        private static DependencyProperty IsReadOnlyChangedHandlerProperty = DependencyProperty.RegisterAttached("IsReadOnlyChangedHandler", typeof(EventHandler), typeof(RichTextBoxTool));
        #endregion

        /// <summary>
        /// WPF calls this after the new value is in place, so an Update made here already reads the
        /// new box through GetValue.
        /// </summary>
        private static void OnRichTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
        {
            var tool = d as IUpdateableTool;
            // Update runs only for a non-null box, so when the box is cleared the tool keeps
            // whatever state it last showed.
            if (a.NewValue != null && tool != null)
            {
                tool.Update();
            }

            #region handle RichTextBox events
            // For the previous box, each stored delegate is removed from its event and its slot is
            // cleared. An empty slot, as on the first assignment, is skipped.
            if (a.OldValue is C1RichTextBox oldRichTextBox)
            {
                var oldTextHandler = d.GetValue(TextChangedHandlerProperty) as EventHandler<C1TextChangedEventArgs>;
                if (oldTextHandler != null)
                {
                    oldRichTextBox.TextChanged -= oldTextHandler;
                    d.ClearValue(TextChangedHandlerProperty);
                }

                var oldSelectionHandler = d.GetValue(SelectionChangedHandlerProperty) as EventHandler;
                if (oldSelectionHandler != null)
                {
                    oldRichTextBox.SelectionChanged -= oldSelectionHandler;
                    d.ClearValue(SelectionChangedHandlerProperty);
                }

                var oldDocumentChangedHandler = d.GetValue(DocumentChangedHandlerProperty) as EventHandler;
                if (oldDocumentChangedHandler != null)
                {
                    oldRichTextBox.DocumentChanged -= oldDocumentChangedHandler;
                    d.ClearValue(DocumentChangedHandlerProperty);
                }

                var oldViewModeChangedHandler = d.GetValue(ViewModeChangedHandlerProperty) as EventHandler<PropertyChangedEventArgs<TextViewMode>>;
                if (oldViewModeChangedHandler != null)
                {
                    oldRichTextBox.ViewModeChanged -= oldViewModeChangedHandler;
                    d.ClearValue(ViewModeChangedHandlerProperty);
                }

                var oldIsReadOnlyChangedHandler = d.GetValue(IsReadOnlyChangedHandlerProperty) as EventHandler;
                if (oldIsReadOnlyChangedHandler != null)
                {
                    oldRichTextBox.IsReadOnlyChanged -= oldIsReadOnlyChangedHandler;
                    d.ClearValue(IsReadOnlyChangedHandlerProperty);
                }
            }

            if (a.NewValue is C1RichTextBox newRichTextBox)
            {
                // The lambdas capture tool, which is null when the element is not an
                // IUpdateableTool. The handlers are still attached and stored in that case, but do
                // nothing when raised.
                EventHandler<C1TextChangedEventArgs> textHandler = (s, e) =>
                {
                    tool?.Update();
                };

                newRichTextBox.TextChanged += textHandler;
                // Storing the delegate right after subscribing lets the old-box branch above
                // unsubscribe this exact instance on the next change.
                d.SetValue(TextChangedHandlerProperty, textHandler);

                EventHandler selectionHandler = (s, e) =>
                {
                    tool?.Update();
                };

                newRichTextBox.SelectionChanged += selectionHandler;
                d.SetValue(SelectionChangedHandlerProperty, selectionHandler);

                EventHandler documentChangedHandler = (s, e) =>
                {
                    tool?.Update();
                };

                newRichTextBox.DocumentChanged += documentChangedHandler;
                d.SetValue(DocumentChangedHandlerProperty, documentChangedHandler);

                EventHandler<PropertyChangedEventArgs<TextViewMode>> viewModeChangedHandler = (s, e) =>
                {
                    tool?.Update();
                };

                newRichTextBox.ViewModeChanged += viewModeChangedHandler;
                d.SetValue(ViewModeChangedHandlerProperty, viewModeChangedHandler);

                EventHandler isReadOnlyChangedHandler = (s, e) =>
                {
                };

                // The IsReadOnlyChanged subscription waits until the new box raises Loaded, while
                // the delegate is stored at once so the old-box branch can still find it.
                newRichTextBox.Loaded += (sender, arg) =>
                {
                    newRichTextBox.IsReadOnlyChanged += isReadOnlyChangedHandler;
                };
                d.SetValue(IsReadOnlyChangedHandlerProperty, isReadOnlyChangedHandler);

            }
            #endregion
        }
        #endregion dependency properties
    }
}
