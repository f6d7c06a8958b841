using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.SuperTooltip
{
    /// <summary>
    /// Response to the GetLabelBackgroundImageRequest
    /// </summary>
    public class GetLabelBackgroundImageResponse : Response
    {
        /// <summary>
        /// The support background image.
        /// </summary>
        public object BackgroundImage { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelBackgroundImageResponse"/> class.
        /// </summary>
        public GetLabelBackgroundImageResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelBackgroundImageResponse"/> class.
        /// </summary>
        public GetLabelBackgroundImageResponse(
            object backgroundImage)
        {
            // Null is accepted and means the label has no background image.
            this.BackgroundImage = backgroundImage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabelBackgroundImageResponse"/> class.
        /// </summary>
        public GetLabelBackgroundImageResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // A missing entry reads back as null, so a null image makes the round trip as null.
            this.BackgroundImage = reader.ReadObjectOrNull("BackgroundImage");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // Nothing is written when the image is null; the reader's OrNull call relies on that.
            writer.WriteObjectIfNotNull("BackgroundImage", this.BackgroundImage);
        }
    }
}
