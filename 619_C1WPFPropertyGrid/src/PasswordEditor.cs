using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Provides a <see cref="PasswordBox"/> editor for the <see cref="string"/> property type decorated with <see cref="PasswordPropertyTextAttribute"/> attribute.
    /// </summary>
    public class PasswordEditor : BaseEditor<string, PasswordBox>
    {
        /// <summary>
        /// Returns true if specified property is supported by the editor; otherwise - false.
        /// </summary>
        /// <param name="property">Property to check.</param>
        public override bool Supports(PropertyInfo property)
        {
            // This requires both the base type check and PasswordPropertyText(true); a missing
            // attribute or Password=false rejects the property.
            return base.Supports(property) && property.GetCustomAttribute<PasswordPropertyTextAttribute>()?.Password == true;
        }

        /// <summary>
        /// Creates the editor.
        /// This method is called on every editor initialization.
        /// </summary>
        /// <param name="parent">Reference to the parent PropertyGrid instance.</param>
        public override PasswordBox Create(C1PropertyGrid parent)
        {
            var passwordBox = new PasswordBox();
            ApplyEditorStyleProperties(parent, passwordBox);
            return passwordBox;
        }

        /// <summary>
        /// Attaches an editor realization.
        /// This method is called on every editor initialization.
        /// </summary>
        public override void Attach(PasswordBox editor, PropertyGroup group, System.Action<PasswordBox, object> valueChanged)
        {
            // The current value is loaded before the handler is added, so loading it does not
            // raise a change.
            editor.Password = group.GetValue<string>();
            // Every keystroke sends the whole new password text as the value.
            var handler = new RoutedEventHandler((s, e) => valueChanged?.Invoke(editor, editor.Password));
            editor.PasswordChanged += handler;
            editor.Tag = handler;
        }

        /// <summary>
        /// Detaches an editor realization.
        /// This method is called on every editor de-initialization.
        /// </summary>
        public override void Detach(PasswordBox editor)
        {
            var handler = editor.Tag as RoutedEventHandler;
            editor.PasswordChanged -= handler;
        }
    }
}
