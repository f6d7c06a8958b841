using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The request takes a required component and an optional type name.
    /// </summary>
    public class GetCommandTypeDescriptionRequest : Request
    {
        /// The instance.
        public object Instance { get; private set; }

        /// The newTypeName.
        public string NewTypeName { get; private set; }

        /// Initializes a new instance of the GetCommandTypeDescriptionRequest class.
        public GetCommandTypeDescriptionRequest() : base()
        {
        }

        /// Initializes a new instance of the GetCommandTypeDescriptionRequest class.
        /// The instance.
        /// The newTypeName.
        public GetCommandTypeDescriptionRequest(object instance, string newTypeName) : this()
        {
            // The component is required; the type name is not checked.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // Null is allowed and means the field is left out of the message.
            NewTypeName = newTypeName;
        }

        /// Initializes a new instance of the GetCommandTypeDescriptionRequest class.
        /// The reader.
        public GetCommandTypeDescriptionRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The component is always present, so ReadObject is used without a fallback.
            Instance = reader.ReadObject(nameof(Instance));
            // When the field is missing, NewTypeName is null again, matching the skip in
            // WriteProperties.
            NewTypeName = reader.ReadStringOrDefault(nameof(NewTypeName), null);
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Written first; the read side reads by name, but keeping the same order as
            // ReadProperties keeps the two easy to compare.
            writer.WriteObject(nameof(Instance), Instance);
            // A null type name is left out of the message; the reader turns a missing field back
            // into null.
            writer.WriteIfNotDefault(nameof(NewTypeName), NewTypeName, null);
        }
    }

    /// <summary>
    /// The reply holds one required description string.
    /// </summary>
    public class GetCommandTypeDescriptionResponse : Response
    {
        /// The description.
        public string Description { get; private set; }

        /// Initializes a new instance of the GetCommandTypeDescriptionResponse class.
        public GetCommandTypeDescriptionResponse()
        {
        }

        /// Initializes a new instance of the GetCommandTypeDescriptionResponse class.
        /// The description.
        public GetCommandTypeDescriptionResponse(string description) : this()
        {
            // Null is refused, so a reply always has some description string.
            Description = description ?? throw new ArgumentNullException(nameof(description));
        }

        /// Initializes a new instance of the GetCommandTypeDescriptionResponse class.
        /// The reader.
        public GetCommandTypeDescriptionResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Required field; no default is supplied when reading.
            Description = reader.ReadString(nameof(Description));
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Always written, since the constructor does not allow null.
            writer.Write(nameof(Description), Description);
        }
    }
}
