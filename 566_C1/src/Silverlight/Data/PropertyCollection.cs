using System.Collections.Generic;

namespace C1.Silverlight.Data
{
    /// <summary>
    /// Implementation of a PropertyCollection.
    /// </summary>
    internal class PropertyCollection : System.Collections.Generic.Dictionary<object, object>
    {
        /// <summary>
        /// Creates a new PropertyCollection.
        /// </summary>
        public PropertyCollection()
        {
        }
    }
}
