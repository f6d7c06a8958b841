using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    ///<summary>
    ///Endpoint for Command/DeleteLink message.
    ///</summary>
    [Shared]
    [ExportEndpoint]
    public class DeleteLinkEndpoint : Endpoint<DeleteLinkRequest, DeleteLinkResponse>
    {

        ///<summary>
        ///This method implements <see cref="Endpoint{TRequest, TResponse}.Name"/> method.
        ///</summary>
        public override string Name => "Command/DeleteLink";

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateRequest(IDataPipeReader)"/> method.
		///</summary>
		protected override DeleteLinkRequest CreateRequest(IDataPipeReader reader) =>
            new DeleteLinkRequest(reader);

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateResponse(IDataPipeReader)"/> method.
		///</summary>
		protected override DeleteLinkResponse CreateResponse(IDataPipeReader reader) =>
            new DeleteLinkResponse(reader);


        ///<summary>
        ///Provides a typed <see cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/> for Command/DeleteLink Requests.
        ///</summary>
        public Sender GetSender(IRequestSender requestSender) =>
            new Sender(this, requestSender);

        ///<summary>
        ///A typed sender for Command/DeleteLink Requests.
        ///</summary>
        public readonly struct Sender
        {
            /// <summary>
            /// The endpoint supplies the message name and the request sender carries the message.
            /// Both are fixed at construction.
            /// </summary>
            private readonly DeleteLinkEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            ///<summary>
            ///This constructor is provided for internal use only. Other usages are not supported.
            ///</summary>
            public Sender(DeleteLinkEndpoint endpoint, IRequestSender requestSender)
            {
                // Both dependencies are checked once here, so SendRequest can use them without
                // further null checks.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            ///<inheritdoc cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/>
            public DeleteLinkResponse SendRequest(object instance)
            {
                // The call is routed by the endpoint's Name. The response is built through this
                // endpoint's CreateResponse, which only reads an empty message.
                return _requestSender.SendRequest<DeleteLinkRequest, DeleteLinkResponse>(
                    _endpoint.Name, new DeleteLinkRequest(instance));
            }
        }
    }
}
