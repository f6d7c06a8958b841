/*
 * Static helpers that give a tool a RichTextBox dependency property and keep the tool updated from
 * the assigned box. RegisterProperty creates that property with a change callback, and Initialize
 * binds an element's property to the RichTextBox path of its data context. On each change, the
 * callback removes the handlers stored for the old box. It then subscribes four new handlers that
 * call the tool's Update on text, selection, document and view-mode changes, and stores them in
 * private attached properties on the same element so the next change can remove them.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// A helper class for Undo and Redo tools realization.
    /// </summary>
    public static class C1RichTextTool
    {
        /// <summary>
        /// Initializes a connection between the allied tools. Binds the specified property of an element to the RichTextBox property of its data context.
        /// </summary>
        /// <param name="element">An element to set a binding for.</param>
        /// <param name="property">A property of <paramref name="element"/> to set a binding for.</param>
        public static void Initialize(FrameworkElement element, DependencyProperty property)
        {
            // The binding sets no Source, so it resolves RichTextBox against the element's
            // DataContext.
            element.SetBinding(property, new Windows.UI.Xaml.Data.Binding() { Path = new PropertyPath("RichTextBox") });
        }

        #region private
        /// <summary>
        /// Each attached property holds the exact delegate subscribed for one element, because an
        /// anonymous handler can only be removed with that same delegate instance.
        /// </summary>
        private static DependencyProperty TextChangedHandlerProperty = DependencyProperty.RegisterAttached("TextChangedHandler", typeof(EventHandler<C1TextChangedEventArgs>), typeof(C1RichTextTool), new PropertyMetadata(null));
        private static DependencyProperty SelectionChangedHandlerProperty = DependencyProperty.RegisterAttached("SelectionChangedHandler", typeof(EventHandler), typeof(C1RichTextTool), new PropertyMetadata(null));
        private static DependencyProperty DocumentChangedHandlerProperty = DependencyProperty.RegisterAttached("DocumentChangedHandler", typeof(EventHandler), typeof(C1RichTextTool), new PropertyMetadata(null));
        private static DependencyProperty ViewModeChangedHandlerProperty = DependencyProperty.RegisterAttached("ViewModeHandler", typeof(EventHandler<PropertyChangedEventArgs<TextViewMode>>), typeof(C1RichTextTool), new PropertyMetadata(null));

        public static DependencyProperty RegisterProperty(Type ownerType)
        {
            // Every caller registers its own property named RichTextBox on ownerType, and all of
            // them share OnRichTextBoxChanged.
            return DependencyProperty.Register("RichTextBox", typeof(C1RichTextBox), ownerType, new PropertyMetadata(null, new PropertyChangedCallback(OnRichTextBoxChanged)));
        }

        private static void OnRichTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IUpdateableTool tool = d as IUpdateableTool;
            // Update runs here before the old box's handlers are removed and before new ones are
            // attached. An element that is not an IUpdateableTool still gets the handlers below,
            // which then do nothing.
            if (e.NewValue != null && tool != null)
            {
                tool.Update();
            }
            C1RichTextBox oldBox = e.OldValue as C1RichTextBox;
            if (oldBox != null)
            {
                var textChangedHandler = d.GetValue(TextChangedHandlerProperty) as EventHandler<C1TextChangedEventArgs>;
                // Only slots that hold a handler are unsubscribed and cleared, so an empty slot is
                // skipped.
                if (textChangedHandler != null)
                {
                    oldBox.TextChanged -= textChangedHandler;
                    d.ClearValue(TextChangedHandlerProperty);
                }
                var selectionChangedHandler = d.GetValue(SelectionChangedHandlerProperty) as EventHandler;
                if (selectionChangedHandler != null)
                {
                    oldBox.SelectionChanged -= selectionChangedHandler;
                    d.ClearValue(SelectionChangedHandlerProperty);
                }
                var documentChangedHandler = d.GetValue(DocumentChangedHandlerProperty) as EventHandler;
                if (documentChangedHandler != null)
                {
                    oldBox.DocumentChanged -= documentChangedHandler;
                    d.ClearValue(DocumentChangedHandlerProperty);
                }
                var viewModeChangedHandler = d.GetValue(ViewModeChangedHandlerProperty) as EventHandler<PropertyChangedEventArgs<TextViewMode>>;
                if (viewModeChangedHandler != null)
                {
                    oldBox.ViewModeChanged -= viewModeChangedHandler;
                    d.ClearValue(ViewModeChangedHandlerProperty);
                }
                if (tool != null)
                {
                    // Only undo and redo tools get a second Update after detaching, and other
                    // tools are updated above only for a non-null new value. Setting the property
                    // to null therefore updates a C1RedoTool but leaves a toggle tool showing its
                    // last state.
                    if (tool is C1RedoTool || tool is C1UndoTool)
                    {
                        tool.Update();
                    }
                }
            }
            C1RichTextBox newBox = e.NewValue as C1RichTextBox;
            if (newBox != null)
            {
                // The lambdas capture tool rather than d, so the null check covers elements that
                // are not IUpdateableTool.
                EventHandler<C1TextChangedEventArgs> textChangedHandler = (s, args) => 
                {
                    if (tool != null)
                    {
                        tool.Update();
                    }
                };
                newBox.TextChanged += textChangedHandler;
                // Storing the delegate on d lets the old-box branch find and remove it on the next
                // change.
                d.SetValue(TextChangedHandlerProperty, textChangedHandler);
                EventHandler selectionChangedHandler = (s, args) =>
                {
                    if (tool != null)
                    {
                        tool.Update();
                    }
                };
                newBox.SelectionChanged += selectionChangedHandler;
                d.SetValue(SelectionChangedHandlerProperty, selectionChangedHandler);
                EventHandler documentChangedHandler = (s, args) =>
                {
                    if (tool != null)
                    {
                        tool.Update();
                    }
                };
                newBox.DocumentChanged += documentChangedHandler;
                d.SetValue(DocumentChangedHandlerProperty, documentChangedHandler);
                EventHandler<PropertyChangedEventArgs<TextViewMode>> viewModeChangedHandler = (s, args) =>
                {
                    if (tool != null)
                    {
                        tool.Update();
                    }
                };
                newBox.ViewModeChanged += viewModeChangedHandler;
                d.SetValue(ViewModeChangedHandlerProperty, viewModeChangedHandler);
            }

        }
        #endregion
    }
}
