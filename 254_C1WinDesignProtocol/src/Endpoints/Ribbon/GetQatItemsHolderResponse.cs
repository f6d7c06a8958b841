/*
 * Reply that holds the object array QatItems, serialized one element at a time through WriteArray
 * and ReadArray.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetQatItemsHolderResponse : Response
    {
        public object[] QatItems { get; private set; }

        public GetQatItemsHolderResponse() {}

        public GetQatItemsHolderResponse(object[] qatItems) 
        { 
            // Only null is refused; an empty array is a valid reply.
            QatItems = qatItems ?? throw new ArgumentNullException(nameof(qatItems));
        }

        public GetQatItemsHolderResponse(IDataPipeReader reader) : base(reader) {}

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Each element comes back through ReadObject, matching the WriteObject callback in
            // WriteProperties.
            QatItems = reader.ReadArray(nameof(QatItems), r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray(nameof(QatItems), QatItems, (w, v) => w.WriteObject(v));
        }
    }
}
