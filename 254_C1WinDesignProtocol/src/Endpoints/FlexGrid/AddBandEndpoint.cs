/*
 * Declares the "FlexGrid/AddBand" endpoint of the designer protocol, which pairs AddBandRequest
 * with AddBandResponse. When a message arrives, the endpoint rebuilds it from an IDataPipeReader.
 * Its nested Sender builds a request from plain arguments, sends it under the endpoint's Name
 * through an IRequestSender, and returns the typed response.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>
    /// [Shared] has the composition container hand out a single instance, and [ExportEndpoint]
    /// exports that instance so the protocol can discover the endpoint.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class AddBandEndpoint : Endpoint<AddBandRequest, AddBandResponse>
    {
        public override string Name => "FlexGrid/AddBand";

        protected override AddBandRequest CreateRequest(IDataPipeReader reader)
        {
            return new AddBandRequest(reader);
        }

        protected override AddBandResponse CreateResponse(IDataPipeReader reader)
        {
            return new AddBandResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        #region Sender

        /// <summary>
        /// Sender is a struct holding two readonly references, so each GetSender call makes a cheap
        /// value, and every copy shares the same endpoint and request sender.
        /// </summary>
        public struct Sender
        {
            private readonly AddBandEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(AddBandEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public AddBandResponse SendRequest(object[] bands, string name, string caption, object parent = null, object child = null)
            {
                return _requestSender.SendRequest<AddBandRequest, AddBandResponse>(_endpoint.Name, new AddBandRequest(bands, name, caption, parent, child));
            }
        }

        #endregion Sender
    }
}
