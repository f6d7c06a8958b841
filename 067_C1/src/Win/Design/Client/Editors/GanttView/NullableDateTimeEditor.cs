/*
 * Drop-down property editor for date values that may be null. EditValue fetches two caption
 * strings from the designer session once, builds one reusable NullableDateEditUI, and gives it the
 * current value and DateOnly. It then shows that UI in the editor service's drop-down and reads
 * the result back, unless SetCancel was called while the drop-down was open.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client;
using C1.Win.Design.Protocol.Endpoints.GanttView;

namespace C1.Win.Design.Client.Editors.GanttView
{
    class NullableDateTimeEditor : UITypeEditor
    {
        #region ** fields

        NullableDateEditUI _ui;
        IWindowsFormsEditorService _edSvc;
        bool _cancel;

        #endregion

        #region ** ctor

        public NullableDateTimeEditor()
        {
        }

        #endregion

        #region ** object model

        /// <summary>
        /// This is passed to the UI on every edit. It is false here, and a derived editor can
        /// return true instead.
        /// </summary>
        virtual protected bool DateOnly
        {
            get { return false; }
        }

        #endregion

        #region ** Ui commands

        /// <summary>
        /// Marks the open edit as cancelled, so that EditValue keeps the original value when the
        /// drop-down returns.
        /// </summary>
        internal void SetCancel()
        {
            _cancel = true;
        }

        internal void CloseDropDown()
        {
            _edSvc.CloseDropDown();
        }

        #endregion

        #region ** overrides

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The UI is created on the first edit and reused afterwards; its two captions come
            // from a request sent through the DesignerSession's client.
            if (_ui == null)
            {
                var strings = provider.GetRequiredService<DesignerSession>().Client.SendRequest<GetNullableDateEditUIStringsResponse>(GetNullableDateEditUIStringsRequest.Empty);
                _ui = new NullableDateEditUI(strings.DefaultCheck, strings.Time);
            }
            // Without both a context and an editor service, nothing is shown and the value comes
            // back unchanged.
            _edSvc = null;
            if (context != null && provider != null)
                _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (_edSvc != null)
            {
                // This is reset before each drop-down so that a cancel from an earlier edit does
                // not carry over.
                _cancel = false;
                _ui.SetValue(this, value, DateOnly);
                _edSvc.DropDownControl(_ui);
                if (!_cancel)
                {
                    value = _ui.GetValue();
                }

                _edSvc = null;
            }
            return value;
        }
        #endregion
    }
}
