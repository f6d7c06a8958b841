/*
 * Defines the GanttView/GetUnitsName request-response pair: the caller sends a scale tier as an
 * object and receives a units name string. The Sender struct from GetSender wraps a request sender
 * and addresses the call by the endpoint's Name, and the exported endpoint rebuilds requests and
 * responses from readers. Null is rejected both for the tier in the request's value constructor
 * and for the name in the response's value constructor.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class GetUnitsNameEndpoint : Endpoint<GetUnitsNameRequest, GetUnitsNameResponse>
    {
        #region Implementation of Endpoint

        public override String Name
        {
            get { return "GanttView/GetUnitsName"; }
        }

        protected override GetUnitsNameRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetUnitsNameRequest(reader);
        }

        protected override GetUnitsNameResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetUnitsNameResponse(reader);
        }

        #endregion

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetUnitsNameEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetUnitsNameEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// A null scaleTier throws ArgumentNullException from the request constructor before
            /// anything is sent.
            /// </summary>
            public GetUnitsNameResponse SendRequest(Object scaleTier)
            {
                return _requestSender.SendRequest<GetUnitsNameRequest, GetUnitsNameResponse>
                (
                    _endpoint.Name,
                    new GetUnitsNameRequest(scaleTier)
                );
            }
        }
    }

    public class GetUnitsNameRequest : Request
    {
        public Object ScaleTier { get; private set; }

        /// <summary>
        /// Leaves ScaleTier null. It is set only by the value constructor or by ReadProperties.
        /// </summary>
        public GetUnitsNameRequest()
        {
        }

        public GetUnitsNameRequest(Object scaleTier)
        {
            ScaleTier = scaleTier ?? throw new ArgumentNullException("scaleTier");
        }

        public GetUnitsNameRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The tier travels as a plain object under the key ScaleTier, which must match
            // WriteProperties.
            ScaleTier = reader.ReadObject("ScaleTier");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("ScaleTier", ScaleTier);
        }
    }

    public class GetUnitsNameResponse : Response
    {
        public String UnitsName { get; private set; }

        public GetUnitsNameResponse()
        {
        }

        public GetUnitsNameResponse(String unitsName)
        {
            // Rejects null, so a response built here always carries a name.
            UnitsName = unitsName ?? throw new ArgumentNullException("unitsName");
        }

        public GetUnitsNameResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Read as a string under the key UnitsName, which must stay identical to the key in
            // WriteProperties.
            UnitsName = reader.ReadString("UnitsName");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("UnitsName", UnitsName);
        }
    }
}
