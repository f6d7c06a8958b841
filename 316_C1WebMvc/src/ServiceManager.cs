using System;
using C1.Web.Mvc.Services;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Base class for service providers
    /// </summary>
    public class ServiceManager : System.ComponentModel.Design.ServiceContainer
    {
        /// <summary>
        /// Starts with no parent provider; UpdateInstance replaces the whole instance, so services
        /// added to the old one are not carried over.
        /// </summary>
        private static ServiceManager _instance = new ServiceManager(null);

        ServiceManager(IServiceProvider serviceProvider) : base(serviceProvider) { }

        /// <summary>
        /// Service manager instance
        /// </summary>
        public static ServiceManager Instance
        {
            get{ return _instance; }
        }
        /// <summary>
        /// Creates a new instance of this class using the specified service provider
        /// </summary>
        /// <param name="serviceProvider"></param>
        public static void UpdateInstance(IServiceProvider serviceProvider)
        {
            _instance = new ServiceManager(serviceProvider);
        }
        ///<exclude/>
        public static IDbContextProvider DbContextProvider
        {
            get { return _instance.GetService(typeof(IDbContextProvider)) as IDbContextProvider; }
        }
        ///<exclude/>
        public static IDefaultDbContextProvider DefaultDbContextProvider
        {
            get { return _instance.GetService(typeof(IDefaultDbContextProvider)) as IDefaultDbContextProvider; }
        }
        ///<exclude/>
        public static bool IsDesignTime
        {
            get
            {
                var designHelper = _instance.GetService(typeof(IDesignHelper)) as IDesignHelper;
                return designHelper != null && designHelper.IsDesignTime;
            }
        }
    }
}
