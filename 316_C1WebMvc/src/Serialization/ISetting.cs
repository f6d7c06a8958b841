/*
 * Exposes the lists of converters and resolvers that a serialization setting holds.
 */
using System.Collections.Generic;

namespace C1.Web.Mvc.Serialization
{
    public interface ISetting
    {
        IList<BaseConverter> Converters { get; }

        IList<BaseResolver> Resolvers { get; }
    }
}
