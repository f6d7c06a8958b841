/*
 * Client-side aspect for component proxies that reads the component's name and type and forwards
 * tooltip work to the server. Each tooltip method sends one request for this proxy and converts
 * the reply. The effective tooltip comes back as a proxy wrapped in its tooltip aspect, and an
 * added image comes back as a new key and image. Settings travel as a byte array, so what
 * SaveTooltipSettings returns can later be passed to LoadTooltipSettings.
 */
using C1.Win.Design.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints.InputPanel;
using C1.Win.SuperTooltip;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using Microsoft.DotNet.DesignTools.Protocol.Types;

namespace C1.Win.Design.Client.Proxies.InputPanel
{
    #region C1 control input components
    /// <summary>
    /// Aspect attached to the C1 control component proxy.
    /// </summary>
    public class InputComponentAspect : ProxyAspect<ComponentProxy>
    {
        public InputComponentAspect(ComponentProxy proxy)
            : base(proxy)
        {
        }

        /// <summary>
        /// The null-conditional returns null when the Name property value is null instead of
        /// throwing.
        /// </summary>
        public string Name => this.Proxy.GetPropertyValue("Name")?.ToString();

        internal TypeIdentity GetItemType()
        {
            return this.Proxy.GetTypeIdentity();
        }

        public C1SuperTooltipBaseAspect GetEffectiveTooltip()
        {
            var response = this.Proxy.Client.SendRequest<GetEffectiveTooltipResponse>(new GetEffectiveTooltipRequest(this.Proxy));
            // The response holds the tooltip as a remote reference; it is turned into a component
            // proxy and its C1SuperTooltipBaseAspect is returned.
            return response.ToolTip.ToComponentProxy().GetAspect<C1SuperTooltipBaseAspect>();
        }

        public ImageEntry TryAddImageToToolTip(ImageEntry entry, object ownerTipProxy)
        {
            // The image is converted to ImageData so it can be sent along with the key and the
            // owner tooltip.
            var response = this.Proxy.Client.SendRequest<TryAddImageToToolTipResponse>(new TryAddImageToToolTipRequest(this.Proxy,
                ownerTipProxy, entry.Key, Design.Protocol.Endpoints.Common.ImageData.From(entry.Image)));

            // The result is built from the response and not from entry, so callers should use the
            // returned key and image.
            return new ImageEntry(response.Key, response.Image.ToObjectProxy().GetAspect<ImageAspect>().AsImage());
        }

        public byte[] SaveTooltipSettings()
        {
            return this.Proxy.Client.SendRequest<SaveTooltipSettingsResponse>(new SaveTooltipSettingsRequest(this.Proxy)).StoredSettings;
        }

        public void LoadTooltipSettings(byte[] storedSettings)
        {
            this.Proxy.Client.SendRequest<LoadTooltipSettingsResponse>(new LoadTooltipSettingsRequest(this.Proxy, storedSettings));
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ComponentProxy>.Factory<InputComponentAspect>
        {
            protected override InputComponentAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new InputComponentAspect(proxy);
            }

            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                return true;
            }
        }
    }
    #endregion
}
