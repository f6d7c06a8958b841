// Stand-in for namespaces of the LightSwitch client that the extension files import and of which they call
// nothing (the resource provider's namespace and others; the client's threading helpers are in Client.cs). A namespace is seen by a
// referencing assembly only through a type in it: each holds one empty marker.
namespace Microsoft.LightSwitch.BaseServices.ResourceService.ResourceProvider
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.LightSwitch.Framework.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.LightSwitch.Presentation.Framework.Xaml
{
    internal static class NamespaceMarker
    {
    }
}
