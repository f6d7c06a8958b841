/*
 * Declares the endpoint that asks for the theme names of an object instance. GetSender binds an
 * IRequestSender. SendRequest wraps the instance in a GetThemeNamesRequest and sends it under
 * Name. The reply, a GetThemeNamesResponse, carries the built-in and user theme names together
 * with four strings: a no-theme name, a default name and two captions.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Themes
{
    [System.Composition.Shared]
    [ExportEndpoint]
    public class GetThemeNamesEndpoint : Endpoint<GetThemeNamesRequest, GetThemeNamesResponse>
    {
        /// <summary>
        /// SendRequest uses this string to address each request.
        /// </summary>
        public override string Name => "Themes/GetThemeNames";

        protected override GetThemeNamesRequest CreateRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetThemeNamesRequest(reader);

        protected override GetThemeNamesResponse CreateResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) => new GetThemeNamesResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        public struct Sender
        {
            private readonly GetThemeNamesEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetThemeNamesEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new System.ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new System.ArgumentNullException(nameof(requestSender));
            }

            public GetThemeNamesResponse SendRequest(object instance)
            {
                // A null instance throws ArgumentNullException from the request constructor before
                // sending.
                return _requestSender.SendRequest<GetThemeNamesRequest, GetThemeNamesResponse>(_endpoint.Name, new GetThemeNamesRequest(instance));
            }
        }
    }
}
