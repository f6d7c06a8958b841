/*
 * Base class for the parameter editors. Setting Parameter stores it and calls OnParameterChanged
 * so the derived editor can load its controls, and UpdateParameterValue calls
 * InternalUpdateParameterValue to write the editor state back into the parameter. Both hooks do
 * nothing here.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public class ParameterControl : UserControl
    {
        private ReportParameter _parameter;

        public ParameterControl()
        {
        }

        protected virtual void OnParameterChanged()
        {
        }

        protected virtual void InternalUpdateParameterValue()
        {
        }

        /// <summary>
        /// The field is assigned before the hook runs, because derived editors read Parameter
        /// inside OnParameterChanged.
        /// </summary>
        protected virtual void SetParameter(ReportParameter value)
        {
            _parameter = value;
            OnParameterChanged();
        }

        public virtual void UpdateParameterValue()
        {
            InternalUpdateParameterValue();
        }

        public ReportParameter Parameter
        {
            get
            {
                return _parameter;
            }
            set
            {
                // Reference comparison: assigning the same parameter again does not reload the
                // editor, even if its value has changed since.
                if (_parameter == value)
                    return;
                SetParameter(value);
            }
        }
    }
}
