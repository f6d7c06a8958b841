/*
 * Defines the "ExpressionEditor/ResetCategories" endpoint, which sends one instance object and
 * gets back an empty ResetCategoriesResponse. The endpoint's Sender wraps the instance in a
 * ResetCategoriesRequest and sends it under the endpoint Name. The request carries the instance
 * through WriteObject and ReadObject under the key "Instance".
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;


namespace C1.Win.Design.Protocol.Endpoints.ExpressionEditor
{
    [Shared]
    [ExportEndpoint]
    public class ResetCategoriesEndpoint : Endpoint<
        ResetCategoriesRequest,
        ResetCategoriesResponse>
    {
        public override string Name => "ExpressionEditor/ResetCategories";
        
        protected override ResetCategoriesRequest CreateRequest(IDataPipeReader reader)
            => new ResetCategoriesRequest(reader);
        
        protected override ResetCategoriesResponse CreateResponse(IDataPipeReader reader)
            => new ResetCategoriesResponse(reader);

        public Sender GetSender(IRequestSender requestSender)
            => new Sender(this, requestSender);
        
        public readonly struct Sender
        {
            private readonly ResetCategoriesEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(ResetCategoriesEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// A null instance throws ArgumentNullException in the request constructor, so nothing
            /// is sent.
            /// </summary>
            public ResetCategoriesResponse SendRequest(object instance)
                => _requestSender.SendRequest<ResetCategoriesRequest, ResetCategoriesResponse>(_endpoint.Name, new ResetCategoriesRequest(instance));
        }
    }

    public class ResetCategoriesRequest : Request
    {
        public object Instance { get; private set; }

        public ResetCategoriesRequest()
        {
        }
        
        public ResetCategoriesRequest(
            object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public ResetCategoriesRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key "Instance" must match the one in WriteProperties. ReadObject pairs with
            // WriteObject because the value is typed as object.
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
    }

    /// <summary>
    /// The reply has no properties, so its read and write overrides are empty and only its arrival
    /// signals completion to the caller.
    /// </summary>
    public class ResetCategoriesResponse : Response
    {
        private ResetCategoriesResponse()
        {
        }
        
        public ResetCategoriesResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
        
        /// <summary>
        /// A single shared instance, possible because the response holds no state. The private
        /// constructor leaves this and the reader constructor as the only ways to get one.
        /// </summary>
        public static ResetCategoriesResponse Empty { get; } = new ResetCategoriesResponse();
    }
}
