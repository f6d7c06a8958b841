/*
 * Returns an array of objects, QatItems, serialised one element at a time.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;

    public class GetQatItemsHolderResponse : Response
    {
        public GetQatItemsHolderResponse()
        {
        }

        /// <summary>
        /// Null is rejected with ArgumentNullException; an empty array is allowed.
        /// </summary>
        public GetQatItemsHolderResponse(object[] qatItems)
        {
            QatItems = qatItems ?? throw new ArgumentNullException(nameof(qatItems));
        }

        public GetQatItemsHolderResponse(IDataPipeReader reader) : base(reader)
        {
        }

        public object[] QatItems { get; private set; }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Elements are read with ReadObject to mirror the per-element WriteObject in
            // WriteProperties; both must change together.
            QatItems = reader.ReadArray("QatItems", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("QatItems", QatItems, (w, v) => w.WriteObject(v));
        }
    }
}
