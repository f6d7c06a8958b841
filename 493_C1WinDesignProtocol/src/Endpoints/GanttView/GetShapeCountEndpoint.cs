/*
 * Defines the GanttView/GetShapeCount request-response pair, which returns a shape count as an
 * Int32 with no input. Sender.SendRequest always sends the shared Empty request, and the exported
 * endpoint rebuilds requests and responses from readers. The count is written only when it is
 * non-zero and is read back with 0 as the fallback.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class GetShapeCountEndpoint : Endpoint<GetShapeCountRequest, GetShapeCountResponse>
    {
        #region Implementation of Endpoint

        public override String Name
        {
            get { return "GanttView/GetShapeCount"; }
        }

        protected override GetShapeCountRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetShapeCountRequest(reader);
        }

        protected override GetShapeCountResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetShapeCountResponse(reader);
        }

        #endregion

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetShapeCountEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetShapeCountEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// Takes no arguments, because the request is the shared Empty singleton.
            /// </summary>
            public GetShapeCountResponse SendRequest()
            {
                return _requestSender.SendRequest<GetShapeCountRequest, GetShapeCountResponse>
                (
                    _endpoint.Name,
                    GetShapeCountRequest.Empty
                );
            }
        }
    }

    public class GetShapeCountRequest : Request
    {
        /// <summary>
        /// A single shared instance. The private constructor stops other code from creating more
        /// outside the reader path.
        /// </summary>
        public static GetShapeCountRequest Empty { get; } = new GetShapeCountRequest();

        private GetShapeCountRequest()
        {
        }

        public GetShapeCountRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }

    public class GetShapeCountResponse : Response
    {
        public Int32 ShapeCount { get; private set; }

        public GetShapeCountResponse()
        {
        }

        /// <summary>
        /// There is no range check, so a negative count is stored and sent as given.
        /// </summary>
        public GetShapeCountResponse(Int32 shapeCount)
        {
            ShapeCount = shapeCount;
        }

        public GetShapeCountResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The fallback 0 matches the default that WriteProperties leaves out, so a count of 0
            // reads back as 0. For example, ShapeCount 0 sends no key, and ShapeCount 5 sends 5.
            ShapeCount = reader.ReadInt32OrDefault("ShapeCount", 0);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Changing this default without changing the one in ReadProperties would break the
            // round-trip of 0.
            writer.WriteIfNotDefault("ShapeCount", ShapeCount, 0);
        }
    }
}
