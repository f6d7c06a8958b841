/*
 * Lets toolbar tools follow a C1RichTextBox. A tool registers a RichTextBox dependency property
 * with RegisterProperty and binds it with Initialize. Whenever that property changes, the callback
 * detaches four event handlers from the old editor and attaches new ones to the new editor. Each
 * of those handlers calls the tool's Update if the tool implements IUpdateableTool. The delegates
 * are kept in private attached properties on the tool, so the exact instances can be removed
 * later.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox {
	/// <summary>
	/// Provides attached properties to create tool initialization.
	/// </summary>
	public static class C1RichTextTool {
		/// <summary>
		/// Initializes the tool.
		/// </summary>
		/// <param name="element">Element to initialize.</param>
		/// <param name="property">Property to initialize.</param>
		public static void Initialize(FrameworkElement element, DependencyProperty property) {
			// The binding has no Source, so the path "RichTextBox" is resolved against the
			// element's DataContext, and the given property receives whatever editor that path
			// yields.
			element.SetBinding(property, new Binding { Path = new PropertyPath("RichTextBox") });
		}

		/// <summary>
		/// Registers constructor for the tool initialization property.
		/// </summary>
		/// <param name="ownerType">Tool type.</param>
		/// <returns>Tool initialization property.</returns>
		public static DependencyProperty RegisterProperty(Type ownerType) {
			// The default is null, so a new tool starts with no editor and OnRichTextBoxChanged
			// runs the first time an editor is set.
			return DependencyProperty.Register("RichTextBox", typeof(C1RichTextBox), ownerType,
				new PropertyMetadata(null, OnRichTextBoxChanged));
		}

		private static void OnRichTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var updatable = d as IUpdateableTool;
            // A refresh happens here only when an editor is attached; when the value becomes null
            // this step is skipped.
            if (e.NewValue != null && updatable != null)
                updatable.Update();

		    var oldRtb = e.OldValue as C1RichTextBox;
		    if (oldRtb != null) {
		        // Removal needs the same delegate that was added at subscription time; a new
		        // lambda would not match, and the old editor would keep calling this tool.
		        var handler = d.GetValue(TextChangedHandlerProperty) as EventHandler<C1TextChangedEventArgs>;
		        if (handler != null) {
		            oldRtb.TextChanged -= handler;
		            d.ClearValue(TextChangedHandlerProperty);
		        }

                var handler2 = d.GetValue(SelectionChangedHandlerProperty) as EventHandler;
                if (handler2 != null) {
                    oldRtb.SelectionChanged -= handler2;
                    d.ClearValue(SelectionChangedHandlerProperty);
                }

                var handler3 = d.GetValue(DocumentChangedHandlerProperty) as EventHandler;
                if (handler3 != null) {
                    oldRtb.DocumentChanged -= handler3;
                    d.ClearValue(DocumentChangedHandlerProperty);
                }
                var handler4 = d.GetValue(ViewModeChangedHandlerProperty) as EventHandler<PropertyChangedEventArgs<TextViewMode>>;
		        if (handler4 != null) {
		            oldRtb.ViewModeChanged -= handler4;
		            d.ClearValue(ViewModeChangedHandlerProperty);
		        }

		        // Undo and redo tools get an extra Update after detaching. When the new value is
		        // null, this is their only refresh: C1UndoTool then drops its history subscription
		        // and becomes disabled.
		        if (updatable != null)
		            if (updatable is C1RedoTool || updatable is C1UndoTool)
		                updatable.Update();
            }
		    var newRtb = e.NewValue as C1RichTextBox;
		    if (newRtb != null) {
		        // Each lambda captures updatable; for a tool that is not IUpdateableTool, the
		        // handlers are still attached but do nothing.
		        EventHandler<C1TextChangedEventArgs> handler = (s, ee) => {
		            if (updatable != null)
		                updatable.Update();
		        };
		        newRtb.TextChanged += handler;
		        // Stored on d so that the next change of RichTextBox can find and detach this
		        // exact delegate.
		        d.SetValue(TextChangedHandlerProperty, handler);

                EventHandler handler2 = (s, ee) => {
                    if (updatable != null)
                        updatable.Update();
                };
                newRtb.SelectionChanged += handler2;
                d.SetValue(SelectionChangedHandlerProperty, handler2);

                EventHandler handler3 = (s, ee) => {
                    if (updatable != null)
                        updatable.Update();
                };
                newRtb.DocumentChanged += handler3;
                d.SetValue(DocumentChangedHandlerProperty, handler3);
                EventHandler<PropertyChangedEventArgs<TextViewMode>> handler4 = (s, ee) => {
		            if (updatable != null)
		                updatable.Update();
		        };
		        newRtb.ViewModeChanged += handler4;
		        d.SetValue(ViewModeChangedHandlerProperty, handler4);
		    }
		}

		/// <summary>
		/// Per-tool storage for the subscribed delegates. The registration is static and shared,
		/// but each tool instance holds its own values.
		/// </summary>
		private static DependencyProperty TextChangedHandlerProperty = DependencyProperty.RegisterAttached(
			"TextChangedHandler",
			typeof(EventHandler<C1TextChangedEventArgs>),
			typeof(C1RichTextTool),
			new PropertyMetadata(null));

        private static DependencyProperty SelectionChangedHandlerProperty = DependencyProperty.RegisterAttached(
            "SelectionChangedHandler",
            typeof(EventHandler),
            typeof(C1RichTextTool),
            new PropertyMetadata(null));

        private static DependencyProperty DocumentChangedHandlerProperty = DependencyProperty.RegisterAttached(
            "DocumentChangedHandler",
            typeof(EventHandler),
            typeof(C1RichTextTool),
            new PropertyMetadata(null));
        private static DependencyProperty ViewModeChangedHandlerProperty = DependencyProperty.RegisterAttached(
		    "ViewModeHandler",
		    typeof(EventHandler<PropertyChangedEventArgs<TextViewMode>>),
		    typeof(C1RichTextTool),
		    new PropertyMetadata(null));

    }
}
