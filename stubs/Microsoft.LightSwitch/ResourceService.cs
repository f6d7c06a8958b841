// Stand-in for the LightSwitch host's resource service (Microsoft.LightSwitch.BaseServices.ResourceService):
// the interface that an extension's resource provider implements and the attribute that names the resource
// it answers. Written from the callers; the host that looks providers up is not rebuilt.
using System;
using System.Globalization;

namespace Microsoft.LightSwitch.BaseServices.ResourceService
{
    public interface IResourceProvider
    {
        object GetResource(string resourceId, CultureInfo cultureInfo);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ResourceProviderAttribute : Attribute
    {
        public ResourceProviderAttribute(string resourceId)
        {
            ResourceId = resourceId;
        }

        public string ResourceId { get; private set; }
    }
}
