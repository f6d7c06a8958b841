/*
 * Defines the "Ribbon/IsItemEquals" endpoint, which sends two objects and gets back a boolean
 * response. It is exported as one shared instance, and its Create overrides rebuild the request
 * and response from a pipe reader. GetSender lets a caller bind an IRequestSender and compare two
 * items in one call.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    [Shared]
    [ExportEndpoint]
    public class IsItemEqualsEndpoint : Endpoint<IsItemEqualsRequest, IsItemEqualsResponse>
    {
        public override string Name => "Ribbon/IsItemEquals";

        protected override IsItemEqualsRequest CreateRequest(IDataPipeReader reader)
        {
            return new IsItemEqualsRequest(reader);
        }

        protected override IsItemEqualsResponse CreateResponse(IDataPipeReader reader)
        {
            return new IsItemEqualsResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly IsItemEqualsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(IsItemEqualsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The request constructor checks both arguments for null, so a null in either throws
            /// before anything is sent. The argument order is kept as Instance, then Instance2.
            /// </summary>
            public IsItemEqualsResponse SendRequest(object instance, object instance2)
            {
                return _requestSender.SendRequest<IsItemEqualsRequest, IsItemEqualsResponse>(_endpoint.Name, new IsItemEqualsRequest(instance, instance2));
            }
        }
    }
}
