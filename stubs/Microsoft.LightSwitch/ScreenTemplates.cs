// Stand-in for the LightSwitch designer's screen template API (Microsoft.LightSwitch.Designers.ScreenTemplates.Model)
// and the screen model's storage classes it works on (Microsoft.LightSwitch.Model.Storage): what a screen template
// reads and sets while it generates a screen. Written from the callers; the designer that hosts the templates
// (IScreenTemplateHost's implementer) is not rebuilt.
using System;
using System.Collections.Generic;
using Microsoft.LightSwitch.Model.Storage;

namespace Microsoft.LightSwitch.Model.Storage
{
    public class NamedChildItem
    {
        public string Name { get; set; }
    }

    public class ContentItem : NamedChildItem
    {
        private readonly List<ContentItem> commandItems = new List<ContentItem>();

        public bool IsHidden { get; set; }

        public IList<ContentItem> CommandItems
        {
            get { return commandItems; }
        }
    }

    public class ScreenPropertyBase : NamedChildItem
    {
    }

    public class ScreenCollectionProperty : ScreenPropertyBase
    {
        public bool DisablePaging { get; set; }
        public bool DisableSearch { get; set; }
        public bool DisableSorting { get; set; }

        // the id of the collection's sequence type in the global model
        public string PropertyType { get; set; }
    }

    public enum ContentItemKind
    {
        Value,
        BindingContainer,
    }

    // a path of member expressions from a content item's data context to what it shows; empty: the context itself
    public class ChainExpression
    {
        private readonly List<MemberExpression> links = new List<MemberExpression>();

        public IList<MemberExpression> Links
        {
            get { return links; }
        }
    }

    public class MemberExpression
    {
        public string Member { get; set; }
    }
}

namespace Microsoft.LightSwitch.Designers.ScreenTemplates.Model
{
    public enum RootDataSourceType
    {
        None,
        Collection,
        ScalarEntity,
        EntitySetCollection,
    }

    public interface IScreenTemplateMetadata
    {
        string Description { get; }
        string DisplayName { get; }
        Uri PreviewImage { get; }
        RootDataSourceType RootDataSource { get; }
        string ScreenNameFormat { get; }
        Uri SmallIcon { get; }
        bool SupportsChildCollections { get; }
        string TemplateName { get; }
    }

    public interface IScreenTemplate
    {
        void Generate(IScreenTemplateHost host);
    }

    public interface IScreenTemplateFactory
    {
        IScreenTemplate CreateScreenTemplate();
    }

    public interface IScreenTemplateHost
    {
        ContentItem ScreenLayoutContentItem { get; }
        IEnumerable<ScreenPropertyBase> PrimaryDataSourceParameterProperties { get; }
        ScreenPropertyBase PrimaryDataSourceProperty { get; }
        ContentItem AddContentItem(ContentItem parentItem, string name, ScreenPropertyBase dataSource);
        void SetContentItemView(ContentItem contentItem, string viewId);
        void ExpandContentItem(ContentItem contentItem);
        string MakeUniqueLegalNameForContentItem(string name);
        ContentItem AddContentItem(ContentItem parentItem, string name, ContentItemKind kind, ChainExpression dataSource, Microsoft.LightSwitch.Model.IDataType dataType);
        T FindGlobalModelItem<T>(string id) where T : class, Microsoft.LightSwitch.Model.IModelItem;
        ChainExpression CreateChainExpression(MemberExpression member);
        MemberExpression CreateMemberExpression(string memberId);
        void SetControlPropertyValue(ContentItem contentItem, string controlId, string propertyName, string value);
        System.Management.CodeLanguage ScreenCodeBehindLanguage { get; }
        string ScreenNamespace { get; }
        string ScreenName { get; }
        void AddScreenCodeBehind(string code);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TemplateAttribute : System.Attribute
    {
        public TemplateAttribute(string templateId) { TemplateId = templateId; }
        public string TemplateId { get; private set; }
    }
}
