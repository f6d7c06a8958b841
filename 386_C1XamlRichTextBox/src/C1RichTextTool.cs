/*
 * Registers a RichTextBox dependency property for toolbar tools and rewires a tool to the new
 * box's events whenever that property changes. The handlers made for a box are stored in private
 * attached properties on the tool itself, so a later change can find and detach exactly those
 * delegates from the old box. Text, selection, document and view-mode changes call the tool's
 * Update. Read-only changes either refresh undo and redo tools or toggle the tool's enabled state.
 */
using C1.Xaml.RichTextBox.Documents;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Static class for Tool
	/// </summary>
	public static class C1RichTextTool
	{
		/// <summary>
		/// Registers the RichTextBox dependency property for the given tool type.
		/// </summary>
		/// <param name="ownerType">The type of the tool that owns the property.</param>
		/// <returns>The registered dependency property.</returns>
		public static DependencyProperty RegisterProperty(Type ownerType)
		{
			// Each owner type gets its own property named RichTextBox. The null default means no
			// box is attached until one is set, and every later change goes through
			// OnRichTextBoxChanged.
			return DependencyProperty.Register("RichTextBox", typeof(C1RichTextBox), ownerType, new PropertyMetadata(null, new PropertyChangedCallback(OnRichTextBoxChanged)));
		}

		#region private method
		static void OnRichTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
		{
			// tool is null for objects that do not implement IUpdateableTool. The handlers then
			// skip Update, but the read-only wiring below still applies through the Control cast.
			IUpdateableTool tool = d as IUpdateableTool;
			if (a.NewValue != null && tool != null)
			{
				tool.Update();
			}

			C1RichTextBox oldValue= a.OldValue as C1RichTextBox;
			if (oldValue != null)
			{
				// Each handler is removed only if one was stored, and its slot is then cleared, so
				// a tool moved between boxes keeps no delegate from the old one.
				EventHandler<C1TextChangedEventArgs> textChangedHandler = d.GetValue(TextChangedHandlerProperty) as EventHandler<C1TextChangedEventArgs>;
				if (textChangedHandler != null)
				{
					oldValue.TextChanged -= textChangedHandler;
					d.ClearValue(TextChangedHandlerProperty);
				}
				EventHandler selectionChangedHandler = d.GetValue(SelectionChangedHandlerProperty) as EventHandler;
				if (selectionChangedHandler != null)
				{
					oldValue.SelectionChanged -= selectionChangedHandler;
					d.ClearValue(SelectionChangedHandlerProperty);
				}
				EventHandler documentChangedHandler = d.GetValue(DocumentChangedHandlerProperty) as EventHandler;
				if (documentChangedHandler != null)
				{
					oldValue.DocumentChanged -= documentChangedHandler;
					d.ClearValue(DocumentChangedHandlerProperty);
				}
				EventHandler<PropertyChangedEventArgs<TextViewMode>> viewModeChangedHandler = d.GetValue(ViewModeChangedHandlerProperty) as EventHandler<PropertyChangedEventArgs<TextViewMode>>;
				if (viewModeChangedHandler != null)
				{
					oldValue.ViewModeChanged -= viewModeChangedHandler;
					d.ClearValue(ViewModeChangedHandlerProperty);
				}
				
				EventHandler isReadOnlyChangedHandler = d.GetValue(IsReadOnlyChangedHandlerProperty) as EventHandler;
				if (isReadOnlyChangedHandler != null)
				{
					oldValue.IsReadOnlyChanged -= isReadOnlyChangedHandler;
					d.ClearValue(IsReadOnlyChangedHandlerProperty);
				}
				// Undo and redo tools refresh again here, after the old box's handlers are gone.
				if (tool is C1RedoMenuTool || tool is C1UndoMenuTool)
				{
					tool.Update();
				}
			}
			C1RichTextBox newValue = a.NewValue as C1RichTextBox;
			if (newValue != null)
			{
				// Each delegate captures this tool and is stored on d, so the same reference can
				// be unsubscribed when the box changes again.
				EventHandler<C1TextChangedEventArgs> textChangedHandler = delegate(object s, C1TextChangedEventArgs e)
				{
					if (tool != null)
					{
						tool.Update();
					}
				};
				newValue.TextChanged += textChangedHandler;
				d.SetValue(TextChangedHandlerProperty, textChangedHandler);

				EventHandler selectionChangedHandler = delegate(object s, EventArgs e)
				{
					if (tool != null)
					{
						tool.Update();
					}
				};
				newValue.SelectionChanged += selectionChangedHandler;
				d.SetValue(SelectionChangedHandlerProperty, selectionChangedHandler);

				EventHandler documentChangedHandler = delegate(object s, EventArgs e)
				{
					if (tool != null)
					{
						tool.Update();
					}
				};
				newValue.DocumentChanged += documentChangedHandler;
				d.SetValue(DocumentChangedHandlerProperty, documentChangedHandler);

				EventHandler<PropertyChangedEventArgs<TextViewMode>> viewModeChangedHandler = delegate(object s, PropertyChangedEventArgs<TextViewMode> e)
				{
					if (tool != null)
					{
						tool.Update();
					}
				};
				newValue.ViewModeChanged += viewModeChangedHandler;
				d.SetValue(ViewModeChangedHandlerProperty, viewModeChangedHandler);

				Control control = d as Control;
				// Copy tool is always enabled; the undo and redo tools take their state from Update
				if (!(control is C1CopyMenuTool || tool is C1RedoMenuTool || tool is C1UndoMenuTool))
				{
					// Other tools start enabled exactly when the new box is editable.
					control.IsEnabled = !newValue.IsReadOnly;
				}
				// Read-only changes follow the same split: undo and redo recompute through Update,
				// copy is left alone, and every other tool mirrors !IsReadOnly of the captured box
				// it was attached to.
				EventHandler isReadOnlyChangedHandler = delegate(object s, EventArgs e)
				{
					if (tool is C1RedoMenuTool || tool is C1UndoMenuTool)
					{
						tool.Update();
					}
					else if (!(control is C1CopyMenuTool))
					{
						control.IsEnabled = !newValue.IsReadOnly;
					}
				};

				newValue.IsReadOnlyChanged += isReadOnlyChangedHandler;
				d.SetValue(IsReadOnlyChangedHandlerProperty, isReadOnlyChangedHandler);
			}
		}
		#endregion

		/// <summary>
		/// Private attached properties that keep each tool's handler delegates between the attach
		/// and detach steps above.
		/// </summary>
		static DependencyProperty TextChangedHandlerProperty = DependencyProperty.RegisterAttached("TextChangedHandler", typeof(EventHandler<C1TextChangedEventArgs>), typeof(C1RichTextTool), new PropertyMetadata(null));
		static DependencyProperty SelectionChangedHandlerProperty = DependencyProperty.RegisterAttached("SelectionChangedHandler", typeof(EventHandler), typeof(C1RichTextTool), new PropertyMetadata(null));
		static DependencyProperty DocumentChangedHandlerProperty = DependencyProperty.RegisterAttached("DocumentChangedHandler", typeof(EventHandler), typeof(C1RichTextTool), new PropertyMetadata(null));
		static DependencyProperty ViewModeChangedHandlerProperty = DependencyProperty.RegisterAttached("ViewModeHandler", typeof(EventHandler<PropertyChangedEventArgs<TextViewMode>>), typeof(C1RichTextTool), new PropertyMetadata(null));
		static DependencyProperty IsReadOnlyChangedHandlerProperty = DependencyProperty.RegisterAttached("IsReadOnlyChangedHandler", typeof(EventHandler), typeof(C1RichTextTool), new PropertyMetadata(null));
	}
}
