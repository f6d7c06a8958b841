/*
 * Carries an icon object and the ImageData to apply to it, serialized as "Icon" and then "Image".
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class SetImageRequest : Request
    {
        public object Icon { get; private set; }

        public C1.Win.Design.Protocol.Endpoints.Common.ImageData Image { get; private set; }

        public SetImageRequest()
        {
        }

        public SetImageRequest(object icon, C1.Win.Design.Protocol.Endpoints.Common.ImageData image)
        {
            // Null is rejected only here, while the reader constructor fills in whatever the pipe
            // supplies.
            Icon = icon ?? throw new ArgumentNullException(nameof(icon));
            Image = image ?? throw new ArgumentNullException(nameof(image));
        }

        public SetImageRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Icon = reader.ReadObject(nameof(Icon));
            // The image goes through the typed data-pipe object call so it is rebuilt as
            // ImageData, while the icon uses the untyped object path. The two writes below must
            // use the same calls and keys.
            Image = reader.ReadDataPipeObject<C1.Win.Design.Protocol.Endpoints.Common.ImageData>(nameof(Image));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Icon), Icon);
            writer.WriteDataPipeObject(nameof(Image), Image);
        }
    }
}
