/*
 * Returns a command text and a read-only flag to the caller. Text is required and is written every
 * time; the flag is written only when true and reads back as false when it is missing.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandTextResponse : Response
    {
        public string Text { get; private set; }
        public bool IsReadOnly { get; private set; }

        public GetCommandTextResponse()
        {
        }

        public GetCommandTextResponse(string text, bool isReadOnly)
        {
            // Null text is rejected here. This matches ReadProperties, which reads Text with
            // ReadString rather than an OrDefault variant.
            Text = text ?? throw new System.ArgumentNullException(nameof(text));
            IsReadOnly = isReadOnly;
        }

        public GetCommandTextResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Text = reader.ReadString(nameof(Text));
            IsReadOnly = reader.ReadBooleanOrFalse(nameof(IsReadOnly));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(Text), Text);
            writer.WriteIfNotFalse(nameof(IsReadOnly), IsReadOnly);
        }
    }
}
