/*
 * Defines the request and response messages for the image list count endpoint. The request carries
 * one required object, while the response carries an int that is omitted from the wire when zero.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class GetImageListCountRequest : Request
    {
        public object ImageList { get; private set; }

        public GetImageListCountRequest() { }
        public GetImageListCountRequest(object imageList)
        {
            this.ImageList = imageList ?? throw new ArgumentNullException(nameof(imageList));
        }

        public GetImageListCountRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            ImageList = reader.ReadObject(nameof(ImageList));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(ImageList), ImageList);
        }
    }

    public class GetImageListCountResponse : Response
    {
        public int Count { get; private set; }

        public GetImageListCountResponse() { }
        public GetImageListCountResponse(int count)
        {
            this.Count = count;
        }

        public GetImageListCountResponse(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // A missing Count key reads as 0, pairing with WriteIfNotDefault skipping 0; for
            // example Count = 0 sends no key and still arrives as 0, while Count = 5 is written
            // and read back as 5.
            Count = reader.ReadInt32OrDefault(nameof(Count), 0);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteIfNotDefault(nameof(Count), Count, 0);
        }
    }
}
