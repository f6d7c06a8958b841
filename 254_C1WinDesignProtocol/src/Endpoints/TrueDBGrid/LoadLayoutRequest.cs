/*
 * Carries a component, a file name and a DialogResult. The first two are always written, and the
 * enum is written only when it is not zero.
 */
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    public class LoadLayoutRequest : Request
    {
        public object Component { get; private set; }
        public string FileName { get; private set; }
        public System.Windows.Forms.DialogResult DialogResult { get; private set; }

        /// <summary>
        /// Leaves all three at their defaults: null, null and None.
        /// </summary>
        public LoadLayoutRequest()
        {
        }

        public LoadLayoutRequest(object component, string fileName, System.Windows.Forms.DialogResult dialogResult)
        {
            Component = component ?? throw new System.ArgumentNullException(nameof(component));
            // Both reference arguments are required, but an empty file name is not rejected.
            FileName = fileName ?? throw new System.ArgumentNullException(nameof(fileName));
            DialogResult = dialogResult;
        }

        public LoadLayoutRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Component = reader.ReadObject(nameof(Component));
            FileName = reader.ReadString(nameof(FileName));
            // The enum travels as its int value. DialogResult.None is 0, so WriteIfNotDefault
            // omits it and it reads back as 0, while DialogResult.OK (1) is written and cast back
            // to OK.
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
