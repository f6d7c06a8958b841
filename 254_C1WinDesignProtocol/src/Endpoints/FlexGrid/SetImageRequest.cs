/*
 * Carries a band and the ImageData to assign to it. The band moves as a plain object, and the
 * image moves through the DataPipeObject helpers.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class SetImageRequest : Request
    {
        public object Band { get; private set; }
        public ImageData Image { get; private set; }

        public SetImageRequest() { }

        /// <summary>
        /// Neither argument may be null, and each throws ArgumentNullException under its own
        /// parameter name.
        /// </summary>
        public SetImageRequest(object band, ImageData image)
        {
            Band = band ?? throw new ArgumentNullException(nameof(band));
            Image = image ?? throw new ArgumentNullException(nameof(image));
        }

        public SetImageRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Band = reader.ReadObject("Band");
            // ImageData is read with ReadDataPipeObject to match WriteDataPipeObject below;
            // switching either side to ReadObject or WriteObject breaks the pairing.
            Image = reader.ReadDataPipeObject<ImageData>("Image");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Band", Band);
            writer.WriteDataPipeObject("Image", Image);
        }
    }
}
