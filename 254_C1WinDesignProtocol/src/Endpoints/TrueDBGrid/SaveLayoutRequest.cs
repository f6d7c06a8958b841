/*
 * Carries the same three fields in the same layout as the load request. The component and file
 * name are always written, and DialogResult is written as an int only when it is not zero.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    public class SaveLayoutRequest : Request
    {
        public object Component { get; private set; }
        public string FileName { get; private set; }
        public System.Windows.Forms.DialogResult DialogResult { get; private set; }

        /// <summary>
        /// Leaves Component and FileName null and DialogResult at None.
        /// </summary>
        public SaveLayoutRequest()
        {
        }

        public SaveLayoutRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
        {
            Component = component ?? throw new System.ArgumentNullException(nameof(component));
            // Null is rejected for both references, but an empty file name passes.
            FileName = fileName ?? throw new System.ArgumentNullException(nameof(fileName));
            DialogResult = dialogResult;
        }

        public SaveLayoutRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject(nameof(Component));
            FileName = reader.ReadString(nameof(FileName));
            // Example: DialogResult.Cancel (2) is written as 2 and cast back to Cancel. None (0)
            // is skipped on write, and ReadInt32OrDefault returns 0, which casts to None.
            DialogResult = (System.Windows.Forms.DialogResult)reader.ReadInt32OrDefault(nameof(DialogResult));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Component), Component);
            writer.Write(nameof(FileName), FileName);
            writer.WriteIfNotDefault(nameof(DialogResult), (int)DialogResult);
        }
    }
}
