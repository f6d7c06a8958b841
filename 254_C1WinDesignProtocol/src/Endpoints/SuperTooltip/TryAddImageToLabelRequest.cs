using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Request containing the properties of the TryAddImageToLabelRequest
    /// </summary>
    public class TryAddImageToLabelRequest : Request
    {
        /// <summary>
        /// The object instance.
        /// </summary>
        public object Instance { get; private set; }

        /// <summary>
        /// Image key.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Image object.
        /// </summary>
        public ImageData Image { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TryAddImageToLabelRequest"/> class.
        /// </summary>
        public TryAddImageToLabelRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TryAddImageToLabelRequest"/> class.
        /// </summary>
        public TryAddImageToLabelRequest(
            object instance,
            string key,
            ImageData image)
        {
            // All three values are required because the reader reads each one unconditionally.
            this.Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
            this.Key = key ?? throw new System.ArgumentNullException(nameof(key));
            this.Image = image ?? throw new System.ArgumentNullException(nameof(image));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TryAddImageToLabelRequest"/> class.
        /// </summary>
        public TryAddImageToLabelRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // Must stay in step with WriteProperties: Instance, then Key, then Image.
            this.Instance = reader.ReadObject("Instance");
            this.Key = reader.ReadString("Key");
            // The image travels as a structured ImageData object rather than as a plain object.
            this.Image = reader.ReadDataPipeObject<ImageData>("Image");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", this.Instance);
            writer.Write("Key", this.Key);
            // Written as a structured object so that ReadDataPipeObject<ImageData> can rebuild it.
            writer.WriteDataPipeObject("Image", this.Image);
        }
    }
}
