/*
 * Carries an item type string and an arbitrary component object over the design-tools data pipe,
 * writing and reading both under the keys "ItemType" and "Component".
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
