/*
 * Edits a work-days property with a drop-down of check boxes whose labels and initial checks come
 * from the design server. EditValue sends the current value in a GetWorkDaysRequest and shows the
 * checked list. It then sends the checked positions back in a CreateWorkDaysRequest and returns
 * the value the server builds from them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Linq;
using System.Collections.Generic;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints.Calendar;
using Microsoft.DotNet.DesignTools.Client;

namespace C1.Win.Design.Client.Editors.Calendar
{
    internal class WorkDaysEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Each index in checkedIndices must fall inside items, because SetItemChecked throws on a
        /// position past the end.
        /// </summary>
        private System.Windows.Forms.CheckedListBox GetDropDownControl(IList<object> items, IList<int> checkedIndices)
        {
            var control = new System.Windows.Forms.CheckedListBox
            {
                BorderStyle = System.Windows.Forms.BorderStyle.None
            };

            control.Items.AddRange(items.ToArray());
            foreach (var item in checkedIndices)
                control.SetItemChecked(item, true);

            return control;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a proxied instance, an editor service or a server reply, the value is
            // returned untouched.
            if (!(context?.Instance is ObjectProxy comp))
            {
                return value;
            }
            var editorService = provider?.GetRequiredService<IWindowsFormsEditorService>();
            if (editorService == null)
            {
                return value;
            }
            var response = comp.Client?.SendRequest<GetWorkDaysResponse>(new GetWorkDaysRequest(comp, value));

            if (response?.Items == null)
            {
                return value;
            }
            using (var ddControl = GetDropDownControl(response.Items, response.CheckedIndices))
            {
                editorService.DropDownControl(ddControl);
                // Once the drop-down closes, the checked positions are copied to a plain int
                // array. For example, checking the first and third items yields {0, 2}.
                var indices = ddControl.CheckedIndices;
                var checkedIndices = new int[indices.Count];
                indices.CopyTo(checkedIndices, 0);
                var newValue = comp.Client?.SendRequest<CreateWorkDaysResponse>(new CreateWorkDaysRequest(comp, checkedIndices));
                // A null response or a null Value from the server keeps the original value.
                return newValue?.Value ?? value;
            }
        }
    }
}
