using C1.JsonNet;
using C1.JsonNet.Converters;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Add group information for the <see cref="CollectionViewGroup"/>.
    /// </summary>
    public abstract class GroupDescription
    {
        /// <summary>
        /// Gets the class of the <see cref="CollectionViewGroup"/>.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public abstract string ClientClass { get; }
    }
}
