using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The request holds only the component whose command type name is asked for.
    /// </summary>
    public class GetCommandTypeNameRequest : Request
    {
        /// The instance.
        public object Instance { get; private set; }

        /// Initializes a new instance of the GetCommandTypeNameRequest class.
        public GetCommandTypeNameRequest() : base()
        {
        }

        /// Initializes a new instance of the GetCommandTypeNameRequest class.
        /// The instance.
        public GetCommandTypeNameRequest(object instance) : this()
        {
            // Null is refused only on this path; the reader constructor does no such check.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// Initializes a new instance of the GetCommandTypeNameRequest class.
        /// The reader.
        public GetCommandTypeNameRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Field name and kind match WriteProperties; both sides must change together.
            Instance = reader.ReadObject(nameof(Instance));
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Always written, never skipped, so the reader's ReadObject can expect the field.
            writer.WriteObject(nameof(Instance), Instance);
        }
    }

    /// <summary>
    /// The reply carries one type name, which is required.
    /// </summary>
    public class GetCommandTypeNameResponse : Response
    {
        /// The typeName.
        public string TypeName { get; private set; }

        /// Initializes a new instance of the GetCommandTypeNameResponse class.
        public GetCommandTypeNameResponse()
        {
        }

        /// Initializes a new instance of the GetCommandTypeNameResponse class.
        /// The typeName.
        public GetCommandTypeNameResponse(string typeName) : this()
        {
            // Null is refused, so a sender must return some string, even an empty one, rather than
            // null.
            TypeName = typeName ?? throw new ArgumentNullException(nameof(typeName));
        }

        /// Initializes a new instance of the GetCommandTypeNameResponse class.
        /// The reader.
        public GetCommandTypeNameResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // ReadString gives no default, unlike the optional string fields in other messages, so
            // the field must be present.
            TypeName = reader.ReadString(nameof(TypeName));
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Always written, which matches the required read above.
            writer.Write(nameof(TypeName), TypeName);
        }
    }
}
