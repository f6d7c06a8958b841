using C1.Configuration;
using System.Collections;
using System.Collections.Generic;

namespace C1.Data
{
    /// <summary>
    /// Supports to provide <see cref="IEnumerable"/> objects by name.
    /// </summary>
    public abstract class DataProvider : ConditionalProvider<IEnumerable>
    {
    }
}
