/*
 * Gives serialization code access to its settings and a service provider.
 */
using System;

namespace C1.Web.Mvc.Serialization
{
    public interface IContext
    {
        ISetting Setting { get; }

        IServiceProvider ServiceProvider { get; }
    }
}
