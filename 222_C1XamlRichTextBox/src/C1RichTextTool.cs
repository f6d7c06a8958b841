/*
 * Lets any tool class register a RichTextBox dependency property whose change handler wires the
 * tool to that box's events. On each change, handlers stored for the old box are detached. New
 * lambdas that call IUpdateableTool.Update are then attached to the new box's text, selection,
 * document and view-mode events. Each delegate is kept in a private attached property on the tool
 * so the same instance can be found and removed on the next change. A separate read-only handler
 * keeps IsEnabled equal to the negation of IsReadOnly, except on the copy tool.
 */
using System;
using Windows.UI.Xaml;
using C1.Xaml.RichTextBox.Documents;
using System.ComponentModel;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Provides attached property that can be used to handle this class for any control.
	/// </summary>
	public static class C1RichTextTool
	{
		/// <summary>
		/// Each owner type gets its own registration with a null default, and every change is
		/// routed through OnRichTextBoxChanged.
		/// </summary>
		public static DependencyProperty RegisterProperty(Type ownerType)
		{
			return DependencyProperty.Register(
				"RichTextBox",
				typeof(C1RichTextBox),
				ownerType,
				new PropertyMetadata(null, OnRichTextBoxChanged));
		}

		private static void OnRichTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tool = d as IUpdateableTool;
			EventHandler<C1TextChangedEventArgs> textChangedHandler;
			EventHandler selectionChangedHandler;
			EventHandler documentChangedHandler;
			EventHandler<PropertyChangedEventArgs<TextViewMode>> viewModeChangedHandler;
			EventHandler isReadOnlyChanged;

			// Update runs first so the tool reflects the new box at once. If d does not implement
			// IUpdateableTool, tool is null and the attached handlers do nothing.
			if (e.NewValue != null && tool != null)
			{
				tool.Update();
			}

            var oldRicTextBox = e.OldValue as C1RichTextBox;

			if (oldRicTextBox != null)
			{
				// The stored delegate is fetched because only the exact instance that was attached
				// can be removed; a new lambda would not match.
				textChangedHandler = d.GetValue(TextChangedHandlerProperty) as EventHandler<C1TextChangedEventArgs>;
				if (textChangedHandler != null)
				{
					oldRicTextBox.TextChanged -= textChangedHandler;
					d.ClearValue(TextChangedHandlerProperty);
				}

				selectionChangedHandler = d.GetValue(SelectionChangedHandlerProperty) as EventHandler;
				if (selectionChangedHandler != null)
				{
					oldRicTextBox.SelectionChanged -= selectionChangedHandler;
					d.ClearValue(SelectionChangedHandlerProperty);
				}

				documentChangedHandler = d.GetValue(DocumentChangedHandlerProperty) as EventHandler;
				if (documentChangedHandler != null)
				{
					oldRicTextBox.DocumentChanged -= documentChangedHandler;
					d.ClearValue(DocumentChangedHandlerProperty);
				}

				viewModeChangedHandler = d.GetValue(ViewModeChangedHandlerProperty) as EventHandler<PropertyChangedEventArgs<TextViewMode>>;
				if (viewModeChangedHandler != null)
				{
					oldRicTextBox.ViewModeChanged -= viewModeChangedHandler;
					d.ClearValue(ViewModeChangedHandlerProperty);
				}

				isReadOnlyChanged = d.GetValue(IsReadOnlyChangedHandlerProperty) as EventHandler;
				if (isReadOnlyChanged != null)
				{
					oldRicTextBox.IsReadOnlyChanged -= isReadOnlyChanged;
					d.ClearValue(IsReadOnlyChangedHandlerProperty);
				}
				
				// Changes of the following menu tool selection content in the RTB are ignored
				if (tool is C1RedoMenuTool || tool is C1UndoMenuTool)
				{
					// This second Update runs after detaching. The redo tool reads RichTextBox,
					// which already holds the new value, so its history subscription moves to the
					// new box or is dropped when the new value is null.
					tool.Update();
				}
			}

			var value = e.NewValue as C1RichTextBox;
			if (value != null)
			{
				// Each lambda captures tool, so the text, selection, document and view-mode events
				// all lead to the same Update call.
				textChangedHandler = (s, eventArgs) =>
				{
					if (tool != null)
					{
						tool.Update();
					}
				};

				value.TextChanged += textChangedHandler;

				d.SetValue(TextChangedHandlerProperty, textChangedHandler);

				selectionChangedHandler = (s, eventArgs) =>
				{
					if (tool != null)
					{
						tool.Update();
					}
				};

				value.SelectionChanged += selectionChangedHandler;

				d.SetValue(SelectionChangedHandlerProperty, selectionChangedHandler);

				documentChangedHandler = (s, eventArgs) =>
				{
					if (tool != null)
					{
						tool.Update();
					}
				};

				value.DocumentChanged += documentChangedHandler;

				d.SetValue(DocumentChangedHandlerProperty, documentChangedHandler);

				viewModeChangedHandler = (s, eventArgs) => 
				{
					if (tool != null)
					{
						tool.Update();
					}
				};

				value.ViewModeChanged += viewModeChangedHandler;

				d.SetValue(ViewModeChangedHandlerProperty, viewModeChangedHandler);

				// The copy tool is excluded, so its enablement is not forced from IsReadOnly.
				var control = d as Control;
				if (!(control is C1CopyMenuTool))
				{
					control.IsEnabled = value.IsReadOnly == false;
				}

				// Unlike the other handlers, this one does not call Update; it only copies
				// IsReadOnly into IsEnabled.
				isReadOnlyChanged = (s, eventArgs) =>
				{
					if (!(control is C1CopyMenuTool))
					{
						control.IsEnabled = value.IsReadOnly == false;
					}
				};

				value.IsReadOnlyChanged += isReadOnlyChanged;

				d.SetValue(IsReadOnlyChangedHandlerProperty, isReadOnlyChanged);
			}
		}

		/// <summary>
		/// Private attached properties that hold the delegate last attached to each event, stored
		/// separately on every tool instance.
		/// </summary>
		private static DependencyProperty TextChangedHandlerProperty =
			DependencyProperty.RegisterAttached(
			"TextChangedHandler",
			typeof(EventHandler<C1TextChangedEventArgs>),
			typeof(C1RichTextTool),
			new PropertyMetadata(null));

		private static DependencyProperty SelectionChangedHandlerProperty =
			DependencyProperty.RegisterAttached(
			"SelectionChangedHandler",
			typeof(EventHandler),
			typeof(C1RichTextTool),
			new PropertyMetadata(null));

		private static DependencyProperty DocumentChangedHandlerProperty =
			DependencyProperty.RegisterAttached(
			"DocumentChangedHandler",
			typeof(EventHandler),
			typeof(C1RichTextTool),
			new PropertyMetadata(null));

		private static DependencyProperty ViewModeChangedHandlerProperty =
			DependencyProperty.RegisterAttached(
			"ViewModeHandler",
			typeof(EventHandler<PropertyChangedEventArgs<TextViewMode>>),
			typeof(C1RichTextTool),
			new PropertyMetadata(null));

		private static DependencyProperty IsReadOnlyChangedHandlerProperty =
			DependencyProperty.RegisterAttached(
			"IsReadOnlyChangedHandler",
			typeof(EventHandler),
			typeof(C1RichTextTool),
			new PropertyMetadata(null));
	}
}
