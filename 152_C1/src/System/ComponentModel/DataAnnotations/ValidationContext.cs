using System;
using System.Collections.Generic;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// Represents the context in which validations checks are performed.
    /// </summary>
    internal sealed class ValidationContext : IServiceProvider
    {
        #region Fields

        private readonly IDictionary<object, object> _items;
        private object _objectInstance;
        private IServiceProvider _serviceProvider;

        #endregion Fields

        #region Constructors
        /// <summary>
        /// Creates a new ValidationContext for the given object instance.
        /// </summary>
        /// <param name="instance">Object instance to be validated. It cannot be null.</param>
        /// <param name="serviceProvider">The object implementing <see cref="IServiceProvider" />. This is optional and can be null</param>
        /// <param name="items">Set of key/value pairs to make available to consumers.  This is optional and can be null.</param>
        public ValidationContext(object instance, IServiceProvider serviceProvider, IDictionary<object, object> items)
        {
            // The instance is required because ObjectType calls GetType on it and would fail on
            // null.
            if (instance == null)
            {
                throw new ArgumentNullException();
            }
            _objectInstance = instance;
            _serviceProvider = serviceProvider;
            // Items is stored as given, so it may be null and callers must check before use.
            _items = items;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the service instance identified by the service type. No services are available, so this always returns null.
        /// </summary>
        /// <param name="serviceType"><see cref="Type" /> of the service to retrieve. </param>
        /// <returns>Always null.</returns>
        public object GetService(Type serviceType)
        {
            // The service provider passed to the constructor is kept but never consulted, so every
            // lookup yields null.
            return null;
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Gets or sets the display name for the member being validated.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets the dictionary of key/value pairs that is associated with this context.
        /// </summary>
        public IDictionary<object, object> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Gets or sets the name of the member to validate.
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// Gets the instance being validated.
        /// </summary>
        public object ObjectInstance
        {
            get
            {
                return _objectInstance;
            }
        }

        /// <summary>
        /// Gets the type of the instance being validated.
        /// </summary>
        public Type ObjectType
        {
            get
            {
                // Reports the runtime type of the instance, which may be more derived than the
                // declared type.
                return ObjectInstance.GetType();
            }
        }

        /// <summary>
        /// Gets the service container; always null.
        /// </summary>
        public System.ComponentModel.Design.IServiceContainer ServiceContainer
        {
            get
            {
                // No container is ever created, so callers must handle null here.
                return null;
            }
        }
        #endregion Properties
    }
}
