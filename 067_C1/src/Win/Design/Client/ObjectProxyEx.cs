/*
 * Tests whether a proxied object exposes a property of the given name through its type descriptor.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System.ComponentModel;

namespace C1.Win.Design.Client
{
    public static class ObjectProxyEx
    {
        public static bool HasProperty(this ObjectProxy proxy, string name)
        {
            return TypeDescriptor.GetProperties(proxy)[name] != null;
        }
    }
}
