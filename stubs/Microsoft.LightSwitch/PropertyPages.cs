// Stand-in for the LightSwitch designer's property pages API (Microsoft.LightSwitch.Designers.PropertyPages
// and .UI): the property entry the designer hands to an editor, the editor and editor provider interfaces, and
// the attributes that name an editor; and their runtime-edit twins (Microsoft.LightSwitch.RuntimeEdit), which
// the Silverlight client's screen customization mode looks up. Written from the callers; the property sheets
// themselves are not rebuilt.
using System;
using System.Windows;

namespace Microsoft.LightSwitch.Designers.PropertyPages
{
    public interface IPropertyEntry
    {
        string PropertyName { get; }
        string DisplayName { get; }
        string Description { get; }
        IPropertyValue PropertyValue { get; }
    }

    // The value of the property that an entry edits.
    public interface IPropertyValue
    {
        object Value { get; set; }
    }
}

namespace Microsoft.LightSwitch.Designers.PropertyPages.UI
{
    public interface IPropertyValueEditor
    {
        object Context { get; }
        DataTemplate GetEditorTemplate(IPropertyEntry entry);
    }

    public interface IPropertyValueEditorProvider
    {
        IPropertyValueEditor GetEditor(IPropertyEntry entry);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PropertyValueEditorNameAttribute : Attribute
    {
        public PropertyValueEditorNameAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class PropertyValueEditorTypeAttribute : Attribute
    {
        public PropertyValueEditorTypeAttribute(string typeName) { TypeName = typeName; }
        public string TypeName { get; private set; }
    }
}

namespace Microsoft.LightSwitch.RuntimeEdit
{
    using Microsoft.LightSwitch.Designers.PropertyPages;

    public interface IPropertyValueEditor
    {
        DataTemplate GetEditorTemplate(IPropertyEntry entry);
    }

    public interface IPropertyValueEditorProvider
    {
        IPropertyValueEditor GetEditor(IPropertyEntry entry);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PropertyValueEditorNameAttribute : Attribute
    {
        public PropertyValueEditorNameAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class PropertyValueEditorTypeAttribute : Attribute
    {
        public PropertyValueEditorTypeAttribute(string typeName) { TypeName = typeName; }
        public string TypeName { get; private set; }
    }
}

// The client's screen customization mode: the value of a control-specific property, which knows the content item
// whose control it belongs to, and that content item's view model with its property entries (those the property
// sheet shows and those it hides).
namespace Microsoft.LightSwitch.RuntimeEdit.PropertyPages.Internal
{
    using Microsoft.LightSwitch.Designers.PropertyPages;
    using Microsoft.LightSwitch.RuntimeEdit.DesignerModels.Internal;

    public interface IContentItemControlSpecificPropertyValue : IPropertyValue
    {
        IContentItemDesignerViewModel ContentItem { get; }
    }
}

namespace Microsoft.LightSwitch.RuntimeEdit.DesignerModels.Internal
{
    using System.Collections.Generic;
    using Microsoft.LightSwitch.Designers.PropertyPages;

    public interface IContentItemDesignerViewModel
    {
        IEnumerable<IPropertyEntry> PropertyEntries { get; }
        IEnumerable<IPropertyEntry> HiddenPropertyEntries { get; }
    }
}
