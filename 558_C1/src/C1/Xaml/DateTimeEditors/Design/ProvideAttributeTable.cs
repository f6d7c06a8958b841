/*
 * Registers design-time metadata for three date and time controls inside the AttributeTableHook
 * override, naming each control by a string rather than a type. Three shared attribute instances
 * are created once and reused across many calls: one hides a property, one puts it in the Common
 * Properties category and one marks it as advanced. Each control then gets its own block of
 * AddCustomAttributes calls. Each block sets a type-level default binding property and default
 * event, then per-property browsability, category and editor settings. The editor attributes point
 * at UntypedStringEditor and EmptyEditor, which both take their inline templates from the
 * dictionary that DesignResources.GetResources loads on first use and caches.
 */
using C1.Design;
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;

namespace C1.Xaml.DateTimeEditors.Design
{
    /// <summary>
    /// Provides design-time attributes for the various types and dependency properties.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// In this method, use the methods <see cref="ProvideAttributeTableBase.AddCustomAttributes(Type,Attribute[])"/> and 
        /// <see cref="ProvideAttributeTableBase.AddCustomAttributes(string,string,Attribute[])"/> to provide attributes for types and/or dependency properties.
        /// </summary>
        protected override void AttributeTableHook()
{
  // Main is called once for each control name before any attribute for that name is added below.
  Main("C1TimeEditor");
  Main("C1DatePicker");
  Main("C1DateTimePicker");
  // common attributes to hide a property from properties window 
  BrowsableAttribute bhideAttr = new BrowsableAttribute(false);
  // common attribute to categorize a property in properties window
  CategoryAttribute commonAttr = new CategoryAttribute("Common Properties");
  // advance attribute to categorize a property in properties window
  EditorBrowsableAttribute advanceAttr = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);
  // properties to be Hide in properties window
  AddCustomAttributes("C1TimeEditor", "IsPointerOver", bhideAttr);
  AddCustomAttributes("C1TimeEditor", "IsFocused", bhideAttr);
  // Without a property name, this overload attaches the attribute to the control itself, here
  // naming Value as the default binding target; the next call names ValueChanged as the default
  // event.
  AddCustomAttributes("C1TimeEditor", new DefaultBindingPropertyAttribute("Value"));
  AddCustomAttributes("C1TimeEditor", new DefaultEventAttribute("ValueChanged"));
  // Watermark is passed to AddCustomAttributes twice for this control, here with its string editor
  // and again further down with its category.
  AddCustomAttributes("C1TimeEditor", "Watermark", new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
  AddCustomAttributes("C1TimeEditor", "IsReadOnly", commonAttr);
  AddCustomAttributes("C1TimeEditor", "ShowButtons", commonAttr);       
  AddCustomAttributes("C1TimeEditor", "HandleUpDownKeys", commonAttr);  
        // ValidationDecoratorStyle and the two cue visibility properties are marked as advanced
        // but, unlike most entries, are given no category.
        AddCustomAttributes("C1TimeEditor", "ValidationDecoratorStyle", advanceAttr);
        AddCustomAttributes("C1TimeEditor", "FocusCuesVisibility", advanceAttr);       
  AddCustomAttributes("C1TimeEditor", "DisabledCuesVisibility", advanceAttr);   
  AddCustomAttributes("C1TimeEditor", "Increment", commonAttr);                
        AddCustomAttributes("C1TimeEditor", "AllowNull", commonAttr);
        AddCustomAttributes("C1TimeEditor", "Format", commonAttr);
  // CustomFormat, Mask and Prompt get two attributes in one call, so they sit in Common Properties
  // while also being marked as advanced members.
  AddCustomAttributes("C1TimeEditor", "CustomFormat", commonAttr, advanceAttr);    
        AddCustomAttributes("C1TimeEditor", "Watermark", commonAttr);
  AddCustomAttributes("C1TimeEditor", "Mask", commonAttr, advanceAttr);  
  AddCustomAttributes("C1TimeEditor", "Prompt", commonAttr, advanceAttr);  
  AddCustomAttributes("C1TimeEditor", "Value", commonAttr);             
  AddCustomAttributes("C1TimeEditor", "Minimum", commonAttr);           
  AddCustomAttributes("C1TimeEditor", "Maximum", commonAttr);         
  AddCustomAttributes("C1TimeEditor", "Delay", commonAttr);           
  AddCustomAttributes("C1TimeEditor", "Interval", commonAttr);

  // properties to be Hide in properties window
  AddCustomAttributes("C1DatePicker", "IsPointerOver", bhideAttr);
  AddCustomAttributes("C1DatePicker", "IsFocused", bhideAttr);
  // IsDropDownOpen is hidden only for C1DatePicker; the other two controls hide just IsPointerOver
  // and IsFocused.
  AddCustomAttributes("C1DatePicker", "IsDropDownOpen", bhideAttr);
  AddCustomAttributes("C1DatePicker", new DefaultBindingPropertyAttribute("SelectedDate"));
  AddCustomAttributes("C1DatePicker", new DefaultEventAttribute("SelectedDateChanged"));
  AddCustomAttributes("C1DatePicker", "Watermark", new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
  AddCustomAttributes("C1DatePicker", "IsReadOnly", commonAttr);
  AddCustomAttributes("C1DatePicker", "Text", commonAttr);
        AddCustomAttributes("C1DatePicker", "ValidationDecoratorStyle", advanceAttr);
        AddCustomAttributes("C1DatePicker", "CalendarStyle", advanceAttr);
        AddCustomAttributes("C1DatePicker", "FocusCuesVisibility", advanceAttr);       
  AddCustomAttributes("C1DatePicker", "DisabledCuesVisibility", advanceAttr);   
        AddCustomAttributes("C1DatePicker", "AllowNull", commonAttr);
        AddCustomAttributes("C1DatePicker", "SelectedDateFormat", commonAttr);
  AddCustomAttributes("C1DatePicker", "CustomFormat", commonAttr, advanceAttr);    
        AddCustomAttributes("C1DatePicker", "Watermark", commonAttr);
  AddCustomAttributes("C1DatePicker", "Mask", commonAttr, advanceAttr);  
  AddCustomAttributes("C1DatePicker", "Prompt", commonAttr, advanceAttr);  
  // SelectedDate and the three DisplayDate properties use EmptyEditor, whose inline template is
  // the EmptyEditorTemplate entry from the design resources, rather than a typed value editor.
  AddCustomAttributes("C1DatePicker", "SelectedDate", commonAttr, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
  AddCustomAttributes("C1DatePicker", "FirstDayOfWeek", commonAttr);     
  AddCustomAttributes("C1DatePicker", "DisplayDate", commonAttr, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
  AddCustomAttributes("C1DatePicker", "DisplayDateStart", commonAttr, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
  AddCustomAttributes("C1DatePicker", "DisplayDateEnd", commonAttr, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));

  // properties to be Hide in properties window
  AddCustomAttributes("C1DateTimePicker", "IsPointerOver", bhideAttr);
  AddCustomAttributes("C1DateTimePicker", "IsFocused", bhideAttr);
  AddCustomAttributes("C1DateTimePicker", new DefaultBindingPropertyAttribute("DateTime"));
  AddCustomAttributes("C1DateTimePicker", new DefaultEventAttribute("DateTimeChanged"));
  // C1DateTimePicker has separate date and time watermarks, and unlike the other two controls each
  // watermark gets its category and its string editor in a single call.
  AddCustomAttributes("C1DateTimePicker", "DateWatermark", commonAttr, new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
  AddCustomAttributes("C1DateTimePicker", "TimeWatermark", commonAttr, new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
  AddCustomAttributes("C1DateTimePicker", "IsReadOnly", commonAttr);
        AddCustomAttributes("C1DateTimePicker", "ValidationDecoratorStyle", advanceAttr);
        AddCustomAttributes("C1DateTimePicker", "FocusCuesVisibility", advanceAttr);       
  AddCustomAttributes("C1DateTimePicker", "DisabledCuesVisibility", advanceAttr);   
        AddCustomAttributes("C1DateTimePicker", "AllowNull", commonAttr);
        AddCustomAttributes("C1DateTimePicker", "EditMode", commonAttr);
  // DateTime, MinDate and MaxDate follow the same pattern as the date picker's date properties:
  // Common Properties plus EmptyEditor.
  AddCustomAttributes("C1DateTimePicker", "DateTime", commonAttr, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
  AddCustomAttributes("C1DateTimePicker", "MinDate", commonAttr, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
  AddCustomAttributes("C1DateTimePicker", "MaxDate", commonAttr, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
        AddCustomAttributes("C1DateTimePicker", "TimeIncrement", commonAttr);
  AddCustomAttributes("C1DateTimePicker", "FirstDayOfWeek", commonAttr);    
        AddCustomAttributes("C1DateTimePicker", "DateFormat", commonAttr);
        AddCustomAttributes("C1DateTimePicker", "TimeFormat", commonAttr);
  AddCustomAttributes("C1DateTimePicker", "CustomDateFormat", commonAttr, advanceAttr);    
  AddCustomAttributes("C1DateTimePicker", "CustomTimeFormat", commonAttr, advanceAttr);    
  AddCustomAttributes("C1DateTimePicker", "DateMask", commonAttr, advanceAttr);   
  AddCustomAttributes("C1DateTimePicker", "TimeMask", commonAttr, advanceAttr);   
  // Prompt is the only mask-related property that all three controls share by name; this picker
  // splits Mask into DateMask and TimeMask.
  AddCustomAttributes("C1DateTimePicker", "Prompt", commonAttr, advanceAttr);  
  }
    }
}
