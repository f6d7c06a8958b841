using System;
using System.Collections;
using System.Collections.Generic;
using C1.LightSwitch.Schedule;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Client;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Threading;
using Xunit;

// PresentationUtilities: how the scheduler's controls create and delete the screen's entities and tell a numeric key
public class C1LightSwitchSchedule508Tests
{
    class DataType : IDataType
    {
        public string Id { get { return Name; } }
        public string Name { get; set; }
        public List<IPropertyDefinition> Props = new List<IPropertyDefinition>();
        public IEnumerable<IPropertyDefinition> Properties { get { return Props; } }
    }

    class PropertyDefinition : IPropertyDefinition
    {
        public string Id { get { return Name; } }
        public string Name { get; set; }
        public IDataType PropertyType { get; set; }
    }

    // the screen's property a content item shows: its name is the entity set's, its value the loaded collection
    class ScreenProperty : ILoadableProperty
    {
        public string Name { get; set; }
        public Type PropertyType { get; set; }
        public object Value { get; set; }
    }

    class ContentItem : IContentItem
    {
        public object Details { get; set; }
        public IScreenObject Screen { get; set; }
        public List<IContentItem> Children = new List<IContentItem>();
        public IEnumerable<IContentItem> ChildItems { get { return Children; } }
        public IDataType ResultingDataType { get; set; }
    }

    // a data source's entity set and its entities
    public class LabelSet : IObjectWithDetails, IEntitySetDetails
    {
        public object Details { get { return this; } }
        public Type EntityType { get { return typeof(Label); } }
    }

    public class Label
    {
        public readonly LabelSet Set;
        public bool Deleted;
        public Label(LabelSet set) { Set = set; }
        public void Delete() { Deleted = true; }
    }

    public class ScheduleData
    {
        public LabelSet Labels { get; set; }
    }

    class Screen : IScreenObject, IScreenDetails, IDataWorkspace, IDataWorkspaceDetails, IDataWorkspacePropertySet
    {
        public List<IDataWorkspaceProperty> Sources = new List<IDataWorkspaceProperty>();
        public IScreenDetails Details { get { return this; } }
        public IDataWorkspace DataWorkspace { get { return this; } }
        IDataWorkspaceDetails IDataWorkspace.Details { get { return this; } }
        public IDataWorkspacePropertySet Properties { get { return this; } }
        public IEnumerable<IDataWorkspaceProperty> All() { return Sources; }
    }

    class Source : IDataWorkspaceProperty
    {
        public string Name { get; set; }
        public Type PropertyType { get { return Value.GetType(); } }
        public object Value { get; set; }
    }

    // the screen's visual collection; its dispatcher runs the work at once
    class Collection : IUIVisualCollection, IVisualCollection, IDispatcherObject, IDispatcher
    {
        public IList Data { get; set; }
        public object Details { get { return this; } }
        public IDispatcher Dispatcher { get { return this; } }
        public void BeginInvoke(Action action) { action(); }
    }

    static ContentItem WithKey(string key, string typeName)
    {
        var child = new ContentItem { ResultingDataType = new DataType { Name = "Label" } };
        ((DataType)child.ResultingDataType).Props.Add(new PropertyDefinition { Name = key, PropertyType = new DataType { Name = typeName } });
        var item = new ContentItem();
        item.Children.Add(child);
        return item;
    }

    [Fact]
    public void IntegerKeysAreNumericOthersAreNot()
    {
        Assert.True(PresentationUtilities.IsNumericKeyProperty(WithKey("Id", "Int32"), "Id"));
        Assert.True(PresentationUtilities.IsNumericKeyProperty(WithKey("Id", "Int64"), "Id"));
        Assert.False(PresentationUtilities.IsNumericKeyProperty(WithKey("Id", "Int16"), "Id"));
        Assert.False(PresentationUtilities.IsNumericKeyProperty(WithKey("Code", "String"), "Code"));
        Assert.False(PresentationUtilities.IsNumericKeyProperty(WithKey("Id", "Int32"), "Other"));
        Assert.False(PresentationUtilities.IsNumericKeyProperty(new ContentItem(), "Id"));
    }

    // a new entity is made in the data source's set named as the content item's property
    [Fact]
    public void NewObjectIsMadeInTheMatchingEntitySet()
    {
        var set = new LabelSet();
        var screen = new Screen();
        screen.Sources.Add(new Source { Name = "Other", Value = new object() });
        screen.Sources.Add(new Source { Name = "ScheduleData", Value = new ScheduleData { Labels = set } });
        var item = new ContentItem { Screen = screen, Details = new ScreenProperty { Name = "Labels" } };

        var label = Assert.IsType<Label>(PresentationUtilities.CreateNewObject(item));
        Assert.Same(set, label.Set);

        item.Details = new ScreenProperty { Name = "Contacts" };
        Assert.Null(PresentationUtilities.CreateNewObject(item));
    }

    // the scheduler deletes the item at the given index of the screen's collection, on the collection's dispatcher
    [Fact]
    public void DeleteObjectDeletesTheIndexedEntity()
    {
        var set = new LabelSet();
        var labels = new List<Label> { new Label(set), new Label(set) };
        var item = new ContentItem { Details = new ScreenProperty { Name = "Labels", Value = new Collection { Data = labels } } };

        PresentationUtilities.DeleteObject(item, 1);

        Assert.False(labels[0].Deleted);
        Assert.True(labels[1].Deleted);
    }
}
