/*
 * A TextBox that loads its look from an inline XAML template (a two-column, two-row grid holding
 * background and border elements and a ScrollViewer named ContentElement), marks common clipboard
 * and undo key combinations as handled, and suppresses its own context menu. OnKeyDown reads the
 * pressed modifiers from the Keyboard helper below, which builds them from KeyboardUtil's Ctrl and
 * Shift flags.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Win = Windows.System;

namespace C1.Xaml.RichTextBox
{
    internal class TextBoxWithoutKeyboardShortcuts : TextBox
    {
        private string template;
        public TextBoxWithoutKeyboardShortcuts()
            : base()
        {
            template = @"<ControlTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" TargetType=""TextBox"">
                        <Grid>
                            <Grid.ColumnDefinitions>
                                <ColumnDefinition Width=""*""/>
                                <ColumnDefinition Width=""Auto""/>
                            </Grid.ColumnDefinitions>
                            <Grid.RowDefinitions>
                                <RowDefinition Height=""Auto""/>
                                <RowDefinition Height=""*""/>
                            </Grid.RowDefinitions>
                            <Border x:Name=""BackgroundElement"" Background=""{TemplateBinding Background}"" Grid.ColumnSpan=""2"" Margin=""{TemplateBinding BorderThickness}"" Grid.Row=""1"" Grid.RowSpan=""1""/>
                            <Border x:Name=""BorderElement"" BorderBrush=""{TemplateBinding BorderBrush}"" BorderThickness=""{TemplateBinding BorderThickness}"" Grid.ColumnSpan=""2"" Grid.Row=""1"" Grid.RowSpan=""1""/>
                            <ScrollViewer x:Name=""ContentElement"" AutomationProperties.AccessibilityView=""Raw"" HorizontalScrollMode=""{TemplateBinding ScrollViewer.HorizontalScrollMode}"" HorizontalScrollBarVisibility=""{TemplateBinding ScrollViewer.HorizontalScrollBarVisibility}"" IsTabStop=""False"" IsHorizontalRailEnabled=""{TemplateBinding ScrollViewer.IsHorizontalRailEnabled}"" IsVerticalRailEnabled=""{TemplateBinding ScrollViewer.IsVerticalRailEnabled}"" IsDeferredScrollingEnabled=""{TemplateBinding ScrollViewer.IsDeferredScrollingEnabled}"" Margin=""{TemplateBinding BorderThickness}"" Padding=""{TemplateBinding Padding}"" Grid.Row=""1"" VerticalScrollBarVisibility=""{TemplateBinding ScrollViewer.VerticalScrollBarVisibility}"" VerticalScrollMode=""{TemplateBinding ScrollViewer.VerticalScrollMode}"" ZoomMode=""Disabled""/>
                        </Grid>
                    </ControlTemplate>";
            // Clearing Style drops any styled property values, so the control's look comes from
            // the template parsed from the string above.
            Style = null;
            Template = PlatformIndependent.C1LoadXaml<ControlTemplate>(template);
            ContextMenuOpening += OnContextMenuOpening;
        }

        /// <summary>
        /// Each test compares the modifier set for exact equality, so extra modifiers stop a match:
        /// Ctrl+C is marked handled, while Ctrl+Shift+C yields Control|Shift from
        /// Keyboard.Modifiers and passes through unmarked.
        /// </summary>
        protected override void OnKeyDown(Windows.UI.Xaml.Input.KeyRoutedEventArgs e)
        {
            if ((Keyboard.Modifiers == Win.VirtualKeyModifiers.Control && (e.Key == Win.VirtualKey.X || e.Key == Win.VirtualKey.C || e.Key == Win.VirtualKey.V
                || e.Key == Win.VirtualKey.Z || e.Key == Win.VirtualKey.Y || e.Key == Win.VirtualKey.Insert))
                || (Keyboard.Modifiers == Win.VirtualKeyModifiers.Shift && (e.Key == Win.VirtualKey.Delete || e.Key == Win.VirtualKey.Insert))
                || (Keyboard.Modifiers == Win.VirtualKeyModifiers.Windows && e.Key == Win.VirtualKey.Z)
                || (Keyboard.Modifiers == (Win.VirtualKeyModifiers.Shift | Win.VirtualKeyModifiers.Windows) && e.Key == Win.VirtualKey.Z))
            {
                // Handled is set before base.OnKeyDown runs, so the base handler and the rest of
                // the routing see the key as already handled.
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Marking the event handled keeps the TextBox's own context menu from opening.
        /// </summary>
        private void OnContextMenuOpening(object sender, Windows.UI.Xaml.Controls.ContextMenuEventArgs e)
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// Maps KeyboardUtil's Ctrl and Shift flags to a VirtualKeyModifiers value for the checks in
    /// OnKeyDown.
    /// </summary>
    internal class Keyboard
    {
        public static Win.VirtualKeyModifiers Modifiers
        {
            get
            {
                // Both keys down gives Control|Shift, one gives that flag alone, and neither gives
                // None; no other modifier flag is ever returned.
                if (KeyboardUtil.Ctrl && KeyboardUtil.Shift)
                    return Win.VirtualKeyModifiers.Control | Win.VirtualKeyModifiers.Shift;
                else if (KeyboardUtil.Ctrl)
                    return Win.VirtualKeyModifiers.Control;
                else if (KeyboardUtil.Shift)
                    return Win.VirtualKeyModifiers.Shift;
                else
                    return Win.VirtualKeyModifiers.None;
            }
        }
    }
}
