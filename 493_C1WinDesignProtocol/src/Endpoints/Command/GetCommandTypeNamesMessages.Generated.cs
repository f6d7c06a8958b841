using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// A request with no fields; callers use Empty because the plain constructor is private.
    /// </summary>
    public class GetCommandTypeNamesRequest : Request
    {
        /// Initializes a new instance of the GetCommandTypeNamesRequest class.
        private GetCommandTypeNamesRequest() : base()
        {
        }

        /// Initializes a new instance of the GetCommandTypeNamesRequest class.
        /// The reader.
        public GetCommandTypeNamesRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
        }

        /// <summary>
        /// One shared instance serves every send, since the request has no state.
        /// </summary>
        public static GetCommandTypeNamesRequest Empty { get; } = new GetCommandTypeNamesRequest();
    }

    /// <summary>
    /// The reply lists type names as strings.
    /// </summary>
    public class GetCommandTypeNamesResponse : Response
    {
        /// The typeNames.
        public string[] TypeNames { get; private set; }

        /// Initializes a new instance of the GetCommandTypeNamesResponse class.
        public GetCommandTypeNamesResponse()
        {
        }

        /// Initializes a new instance of the GetCommandTypeNamesResponse class.
        /// The typeNames.
        public GetCommandTypeNamesResponse(string[] typeNames) : this()
        {
            // A null array is refused; an empty array means no names.
            TypeNames = typeNames ?? throw new ArgumentNullException(nameof(typeNames));
        }

        /// Initializes a new instance of the GetCommandTypeNamesResponse class.
        /// The reader.
        public GetCommandTypeNamesResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Reads each element as a plain string in the order it was written.
            TypeNames = reader.ReadArray(nameof(TypeNames), r => r.ReadString());
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Elements are written without names, so this order must match the reader above.
            writer.WriteArray(nameof(TypeNames), TypeNames, (w, v) => w.Write(v));
        }
    }
}
