// Stand-in for the LightSwitch client's runtime API (Microsoft.LightSwitch, .Client, .Details, .Threading,
// .Presentation): the screen's data workspace and its entity sets, the properties and their details, a visual
// collection with its dispatcher, and the toolbar command a control adds to the screen's command bar. Written
// from the callers (508's PresentationUtilities, 339's export and print commands); the client that runs screens,
// loads data and dispatches work is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Microsoft.LightSwitch
{
    // an object of the client whose state is reached through its Details (an entity set, an entity, a screen)
    public interface IObjectWithDetails
    {
        object Details { get; }
    }
}

namespace Microsoft.LightSwitch.Details
{
    public interface IProperty
    {
        string Name { get; }
        Type PropertyType { get; }
        object Value { get; }
    }

    // a screen property whose value the client loads (the collection a content item shows)
    public interface ILoadableProperty : IProperty
    {
    }

    // a data source of the data workspace: its value holds the source's entity sets as properties
    public interface IDataWorkspaceProperty : IProperty
    {
    }

    public interface IDataWorkspacePropertySet
    {
        IEnumerable<IDataWorkspaceProperty> All();
    }

    public interface IDataWorkspaceDetails
    {
        IDataWorkspacePropertySet Properties { get; }
    }

    public interface IEntitySetDetails
    {
        Type EntityType { get; }
    }
}

namespace Microsoft.LightSwitch.Client
{
    using Microsoft.LightSwitch.Details;

    public interface IDataWorkspace
    {
        IDataWorkspaceDetails Details { get; }
    }

    public interface IScreenDetails
    {
        IDataWorkspace DataWorkspace { get; }
    }

    public interface IScreenObject
    {
        IScreenDetails Details { get; }
    }
}

namespace Microsoft.LightSwitch.Threading
{
    public interface IDispatcher
    {
        void BeginInvoke(Action action);
    }

    public interface IDispatcherObject
    {
        IDispatcher Dispatcher { get; }
    }
}

namespace Microsoft.LightSwitch.Presentation
{
    // the screen's collection of entities as a control sees it: the loaded items and, through the visual
    // collection, the details whose dispatcher runs work on the data thread
    public interface IUIVisualCollection
    {
        IList Data { get; }
    }

    public interface IVisualCollection
    {
        object Details { get; }
    }
}

namespace Microsoft.LightSwitch.Presentation.Implementation.Controls
{
    // a command that a control adds to the screen's command bar
    public interface IControlExtendedCommand : ICommand, INotifyPropertyChanged
    {
        string Description { get; }
        string DisplayName { get; }
        ImageSource Image { get; }
        string Name { get; }
        Visibility Visibility { get; }
    }
}

// namespaces of the client's controls and shared resources that 517's picker pages declare and of which they use
// nothing (each holds one empty marker, as in Namespaces.cs)
namespace Microsoft.LightSwitch.Client.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.LightSwitch.Client.Internal.Toolkit.Controls.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.LightSwitch.CommonSharedResources
{
    internal static class NamespaceMarker
    {
    }
}

// a screen's collection property as the client pages it in (333's OLAP progress window follows its paging), and
// the client shell's busy-dialog text that titles that window (the shell's own strings are not rebuilt: the host
// sets the text)
namespace Microsoft.LightSwitch.Details.Client
{
    public interface ICollectionLoader
    {
        bool SupportsPaging { get; }
    }

    public interface IScreenCollectionProperty
    {
        ICollectionLoader Loader { get; }
        int PageCount { get; }
    }
}

namespace Microsoft.LightSwitch.Runtime.Shell.Resources
{
    public static class Resources
    {
        public static string BusyDialog_WaitMessage { get; set; }
    }
}
