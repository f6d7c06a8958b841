/*
 * Three-way editor for a boolean parameter, where a drop-down offers true, false and null by
 * position. OnParameterChanged maps the value to an index, and InternalUpdateParameterValue maps
 * the index back. The null choice appears whether or not the parameter is nullable.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public partial class TreeStateParameterControl : ParameterControl
    {
        /// <summary>
        /// These indices must match the order of the drop-down's items: true, then false, then
        /// null.
        /// </summary>
        private const int c_TrueIndex = 0;
        private const int c_FalseIndex = 1;
        private const int c_NullIndex = 2;

        public TreeStateParameterControl()
        {
            InitializeComponent();
        }

        protected override void OnParameterChanged()
        {
            if (this.Parameter.Value == null)
            {
                cbValue.SelectedIndex = c_NullIndex;
                return;
            }

            // A non-null value must be a boxed bool for this cast to succeed.
            cbValue.SelectedIndex = ((bool)this.Parameter.Value) ? c_TrueIndex : c_FalseIndex;
        }

        protected override void InternalUpdateParameterValue()
        {
            // Any other index, such as -1 when nothing is selected, matches no case and leaves the
            // parameter's value as it was.
            switch (cbValue.SelectedIndex)
            { 
                case c_TrueIndex:
                    this.Parameter.Value = true;
                    break;
                case c_FalseIndex:
                    this.Parameter.Value = false;
                    break;
                case c_NullIndex:
                    this.Parameter.Value = null;
                    break;
            }
        }
    }
}
