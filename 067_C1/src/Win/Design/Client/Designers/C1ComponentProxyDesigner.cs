#region Using directives

using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Commands;
using Microsoft.DotNet.DesignTools.Client.Designers;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using Microsoft.DotNet.DesignTools.Client.Proxies.Extensions;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints.Designer;
using Microsoft.DotNet.DesignTools.Protocol.Models;

using C1.Win.Design.Client.Editors;
using C1.Win.Design.Client.Extenders;
using C1.Win.Design.Client.Floaties;
using C1.Win.Design.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints.Common;
using C1.Win.Design.Protocol.Notifications.Common;

#endregion Using directives

namespace C1.Win.Design.Client.Designers
{
    /// <summary>
    /// Generic variant that also resolves a designer-specific aspect type on top of the common
    /// C1ComponentAspect, so subclasses get a strongly typed accessor.
    /// </summary>
    public class C1ComponentProxyDesigner<TAspect> : C1ComponentProxyDesigner
    where TAspect : ProxyAspect
    {
        /// <summary>
        /// Called when the designer is initialized with the component.
        /// </summary>
        /// <param name="component">The root component being designed.</param>
        public override void Initialize(IComponent component)
        {
            // Base initialization must run first: it sets up Proxy and the C1ComponentAspect,
            // which the lookup below depends on.
            base.Initialize(component);

            // Get the Aspect which provides all of the data/functionality necessary when
            // working with the corresponding Proxy:
            if (!Proxy.TryGetAspect<TAspect>(out var aspect))  return;
            // Stays null when the proxy does not expose TAspect; callers must check before use.
            ComponentAspect = aspect;
        }

        /// <summary>
        /// Null until Initialize runs, and stays null if the proxy lacks TAspect.
        /// </summary>
        public TAspect ComponentAspect { get; private set; }
    }

    public class C1ComponentProxyDesigner : ComponentProxyDesigner
    {
        /// <summary>
        /// Called when the designer is initialized with the component.
        /// </summary>
        /// <param name="component">The root component being designed.</param>
        public override void Initialize(IComponent component)
        {
            // Base setup must finish before Proxy can be queried for aspects.
            base.Initialize(component);

            // Get the Aspect which provides all of the data/functionality necessary when
            // working with the corresponding Proxy:
            if (!Proxy.TryGetAspect<C1ComponentAspect>(out var aspect))  return;
            Aspect = aspect;
        }

        /// <summary>
        /// Null when the proxy has no C1ComponentAspect.
        /// </summary>
        public C1ComponentAspect Aspect { get; private set; }
    }
}
