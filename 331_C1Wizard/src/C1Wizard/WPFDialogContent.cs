// The wizard dialog's content, which no part holds (its markup is missing): written in its plainest working form
// from the view model it is bound to (WPFDialogContentViewModel): the theme list, the theme's description, and
// the choice to apply the theme to the main window, with the note that this adds the ribbon's theme.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace C1Wizard
{
    internal class WPFDialogContent : UserControl
    {
        public WPFDialogContent()
        {
            var themes = new ComboBox { DisplayMemberPath = "Name", Margin = new Thickness(0, 0, 0, 8) };
            themes.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Themes"));
            themes.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedTheme") { Mode = BindingMode.TwoWay });

            var description = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
            description.SetBinding(TextBlock.TextProperty, new Binding("ThemeDescription"));

            var applyToWindow = new CheckBox { Content = "Apply the theme to the main window" };
            applyToWindow.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsApplyToMainWindow") { Mode = BindingMode.TwoWay });
            applyToWindow.SetBinding(UIElement.IsEnabledProperty, new Binding("IsApplyToMainWindowEnable"));

            var ribbon = new TextBlock { Text = "The theme's ribbon styles are added too.", Margin = new Thickness(20, 4, 0, 0) };
            ribbon.SetBinding(UIElement.VisibilityProperty, new Binding("RibbonDescriptionVisibility"));

            var panel = new StackPanel();
            panel.Children.Add(themes);
            panel.Children.Add(description);
            panel.Children.Add(applyToWindow);
            panel.Children.Add(ribbon);
            Content = panel;
        }
    }
}
