using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Request containing the properties of the GetLabelFontRequest
    /// </summary>
    public class GetLabelFontRequest : Request
    {
        /// <summary>
        /// The object instance.
        /// </summary>
        public object Instance { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelFontRequest"/> class.
        /// </summary>
        public GetLabelFontRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelFontRequest"/> class.
        /// </summary>
        public GetLabelFontRequest(
            object instance)
        {
            // The instance is required because it is read back with ReadObject, which expects an
            // entry.
            this.Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelFontRequest"/> class.
        /// </summary>
        public GetLabelFontRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // Must stay symmetric with WriteProperties in both name and order.
            this.Instance = reader.ReadObject("Instance");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // Always written, so the reader never meets a missing Instance entry.
            writer.WriteObject("Instance", this.Instance);
        }
    }
}
