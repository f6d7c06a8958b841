/*
 * Returns an image object that may be null, and the null case takes no entry on the wire.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetImageFromResourceResponse : Response
    {
        public object Image { get; private set; }

        public GetImageFromResourceResponse()
        {
        }

        public GetImageFromResourceResponse(object image)
        {
            // There is no null check here, because a null image is a valid response.
            Image = image;
        }

        public GetImageFromResourceResponse(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Image = reader.ReadObjectOrNull(nameof(Image));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Null is not written at all, and ReadObjectOrNull turns the missing entry back into
            // null.
            writer.WriteObjectIfNotNull(nameof(Image), Image);
        }
    }
}
