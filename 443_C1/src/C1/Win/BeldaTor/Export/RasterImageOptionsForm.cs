// Written from its callers (RasterImageExportProvider.OptionsFormClass; RasterImageFilter's
// CopyPropertiesToOptionsForm/CopyPropertiesFromOptionsForm set its caption and read and set Resolution): the options
// dialog of the raster image exports, the output resolution in dots per inch.
using System.Windows.Forms;

namespace C1.Win.BeldaTor.Export
{
    public class RasterImageOptionsForm : ExportOptionsFormBase
    {
        private readonly NumericUpDown _resolution;

        public RasterImageOptionsForm()
        {
            ClientSize = new System.Drawing.Size(260, 90);
            Controls.Add(new Label { Text = "Resolution (dpi):", Location = new System.Drawing.Point(10, 14), AutoSize = true });
            _resolution = new NumericUpDown { Minimum = 24, Maximum = 2400, Value = 300, Location = new System.Drawing.Point(130, 10), Width = 80 };
            Controls.Add(_resolution);
        }

        /// <summary>The output resolution in dots per inch; values outside 24..2400 are clamped to that range.</summary>
        public float Resolution
        {
            get { return (float)_resolution.Value; }
            set { _resolution.Value = System.Math.Max(_resolution.Minimum, System.Math.Min(_resolution.Maximum, (decimal)value)); }
        }
    }
}
