using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Request containing the properties of the GetLabelImagesCountRequest
    /// </summary>
    public class GetLabelImagesCountRequest : Request
    {
        /// <summary>
        /// The object instance.
        /// </summary>
        public object Instance { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImagesCountRequest"/> class.
        /// </summary>
        public GetLabelImagesCountRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImagesCountRequest"/> class.
        /// </summary>
        public GetLabelImagesCountRequest(
            object instance)
        {
            // Null is rejected because deserialization always expects an Instance entry.
            this.Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImagesCountRequest"/> class.
        /// </summary>
        public GetLabelImagesCountRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // Reads must mirror WriteProperties in name and order.
            this.Instance = reader.ReadObject("Instance");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // Always written, so the reader's ReadObject call never finds it missing.
            writer.WriteObject("Instance", this.Instance);
        }
    }
}
