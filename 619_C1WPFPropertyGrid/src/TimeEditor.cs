/*
 * Edits time properties, including nullable ones, with a time editor. Supports unwraps Nullable<T>
 * first. Attach loads the value as TimeSpan? and forwards the editor's current value on each
 * change, and Detach removes the handler stored in Tag.
 */
using System;
using C1.WPF.Core;
using C1.WPF.DateTimeEditors;
using System.Windows.Controls;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    public class TimeEditor : BaseEditor<object, C1TimeEditor>
    {
        public override bool Supports(PropertyInfo property)
        {
            return TypeEx.IsTime(TypeEx.GetNonNullableType(property.PropertyType));
        }

        public override C1TimeEditor Create(C1PropertyGrid parent)
        {
            var te = new C1TimeEditor();
            ApplyEditorStyleProperties(parent, te);
            return te;
        }

        public override void Attach(C1TimeEditor timeEditor, PropertyGroup group, Action<C1TimeEditor, object> valueChanged)
        {
            timeEditor.IsEnabled = !group.IsReadOnly;

            // Reading the value as TimeSpan? lets a property holding null show as an empty editor.
            timeEditor.Value = group.GetValue<TimeSpan?>();

            // The callback receives the editor's own Value, which may be null.
            EventHandler<NullablePropertyChangedEventArgs<TimeSpan>> changed = (s, e) => valueChanged?.Invoke(timeEditor, timeEditor.Value);
            timeEditor.ValueChanged += changed;
            timeEditor.Tag = changed;
        }

        public override void Detach(C1TimeEditor timeEditor)
        {
            var changed = timeEditor.Tag as EventHandler<NullablePropertyChangedEventArgs<TimeSpan>>;
            timeEditor.ValueChanged -= changed;
        }
    }
}
