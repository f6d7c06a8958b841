using System;

namespace C1.Win.Design.Client.Editors.Generic
{
    using System.ComponentModel;
    using System.Security.Permissions;

    /// <devdoc>
    ///    <para>
    ///       Provides an implementation of the ISite interface.
    ///    </para>
    /// </devdoc>
    public class PropertyGridSite : ISite, IServiceProvider
    {
        // The service provider.
        private readonly IServiceProvider _serviceProvider;

        // The component we're sited to.
        private readonly IComponent _component;

        // Are we in GetService?
        private bool _inGetService;

        /// <devdoc>
        ///    <para>Initializes a new instance of the <see cref='PropertyGridSite'/> class.</para>
        /// </devdoc>
        public PropertyGridSite(IServiceProvider serviceProvider, IComponent component)
        {
            // This site has no container and no name, and reports DesignMode false. Services come
            // only from the given provider, which may be null.
            _serviceProvider = serviceProvider;
            _component = component;
        }

        /// <devdoc>
        ///    <para>
        ///       Gets the component associated with the <see cref='PropertyGridSite'/>.
        ///    </para>
        /// </devdoc>
        public IComponent Component
        {
            get
            {
                return _component;
            }
        }

        /// <devdoc>
        ///    <para>
        ///       Gets the container associated
        ///       with the <see cref='PropertyGridSite'/>.
        ///    </para>
        /// </devdoc>
        public IContainer Container
        {
            get
            {
                return null;
            }
        }

        /// <devdoc>
        ///    <para>Gets a value indicating whether the component is in
        ///       design mode.</para>
        /// </devdoc>
        public bool DesignMode
        {
            get
            {
                // Reports run-time mode to the sited component.
                return false;
            }
        }

        /// <devdoc>
        ///    <para>
        ///       Gets
        ///       or sets the name of the component associated with the <see cref='PropertyGridSite'/>.
        ///    </para>
        /// </devdoc>
        public string Name
        {
            get
            {
                return null;
            }
            // Assignments are ignored; Name always reads null.
            set
            {
            }
        }

        /// <devdoc>
        ///    <para> Gets the requested <paramref name="serviceType"/> if it is available.</para>
        /// </devdoc>
        public object GetService(Type serviceType)
        {
            // The flag blocks reentry. If the provider asks this site for a service while
            // resolving one, the nested call returns null instead of recursing without end.
            if (!_inGetService && _serviceProvider != null)
            {
                try
                {
                    _inGetService = true;
                    return _serviceProvider.GetService(serviceType);
                }
                finally
                {
                    // Cleared in finally so an exception from the provider does not leave the site
                    // refusing every later request.
                    _inGetService = false;
                }
            }
            return null;
        }
    }

}
