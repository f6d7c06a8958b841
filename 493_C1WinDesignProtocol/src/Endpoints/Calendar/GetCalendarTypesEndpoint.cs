using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    ///<summary>
    ///Endpoint for Calendar/GetCalendarTypes message.
    ///</summary>
    [Shared]
    [ExportEndpoint]
    public class GetCalendarTypesEndpoint : Endpoint<GetCalendarTypesRequest, GetCalendarTypesResponse>
    {

        ///<summary>
        ///This method implements <see cref="Endpoint{TRequest, TResponse}.Name"/> method.
        ///</summary>
        public override string Name => "Calendar/GetCalendarTypes";

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateRequest(IDataPipeReader)"/> method.
		///</summary>
		protected override GetCalendarTypesRequest CreateRequest(IDataPipeReader reader) =>
            new GetCalendarTypesRequest(reader);

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateResponse(IDataPipeReader)"/> method.
		///</summary>
		protected override GetCalendarTypesResponse CreateResponse(IDataPipeReader reader) =>
            new GetCalendarTypesResponse(reader);


        ///<summary>
        ///Provides a typed <see cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/> for Calendar/GetCalendarTypes Requests.
        ///</summary>
        public Sender GetSender(IRequestSender requestSender) =>
            new Sender(this, requestSender);

        ///<summary>
        ///A typed sender for Calendar/GetCalendarTypes Requests.
        ///</summary>
        public readonly struct Sender
        {
            /// <summary>
            /// These fields hold the message name source and the transport, fixed at construction.
            /// </summary>
            private readonly GetCalendarTypesEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            ///<summary>
            ///This constructor is provided for internal use only. Other usages are not supported.
            ///</summary>
            public Sender(GetCalendarTypesEndpoint endpoint, IRequestSender requestSender)
            {
                // The checks run once here so that SendRequest needs none.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            ///<inheritdoc cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/>
            public GetCalendarTypesResponse SendRequest(object component, object value)
            {
                // The request constructor rejects a null component or value before anything is
                // sent.
                return _requestSender.SendRequest<GetCalendarTypesRequest, GetCalendarTypesResponse>(
                    _endpoint.Name, new GetCalendarTypesRequest(component, value));
            }
        }
    }
}
