/*
 * Defines the "ExpressionEditor/GetExpressionItemCategoriesCollectionEditorStrings" endpoint, a
 * request with no arguments that returns two strings, ResetCategoriesText and FormText. Sender
 * sends the shared Empty request, so callers pass nothing. The response serializes both strings
 * through paired WriteProperties and ReadProperties overrides, and CreateRequest and
 * CreateResponse rebuild either message from a data pipe reader.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;


namespace C1.Win.Design.Protocol.Endpoints.ExpressionEditor
{
    [Shared]
    [ExportEndpoint]
    public class GetExpressionItemCategoriesCollectionEditorStringsEndpoint : Endpoint<
        GetExpressionItemCategoriesCollectionEditorStringsRequest,
        GetExpressionItemCategoriesCollectionEditorStringsResponse>
    {
        public override string Name => "ExpressionEditor/GetExpressionItemCategoriesCollectionEditorStrings";
        
        protected override GetExpressionItemCategoriesCollectionEditorStringsRequest CreateRequest(IDataPipeReader reader)
            => new GetExpressionItemCategoriesCollectionEditorStringsRequest(reader);
        
        protected override GetExpressionItemCategoriesCollectionEditorStringsResponse CreateResponse(IDataPipeReader reader)
            => new GetExpressionItemCategoriesCollectionEditorStringsResponse(reader);

        public Sender GetSender(IRequestSender requestSender)
            => new Sender(this, requestSender);
        
        public readonly struct Sender
        {
            private readonly GetExpressionItemCategoriesCollectionEditorStringsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetExpressionItemCategoriesCollectionEditorStringsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Reuses the one Empty request on every call instead of allocating a new one. This
            /// works because the request has no properties that could change.
            /// </summary>
            public GetExpressionItemCategoriesCollectionEditorStringsResponse SendRequest()
                => _requestSender.SendRequest<GetExpressionItemCategoriesCollectionEditorStringsRequest, GetExpressionItemCategoriesCollectionEditorStringsResponse>(_endpoint.Name, GetExpressionItemCategoriesCollectionEditorStringsRequest.Empty);
        }
    }

    public class GetExpressionItemCategoriesCollectionEditorStringsRequest : Request
    {
        /// <summary>
        /// The constructor is private, so instances come only from Empty or the reader constructor.
        /// </summary>
        private GetExpressionItemCategoriesCollectionEditorStringsRequest()
        {
        }
        
        public GetExpressionItemCategoriesCollectionEditorStringsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        /// <summary>
        /// The request has no fields, so nothing is read here and nothing is written below.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
        
        public static GetExpressionItemCategoriesCollectionEditorStringsRequest Empty { get; } = new GetExpressionItemCategoriesCollectionEditorStringsRequest();
    }

    public class GetExpressionItemCategoriesCollectionEditorStringsResponse : Response
    {
        public System.String ResetCategoriesText { get; private set; }
        
        public System.String FormText { get; private set; }

        /// <summary>
        /// Leaves both strings null. Only the two-argument and reader constructors fill them.
        /// </summary>
        public GetExpressionItemCategoriesCollectionEditorStringsResponse()
        {
        }
        
        public GetExpressionItemCategoriesCollectionEditorStringsResponse(
            System.String resetCategoriesText,
            System.String formText)
        {
            // Both strings are required, and either one being null throws ArgumentNullException.
            ResetCategoriesText = resetCategoriesText ?? throw new ArgumentNullException(nameof(resetCategoriesText));
            FormText = formText ?? throw new ArgumentNullException(nameof(formText));
        }

        public GetExpressionItemCategoriesCollectionEditorStringsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }
        
        /// <summary>
        /// Plain ReadString, with no default, pairs with the unconditional Write calls below, so
        /// both fields are expected on the pipe. Key names must match those in WriteProperties.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            ResetCategoriesText = reader.ReadString("ResetCategoriesText");
            FormText = reader.ReadString("FormText");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Unlike the WriteIfNotDefault calls used for optional strings elsewhere, these writes
            // run for every response, whatever the values.
            writer.Write("ResetCategoriesText", ResetCategoriesText);
            writer.Write("FormText", FormText);
        }
    }
}
