/*
 * Carries an object and an array of Qat item objects, written under "Instance" and then
 * "QatItems". The value constructor requires both to be non-null.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class UpdateQatItemsRequest : Request
    {
        public object Instance { get; private set; }

        public object[] QatItems { get; private set; }

        public UpdateQatItemsRequest()
        {
        }

        public UpdateQatItemsRequest(object instance, object[] qatItems)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            QatItems = qatItems ?? throw new ArgumentNullException(nameof(qatItems));
        }

        public UpdateQatItemsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // Rebuilds the array one element at a time with the untyped object reader, in step
            // with the per-element WriteObject lambda below.
            QatItems = reader.ReadArray(nameof(QatItems), r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            // Each item is written on its own, so two items produce two object entries under
            // "QatItems".
            writer.WriteArray(nameof(QatItems), QatItems, (w, v) => w.WriteObject(v));
        }
    }
}
