/*
 * Client-side aspect for any Ribbon item component proxy. Type checks compare the proxy's type
 * identity full name with fixed names and need no server call. Queries about the item's children
 * or its place in the quick access toolbar each send one request through the client. Item lists
 * from the server are turned back into proxies and wrapped in this same aspect, so a caller can
 * walk a tree of items.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.Ribbon
{
    internal class RibbonItemAspect : IRibbonItemAspect
    {
        public RibbonItemAspect(ComponentProxy proxy) : base(proxy)
        {
        }

        /// <summary>
        /// The value is not cached: every read sends a new request about this proxy and returns the
        /// flag from the response.
        /// </summary>
        public bool CanBeAddedToQat
        {
            get
            {
                CanBeAddedToQatResponse response = Client.SendRequest<CanBeAddedToQatResponse>(new CanBeAddedToQatRequest(Proxy));
                return response.CanBeAddedToQat;
            }
        }

        public bool IsRibbonSeparator
        {
            // An exact full-name match, so a type derived from the separator gives false; the
            // other type checks below work the same way.
            get { return Proxy.GetTypeIdentity().FullName == "C1.Win.Ribbon.RibbonSeparator"; }
        }

        public bool IsRibbonColorPicker
        {
            get { return Proxy.GetTypeIdentity().FullName == "C1.Win.Ribbon.RibbonColorPicker"; }
        }

        public bool IsRibbonDatePicker
        {
            get { return Proxy.GetTypeIdentity().FullName == "C1.Win.Ribbon.RibbonDatePicker"; }
        }

        public bool IsRibbonApplicationMenu
        {
            get { return Proxy.GetTypeIdentity().FullName == "C1.Win.Ribbon.RibbonApplicationMenu"; }
        }

        public bool IsRibbonComboBox
        {
            get { return Proxy.GetTypeIdentity().FullName == "C1.Win.Ribbon.RibbonComboBox"; }
        }

        public bool IsRibbonQatGroupButton
        {
            get { return Proxy.GetTypeIdentity().FullName == "C1.Win.Ribbon.RibbonQatGroupButton"; }
        }

        public RibbonGroupAspect InnerGroup
        {
            // Reads the InnerGroup property as an object proxy and wraps it in a group aspect.
            get { return Proxy.GetPropertyValue<ObjectProxy>("InnerGroup").GetAspect<RibbonGroupAspect>(); }
        }

        /// <summary>
        /// Maps the item's type full name to a fixed integer through a switch statement.
        /// RibbonButton, RibbonGalleryItem and any name not listed all give 15. RibbonColorPicker
        /// and RibbonColorPickerItem share 3. For example, a RibbonTrackBar gives 17, while a
        /// subclass of RibbonButton with its own full name falls to the default and also gives 15.
        /// </summary>
        internal int GetIndexByType()
        {
            int index;
            switch (Proxy.GetTypeIdentity().FullName)
            {
                case "C1.Win.Ribbon.RibbonButton":
                default:
                    index = 15;
                    break;
                case "C1.Win.Ribbon.RibbonToggleButton":
                    index = 14;
                    break;
                case "C1.Win.Ribbon.RibbonComboBox":
                    index = 6;
                    break;
                case "C1.Win.Ribbon.RibbonLabel":
                    index = 13;
                    break;
                case "C1.Win.Ribbon.RibbonSplitButton":
                    index = 4;
                    break;
                case "C1.Win.Ribbon.RibbonColorPicker":
                case "C1.Win.Ribbon.RibbonColorPickerItem":
                    index = 3;
                    break;
                case "C1.Win.Ribbon.RibbonGallery":
                    index = 2;
                    break;
                case "C1.Win.Ribbon.RibbonSeparator":
                    index = 8;
                    break;
                case "C1.Win.Ribbon.RibbonTextBox":
                    index = 12;
                    break;
                case "C1.Win.Ribbon.RibbonGalleryItem":
                    index = 15;
                    break;
                case "C1.Win.Ribbon.RibbonCheckBox":
                    index = 11;
                    break;
                case "C1.Win.Ribbon.RibbonDatePicker":
                    index = 5;
                    break;
                case "C1.Win.Ribbon.RibbonDropDownBase":
                    index = 7;
                    break;
                case "C1.Win.Ribbon.RibbonToggleGroup":
                    index = 9;
                    break;
                case "C1.Win.Ribbon.RibbonItemContainer":
                    index = 10;
                    break;
                case "C1.Win.Ribbon.RibbonListItem":
                    index = 1;
                    break;
                case "C1.Win.Ribbon.RibbonProgressBar":
                    index = 16;
                    break;
                case "C1.Win.Ribbon.RibbonTrackBar":
                    index = 17;
                    break;
                case "C1.Win.Ribbon.RibbonNumericBox":
                    index = 18;
                    break;
                case "C1.Win.Ribbon.RibbonTimePicker":
                    index = 19;
                    break;
            }

            return index;
        }

        internal List<RibbonItemAspect> GetItems()
        {
            // The two flags are both false here; GetRightPaneItems sets only the first and
            // GetExtraItems only the second, so each of the three methods asks for a different
            // list.
            var response = Client.SendRequest<GetRibbonItemsResponse>(new GetRibbonItemsRequest(Proxy, false, false));
            if (response.Items == null)
            {
                // A null Items array means the server sent no list, and null is passed on rather
                // than an empty list, so callers must check for it.
                return null;
            }

            // Each returned item is turned back into an object proxy and wrapped in an item
            // aspect, keeping the server's order.
            return response.Items.Select(item => item.ToObjectProxy().GetAspect<RibbonItemAspect>()).ToList();
        }

        internal List<RibbonItemAspect> GetRightPaneItems()
        {
            var response = Client.SendRequest<GetRibbonItemsResponse>(new GetRibbonItemsRequest(Proxy, true, false));
            if (response.Items == null)
            {
                return null;
            }

            return response.Items.Select(item => item.ToObjectProxy().GetAspect<RibbonItemAspect>()).ToList();
        }

        internal List<RibbonItemAspect> GetExtraItems()
        {
            var response = Client.SendRequest<GetRibbonItemsResponse>(new GetRibbonItemsRequest(Proxy, false, true));
            if (response.Items == null)
            {
                return null;
            }

            return response.Items.Select(item => item.ToObjectProxy().GetAspect<RibbonItemAspect>()).ToList();
        }

        /// <summary>
        /// SupportsProxy returns true for every component proxy, so this aspect can be attached to
        /// any component, Ribbon item or not.
        /// </summary>
        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ComponentProxy>.Factory<RibbonItemAspect>
        {
            protected override RibbonItemAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new RibbonItemAspect(proxy);
            }

            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                return true;
            }
        }
    }
}
