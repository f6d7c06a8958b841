/*
 * Carries four values across the data pipe as one object: an array of item names, an int index, a
 * caption string and a bool flag. Each value is stored under a key equal to its property name.
 * ReadProperties and WriteProperties handle the keys in the same order.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class ItemViewModel : IDataPipeObject
    {
        public string[] ItemNames { get; set; }

        public int DefaultNewTypeIndex { get; set; }

        public string EditorCaption { get; set; }

        public bool IsBoundedCombobox { get; set; }

        #region IDataPipeObject Members

        public void ReadProperties(IDataPipeReader reader)
        {
            DefaultNewTypeIndex = reader.ReadInt32("DefaultNewTypeIndex");
            IsBoundedCombobox = reader.ReadBoolean("IsBoundedCombobox");
            EditorCaption = reader.ReadString("EditorCaption");
            // Elements are read with a null key because WriteArray writes each one unnamed through
            // w.Write(v). The reader lambda must stay the mirror of the writer lambda.
            ItemNames = reader.ReadArray("ItemNames", r => r.ReadString(null));
        }

        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("DefaultNewTypeIndex", DefaultNewTypeIndex);
            writer.Write("IsBoundedCombobox", IsBoundedCombobox);
            writer.Write("EditorCaption", EditorCaption);
            writer.WriteArray("ItemNames", ItemNames, (w, v) => w.Write(v));
        }
        #endregion
    }
}
