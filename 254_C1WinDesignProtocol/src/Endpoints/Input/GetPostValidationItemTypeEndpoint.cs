/*
 * Declares the "Input/GetPostValidationItemType" route: the request carries one object, Instance,
 * and the response returns a string, ItemType. The endpoint is a shared composition export that
 * rebuilds each message from a pipe reader in CreateRequest and CreateResponse. A caller takes a
 * Sender from GetSender, passes the object to SendRequest and reads ItemType from the typed
 * response. Both messages reject null in their value constructors, so a message built through
 * those constructors always has its field set.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Input
{
    [Shared]
    [ExportEndpoint]
    public class GetPostValidationItemTypeEndpoint : Endpoint<GetPostValidationItemTypeRequest, GetPostValidationItemTypeResponse>
    {
        public override string Name => "Input/GetPostValidationItemType";

        protected override GetPostValidationItemTypeRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetPostValidationItemTypeRequest(reader);
        }

        protected override GetPostValidationItemTypeResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetPostValidationItemTypeResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetPostValidationItemTypeEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetPostValidationItemTypeEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// The endpoint's Name supplies the route string, so the request goes out under
            /// "Input/GetPostValidationItemType".
            /// </summary>
            public GetPostValidationItemTypeResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<GetPostValidationItemTypeRequest, GetPostValidationItemTypeResponse>(_endpoint.Name,
                    new GetPostValidationItemTypeRequest(instance));;
            }
        }
    }

    public class GetPostValidationItemTypeRequest : Request
    {
        public object Instance { get; private set; }

        public GetPostValidationItemTypeRequest()
        {
        }

        public GetPostValidationItemTypeRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }
        
        public GetPostValidationItemTypeRequest(IDataPipeReader reader)
            :base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {

            // Reads the object back under "Instance", the key WriteProperties uses; the two
            // strings must stay identical.
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
    }

    public class GetPostValidationItemTypeResponse : Response
    {
        public string ItemType { get; private set; }

        /// <summary>
        /// Leaves ItemType null; only the reader constructor or the string constructor fill it.
        /// </summary>
        public GetPostValidationItemTypeResponse()
        {
        }

        public GetPostValidationItemTypeResponse(string itemType)
        {
            ItemType = itemType ?? throw new ArgumentNullException(nameof(itemType));
        }

        public GetPostValidationItemTypeResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Uses the literal "ItemType" rather than nameof, so renaming the property does not
            // change the key.
            ItemType = reader.ReadString("ItemType");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("ItemType", ItemType);
        }
    }
}
