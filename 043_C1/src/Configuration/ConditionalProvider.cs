using System.Collections.Specialized;

namespace C1.Configuration
{
    /// <summary>
    /// Supports to get objects by name and arguments.
    /// </summary>
    public abstract class ConditionalProvider<T>
    {
        /// <summary>
        /// Checks whether the provider supports to provide the object named by the name provided.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <returns>true if the provider supports to provide the object named by the name provided. Otherwise false.</returns>
        public abstract bool Supports(string name);

        /// <summary>
        /// Gets object with the name and arguments provides.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <param name="args">Arguments to get the object.</param>
        /// <returns>The object got.</returns>
        public abstract T GetObject(string name, NameValueCollection args);

        /// <summary>
        /// Gets object with the name and arguments provides.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <returns>The object got.</returns>
        public T GetObject(string name)
        {
            // Calls the two-argument overload with null arguments, so providers must accept null
            // args.
            return GetObject(name, null);
        }
    }
}
