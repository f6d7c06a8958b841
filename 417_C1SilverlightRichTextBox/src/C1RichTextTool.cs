/*
 * Wires toolbar tools to a rich text box. A tool registers a RichTextBox property through
 * RegisterProperty and binds it with Initialize, so OnRichTextBoxChanged runs each time the bound
 * editor changes. That callback refreshes the tool and detaches the handlers stored for the
 * previous editor. It then attaches new handlers that call Update on text, selection, document and
 * view-mode changes and keep IsEnabled in step with IsReadOnly. The delegates are kept in private
 * attached properties on the tool, so the exact instances can be removed later.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public static class C1RichTextTool
    {
        #region Private Dependency Properties
        /// <summary>
        /// One slot per event, holding the delegate currently subscribed for that tool, or null
        /// when none is. A lambda cannot be unsubscribed by writing it again, so the stored
        /// reference is what makes removal possible.
        /// </summary>
        private static DependencyProperty TextChangedHandlerProperty = DependencyProperty.RegisterAttached("TextChangedHandler", typeof(EventHandler<C1TextChangedEventArgs>), typeof(C1RichTextTool), new PropertyMetadata(null));
        private static DependencyProperty SelectionChangedHandlerProperty = DependencyProperty.RegisterAttached("SelectionChangedHandler", typeof(EventHandler), typeof(C1RichTextTool), new PropertyMetadata(null));
        private static DependencyProperty DocumentChangedHandlerProperty = DependencyProperty.RegisterAttached("DocumentChangedHandler", typeof(EventHandler), typeof(C1RichTextTool), new PropertyMetadata(null));
        private static DependencyProperty ViewModeChangedHandlerProperty = DependencyProperty.RegisterAttached("ViewModeHandler", typeof(EventHandler<PropertyChangedEventArgs<TextViewMode>>), typeof(C1RichTextTool), new PropertyMetadata(null));
        private static DependencyProperty IsReadOnlyChangedHandlerProperty = DependencyProperty.RegisterAttached("IsReadOnlyChangedHandler", typeof(EventHandler), typeof(C1RichTextTool), new PropertyMetadata(null));
        #endregion

        public static void Initialize(FrameworkElement element, DependencyProperty property)
        {
            // The binding path resolves against the element's DataContext, so the tool follows
            // whatever object there exposes a RichTextBox property.
            element.SetBinding(property, new Binding("RichTextBox"));
        }

        public static DependencyProperty RegisterProperty(Type ownerType)
        {
            // Registered on the given owner type, so each tool class calling this gets its own
            // property with the same name and the same change callback.
            return DependencyProperty.Register("RichTextBox", typeof(C1RichTextBox), ownerType, new PropertyMetadata(OnRichTextBoxChanged));
        }

        private static void OnRichTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            // tool is null when the element does not implement IUpdateableTool; handlers are still
            // attached then, but they do nothing.
            var tool = d as IUpdateableTool;
            if (args.NewValue != null && tool != null)
            {
                tool.Update();
            }

            // Подписываем на событие упрвляющий инструмент
            # region "Сброс подписок на обработчики события"
            // Очищаем подписку на предыдущий объект
            var oldTextBox = args.OldValue as C1RichTextBox;
            // Each handler is removed only if one was stored. Its slot is then cleared, so a later
            // editor change does not try to remove it again.
            if (oldTextBox != null)
            {
                EventHandler<C1TextChangedEventArgs> oldTextChanged = d.GetValue(TextChangedHandlerProperty) as EventHandler<C1TextChangedEventArgs>;
                if (oldTextChanged != null)
                {
                    oldTextBox.TextChanged -= oldTextChanged;
                    d.ClearValue(TextChangedHandlerProperty);
                }

                EventHandler oldSelectionChanged = d.GetValue(SelectionChangedHandlerProperty) as EventHandler;
                if (oldSelectionChanged != null)
                {
                    oldTextBox.SelectionChanged -= oldSelectionChanged;
                    d.ClearValue(SelectionChangedHandlerProperty);
                }

                EventHandler oldDocumentChanged = d.GetValue(DocumentChangedHandlerProperty) as EventHandler;
                if (oldDocumentChanged != null)
                {
                    oldTextBox.DocumentChanged -= oldDocumentChanged;
                    d.ClearValue(DocumentChangedHandlerProperty);
                }

                EventHandler<PropertyChangedEventArgs<TextViewMode>> oldViewModeChanged = d.GetValue(ViewModeChangedHandlerProperty) as EventHandler<PropertyChangedEventArgs<TextViewMode>>;
                if (oldViewModeChanged != null)
                {
                    oldTextBox.ViewModeChanged -= oldViewModeChanged;
                    d.ClearValue(ViewModeChangedHandlerProperty);
                }

                EventHandler oldIsReadOnlyChanged = d.GetValue(IsReadOnlyChangedHandlerProperty) as EventHandler;
                if (oldIsReadOnlyChanged != null)
                {
                    oldTextBox.IsReadOnlyChanged -= oldIsReadOnlyChanged;
                    d.ClearValue(IsReadOnlyChangedHandlerProperty);
                }

                if (tool != null)
                {
                    // When the editor is set to null, the Update at the top is skipped, so undo
                    // and redo tools are updated here. C1UndoTool, for example, then sees a null
                    // RichTextBox and unhooks its history handler. With a new editor they are
                    // updated twice.
                    if (tool is C1RedoTool || tool is C1UndoTool)
                    {
                        tool.Update();
                    }
                }
            }
            #endregion

            var richTextBox = args.NewValue as C1RichTextBox;
            if (richTextBox != null)
            {
                // All four editor events lead to the same action, tool.Update, each through its
                // own delegate so each can be removed separately.
                EventHandler<C1TextChangedEventArgs> textChanged = (s, e) =>
                    {
                        if (tool != null)
                        {
                            tool.Update();
                        }
                    };
                richTextBox.TextChanged += textChanged;
                // Stored right after subscribing, pairing this delegate with the current editor
                // until the next change.
                d.SetValue(TextChangedHandlerProperty, textChanged);

                EventHandler selectionChanged = (s, e) =>
                {
                    if (tool != null)
                    {
                        tool.Update();
                    }
                };
                richTextBox.SelectionChanged += selectionChanged;
                d.SetValue(SelectionChangedHandlerProperty, selectionChanged);

                EventHandler documentChanged = (s, e) =>
                {
                    if (tool != null)
                    {
                        tool.Update();
                    }
                };
                richTextBox.DocumentChanged += documentChanged;
                d.SetValue(DocumentChangedHandlerProperty, documentChanged);

                EventHandler<PropertyChangedEventArgs<TextViewMode>> viewModeChanged = (s, e) =>
                {
                    if (tool != null)
                    {
                        tool.Update();
                    }
                };
                richTextBox.ViewModeChanged += viewModeChanged;
                d.SetValue(ViewModeChangedHandlerProperty, viewModeChanged);

                // Initializing IsReadOnly property of Control.
                var c = d as Control;
                // C1CopyTool keeps its enabled state in read-only mode; every other tool starts
                // disabled while the editor is read-only.
                if (!(c is C1CopyTool))
                {
                    c.IsEnabled = !richTextBox.IsReadOnly;
                }

                // Synchronizing the value of IsReadOnly with the value of IsEnabled.
                EventHandler isReadOnlyChanged = (s, e) =>
                {
                    if (!(c is C1CopyTool))
                    {
                        c.IsEnabled = !richTextBox.IsReadOnly;
                    }
                };
                // Subscribed after the initial assignment above, so the control is correct now and
                // after later read-only switches.
                richTextBox.IsReadOnlyChanged += isReadOnlyChanged;

                // The handler is stored so a later editor change can unsubscribe it.
                d.SetValue(IsReadOnlyChangedHandlerProperty, isReadOnlyChanged);

            }
        }
    }
}
