/*
 * Returns the label as a string under the key "TextLabel", using the string-specific reader and
 * writer rather than the object ones. The value constructor refuses null, so an empty label has to
 * be sent as an empty string.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetTextLabelResponse : Response
    {
        public string TextLabel { get; private set; }

        public GetTextLabelResponse()
        {
        }

        public GetTextLabelResponse(string textLabel)
        {
            TextLabel = textLabel ?? throw new ArgumentNullException(nameof(textLabel));
        }

        public GetTextLabelResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            TextLabel = reader.ReadString(nameof(TextLabel));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(TextLabel), TextLabel);
        }
    }
}
