/*
 * Defines the GanttView/GetNullableDateEditUIStrings request-response pair, which fetches two
 * display strings, DefaultCheck and Time, with no input. The request has no properties, so
 * Sender.SendRequest reuses the shared Empty instance rather than building a new one per call. The
 * exported endpoint rebuilds both messages from readers, and the response carries the two strings
 * under keys named like its properties.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class GetNullableDateEditUIStringsEndpoint : Endpoint<GetNullableDateEditUIStringsRequest, GetNullableDateEditUIStringsResponse>
    {
        #region Implementation of Endpoint

        public override String Name
        {
            get { return "GanttView/GetNullableDateEditUIStrings"; }
        }

        protected override GetNullableDateEditUIStringsRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetNullableDateEditUIStringsRequest(reader);
        }

        protected override GetNullableDateEditUIStringsResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetNullableDateEditUIStringsResponse(reader);
        }

        #endregion

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetNullableDateEditUIStringsEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetNullableDateEditUIStringsEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            public GetNullableDateEditUIStringsResponse SendRequest()
            {
                // Every call sends the same Empty instance, which works only because the request
                // has no state that could vary between calls.
                return _requestSender.SendRequest<GetNullableDateEditUIStringsRequest, GetNullableDateEditUIStringsResponse>
                (
                    _endpoint.Name,
                    GetNullableDateEditUIStringsRequest.Empty
                );
            }
        }
    }

    public class GetNullableDateEditUIStringsRequest : Request
    {
        /// <summary>
        /// This single instance is created by the static initializer. With the constructor private,
        /// it is the only instance made outside the reader path.
        /// </summary>
        public static GetNullableDateEditUIStringsRequest Empty { get; } = new GetNullableDateEditUIStringsRequest();

        /// <summary>
        /// Private, so code outside the class gets a request only through Empty or the reader
        /// constructor.
        /// </summary>
        private GetNullableDateEditUIStringsRequest()
        {
        }

        public GetNullableDateEditUIStringsRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// There is nothing to read or write, since the request carries no data. Both overrides
        /// stay empty to satisfy Request.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }
    }

    public class GetNullableDateEditUIStringsResponse : Response
    {
        public String DefaultCheck { get; private set; }
        public String Time { get; private set; }

        public GetNullableDateEditUIStringsResponse()
        {
        }

        /// <summary>
        /// Both strings are required; null for either one throws ArgumentNullException.
        /// </summary>
        public GetNullableDateEditUIStringsResponse(String defaultCheck, String time)
        {
            DefaultCheck = defaultCheck ?? throw new ArgumentNullException("defaultCheck");
            Time = time ?? throw new ArgumentNullException("time");
        }

        public GetNullableDateEditUIStringsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // These keys must match those in WriteProperties, or the strings will not arrive.
            DefaultCheck = reader.ReadString("DefaultCheck");
            Time = reader.ReadString("Time");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("DefaultCheck", DefaultCheck);
            writer.Write("Time", Time);
        }
    }
}
