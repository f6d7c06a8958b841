/*
 * Carries an array of objects of any type back as a response message. Unlike the other responses,
 * its constructor accepts null. The OrNull/IfNotNull pair keeps a null array null after the round
 * trip, and each element goes through the object writer and reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetQatMenuItemsResponse : Response
    {
        public object[] Items { get; private set; }

        public GetQatMenuItemsResponse() { }

        public GetQatMenuItemsResponse(object[] items)
        {
            Items = items;
        }

        public GetQatMenuItemsResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Items = reader.ReadArrayOrNull<object>("Items", r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArrayIfNotNull("Items", Items, (w, v) => w.WriteObject(v));
        }
    }
}
