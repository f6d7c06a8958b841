using System;
using System.Reflection;
using System.Windows.Media;
using System.ComponentModel;
using C1.WPF.Core;
using System.Windows;
using C1.WPF.ColorPicker;
using System.Windows.Controls;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Defines a base editor class which can be used for creating a PropertyGridEditor instance.
    /// </summary>
    public abstract class BaseEditor<P, C> : IPropertyGridEditor
        where C : FrameworkElement
    {
        /// <summary>
        /// Creates a strongly-typed editor.
        /// </summary>
        /// <param name="parent">Owner PropertyGrid control</param>
        /// <returns>Created FrameworkElement object.</returns>
        public abstract C Create(C1PropertyGrid parent);

        /// <summary>
        /// Indicates whether the editor supports a specific PropertyInfo instance.
        /// </summary>
        /// <param name="property">PropertyInfo instance to check</param>
        /// <returns>True if the property type can be edited by this editor.</returns>
        public virtual bool Supports(PropertyInfo property)
        {
            // Nullable property types are unwrapped first, so an editor for bool? also accepts
            // bool properties, and P may be a base type of the property type.
            return typeof(P).IsAssignableFrom(property.PropertyType.GetNonNullableType());
        }

        /// <summary>
        /// Attaches strongly-typed editor.
        /// </summary>
        /// <param name="editor">Strongly-typed editor instance to attach</param>
        /// <param name="group">PropertyGroup instance</param>
        /// <param name="valueChanged">Callback method to be invoked when editor's value is changed.</param>
        public virtual void Attach(C editor, PropertyGroup group, Action<C, object> valueChanged)
        { }

        /// <summary>
        /// Detaches strongly-typed editor.
        /// </summary>
        /// <param name="editor">Strongly-typed editor instance to detach</param>
        public virtual void Detach(C editor)
        { }

        /// <summary>
        /// Copies the grid's editor styling onto the editor; brushes left null on the grid keep the
        /// control's own values, while thickness and padding are always copied.
        /// </summary>
        protected void ApplyEditorStyleProperties(C1PropertyGrid parent, FrameworkElement editor)
        {
            var baseControl = editor as Control;
            if (baseControl != null)
            {
                if (parent.EditorBackground != null)
                    baseControl.Background = parent.EditorBackground;
                if (parent.EditorForeground != null)
                    baseControl.Foreground = parent.EditorForeground;
                baseControl.BorderThickness = parent.EditorBorderThickness;
                if (parent.EditorBorderBrush != null)
                    baseControl.BorderBrush = parent.EditorBorderBrush;
                baseControl.Padding = parent.EditorPadding;
                // CornerRadius and PopupStyle are set through reflection because not every Control
                // declares them; editors without such a public property are left unchanged.
                var pi = baseControl.GetType().GetProperty("CornerRadius");
                if (pi != null)
                    pi.SetValue(editor, parent.EditorCornerRadius);
                if (parent.PopupStyle != null)
                {
                    var popupStylePi = baseControl.GetType().GetProperty("PopupStyle");
                    if (popupStylePi != null)
                        popupStylePi.SetValue(editor, parent.PopupStyle);

                }
            }
        }

        #region PropertyGridEditor implementation
        FrameworkElement IPropertyGridEditor.Create(C1PropertyGrid parent)
        {
            return this.Create(parent);
        }

        void IPropertyGridEditor.Attach(FrameworkElement editor, PropertyGroup group, Action<FrameworkElement, object> valueChanged)
        {
            // A FrameworkElement that is not a C arrives as null in the typed overload.
            this.Attach(editor as C, group, valueChanged);
        }

        void IPropertyGridEditor.Detach(FrameworkElement editor)
        {
            this.Detach(editor as C);
        }
        #endregion
    }

    /// <summary>
    /// Default CheckBox editor used for editing Boolean properties.
    /// </summary>
	public class BoolEditor : BaseEditor<bool?, C1CheckBox>
    {
        /// <summary>
        /// Creates a C1CheckBox editor to edit Boolean property.
        /// </summary>
        /// <param name="parent">Owner PropertyGrid control</param>
        /// <returns>Created C1CheckBox control to edit properties.</returns>
        public override C1CheckBox Create(C1PropertyGrid parent)
        {
            return new C1CheckBox();
        }

        /// <summary>
        /// Attaches C1CheckBox editor.
        /// </summary>
        /// <param name="checkbox">Created C1CheckBox control from Create method.</param>
        /// <param name="group">A PropertyGroup instance</param>
        /// <param name="valueChanged">Callback to invoke when property value is changed</param>
        public override void Attach(C1CheckBox checkbox, PropertyGroup group, Action<C1CheckBox, object> valueChanged)
        {
            checkbox.IsEnabled = !group.IsReadOnly;
            // Read as bool? so a group whose values differ or are unset can show the checkbox in
            // its indeterminate state.
            checkbox.IsChecked = group.GetValue<bool?>();
            // The handler is kept in a local so the same delegate instance can be stored and later
            // removed in Detach.
            RoutedEventHandler checkedListener = (s, e) =>
                {
                    if (valueChanged != null)
                        valueChanged(checkbox, checkbox.IsChecked);
                };
            checkbox.AddCheckedListener(checkedListener);
            // Tag holds the listener for Detach; anything else writing Tag between Attach and
            // Detach would stop the handler from being removed.
            checkbox.Tag = checkedListener;
        }

        /// <summary>
        /// Detaches C1CheckBox editor.
        /// </summary>
        /// <param name="checkbox">Attached editor instance</param>
        public override void Detach(C1CheckBox checkbox)
        {
            // If Tag no longer holds a RoutedEventHandler, null is passed to
            // RemoveCheckedListener.
            var listener = checkbox.Tag as RoutedEventHandler;
            checkbox.RemoveCheckedListener(listener);
        }
    }

    /// <summary>
    /// Default editor used for editing Brush property
    /// </summary>
    public class BrushEditor : BaseEditor<Brush, C1BrushPicker>
    {
        /// <summary>
        /// Creates a C1BrushPicker to edit Brush property.
        /// </summary>
        /// <param name="parent">Owner PropertyGrid control</param>
        /// <returns>Created C1BrushPicker instance to edit properties.</returns>
        public override C1BrushPicker Create(C1PropertyGrid parent)
        {
            var editor = new C1BrushPicker();
            // Grid styling is applied first so the fixed padding below overrides the grid's
            // EditorPadding, giving 4 on left, top and bottom and 0 on the right.
            this.ApplyEditorStyleProperties(parent, editor);
            editor.Padding = new Thickness(4, 4, 0, 4);
            return editor;
        }

        /// <summary>
        /// Attaches C1BrushPicker editor.
        /// </summary>
        /// <param name="colorPicker">Created C1BrushPicker control from Create method.</param>
        /// <param name="group">A PropertyGroup instance</param>
        /// <param name="valueChanged">Callback to invoke when property value is changed</param>
        public override void Attach(C1BrushPicker colorPicker, PropertyGroup group, Action<C1BrushPicker, object> valueChanged)
        {
            colorPicker.IsEnabled = !group.IsReadOnly;
            // Set before the change listener is attached so loading the current brush does not
            // report a value change.
            colorPicker.SelectedBrush = group.GetValue<Brush>();
            EventHandler<PropertyChangedEventArgs<Brush>> listener = (s, e) =>
                {
                    if (valueChanged != null)
                        valueChanged(colorPicker, colorPicker.SelectedBrush);
                };
            colorPicker.SelectedBrushChanged += listener;
            // Tag keeps this exact delegate; Detach must unsubscribe the same instance for removal
            // to work.
            colorPicker.Tag = listener;
        }

        /// <summary>
        /// Detaches C1BrushPicker editor.
        /// </summary>
        /// <param name="colorPicker">Attached editor instance</param>
        public override void Detach(C1BrushPicker colorPicker)
        {
            // A Tag replaced after Attach yields null here, and the handler stays subscribed.
            var listener = colorPicker.Tag as EventHandler<PropertyChangedEventArgs<Brush>>;
            colorPicker.SelectedBrushChanged -= listener;
        }
    }

}
