using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// Only Instance is required; CommandLink and CommandTypeName are optional and left out of the
    /// message when null.
    /// </summary>
    public class CreateCommandNameRequest : Request
    {
        /// The instance.
        public object Instance { get; private set; }

        /// The commandLink.
        public object CommandLink { get; private set; }

        /// The commandTypeName.
        public string CommandTypeName { get; private set; }

        /// Initializes a new instance of the CreateCommandNameRequest class.
        public CreateCommandNameRequest() : base()
        {
        }

        /// Initializes a new instance of the CreateCommandNameRequest class.
        /// The instance.
        /// The commandLink.
        /// The commandTypeName.
        public CreateCommandNameRequest(object instance, object commandLink, string commandTypeName) : this()
        {
            // Required; the two optional values after it are not checked.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            CommandLink = commandLink;
            CommandTypeName = commandTypeName;
        }

        /// Initializes a new instance of the CreateCommandNameRequest class.
        /// The reader.
        public CreateCommandNameRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // A missing link reads back as null, pairing with WriteObjectIfNotNull.
            CommandLink = reader.ReadObjectOrNull(nameof(CommandLink));
            // A missing type name reads back as null.
            CommandTypeName = reader.ReadStringOrDefault(nameof(CommandTypeName), null);
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            // Skipped when null, so an absent field and a null field look the same on the wire.
            writer.WriteObjectIfNotNull(nameof(CommandLink), CommandLink);
            // Skipped when null, like the link above.
            writer.WriteIfNotDefault(nameof(CommandTypeName), CommandTypeName, null);
        }
    }

    /// <summary>
    /// The reply carries the new name, which is required.
    /// </summary>
    public class CreateCommandNameResponse : Response
    {
        /// The name.
        public string Name { get; private set; }

        /// Initializes a new instance of the CreateCommandNameResponse class.
        public CreateCommandNameResponse()
        {
        }

        /// Initializes a new instance of the CreateCommandNameResponse class.
        /// The name.
        public CreateCommandNameResponse(string name) : this()
        {
            // Null is refused; every reply must carry a name.
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        /// Initializes a new instance of the CreateCommandNameResponse class.
        /// The reader.
        public CreateCommandNameResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // A required field read with no default.
            Name = reader.ReadString(nameof(Name));
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Always written, since the constructor forbids null.
            writer.Write(nameof(Name), Name);
        }
    }
}
