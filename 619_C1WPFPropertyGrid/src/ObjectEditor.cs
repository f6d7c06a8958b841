using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Provides an editor for the property types registered in the C1PropertyGrid.
    /// </summary>
    /// <remarks>
    /// The editor is used as fallback is none of other built-in and <see cref="C1PropertyGrid.CustomEditors"/> editors supports the property type.
    /// </remarks>
    public class ObjectEditor : BaseEditor<object, AdvancedEditor>
    {
        /// <summary>
        /// Returns true if specified property is supported by the editor; otherwise - false.
        /// </summary>
        /// <param name="property">Property to check.</param>
        public override bool Supports(PropertyInfo property)
        {
            // This matches every non-primitive type except string and date types, enums and
            // structs included, so it acts as the fallback.
            return !property.PropertyType.IsPrimitive && property.PropertyType != typeof(string) && !property.PropertyType.IsDateTime();
        }

        /// <summary>
        /// Creates the editor.
        /// This method is called on every editor initialization.
        /// </summary>
        /// <param name="parent">Reference to the parent PropertyGrid instance.</param>
        public override AdvancedEditor Create(C1PropertyGrid parent)
        {
            // The nested grid takes ShowResetButton and Style from the parent so the two look and
            // act alike.
            return new AdvancedEditor
            {
                Editor = new C1PropertyGrid
                {
                    MinWidth = 450,
                    Background = Brushes.Transparent,
                    Margin = new Thickness(0, 4, 0, 4),
                    ShowResetButton = parent.ShowResetButton,
                    Style = parent.Style
                }
            };
        }

        /// <summary>
        /// Attaches an editor realization.
        /// This method is called on every editor initialization.
        /// </summary>
        public override void Attach(AdvancedEditor advanced, PropertyGroup group, Action<AdvancedEditor, object> valueChanged)
        {
            var propertyGrid = advanced.Editor as C1PropertyGrid;
            advanced.Label = group.DisplayName;
            // The text box is editable only when the property can be assigned from a string.
            advanced.IsReadOnly = group.IsReadOnly || !group.IsAssignableFrom(typeof(string));
            var value = group.GetValue<object>();
            
            // For a read-only value type the open button is hidden, since changes made to a boxed
            // copy could never be written back.
            advanced.ShowOpenButton = value != null
                && (!group.IsReadOnly || !group.PropertyInfo.PropertyType.IsValueType);
            advanced.Text = value?.ToString() ?? string.Empty;
            // This flag stops text refreshed from the nested grid from being sent back as a string
            // edit.
            bool settingText = false;
            var h1 = new EventHandler((s, e) =>
            {
                if (!settingText) valueChanged?.Invoke(advanced, advanced.Text);
            });
            // The nested grid loads the current value each time the window opens, so it never
            // shows a stale snapshot.
            var h2 = new EventHandler((s, e) => { propertyGrid.SelectedObject = group.GetValue<object>(); });
            advanced.TextChanged += h1;
            advanced.WindowOpened += h2;

            var h3 = new PropertyChangedEventHandler((s, e) =>
            {
                // Changes made in the nested grid are written back only when the property is
                // writable.
                if (!group.IsReadOnly) valueChanged?.Invoke(advanced, propertyGrid.SelectedObject);
                // The finally block clears the flag even if reading or formatting the value
                // throws.
                try
                {
                    settingText = true;
                    advanced.Text = group.GetValue<object>()?.ToString() ?? string.Empty;
                }
                finally
                {
                    settingText = false;
                }
            });
            propertyGrid.ValueChanged += h3;

            // All three handlers are kept together so Detach can remove the exact delegates that
            // Attach added.
            advanced.Tag = new Tuple<EventHandler, EventHandler, PropertyChangedEventHandler>(h1, h2, h3);
        }

        /// <summary>
        /// Detaches an editor realization.
        /// This method is called on every editor de-initialization.
        /// </summary>
        public override void Detach(AdvancedEditor advanced)
        {
            var handlers = advanced.Tag as Tuple<EventHandler, EventHandler, PropertyChangedEventHandler>;
            advanced.TextChanged -= handlers.Item1;
            advanced.WindowOpened -= handlers.Item2;
            (advanced.Editor as C1PropertyGrid).ValueChanged -= handlers.Item3;
        }
    }
}
