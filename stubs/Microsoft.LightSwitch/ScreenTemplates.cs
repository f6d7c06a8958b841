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
    }
}

namespace Microsoft.LightSwitch.Designers.ScreenTemplates.Model
{
    public enum RootDataSourceType
    {
        None,
        Collection,
        ScalarEntity,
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
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TemplateAttribute : Attribute
    {
        public TemplateAttribute(string templateId) { TemplateId = templateId; }
        public string TemplateId { get; private set; }
    }
}
