/*
 * Pairs a type string with an object of any type so both can cross the designer data pipe;
 * ReadProperties and WriteProperties use the same two keys, so renaming a key on one side only
 * breaks the round trip.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class ComponentType : IDataPipeObject
    {
        public string ItemType { get; set; }
        public object Component { get; set; }

        public void ReadProperties(IDataPipeReader reader)
        {
            ItemType = reader.ReadString("ItemType");
            Component = reader.ReadObject("Component");
        }

        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("ItemType", ItemType);
            writer.WriteObject("Component", Component);
        }
    }
}
