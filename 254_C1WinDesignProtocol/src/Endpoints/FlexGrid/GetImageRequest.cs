/*
 * Names the band whose image is wanted, and moves it across the data pipe under the "Band" key.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GetImageRequest : Request
    {
        public object Band { get; private set; }

        public GetImageRequest() { }

        /// <summary>
        /// The band must be non-null; the endpoint's CreateRequest uses the reader-based
        /// constructor instead.
        /// </summary>
        public GetImageRequest(object band)
        {
            Band = band ?? throw new ArgumentNullException(nameof(band));
        }

        public GetImageRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Band = reader.ReadObject("Band");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Band", Band);
        }
    }
}
