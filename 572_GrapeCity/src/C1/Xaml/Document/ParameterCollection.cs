namespace C1.Xaml.Document {
    /// <summary>
    /// Represents a collection of <see cref="Parameter"/> objects.
    /// </summary>
    /// <remarks>
    /// This collection provides a means of looking up a parameter by name using the indexer.
    /// </remarks>
    public class ParameterCollection : NamedCollection<Parameter> {

        /// <summary>
        /// Returns true if this collection contains any parameters intended for display.
        /// </summary>
        public bool ContainsVisibleParameters() {
            // Stops at the first parameter whose Hidden flag is false; an empty collection, or one
            // where every parameter is hidden, yields false.
            foreach (Parameter p in this) {
                if (!p.Hidden) {
                    return true;
                }
            }
            return false;
        }
    }
}
