/*
 * Carries a work-days query across the design-tools data pipe under the route name
 * Calendar/GetWorkDays. On receipt, the two Create methods rebuild the request and the response
 * from a data pipe reader. On the sending side, the nested Sender pairs this endpoint with an
 * IRequestSender, so a caller passes a component and a value and gets back a deserialized
 * GetWorkDaysResponse.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    [Shared, ExportEndpoint]
    public class GetWorkDaysEndpoint : Endpoint<GetWorkDaysRequest, GetWorkDaysResponse>
    {
        /// <summary>
        /// SendRequest passes this string as the route, so changing it changes which handler the
        /// call reaches.
        /// </summary>
        public override string Name => "Calendar/GetWorkDays";

        protected override GetWorkDaysRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetWorkDaysRequest(reader);
        }

        protected override GetWorkDaysResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetWorkDaysResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetWorkDaysEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetWorkDaysEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            public GetWorkDaysResponse SendRequest(object component, object value)
            {
                // The request is built before sending, so a null component or value throws
                // ArgumentNullException before anything leaves this process.
                return _requestSender.SendRequest<GetWorkDaysRequest, GetWorkDaysResponse>(_endpoint.Name, new GetWorkDaysRequest(component, value));
            }
        }
    }
}
