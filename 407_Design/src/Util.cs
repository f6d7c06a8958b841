/*
 * Declares a host-type enumeration and an extension helper that builds an empty generic List for
 * an element type known only at run time. Callers get an object that can be cast to the list type.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Metadata = Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Interaction = Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

internal enum HostType
{
    Expression,
    VisualStudio,
}

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
