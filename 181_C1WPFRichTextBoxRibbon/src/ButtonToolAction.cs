/*
 * Runs ribbon button commands against a C1RichTextBox and opens the dialogs they need. Each edit
 * runs on the current selection inside one history group, so it can be undone as a single step.
 * Tool windows are built as fixed-size modal dialogs owned by the editor's top-level native
 * window. Messages go first to the enclosing ribbon's message-box event, or to the standard WPF
 * message box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using C1.WPF.Core;
using C1.WPF.RichTextBox;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    internal class ButtonToolAction
    {
        /// <summary>
        /// Native lookup of an ancestor window handle, used below to find the editor's top-level
        /// window.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetAncestor")]
        public static extern IntPtr GetAncestor(IntPtr hWnd, int flags);

        internal static void OnButtonClick(C1RichTextBox rtb, bool TrimRuns, Action<C1TextRange> action)
        {
            if (rtb != null)
            {
                // Everything the action changes is recorded as one undo step; disposing at the end
                // of the using block closes the group even if the action throws.
                using (new DocumentHistoryGroup(rtb.DocumentHistory))
                {
                    var textRange = rtb.Selection;
                    if (TrimRuns)
                    {
                        // The trimmed range is assigned back so the control's selection matches
                        // what the action receives.
                        textRange.TrimRuns();
                        rtb.Selection = textRange;
                    }
                    action(textRange);
                    rtb.Focus();
                }
            }
        }
        internal static Window CreateWindow(object content, string title, C1RichTextBox rtb)
        {
            return CreateWPFWindow(content, title, rtb);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Window CreateWPFWindow(object content, string title, C1RichTextBox rtb)
        {
            Keyboard.Focus(null);
            var window = new WPFToolWindow
            {
                Content = content,
                Title = title,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
            };

            // Only an editor hosted in an HwndSource gets a native owner; otherwise the window is
            // returned without one.
            if (PresentationSource.FromVisual(rtb) is HwndSource hwndSource)
            {
                // GA_ROOT asks GetAncestor for the root window, not just the direct parent.
                int GA_ROOT = 2;
                IntPtr hwndOwner = GetAncestor(hwndSource.Handle, GA_ROOT);
                new WindowInteropHelper(window).Owner = hwndOwner;
            }
            return window;
        }

        internal static MessageBoxShowingEventArgs ShowCustomMessageBox(string message, MessageBoxImage icon, UIElement sender)
        {
            // Finds the nearest C1RichTextBoxRibbon among the sender's parents; without one the
            // result stays null.
            var ribbon = (sender as FrameworkElement).GetParents(true, false).OfType<C1RichTextBoxRibbon>().FirstOrDefault();
            MessageBoxShowingEventArgs e = null;
            if (ribbon != null)
            {
                e = ribbon.OnMessageBoxShowing(message, icon, sender);
            }
            return e;
        }

        internal static void ShowMessageBox(string message, string caption, MessageBoxImage icon = MessageBoxImage.Information, Action<MessageBoxResult> callback = null)
        {
            var result= MessageBox.Show(message, caption, MessageBoxButton.OK, icon);
            // The callback runs only for an OK result.
            if (result == MessageBoxResult.OK && callback != null)
            {
                callback(result);
            }
        }

        private class WPFToolWindow : Window
        {
            public void ShowModal() => ShowDialog();
        }
    }
}
