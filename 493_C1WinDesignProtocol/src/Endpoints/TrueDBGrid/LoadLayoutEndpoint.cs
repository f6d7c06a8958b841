using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    ///<summary>
    ///Endpoint for TrueDBGrid/LoadLayout message.
    ///</summary>
    [Shared]
    [ExportEndpoint]
    public class LoadLayoutEndpoint : Endpoint<LoadLayoutRequest, LoadLayoutResponse>
    {

        ///<summary>
        ///This method implements <see cref="Endpoint{TRequest, TResponse}.Name"/> method.
        ///</summary>
        public override string Name => "TrueDBGrid/LoadLayout";

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateRequest(IDataPipeReader)"/> method.
		///</summary>
		protected override LoadLayoutRequest CreateRequest(IDataPipeReader reader) =>
            new LoadLayoutRequest(reader);

		///<summary>
		///This method implements <see cref="Endpoint{TRequest, TResponse}.CreateResponse(IDataPipeReader)"/> method.
		///</summary>
		protected override LoadLayoutResponse CreateResponse(IDataPipeReader reader) =>
            new LoadLayoutResponse(reader);


        ///<summary>
        ///Provides a typed <see cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/> for TrueDBGrid/LoadLayout Requests.
        ///</summary>
        public Sender GetSender(IRequestSender requestSender) =>
            new Sender(this, requestSender);

        ///<summary>
        ///A typed sender for TrueDBGrid/LoadLayout Requests.
        ///</summary>
        public readonly struct Sender
        {
            /// <summary>
            /// These fields hold the message name source and the transport, fixed at construction.
            /// </summary>
            private readonly LoadLayoutEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            ///<summary>
            ///This constructor is provided for internal use only. Other usages are not supported.
            ///</summary>
            public Sender(LoadLayoutEndpoint endpoint, IRequestSender requestSender)
            {
                // The checks run once here so that SendRequest needs none.
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            ///<inheritdoc cref="Endpoint{TRequest, TResponse}.SendRequest(object)"/>
            public LoadLayoutResponse SendRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
            {
                // The component and file name are validated by the request constructor. The dialog
                // result is passed through unchecked.
                return _requestSender.SendRequest<LoadLayoutRequest, LoadLayoutResponse>(
                    _endpoint.Name, new LoadLayoutRequest(component, fileName, dialogResult));
            }
        }
    }
}
