using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Response to the GetLabelFontRequest
    /// </summary>
    public class GetLabelFontResponse : Response
    {
        /// <summary>
        /// The support label font.
        /// </summary>
        public object Font { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelFontResponse"/> class.
        /// </summary>
        public GetLabelFontResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelFontResponse"/> class.
        /// </summary>
        public GetLabelFontResponse(
            object font)
        {
            // A null font is allowed and means the label has no font to report.
            this.Font = font;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelFontResponse"/> class.
        /// </summary>
        public GetLabelFontResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // A missing entry reads back as null, mirroring WriteObjectIfNotNull.
            this.Font = reader.ReadObjectOrNull("Font");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // Skipped when null, so the wire carries no Font entry in that case.
            writer.WriteObjectIfNotNull("Font", this.Font);
        }
    }
}
