/*
 * Dictionary of arbitrary keys to values, backing NamedObject.ExtendedProperties.
 */
using System.Collections.Generic;

namespace C1.Silverlight.Data
{
    internal class PropertyCollection : Dictionary<object, object>
    {
    }
}
