/*
 * Asks the other side to load XML from a file into a component: the request carries the component
 * as a serialized object and the file name as a string, and the reply carries no data. Component
 * and FileName are written in that order and read back in the same order, so the two overrides
 * must change together.
 */
using System;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
    [Shared, ExportEndpoint]
    public class LoadXmlEndpoint : Endpoint<LoadXmlRequest, LoadXmlResponse>
    {
        public override string Name => "GanttView/LoadXml";

        protected override LoadXmlRequest CreateRequest(IDataPipeReader reader) => new LoadXmlRequest(reader);
        protected override LoadXmlResponse CreateResponse(IDataPipeReader reader) => new LoadXmlResponse(reader);

        public Sender GetSender(IRequestSender requestSender) => new Sender(this, requestSender);

        /// <summary>
        /// Holds the endpoint and the request sender, each checked for null when it is built;
        /// SendRequest uses the endpoint's Name to route the call.
        /// </summary>
        public struct Sender
        {
            private readonly LoadXmlEndpoint _endpoint;
            private readonly IRequestSender _requestSender;

            public Sender(
                LoadXmlEndpoint endpoint,
                IRequestSender requestSender)
            {
                _endpoint = endpoint ?? throw new ArgumentNullException(nameof(endpoint));
                _requestSender = requestSender ?? throw new ArgumentNullException(nameof(requestSender));
            }

            /// <summary>
            /// Both arguments go through the checking constructor, so a null component or file name
            /// throws ArgumentNullException here, before anything is sent.
            /// </summary>
            public LoadXmlResponse SendRequest(
                object component,
                string fileName)
            {
                return _requestSender.SendRequest<LoadXmlRequest, LoadXmlResponse>(
                    _endpoint.Name,
                    new LoadXmlRequest(component, fileName));
            }
        }
    }

    public class LoadXmlRequest : Request
    {
        public object Component { get; private set; }

        public string FileName { get; private set; }

        /// <summary>
        /// Leaves both properties null; only the two-argument constructor checks for null.
        /// </summary>
        public LoadXmlRequest()
        {
        }

        public LoadXmlRequest(
            object component,
            string fileName)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
        }

        public LoadXmlRequest(
            IDataPipeReader reader)
                : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject(nameof(Component));
            FileName = reader.ReadString(nameof(FileName));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Component), Component);
            writer.Write(nameof(FileName), FileName);
        }
    }

    public class LoadXmlResponse : Response
    {
        /// <summary>
        /// Private, so outside code gets a reply either from a reader or as the shared Empty
        /// instance.
        /// </summary>
        private LoadXmlResponse()
        {
        }

        public LoadXmlResponse(
            IDataPipeReader reader)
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
        /// The type has no fields, so one instance can stand for every reply.
        /// </summary>
        public static LoadXmlResponse Empty { get; } = new LoadXmlResponse();
    }
}
