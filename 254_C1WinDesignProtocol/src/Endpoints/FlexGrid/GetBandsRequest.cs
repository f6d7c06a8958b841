/*
 * Carries the parent object whose bands are requested, and moves it over the data pipe under the
 * "Parent" key.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GetBandsRequest : Request
    {
        public object Parent { get; private set; }

        public GetBandsRequest() { }

        /// <summary>
        /// The parent must be non-null; WriteProperties writes it with plain WriteObject rather
        /// than the if-not-null variant.
        /// </summary>
        public GetBandsRequest(object parent)
        {
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        public GetBandsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Parent = reader.ReadObject("Parent");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Parent", Parent);
        }
    }
}
