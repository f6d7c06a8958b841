using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Request containing the properties of the GetLabelBackgroundImageRequest
    /// </summary>
    public class GetLabelBackgroundImageRequest : Request
    {
        /// <summary>
        /// The object instance.
        /// </summary>
        public object Instance { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelBackgroundImageRequest"/> class.
        /// </summary>
        public GetLabelBackgroundImageRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelBackgroundImageRequest"/> class.
        /// </summary>
        public GetLabelBackgroundImageRequest(
            object instance)
        {
            // Required because the server reads Instance unconditionally through ReadObject.
            this.Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelBackgroundImageRequest"/> class.
        /// </summary>
        public GetLabelBackgroundImageRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // Name and order must match WriteProperties exactly.
            this.Instance = reader.ReadObject("Instance");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // Written on every call, including when it is null from the parameterless constructor.
            writer.WriteObject("Instance", this.Instance);
        }
    }
}
