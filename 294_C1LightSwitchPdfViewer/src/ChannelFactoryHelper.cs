/*
 * Builds a typed WCF client channel for a given binding and endpoint address. If the binding is a
 * custom binding that holds a transport element, it is first swapped for a new custom binding of
 * binary message encoding over HTTP transport, and then the channel factory creates the channel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ServiceModel;
using System.ServiceModel.Channels;
 
namespace C1.LightSwitch.PdfViewer
{
    internal class ChannelFactoryHelper<TChannel> where TChannel : class
    {
        public static TChannel CreateChannel(Binding b, EndpointAddress ep)
        {
            // create channel factory
            ChannelFactory<TChannel> factory = new ChannelFactory<TChannel>();
            factory.Endpoint.Binding = b;
            factory.Endpoint.Address = ep;

            // replace the transport of a custom binding with binary encoding over HTTP
            if (factory.Endpoint.Binding is CustomBinding)
            {
                // get source binding element
                CustomBinding cb = (CustomBinding)factory.Endpoint.Binding;
                // The loop walks cb, the original binding's elements, so replacing the endpoint's
                // binding inside it does not change the collection being enumerated.
                foreach (BindingElement be in cb.Elements)
                {
                    TransportBindingElement tbe = be as TransportBindingElement;
                    if (tbe != null)
                    {
                        // replace binding
                        factory.Endpoint.Binding = new CustomBinding(
                            new BinaryMessageEncodingBindingElement(),
                            new HttpTransportBindingElement());
                    }
                }
            }

            // done
            return factory.CreateChannel();
        }
    }
}
