/*
 * Carries one required image name, written unconditionally and read back with ReadString.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetImageFromResourceRequest : Request
    {
        public string ImageName { get; private set; }

        public GetImageFromResourceRequest()
        {
        }

        public GetImageFromResourceRequest(string imageName)
        {
            // Null is rejected, so WriteProperties has a string to write for every request built
            // here.
            ImageName = imageName ?? throw new System.ArgumentNullException(nameof(imageName));
        }

        public GetImageFromResourceRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key comes from nameof, so renaming the property changes the wire name, and both
            // sides must be updated together.
            ImageName = reader.ReadString(nameof(ImageName));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(ImageName), ImageName);
        }
    }
}
