// Stand-in for the LightSwitch client's application API (Microsoft.LightSwitch.Client,
// Microsoft.LightSwitch.Framework.Client), the entities' details (Microsoft.LightSwitch, .Details) and the model items
// a "show as link" column reads (Microsoft.LightSwitch.Model, .Model.Storage): what 339's ShowScreenCommand calls to
// find the screen a link opens, with its parameter, and to show it. Written from the caller; the client that
// loads the application model and shows screens is not rebuilt: the host (an example or a test) sets
// ClientApplicationProvider.Current.
using System;
using System.Collections.Generic;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Threading;

namespace Microsoft.LightSwitch
{
    // an entity of the client: its properties through its details
    public interface IEntityObject : IObjectWithDetails
    {
        new IEntityDetails Details { get; }
    }
}

namespace Microsoft.LightSwitch.Details
{
    public interface IEntityProperty : IProperty
    {
        IEntityPropertyDefinition GetModel();
    }

    public interface IEntityPropertySet
    {
        IEnumerable<IEntityProperty> All();
    }

    public interface IEntityDetails
    {
        IEntityPropertySet Properties { get; }
    }
}

namespace Microsoft.LightSwitch.Model
{
    // a property that leads to a related entity (its PropertyType is the related entity type)
    public interface INavigationPropertyDefinition : IEntityPropertyDefinition
    {
    }

    public interface IScreenDefinition : INamedItem
    {
    }

    public interface IApplicationDefinition
    {
        IEnumerable<IModelItem> GlobalItems { get; }
    }
}

namespace Microsoft.LightSwitch.Model.Storage
{
    // a stored model item, with the attributes hung on it
    public class ModelItem
    {
        private readonly List<IAttribute> attributes = new List<IAttribute>();

        public IList<IAttribute> Attributes
        {
            get { return attributes; }
        }
    }

    // a content item's "show as link" attribute: Value names the screen the link opens; its ScreenParameterMapping
    // attributes name the key property whose value the screen gets as its parameter
    public class ShowAsLinkSettings : ModelItem, IAttribute
    {
        public IAttributeClass Class { get; set; }
        public string Value { get; set; }
    }

    public class ScreenParameterMapping : ModelItem, IAttribute
    {
        public IAttributeClass Class { get; set; }
        public string KeyProperty { get; set; }
    }
}

namespace Microsoft.LightSwitch.Client
{
    public interface IClientApplicationDetails
    {
        IDispatcher Dispatcher { get; }
        IApplicationDefinition GetModel();
    }

    public interface IClientApplication
    {
        IClientApplicationDetails Details { get; }
        void ShowScreen(IScreenDefinition screen, object[] args);
        void ShowDefaultScreen(IEntityObject entity);
    }
}

namespace Microsoft.LightSwitch.Framework.Client
{
    using Microsoft.LightSwitch.Client;

    public static class ClientApplicationProvider
    {
        // the running application; the host sets it
        public static IClientApplication Current { get; set; }
    }
}
