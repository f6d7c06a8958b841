/*
 * Defines the request and response messages for the font-creation endpoint. Each has a typed
 * constructor that rejects null, a parameterless constructor that leaves its property unset, and a
 * reader constructor that passes the reader to the base class, leaving ReadProperties to fill the
 * privately set property.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Values;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class CreateFontFromPropertiesRequest : Request
    {
        public NameValuePairs Properties { get; private set; }

        public CreateFontFromPropertiesRequest() { }
        public CreateFontFromPropertiesRequest(NameValuePairs properties)
        {
            this.Properties = properties ?? throw new ArgumentNullException(nameof(properties));
        }

        public CreateFontFromPropertiesRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The pairs travel as a nested data-pipe object under the Properties key, matching the
            // WriteDataPipeObject call below.
            Properties = reader.ReadDataPipeObject<NameValuePairs>(nameof(Properties));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObject<NameValuePairs>(nameof(Properties), Properties);
        }
    }

    public class CreateFontFromPropertiesResponse : Response
    {
        public object Font { get; private set; }

        public CreateFontFromPropertiesResponse() { }
        public CreateFontFromPropertiesResponse(object font)
        {
            Font = font ?? throw new ArgumentNullException(nameof(font));
        }

        public CreateFontFromPropertiesResponse(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Font is read with ReadObject rather than an or-null variant, so the reader expects
            // the key to be present; the typed constructor already refuses a null font on the
            // sending side.
            Font = reader.ReadObject(nameof(Font));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Font), Font);
        }
    }
}
