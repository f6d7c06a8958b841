// Written from its caller (443's MetafileFilter copies its MetafileType to and from it; MetafileExportProvider names
// it as the metafile format's options dialog): the options dialog of the metafile export, the kind of metafile written.
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.BeldaTor.Export
{
    public class EmfOptionsForm : ExportOptionsFormBase
    {
        private static readonly EmfType[] s_Types = { EmfType.EmfOnly, EmfType.EmfPlusOnly, EmfType.EmfPlusDual };
        private readonly ComboBox _type;

        public EmfOptionsForm()
        {
            ClientSize = new System.Drawing.Size(300, 90);
            Controls.Add(new Label { Text = "Metafile type:", Location = new System.Drawing.Point(10, 14), AutoSize = true });
            _type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 10), Width = 170 };
            foreach (var t in s_Types)
                _type.Items.Add(t);
            _type.SelectedIndex = 2;
            Controls.Add(_type);
        }

        /// <summary>The kind of metafile written.</summary>
        public EmfType MetafileType
        {
            get { return (EmfType)_type.SelectedItem; }
            set { _type.SelectedItem = value; }
        }
    }
}
