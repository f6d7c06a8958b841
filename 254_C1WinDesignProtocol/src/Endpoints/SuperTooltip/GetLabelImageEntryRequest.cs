using System;
using System.Linq;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Request containing the properties of the GetLabelImageEntryRequest
    /// </summary>
    public class GetLabelImageEntryRequest : Request
    {
        /// <summary>
        /// The object instance.
        /// </summary>
        public object Instance { get; private set; }

        /// <summary>
        /// Index of the image to get.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImageEntryRequest"/> class.
        /// </summary>
        public GetLabelImageEntryRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImageEntryRequest"/> class.
        /// </summary>
        public GetLabelImageEntryRequest(
            object instance,
            int index)
        {
            // Only the instance is null-checked; any int value is accepted for the index.
            this.Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
            this.Index = index;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImageEntryRequest"/> class.
        /// </summary>
        public GetLabelImageEntryRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // Must match the write order: Instance first, then Index.
            this.Instance = reader.ReadObject("Instance");
            // A missing Index entry reads back as 0, matching the writer, which omits 0.
            this.Index = reader.ReadInt32OrDefault("Index", 0);
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", this.Instance);
            // Index 0 is left out of the stream, so it reads back as the default of 0.
            writer.WriteIfNotDefault("Index", this.Index, 0);
        }
    }
}
