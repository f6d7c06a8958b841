/*
 * Supplies design-time metadata for the C1TimeEditor, C1DatePicker and C1DateTimePicker controls
 * by overriding a hook of ProvideAttributeTableBase. The hook first calls Common for each control
 * type. It then creates three attribute instances that are shared across many properties: one
 * hiding a property from the property browser, one placing it in the Common Properties category,
 * and one marking it as advanced for editor browsing. Finally it attaches these, along with
 * default binding property, default event and editor attributes, to each control's members through
 * AddCustomAttributes.
 */
using C1.Design;
using C1.Xaml.DateTimeEditors;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.PropertyEditing;
using System;
using System.ComponentModel;

namespace C1.Xaml.DateTimeEditors.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// All registrations run in one pass, with the three controls handled in separate blocks
        /// that follow the same pattern, so a property shared by several controls needs its own
        /// line in each block where it applies.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Common is called once per control type before any of that control's individual
            // properties are annotated.
            base.Common<C1TimeEditor>();
            base.Common<C1DatePicker>();
            base.Common<C1DateTimePicker>();

            // Browsable(false) keeps a property out of the property browser; below it is applied
            // to runtime state such as IsPointerOver, IsFocused and IsDropDownOpen.
            BrowsableAttribute hiddenXamlAttribute = new BrowsableAttribute(false);
            // The category is identified by a literal string, so every property tagged with this
            // instance is grouped under the same heading, and changing the text moves all of them
            // together.
            CategoryAttribute commonCategoryAttribute = new CategoryAttribute("Common Properties");
            // EditorBrowsableState.Advanced marks styling, cue visibility, custom format, mask and
            // prompt members as advanced rather than hiding them outright.
            EditorBrowsableAttribute advancedPropertyAttribute = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);

            // C1TimeEditor
            base.AddCustomAttributes<C1TimeEditor>(x => x.IsPointerOver, new []{hiddenXamlAttribute});
            base.AddCustomAttributes<C1TimeEditor>(x => x.IsFocused, new[] { hiddenXamlAttribute });
            // The default binding property and default event are given as strings, so the compiler
            // does not check them: renaming Value or ValueChanged on the control requires updating
            // these literals, while the lambda-based calls would fail to compile instead.
            base.AddCustomAttributes<C1TimeEditor>(new DefaultBindingPropertyAttribute("Value"));
            base.AddCustomAttributes<C1TimeEditor>(new DefaultEventAttribute("ValueChanged"));
            // Watermark gets its UntypedStringEditor here and its category in a separate call
            // further down, so two registrations target the same property.
            base.AddCustomAttributes<C1TimeEditor>(x => x.Watermark, new[] { new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)) });
            base.AddCustomAttributes<C1TimeEditor>(x => x.IsReadOnly, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.ShowButtons, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.HandleUpDownKeys, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.ValidationDecoratorStyle, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.FocusCuesVisibility, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.DisabledCuesVisibility, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Increment, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.AllowNull, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Format, new[] { commonCategoryAttribute });
            // An explicit Attribute[] is needed whenever two different attribute types are
            // combined, because new[] cannot infer a common element type from CategoryAttribute
            // and EditorBrowsableAttribute.
            base.AddCustomAttributes<C1TimeEditor>(x => x.CustomFormat, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Watermark, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Mask, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Prompt, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Value, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Minimum, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Maximum, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Delay, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1TimeEditor>(x => x.Interval, new[] { commonCategoryAttribute });

            // C1DatePicker
            base.AddCustomAttributes<C1DatePicker>(x => x.IsPointerOver, new[] { hiddenXamlAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.IsFocused, new[] { hiddenXamlAttribute });
            // IsDropDownOpen is hidden only for the date picker; the other two controls have no
            // such registration in this method.
            base.AddCustomAttributes<C1DatePicker>(x => x.IsDropDownOpen, new[] { hiddenXamlAttribute });
            // Unlike the time editor, the date picker binds by default to SelectedDate and uses
            // SelectedDateChanged as its default event.
            base.AddCustomAttributes<C1DatePicker>(new DefaultBindingPropertyAttribute("SelectedDate"));
            base.AddCustomAttributes<C1DatePicker>(new DefaultEventAttribute("SelectedDateChanged"));
            base.AddCustomAttributes<C1DatePicker>(x => x.Watermark, new[] { new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)) });
            base.AddCustomAttributes<C1DatePicker>(x => x.IsReadOnly, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.Text, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.ValidationDecoratorStyle, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.CalendarStyle, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.FocusCuesVisibility, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.DisabledCuesVisibility, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.AllowNull, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.SelectedDateFormat, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.CustomFormat, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.Watermark, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.Mask, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.Prompt, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            // SelectedDate, DisplayDate, DisplayDateStart and DisplayDateEnd each pair the
            // category with an editor attribute that PropertyValueEditor.CreateEditorAttribute
            // builds from the EmptyEditor type.
            base.AddCustomAttributes<C1DatePicker>(x => x.SelectedDate, new Attribute[] { commonCategoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)) });
            base.AddCustomAttributes<C1DatePicker>(x => x.FirstDayOfWeek, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DatePicker>(x => x.DisplayDate, new Attribute[] { commonCategoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)) });
            base.AddCustomAttributes<C1DatePicker>(x => x.DisplayDateStart, new Attribute[] { commonCategoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)) });
            base.AddCustomAttributes<C1DatePicker>(x => x.DisplayDateEnd, new Attribute[] { commonCategoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)) });

            // C1DateTimePicker
            base.AddCustomAttributes<C1DateTimePicker>(x => x.IsPointerOver, new[] { hiddenXamlAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.IsFocused, new[] { hiddenXamlAttribute });
            // The combined picker binds to DateTime and uses DateTimeChanged by default; its date
            // and time parts have separate watermark, format, custom format and mask properties,
            // while Prompt is a single property.
            base.AddCustomAttributes<C1DateTimePicker>(new DefaultBindingPropertyAttribute("DateTime"));
            base.AddCustomAttributes<C1DateTimePicker>(new DefaultEventAttribute("DateTimeChanged"));
            // Here the category and the string editor are combined in one array, unlike the two
            // separate Watermark calls used for the other controls.
            base.AddCustomAttributes<C1DateTimePicker>(x => x.DateWatermark, new Attribute[] { commonCategoryAttribute, new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)) });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.TimeWatermark, new Attribute[] { commonCategoryAttribute, new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)) });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.IsReadOnly, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.ValidationDecoratorStyle, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.FocusCuesVisibility, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.DisabledCuesVisibility, new[] { advancedPropertyAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.AllowNull, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.EditMode, new[] { commonCategoryAttribute });
            // DateTime, MinDate and MaxDate use the same EmptyEditor-based editor attribute as the
            // date picker's date properties, each alongside the Common Properties category.
            base.AddCustomAttributes<C1DateTimePicker>(x => x.DateTime, new Attribute[] { commonCategoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)) });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.MinDate, new Attribute[] { commonCategoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)) });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.MaxDate, new Attribute[] { commonCategoryAttribute, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)) });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.TimeIncrement, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.FirstDayOfWeek, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.DateFormat, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.TimeFormat, new[] { commonCategoryAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.CustomDateFormat, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.CustomTimeFormat, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.DateMask, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.TimeMask, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
            base.AddCustomAttributes<C1DateTimePicker>(x => x.Prompt, new Attribute[] { commonCategoryAttribute, advancedPropertyAttribute });
        }
    }
}
