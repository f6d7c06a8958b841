/*
 * Defines the "FlexGrid/BandEditorModel" messages, which fetch in one round trip the data a band
 * editor needs for a given instance. The request carries only that instance. The response bundles
 * three payloads: the current bands, a BandLocalizationStrings object and an array of GridColumn.
 * Each payload uses a different data pipe call: a plain object array, a single nested data pipe
 * object, and an array of nested data pipe objects. The Sender sends the request under the
 * endpoint's Name, and CreateRequest and CreateResponse rebuild both messages from a reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>
    /// With [Shared], the container keeps one instance of this endpoint; [ExportEndpoint] makes it
    /// discoverable.
    /// </summary>
    [Shared]
    [ExportEndpoint]
    public class BandEditorModelEndpoint : Endpoint<BandEditorModelRequest, BandEditorModelResponse>
    {
        /// <summary>
        /// This is the route string the Sender attaches to each request.
        /// </summary>
        public override string Name => "FlexGrid/BandEditorModel";

        protected override BandEditorModelRequest CreateRequest(IDataPipeReader reader)
        {
            return new BandEditorModelRequest(reader);
        }

        protected override BandEditorModelResponse CreateResponse(IDataPipeReader reader)
        {
            return new BandEditorModelResponse(reader);
        }

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Holds the endpoint and the request sender so that SendRequest needs only the instance.
        /// Both are checked for null when the Sender is constructed.
        /// </summary>
        public struct Sender
        {
            private readonly BandEditorModelEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(BandEditorModelEndpoint endpoint, IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// For example, SendRequest(grid) wraps grid in a BandEditorModelRequest and sends it
            /// under "FlexGrid/BandEditorModel". A null grid throws before the send.
            /// </summary>
            public BandEditorModelResponse SendRequest(object instance)
            {
                return _requestSender.SendRequest<BandEditorModelRequest, BandEditorModelResponse>(
                    _endpoint.Name,
                    new BandEditorModelRequest(instance));
            }
        }
    }

    public class BandEditorModelRequest : Request
    {
        public object Instance { get; private set; }

        /// <summary>
        /// Instance stays null here; only the reader path fills it.
        /// </summary>
        public BandEditorModelRequest()
        {
        }

        public BandEditorModelRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public BandEditorModelRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }

    public class BandEditorModelResponse : Response
    {
        /// <summary>
        /// Each element crosses the pipe as a plain object through WriteObject and ReadObject,
        /// unlike GridColumns, which travel as typed data pipe objects.
        /// </summary>
        public object[] Bands { get; private set; }

        public BandLocalizationStrings LocalizationStrings { get; private set; }

        public GridColumn[] GridColumns { get; private set; }

        public BandEditorModelResponse()
        {
        }

        /// <summary>
        /// All three arguments are checked for null in order. Empty arrays pass, because only null
        /// is rejected.
        /// </summary>
        public BandEditorModelResponse(object[] bands, BandLocalizationStrings localizationStrings, GridColumn[] gridColumns)
        {
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
            LocalizationStrings = localizationStrings ?? throw new ArgumentNullException(nameof(localizationStrings));
            GridColumns = gridColumns ?? throw new ArgumentNullException(nameof(gridColumns));
        }

        public BandEditorModelResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// <summary>
        /// The fields must be read in the same order and under the same names that WriteProperties
        /// writes them: Bands, then LocalizationStrings, then GridColumns.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The lambda reads each array element with ReadObject, mirroring the WriteObject
            // lambda in WriteProperties.
            Bands = reader.ReadArray(nameof(Bands), (r) => r.ReadObject());
            // The localization strings are rebuilt as a typed nested object, not as a plain
            // object.
            LocalizationStrings = reader.ReadDataPipeObject<BandLocalizationStrings>(nameof(LocalizationStrings));
            GridColumns = reader.ReadDataPipeObjectArray<GridColumn>(nameof(GridColumns));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray(nameof(Bands), Bands, (w, v) => w.WriteObject(v));
            writer.WriteDataPipeObject(nameof(LocalizationStrings), LocalizationStrings);
            writer.WriteDataPipeObjectArray(nameof(GridColumns), GridColumns);
        }
    }
}
