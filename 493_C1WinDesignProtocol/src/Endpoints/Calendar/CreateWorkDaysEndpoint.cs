using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    ///<summary>
    ///Endpoint for Calendar/CreateWorkDays message.
    ///</summary>
    [Shared]
    [ExportEndpoint]
    public class CreateWorkDaysEndpoint : Endpoint<CreateWorkDaysRequest, CreateWorkDaysResponse>
    {

        ///<summary>
        ///This method implements <see cref="Endpoint{TRequest, TResponse}.Name"/> method.
        ///</summary>
        public override string Name => "Calendar/CreateWorkDays";

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateRequest(IDataPipeReader)"/> method.
		///</summary>
		protected override CreateWorkDaysRequest CreateRequest(IDataPipeReader reader) =>
            new CreateWorkDaysRequest(reader);

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateResponse(IDataPipeReader)"/> method.
		///</summary>
		protected override CreateWorkDaysResponse CreateResponse(IDataPipeReader reader) =>
            new CreateWorkDaysResponse(reader);


        ///<summary>
        ///Provides a typed <see cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/> for Calendar/CreateWorkDays Requests.
        ///</summary>
        public Sender GetSender(IRequestSender requestSender) =>
            new Sender(this, requestSender);

        ///<summary>
        ///A typed sender for Calendar/CreateWorkDays Requests.
        ///</summary>
        public readonly struct Sender
        {
            /// <summary>
            /// These fields hold the message name source and the transport, fixed at construction.
            /// </summary>
            private readonly CreateWorkDaysEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            ///<summary>
            ///This constructor is provided for internal use only. Other usages are not supported.
            ///</summary>
            public Sender(CreateWorkDaysEndpoint endpoint, IRequestSender requestSender)
            {
                // The checks run once here so that SendRequest needs none.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            ///<inheritdoc cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/>
            public CreateWorkDaysResponse SendRequest(object component, int[] checkedIndices)
            {
                // The index array must not be null, because the request constructor rejects it. An
                // empty array is accepted and sent as zero elements.
                return _requestSender.SendRequest<CreateWorkDaysRequest, CreateWorkDaysResponse>(
                    _endpoint.Name, new CreateWorkDaysRequest(component, checkedIndices));
            }
        }
    }
}
