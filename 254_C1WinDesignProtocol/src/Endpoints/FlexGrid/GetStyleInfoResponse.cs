/*
 * Returns style information as one string under the key "StyleInfo", the same form that
 * SetStyleInfoRequest carries.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GetStyleInfoResponse : Response
    {
        public string StyleInfo { get; private set; }

        public GetStyleInfoResponse() { }

        public GetStyleInfoResponse(string styleInfo)
        {
            // Null style text throws ArgumentNullException, but an empty string is accepted.
            StyleInfo = styleInfo ?? throw new ArgumentNullException(nameof(styleInfo));
        }

        public GetStyleInfoResponse(IDataPipeReader reader) 
            : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // This uses plain ReadString, which matches the unconditional Write in
            // WriteProperties.
            StyleInfo = reader.ReadString("StyleInfo");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("StyleInfo", StyleInfo);
        }
    }
}
