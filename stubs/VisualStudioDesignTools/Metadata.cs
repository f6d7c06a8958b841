// Stand-in for the metadata layer of Visual Studio's newer XAML designer (Microsoft.VisualStudio.DesignTools.
// Extensibility.Metadata), which no registry serves: a builder that collects design-time attributes by type name
// (and member name), the table it makes, which answers them to the designer, and the interface through which a
// design-tools assembly hands its table over; with the attributes that such tables carry. Called members only,
// written from the rich text box's design tools (475_C1).
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Metadata
{
    /// <summary>The design-time attributes of types and their members, by type name.</summary>
    public sealed class AttributeTable
    {
        private readonly Dictionary<string, List<Attribute>> _attributes;

        internal AttributeTable(Dictionary<string, List<Attribute>> attributes)
        {
            _attributes = attributes;
        }

        /// <summary>The attributes the table adds to a type (or to a member of it), in the order they were added.</summary>
        public IEnumerable<Attribute> GetCustomAttributes(string typeId, string memberName = null)
        {
            List<Attribute> list;
            return _attributes.TryGetValue(Key(typeId, memberName), out list) ? list.ToArray() : new Attribute[0];
        }

        internal static string Key(string typeId, string memberName)
        {
            return memberName == null ? typeId : typeId + "." + memberName;
        }
    }

    /// <summary>Collects attributes by type name and makes an attribute table of them.</summary>
    public class AttributeTableBuilder
    {
        private readonly Dictionary<string, List<Attribute>> _attributes = new Dictionary<string, List<Attribute>>();

        public void AddCustomAttributes(string typeId, params Attribute[] attributes)
        {
            Add(AttributeTable.Key(typeId, null), attributes);
        }

        public void AddCustomAttributes(string typeId, string memberName, params Attribute[] attributes)
        {
            Add(AttributeTable.Key(typeId, memberName), attributes);
        }

        private void Add(string key, Attribute[] attributes)
        {
            List<Attribute> list;
            if (!_attributes.TryGetValue(key, out list))
                _attributes[key] = list = new List<Attribute>();
            list.AddRange(attributes);
        }

        /// <summary>A table of what was added so far; later additions do not change it.</summary>
        public AttributeTable CreateTable()
        {
            var copy = new Dictionary<string, List<Attribute>>();
            foreach (var kv in _attributes)
                copy[kv.Key] = new List<Attribute>(kv.Value);
            return new AttributeTable(copy);
        }
    }

    /// <summary>Implemented by the class through which a design-tools assembly hands its table to the designer.</summary>
    public interface IProvideAttributeTable
    {
        AttributeTable AttributeTable { get; }
    }
}

namespace Microsoft.VisualStudio.DesignTools.Extensibility
{
    /// <summary>Puts a control into a category (tab) of the toolbox.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ToolboxCategoryAttribute : Attribute
    {
        public ToolboxCategoryAttribute(string categoryPath, bool alwaysShows)
        {
            CategoryPath = categoryPath;
            AlwaysShows = alwaysShows;
        }

        public string CategoryPath { get; private set; }

        public bool AlwaysShows { get; private set; }
    }

    /// <summary>Whether the toolbox offers a control.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ToolboxBrowsableAttribute : Attribute
    {
        public static readonly ToolboxBrowsableAttribute Yes = new ToolboxBrowsableAttribute(true);
        public static readonly ToolboxBrowsableAttribute No = new ToolboxBrowsableAttribute(false);

        public ToolboxBrowsableAttribute(bool browsable)
        {
            Browsable = browsable;
        }

        public bool Browsable { get; private set; }
    }

    /// <summary>The address of a control's help, which the designer links to.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DocumentationAttribute : Attribute
    {
        public DocumentationAttribute(string helpLink)
        {
            HelpLink = helpLink;
        }

        public string HelpLink { get; private set; }
    }
}

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Features
{
    /// <summary>Names a feature (an initializer, a suggested-action provider) that the designer creates for a control.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class FeatureAttribute : Attribute
    {
        public FeatureAttribute(Type featureProviderType)
        {
            FeatureProviderType = featureProviderType;
        }

        public Type FeatureProviderType { get; private set; }
    }
}
