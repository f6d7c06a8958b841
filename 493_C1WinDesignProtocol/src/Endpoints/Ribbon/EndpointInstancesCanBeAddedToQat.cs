/*
 * Defines the "Ribbon/CanBeAddedToQat" exchange, which returns a single boolean for one object. A
 * caller gets a Sender from the endpoint. The Sender wraps the object in a CanBeAddedToQatRequest,
 * sends it through IRequestSender under the endpoint's Name, and gets back a
 * CanBeAddedToQatResponse. CreateRequest and CreateResponse rebuild both messages from the data
 * pipe through their reader constructors. The answer is written only when true, so the receiver
 * reads a missing key as false.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class CanBeAddedToQatEndpoint : Endpoint<CanBeAddedToQatRequest, CanBeAddedToQatResponse>
    {
        public override string Name
        {
            // Sender sends this string as the request's address; renaming it changes which
            // endpoint the request goes to.
            get { return "Ribbon/CanBeAddedToQat"; }
        }

        protected override CanBeAddedToQatRequest CreateRequest(IDataPipeReader reader)
        {
            return new CanBeAddedToQatRequest(reader);
        }

        protected override CanBeAddedToQatResponse CreateResponse(IDataPipeReader reader)
        {
            return new CanBeAddedToQatResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        /// <summary>
        /// The constructor throws ArgumentNullException when either the endpoint or the request
        /// sender is null.
        /// </summary>
        public struct Sender
        {
            private readonly CanBeAddedToQatEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(CanBeAddedToQatEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public CanBeAddedToQatResponse SendRequest(object instance)
            {
                // The request constructor rejects a null instance before anything is sent.
                return _requestSender.SendRequest<CanBeAddedToQatRequest, CanBeAddedToQatResponse>(_endpoint.Name, new CanBeAddedToQatRequest(instance));
            }
        }
    }
    public class CanBeAddedToQatRequest : Request
    {
        public object Instance { get; private set; }

        public CanBeAddedToQatRequest()
        {
        }

        public CanBeAddedToQatRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public CanBeAddedToQatRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
    }

    public class CanBeAddedToQatResponse : Response
    {
        /// <summary>
        /// Defaults to false, both from the parameterless constructor and when the key is missing
        /// on read.
        /// </summary>
        public bool CanBeAddedToQat { get; private set; }

        public CanBeAddedToQatResponse()
        {
        }

        public CanBeAddedToQatResponse(bool canBeAddedToQat)
        {
            CanBeAddedToQat = canBeAddedToQat;
        }

        public CanBeAddedToQatResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Pairs with WriteIfNotFalse below: true is written and read back as true; false
            // writes no key and reads back as false.
            CanBeAddedToQat = reader.ReadBooleanOrFalse("CanBeAddedToQat");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotFalse("CanBeAddedToQat", CanBeAddedToQat);
        }
    }
}
