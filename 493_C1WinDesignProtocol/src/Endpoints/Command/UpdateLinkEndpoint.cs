using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    ///<summary>
    ///Endpoint for Command/UpdateLink message.
    ///</summary>
    [Shared]
    [ExportEndpoint]
    public class UpdateLinkEndpoint : Endpoint<UpdateLinkRequest, UpdateLinkResponse>
    {

        ///<summary>
        ///This method implements <see cref="Endpoint{TRequest, TResponse}.Name"/> method.
        ///</summary>
        public override string Name => "Command/UpdateLink";

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateRequest(IDataPipeReader)"/> method.
		///</summary>
		protected override UpdateLinkRequest CreateRequest(IDataPipeReader reader) =>
            new UpdateLinkRequest(reader);

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateResponse(IDataPipeReader)"/> method.
		///</summary>
		protected override UpdateLinkResponse CreateResponse(IDataPipeReader reader) =>
            new UpdateLinkResponse(reader);


        ///<summary>
        ///Provides a typed <see cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/> for Command/UpdateLink Requests.
        ///</summary>
        public Sender GetSender(IRequestSender requestSender) =>
            new Sender(this, requestSender);

        ///<summary>
        ///A typed sender for Command/UpdateLink Requests.
        ///</summary>
        public readonly struct Sender
        {
            /// <summary>
            /// These fields hold the message name source and the transport. They are fixed when the
            /// sender is created.
            /// </summary>
            private readonly UpdateLinkEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            ///<summary>
            ///This constructor is provided for internal use only. Other usages are not supported.
            ///</summary>
            public Sender(UpdateLinkEndpoint endpoint, IRequestSender requestSender)
            {
                // Both arguments are validated once here, so SendRequest relies on them being
                // non-null.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            ///<inheritdoc cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/>
            public UpdateLinkResponse SendRequest(object instance, string typeName, string name, string text, ImageData image, bool isNew, object existingCommand)
            {
                // All seven arguments go straight into the request constructor. That constructor
                // rejects a null instance, type name, name or text before anything is sent.
                return _requestSender.SendRequest<UpdateLinkRequest, UpdateLinkResponse>(
                    _endpoint.Name, new UpdateLinkRequest(instance, typeName, name, text, image, isNew, existingCommand));
            }
        }
    }
}
