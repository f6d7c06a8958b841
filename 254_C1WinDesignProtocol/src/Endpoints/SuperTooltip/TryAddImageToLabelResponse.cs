using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Response to the TryAddImageToLabelRequest
    /// </summary>
    public class TryAddImageToLabelResponse : Response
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
        /// Initializes a new instance of the <see cref="TryAddImageToLabelResponse"/> class.
        /// </summary>
        public TryAddImageToLabelResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TryAddImageToLabelResponse"/> class.
        /// </summary>
        public TryAddImageToLabelResponse(
            string key,
            object image)
        {
            // Both the key and the image are required; a null for either throws before the
            // response is built.
            this.Key = key ?? throw new System.ArgumentNullException(nameof(key));
            this.Image = image ?? throw new System.ArgumentNullException(nameof(image));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TryAddImageToLabelResponse"/> class.
        /// </summary>
        public TryAddImageToLabelResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // Must mirror WriteProperties in name and order.
            this.Key = reader.ReadString("Key");
            this.Image = reader.ReadObject("Image");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // Both fields are always written; the reader expects both entries to be present.
            writer.Write("Key", this.Key);
            writer.WriteObject("Image", this.Image);
        }
    }
}
