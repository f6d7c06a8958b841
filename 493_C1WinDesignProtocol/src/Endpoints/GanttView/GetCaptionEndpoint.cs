/*
 * Defines the GanttView/GetCaption request-response pair, which asks for a caption text given a
 * scale tier object, a format string and a date. The Sender struct from GetSender builds the
 * request and sends it under the endpoint's Name, and the exported endpoint rebuilds requests and
 * responses from readers. The request uses three encodings: an object for the tier, a string for
 * the format and a DateTime that is omitted when it equals its default.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class GetCaptionEndpoint : Endpoint<GetCaptionRequest, GetCaptionResponse>
    {
        #region Implementation of Endpoint

        public override String Name
        {
            get { return "GanttView/GetCaption"; }
        }

        protected override GetCaptionRequest CreateRequest(IDataPipeReader reader)
        {
            return new GetCaptionRequest(reader);
        }

        protected override GetCaptionResponse CreateResponse(IDataPipeReader reader)
        {
            return new GetCaptionResponse(reader);
        }

        #endregion

        public Sender GetSender(IRequestSender requestSender)
        {
            return new Sender(this, requestSender);
        }

        public struct Sender
        {
            private readonly GetCaptionEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(GetCaptionEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException("endpoint");
                _requestSender = requestSender ?? throw new ArgumentNullException("requestSender");
            }

            /// <summary>
            /// A null scaleTier or format throws from the request constructor. The date has no
            /// check, since a DateTime can't be null.
            /// </summary>
            public GetCaptionResponse SendRequest(Object scaleTier, String format, DateTime date)
            {
                return _requestSender.SendRequest<GetCaptionRequest, GetCaptionResponse>
                (
                    _endpoint.Name,
                    new GetCaptionRequest(scaleTier, format, date)
                );
            }
        }
    }

    public class GetCaptionRequest : Request
    {
        public Object ScaleTier { get; private set; }

        public String Format { get; private set; }

        public DateTime Date { get; private set; }

        public GetCaptionRequest()
        {
        }

        public GetCaptionRequest(Object scaleTier, String format, DateTime date)
        {
            ScaleTier = scaleTier ?? throw new ArgumentNullException("scaleTier");
            Format = format ?? throw new ArgumentNullException("format");
            // Any date is accepted, including default(DateTime).
            Date = date;
        }

        public GetCaptionRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ScaleTier goes as a plain object, unlike Format and Date, which use typed calls.
            ScaleTier = reader.ReadObject("ScaleTier");
            Format = reader.ReadString("Format");
            // When the writer has left Date out because it was default, this returns default, so
            // default(DateTime) round-trips unchanged.
            Date = reader.ReadDateTimeOrDefault("Date", default);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("ScaleTier", ScaleTier);
            writer.Write("Format", Format);
            // Date is written only when it differs from default. The reader's fallback must stay
            // the same value, or an omitted date would read back differently.
            writer.WriteIfNotDefault("Date", Date, default);
        }
    }

    public class GetCaptionResponse : Response
    {
        public String Caption { get; private set; }

        public GetCaptionResponse()
        {
        }

        /// <summary>
        /// Rejects null, so a caption built through this constructor is never null.
        /// </summary>
        public GetCaptionResponse(String caption)
        {
            Caption = caption ?? throw new ArgumentNullException("caption");
        }

        public GetCaptionResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Caption = reader.ReadString("Caption");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("Caption", Caption);
        }
    }
}
