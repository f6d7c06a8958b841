using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The request carries only the component, and it must not be null when built by a caller.
    /// </summary>
    public class GetCommandsRequest : Request
    {
        /// The instance.
        public object Instance { get; private set; }

        /// Initializes a new instance of the GetCommandsRequest class.
        public GetCommandsRequest() : base()
        {
        }

        /// Initializes a new instance of the GetCommandsRequest class.
        /// The instance.
        public GetCommandsRequest(object instance) : this()
        {
            // Only this caller-side constructor rejects null; the reader path takes whatever value
            // ReadObject returns.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// Initializes a new instance of the GetCommandsRequest class.
        /// The reader.
        public GetCommandsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Read under the same name that WriteProperties writes, so renaming the property
            // changes the wire format on both ends.
            Instance = reader.ReadObject(nameof(Instance));
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }

    /// <summary>
    /// The command list is sent as an array of objects, each entry written and read with
    /// WriteObject and ReadObject.
    /// </summary>
    public class GetCommandsResponse : Response
    {
        /// The commands.
        public object[] Commands { get; private set; }

        /// Initializes a new instance of the GetCommandsResponse class.
        public GetCommandsResponse()
        {
        }

        /// Initializes a new instance of the GetCommandsResponse class.
        /// The commands.
        public GetCommandsResponse(object[] commands) : this()
        {
            // A null array is rejected here; an empty array is a valid answer meaning no commands.
            Commands = commands ?? throw new ArgumentNullException(nameof(commands));
        }

        /// Initializes a new instance of the GetCommandsResponse class.
        /// The reader.
        public GetCommandsResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The element reader must mirror the writer lambda below: one object per entry, in the
            // same order.
            Commands = reader.ReadArray(nameof(Commands), r => r.ReadObject());
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Each element is written without a field name, so the order of the entries is all
            // that keeps them apart.
            writer.WriteArray(nameof(Commands), Commands, (w, v) => w.WriteObject(v));
        }
    }
}
