/*
 * Carries an instance and an optional new type name. The name is written only when it is not
 * default, so a null name is simply absent on the wire.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    public class GetCommandTextRequest : Request
    {
        public object Instance { get; private set; }
        public string NewTypeName { get; private set; }

        public GetCommandTextRequest()
        {
        }

        public GetCommandTextRequest(object instance, string newTypeName)
        {
            Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
            // NewTypeName is not checked, so null is accepted here.
            NewTypeName = newTypeName;
        }

        public GetCommandTextRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
            // ReadStringOrDefault pairs with WriteIfNotDefault below: an absent entry reads back
            // as default, so a null name survives the round trip.
            NewTypeName = reader.ReadStringOrDefault(nameof(NewTypeName));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
            writer.WriteIfNotDefault(nameof(NewTypeName), NewTypeName);
        }
    }
}
