/*
 * TextBox that intercepts clipboard and undo/redo key gestures, marking them handled before
 * passing the event on to the base TextBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF.RichTextBox
{
    internal class TextBoxWithoutKeyboardShortcuts : TextBox
    {
        public TextBoxWithoutKeyboardShortcuts()
        {
            // Disabling copy, paste, cut, undo
            Style = null;
            ContextMenu = null;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Modifiers are compared for equality, so only exact combinations match: Ctrl+Shift+Z,
            // for example, is not intercepted.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.X ||
                    e.Key == Key.C ||
                    e.Key == Key.V ||
                    e.Key == Key.Z ||
                    e.Key == Key.Y ||
                    e.Key == Key.Insert)
                {
                    e.Handled = true;
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                // Shift+Delete and Shift+Insert are the legacy cut and paste keys.
                if (e.Key == Key.Delete || e.Key == Key.Insert)
                {
                    e.Handled = true;
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.Windows ||
                Keyboard.Modifiers == (ModifierKeys.Shift | ModifierKeys.Windows))
            {
                if (e.Key == Key.Z)
                    e.Handled = true;
            }

            // The base handler still runs, and it receives the event already marked as handled.
            base.OnKeyDown(e);
        }
    }
}
