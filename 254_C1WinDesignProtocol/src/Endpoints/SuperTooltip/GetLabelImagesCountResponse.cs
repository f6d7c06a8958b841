using System;
using System.Linq;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Response to the GetLabelImagesCountRequest
    /// </summary>
    public class GetLabelImagesCountResponse : Response
    {
        /// <summary>
        /// The count images in the label.
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImagesCountResponse"/> class.
        /// </summary>
        public GetLabelImagesCountResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImagesCountResponse"/> class.
        /// </summary>
        public GetLabelImagesCountResponse(
            int count)
        {
            // No range check is made here; whatever value the caller passes is stored.
            this.Count = count;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImagesCountResponse"/> class.
        /// </summary>
        public GetLabelImagesCountResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // A missing entry means zero, the default the writer leaves out.
            this.Count = reader.ReadInt32OrDefault("Count", 0);
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // Zero is not written, so an empty label costs no bytes and reads back as 0.
            writer.WriteIfNotDefault("Count", this.Count, 0);
        }
    }
}
