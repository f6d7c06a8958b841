using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Response to the GetLabelImageEntryRequest
    /// </summary>
    public class GetLabelImageEntryResponse : Response
    {
        /// <summary>
        /// Image key.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Image object.
        /// </summary>
        public object Image { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImageEntryResponse"/> class.
        /// </summary>
        public GetLabelImageEntryResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImageEntryResponse"/> class.
        /// </summary>
        public GetLabelImageEntryResponse(
            string key,
            object image)
        {
            // Both the key and the image are required, because the reader uses the plain
            // ReadString and ReadObject calls.
            this.Key = key ?? throw new System.ArgumentNullException(nameof(key));
            this.Image = image ?? throw new System.ArgumentNullException(nameof(image));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelImageEntryResponse"/> class.
        /// </summary>
        public GetLabelImageEntryResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // Read order and names must match WriteProperties exactly.
            this.Key = reader.ReadString("Key");
            this.Image = reader.ReadObject("Image");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // Both fields are always written, so a null from the parameterless constructor still
            // produces entries.
            writer.Write("Key", this.Key);
            writer.WriteObject("Image", this.Image);
        }
    }
}
