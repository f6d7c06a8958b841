/*
 * Pairs a name with a value, each of its own generic type.
 */
namespace C1.Scaffolder.Models
{
    internal class NameValuePair<TName, TValue>
    {
        public TName Name { get; set; }
        public TValue Value { get; set; }
    }
}
