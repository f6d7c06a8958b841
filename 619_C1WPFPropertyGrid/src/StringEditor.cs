using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using C1.WPF.Core;
using C1.WPF.Input;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Provides a <see cref="C1.WPF.Input.C1TextBox"/> editor for the <see cref="string"/> property type.
    /// </summary>
    public class StringEditor : StringEditor<string> { }

    /// <summary>
    /// Provides a <see cref="C1.WPF.Input.C1TextBox"/> editor for the string-convertible type provided with <typeparamref name="T"/>.
    /// </summary>
    public class StringEditor<T> : BaseEditor<T, C1TextBox>
    {
        /// <summary>
        /// Context-dependent conversion (<see cref="string"/> to <typeparamref name="T"/> and vice-versa).
        /// </summary>
        protected virtual IValueConverter Converter
        {
            get
            {
                // A new converter is created on every read of Converter, which means on every
                // keystroke.
                return new DefaultValueConverter();
            }
        }

        /// <summary>
        /// Creates the editor.
        /// This method is called on every editor initialization.
        /// </summary>
        /// <param name="parent">Reference to the parent PropertyGrid instance.</param>
        public override C1TextBox Create(C1PropertyGrid parent)
        {
            var textBox = new C1TextBox();
            ApplyEditorStyleProperties(parent, textBox);
            return textBox;
        }

        /// <summary>
        /// Attaches an editor realization.
        /// This method is called on every editor initialization.
        /// </summary>
        public override void Attach(C1TextBox textBox, PropertyGroup group, Action<C1TextBox, object> valueChanged)
        {
            textBox.SetIsReadOnly(group.IsReadOnly);
            // The text is set before the handler is added, so loading the value does not write it
            // back.
            textBox.Text = group.GetValue<string>();

            var handler = new TextChangedEventHandler((s, e) =>
            {
                // Text is converted with the invariant culture, not the user's culture, so a value
                // like "1.5" parses the same everywhere.
                CultureInfo currentCulture = CultureInfo.InvariantCulture;
                // The text is parsed with Convert, not ConvertBack, so subclass converters get the
                // raw string as input on this path.
                valueChanged?.Invoke(textBox, Converter.Convert(textBox.Text, typeof(T), null, currentCulture));
            });

            textBox.TextChanged += handler;
            // The handler is kept in Tag so Detach removes the same delegate instance.
            textBox.Tag = handler;
        }

        /// <summary>
        /// Detaches an editor realization.
        /// This method is called on every editor de-initialization.
        /// </summary>
        /// <param name="textBox">The created editor via <see cref="Create"/> method.</param>
        public override void Detach(C1TextBox textBox)
        {
            var handler = textBox.Tag as TextChangedEventHandler;
            textBox.TextChanged -= handler;
        }
    }
}
