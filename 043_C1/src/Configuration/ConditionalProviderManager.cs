using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace C1.Configuration
{
    /// <summary>
    /// Gets objects by specific providers.
    /// </summary>
    public class ConditionalProviderManager<T, TP> where TP : ConditionalProvider<T>
    {
        /// <summary>
        /// Providers are asked in list order. The first one that supports a name wins, so add more
        /// specific providers before general ones.
        /// </summary>
        private readonly IList<TP> _providers = new List<TP>();
        /// <summary>
        /// Gets the providers used to get objects.
        /// </summary>
        public IList<TP> Providers { get { return _providers; } }

        /// <summary>
        /// Gets the object by its name and arguments provided.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <param name="args">Arguments to get the object.</param>
        /// <returns>The object got.</returns>
        public virtual T GetObject(string name, NameValueCollection args)
        {
            var provider = GetSupportedProvider(name);
            if (provider == null)
            {
                // The message text speaks of files whatever T is.
                throw new InvalidOperationException(string.Format("Cannot find the file provider which supports to get the file named {0}.", name));
            }
            return provider.GetObject(name, args);
        }

        /// <summary>
        /// Gets the object by its name.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <returns>The object got.</returns>
        public virtual T GetObject(string name)
        {
            return GetObject(name, null);
        }

        private TP GetSupportedProvider(string name)
        {
            // Returns null when no provider supports the name.
            return Providers.FirstOrDefault(p => p.Supports(name));
        }
    }
}
