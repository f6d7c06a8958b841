// Written from its caller (in no part): the change handler of CommandExtensions.CommandProperty, which
// ButtonCommandExtensions.cs registers but whose other half no UWP part holds. It keeps the command-to-element
// map (CommandToElementsMap) in step with the attached Command, hooks the button's Click (OnButtonBaseClick) and
// Unloaded (Btn_Unloaded) handlers and sets the button's enabled state, as the Silverlight copy
// (428_C1Silverlight's CommandExtensions) does on its platform.
using System;
using System.Windows.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml
{
    public partial class CommandExtensions
    {
        private static void OnCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var element = obj as FrameworkElement;
            if (element == null)
                throw new ArgumentException("You must set the Command attached property on an element that derives from FrameworkElement.");

            var oldCmd = e.OldValue as ICommand;
            if (oldCmd != null)
            {
                s_CommandToElementsMap.RemoveElementFromMap(element, oldCmd);
                var oldButton = element as ButtonBase;
                if (oldButton != null)
                {
                    oldButton.Click -= OnButtonBaseClick;
                    oldButton.Unloaded -= Btn_Unloaded;
                }
            }

            var newCmd = e.NewValue as ICommand;
            if (newCmd != null)
            {
                s_CommandToElementsMap.AddElementToMap(element, newCmd);
                var button = element as ButtonBase;
                if (button != null)
                {
                    button.Click += OnButtonBaseClick;
                    button.Unloaded += Btn_Unloaded;
                    UpdateCanExecute(button, newCmd);
                }
            }
        }
    }
}
