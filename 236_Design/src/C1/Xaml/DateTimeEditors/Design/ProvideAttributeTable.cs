/*
 * Registers design-time metadata for the time editor, date picker and date-time picker controls by
 * overriding a hook of the base attribute table. AttributeTableHook first passes each of the three
 * controls to Common. It then builds three shared attribute instances and attaches them to
 * individual properties chosen by lambda selectors, along with per-control default binding,
 * default event and property-editor attributes. A property may be hidden from browsing, grouped
 * under Common Properties, marked as advanced, or given a specific value editor, and some receive
 * several of these in one call.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using Microsoft.Windows.Design.PropertyEditing;
using C1.Design;

namespace C1.Xaml.DateTimeEditors.Design
{
    /// <summary>
    /// Attribute table for components in this assembly.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Builds the table in one pass of straight-line calls with no branching, so every listed
        /// property is registered each time it runs.
        /// </summary>
        protected override void AttributeTableHook()
        {
            #region C1.Xaml.Editors.

            // All three controls go through Common before any of the per-property registrations
            // that follow.
            this.Common<C1.Xaml.DateTimeEditors.C1TimeEditor>();
            this.Common<C1.Xaml.DateTimeEditors.C1DatePicker>();
            this.Common<C1.Xaml.DateTimeEditors.C1DateTimePicker>();
            
            // Holds a BrowsableAttribute set to false, which keeps a property out of property
            // browsers rather than assigning a category; the cast to Attribute lets it sit beside
            // other attribute types in one call.
            var _hideCategory = new BrowsableAttribute(false) as Attribute;
            // This single CategoryAttribute instance is reused for every property grouped under
            // Common Properties across all three controls.
            var _commonPropertiesCategory = new CategoryAttribute("Common Properties") as Attribute;
            // EditorBrowsableState.Advanced marks a member as advanced rather than hiding it; this
            // instance is shared in the same way.
            var _advancedCategory = new EditorBrowsableAttribute(EditorBrowsableState.Advanced) as Attribute;

            #region TimeEditor
            this.AddCustomAttributes<C1TimeEditor>(x => x.IsPointerOver, _hideCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.IsFocused, _hideCategory);

            // Type-level attributes take no selector. The names Value and ValueChanged are plain
            // strings, so unlike the lambda selectors the compiler does not check them, and they
            // must be kept in step with the control's members.
            this.AddCustomAttributes<C1TimeEditor>(new DefaultBindingPropertyAttribute("Value"));
            this.AddCustomAttributes<C1TimeEditor>(new DefaultEventAttribute("ValueChanged"));

            // Watermark gets its UntypedStringEditor here and its category in a separate call
            // further down, so both registrations are involved when either is changed.
            this.AddCustomAttributes<C1TimeEditor>(x => x.Watermark, new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
            this.AddCustomAttributes<C1TimeEditor>(x => x.IsReadOnly, _commonPropertiesCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.ShowButtons, _commonPropertiesCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.HandleUpDownKeys, _commonPropertiesCategory);

            // These styling and cue-visibility properties receive only the advanced marker, with
            // no category.
            this.AddCustomAttributes<C1TimeEditor>(x => x.ValidationDecoratorStyle, _advancedCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.FocusCuesVisibility, _advancedCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.DisabledCuesVisibility, _advancedCategory);            

            this.AddCustomAttributes<C1TimeEditor>(x => x.Increment, _commonPropertiesCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.AllowNull, _commonPropertiesCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.Format, _commonPropertiesCategory);
            // CustomFormat, Mask and Prompt are grouped under Common Properties and also marked
            // advanced, in a single call each.
            this.AddCustomAttributes<C1TimeEditor>(x => x.CustomFormat, _commonPropertiesCategory, _advancedCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.Watermark, _commonPropertiesCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.Mask, _commonPropertiesCategory, _advancedCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.Prompt, _commonPropertiesCategory, _advancedCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.Value, _commonPropertiesCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.Minimum, _commonPropertiesCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.Maximum, _commonPropertiesCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.Delay, _commonPropertiesCategory);
            this.AddCustomAttributes<C1TimeEditor>(x => x.Interval, _commonPropertiesCategory);
            #endregion //TimeEditor

            #region DatePicker
            // Besides the two states hidden on every control, the date picker also hides
            // IsDropDownOpen.
            this.AddCustomAttributes<C1DatePicker>(x => x.IsPointerOver, _hideCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.IsFocused, _hideCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.IsDropDownOpen, _hideCategory);

            // The default binding and event become SelectedDate and SelectedDateChanged; as with
            // the time editor, these strings are not compile-checked.
            this.AddCustomAttributes<C1DatePicker>(new DefaultBindingPropertyAttribute("SelectedDate"));
            this.AddCustomAttributes<C1DatePicker>(new DefaultEventAttribute("SelectedDateChanged"));

            this.AddCustomAttributes<C1DatePicker>(x => x.Watermark, new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
            this.AddCustomAttributes<C1DatePicker>(x => x.IsReadOnly, _commonPropertiesCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.Text, _commonPropertiesCategory);

            this.AddCustomAttributes<C1DatePicker>(x => x.ValidationDecoratorStyle, _advancedCategory);
            // CalendarStyle joins the advanced-only group for this control.
            this.AddCustomAttributes<C1DatePicker>(x => x.CalendarStyle, _advancedCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.FocusCuesVisibility, _advancedCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.DisabledCuesVisibility, _advancedCategory);

            this.AddCustomAttributes<C1DatePicker>(x => x.AllowNull, _commonPropertiesCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.SelectedDateFormat, _commonPropertiesCategory);            
            this.AddCustomAttributes<C1DatePicker>(x => x.CustomFormat, _commonPropertiesCategory, _advancedCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.Watermark, _commonPropertiesCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.Mask, _commonPropertiesCategory, _advancedCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.Prompt, _commonPropertiesCategory, _advancedCategory);
            // The date-valued properties pair the shared category with an editor attribute that
            // PropertyValueEditor.CreateEditorAttribute builds from EmptyEditor, instead of taking
            // the category alone.
            this.AddCustomAttributes<C1DatePicker>(x => x.SelectedDate, _commonPropertiesCategory, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            this.AddCustomAttributes<C1DatePicker>(x => x.FirstDayOfWeek, _commonPropertiesCategory);
            this.AddCustomAttributes<C1DatePicker>(x => x.DisplayDate, _commonPropertiesCategory, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            this.AddCustomAttributes<C1DatePicker>(x => x.DisplayDateStart, _commonPropertiesCategory, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            this.AddCustomAttributes<C1DatePicker>(x => x.DisplayDateEnd, _commonPropertiesCategory, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            #endregion //DatePicker

            #region DateTimePicker
            this.AddCustomAttributes<C1DateTimePicker>(x => x.IsPointerOver, _hideCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.IsFocused, _hideCategory);
            // The combined picker binds to DateTime and uses DateTimeChanged as its default event.
            // It has no single Watermark but separate DateWatermark and TimeWatermark properties.
            this.AddCustomAttributes<C1DateTimePicker>(new DefaultBindingPropertyAttribute("DateTime"));
            this.AddCustomAttributes<C1DateTimePicker>(new DefaultEventAttribute("DateTimeChanged"));

            // Unlike in the other two controls, the category and the string editor are registered
            // together in one call here.
            this.AddCustomAttributes<C1DateTimePicker>(x => x.DateWatermark, _commonPropertiesCategory, new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
            this.AddCustomAttributes<C1DateTimePicker>(x => x.TimeWatermark, _commonPropertiesCategory, new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
            this.AddCustomAttributes<C1DateTimePicker>(x => x.IsReadOnly, _commonPropertiesCategory);

            this.AddCustomAttributes<C1DateTimePicker>(x => x.ValidationDecoratorStyle, _advancedCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.FocusCuesVisibility, _advancedCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.DisabledCuesVisibility, _advancedCategory);            

            this.AddCustomAttributes<C1DateTimePicker>(x => x.AllowNull, _commonPropertiesCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.EditMode, _commonPropertiesCategory);
            // DateTime, MinDate and MaxDate use the same EmptyEditor-based attribute as the date
            // picker's date properties.
            this.AddCustomAttributes<C1DateTimePicker>(x => x.DateTime, _commonPropertiesCategory, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            this.AddCustomAttributes<C1DateTimePicker>(x => x.MinDate, _commonPropertiesCategory, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            this.AddCustomAttributes<C1DateTimePicker>(x => x.MaxDate, _commonPropertiesCategory, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            this.AddCustomAttributes<C1DateTimePicker>(x => x.TimeIncrement, _commonPropertiesCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.FirstDayOfWeek, _commonPropertiesCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.DateFormat, _commonPropertiesCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.TimeFormat, _commonPropertiesCategory);
            // The separate date and time custom formats and masks all carry both the category and
            // the advanced marker, and a single Prompt covers both parts.
            this.AddCustomAttributes<C1DateTimePicker>(x => x.CustomDateFormat, _commonPropertiesCategory, _advancedCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.CustomTimeFormat, _commonPropertiesCategory, _advancedCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.DateMask, _commonPropertiesCategory, _advancedCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.TimeMask, _commonPropertiesCategory, _advancedCategory);
            this.AddCustomAttributes<C1DateTimePicker>(x => x.Prompt, _commonPropertiesCategory, _advancedCategory);
            #endregion //DateTimePicker
            #endregion
        }
    }
}
