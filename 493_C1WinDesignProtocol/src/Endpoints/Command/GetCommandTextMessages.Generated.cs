using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    /// <summary>
    /// The request has a required component and an optional type name.
    /// </summary>
    public class GetCommandTextRequest : Request
    {
        /// The instance.
        public object Instance { get; private set; }

        /// The newTypeName.
        public string NewTypeName { get; private set; }

        /// Initializes a new instance of the GetCommandTextRequest class.
        public GetCommandTextRequest() : base()
        {
        }

        /// Initializes a new instance of the GetCommandTextRequest class.
        /// The instance.
        /// The newTypeName.
        public GetCommandTextRequest(object instance, string newTypeName) : this()
        {
            // Null is refused only on this caller-side path.
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            // Null is allowed and means the field is not sent.
            NewTypeName = newTypeName;
        }

        /// Initializes a new instance of the GetCommandTextRequest class.
        /// The reader.
        public GetCommandTextRequest(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The component is always written, so it is read without a default.
            Instance = reader.ReadObject(nameof(Instance));
            // A missing field gives null, matching the skipped write.
            NewTypeName = reader.ReadStringOrDefault(nameof(NewTypeName), null);
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // The component is always sent.
            writer.WriteObject(nameof(Instance), Instance);
            // The type name is only sent when it is not null.
            writer.WriteIfNotDefault(nameof(NewTypeName), NewTypeName, null);
        }
    }

    /// <summary>
    /// The reply holds the text and a flag telling whether it is read-only.
    /// </summary>
    public class GetCommandTextResponse : Response
    {
        /// The text.
        public string Text { get; private set; }

        /// The isReadOnly.
        public bool IsReadOnly { get; private set; }

        /// Initializes a new instance of the GetCommandTextResponse class.
        public GetCommandTextResponse()
        {
        }

        /// Initializes a new instance of the GetCommandTextResponse class.
        /// The text.
        /// The isReadOnly.
        public GetCommandTextResponse(string text, bool isReadOnly) : this()
        {
            // The text is required; the flag has no check.
            Text = text ?? throw new ArgumentNullException(nameof(text));
            IsReadOnly = isReadOnly;
        }

        /// Initializes a new instance of the GetCommandTextResponse class.
        /// The reader.
        public GetCommandTextResponse(IDataPipeReader reader) : base(reader)
        {
        }

        /// Reads the properties from a reader.
        /// The reader.
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Text = reader.ReadString(nameof(Text));
            // A missing field reads as false, which pairs with WriteIfNotFalse, so false is never
            // sent.
            IsReadOnly = reader.ReadBooleanOrFalse(nameof(IsReadOnly));
        }

        /// Writes the properties to a writer.
        /// The writer.
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // The text is always written.
            writer.Write(nameof(Text), Text);
            // Only true is sent; an absent field means false.
            writer.WriteIfNotFalse(nameof(IsReadOnly), IsReadOnly);
        }
    }
}
