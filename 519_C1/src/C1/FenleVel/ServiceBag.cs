using System.ComponentModel;
using System;
using System.Collections.Generic;

namespace C1.FenleVel
{
   /// <summary>
   /// An alternative implementor of the standard <see cref="IServiceProvider"/> interface.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public class ServiceBag : IServiceProvider
   {
      /// <summary>
      /// Holds one service per type.
      /// </summary>
      Dictionary<Type, object> services = new Dictionary<Type, object>();

      #region IServiceProvider Members

      /// <summary>
      /// Adds a service object of a specified type to the service container.
      /// </summary>
      /// <param name="serviceType">Type of added service object</param>
      /// <param name="service">added service object</param>
      public void AddService(Type serviceType, object service)
      {
         // The first registration wins, and later adds for the same type are ignored.
         if (!services.ContainsKey(serviceType))
            services.Add(serviceType, service);
      }

      /// <summary>
      /// Removes a service object of a specified type from the service container.
      /// </summary>
      /// <param name="serviceType">Type of removed service object</param>
      public void RemoveService(Type serviceType)
      {
         if (services.ContainsKey(serviceType))
            services.Remove(serviceType);
      }

      /// <summary>
      /// Gets the service object of the specified type from the service container.
      /// </summary>
      public object GetService(Type serviceType)
      {
         // Returns null for unregistered types instead of throwing.
         if (services.ContainsKey(serviceType))
            return services[serviceType];
         return null;
      }
      #endregion
   }
}
