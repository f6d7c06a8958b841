/*
 * Edits a calendar type property with a drop-down list whose choices come from the design server.
 * EditValue asks the server, through the component's proxy client, for the available types and the
 * current selection. It builds the list with GetDropDownControl, shows it, and turns the picked
 * name back into a CalendarType stored as an int. If there is no proxy, no editor service or no
 * usable reply, the value comes back unchanged.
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
using C1.Win.Calendar;
using Microsoft.DotNet.DesignTools.Client;

namespace C1.Win.Design.Client.Editors.Calendar
{
    internal class CalendarTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// The list always starts with CalendarType.Default, so a server index is shifted by one. A
        /// SelectedIndex of 2 selects list row 3, and a null index selects row 0, the Default
        /// entry.
        /// </summary>
        private System.Windows.Forms.ListBox GetDropDownControl(IList<object> items, int? idx)
        {
            var p = new
            {
                idx = !idx.HasValue ? 0 : idx.Value + 1
            };

            var control = new System.Windows.Forms.ListBox()
            {
                BorderStyle = System.Windows.Forms.BorderStyle.None,
                Items = { CalendarType.Default.ToString() }
            };

            control.Items.AddRange(items.ToArray());
            control.SelectedIndex = p.idx;

            return control;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (!(context?.Instance is ObjectProxy comp))
            {
                return value;
            }

            var editorService = provider?.GetRequiredService<IWindowsFormsEditorService>();
            if (editorService == null)
            {
                return value;
            }

            var response = comp.Client?.SendRequest<GetCalendarTypesResponse>(new GetCalendarTypesRequest(comp, value));

            if (response?.Items == null)
            {
                return value;
            }
            using (var ddControl = GetDropDownControl(response.Items, response.SelectedIndex))
            {
                // Clicking an entry closes the drop-down at once, so a single click commits the
                // choice.
                ddControl.Click += (object s, EventArgs e) =>
                {
                    editorService?.CloseDropDown();
                };
                editorService.DropDownControl(ddControl);
                if (ddControl.SelectedItem == null)
                {
                    return value;
                }
                // Each list item must be a string naming a CalendarType member, because the item
                // is cast to string and parsed by name. The result is returned as its int value,
                // not as the enum.
                var type = (CalendarType)Enum.Parse(typeof(CalendarType), (string)ddControl.SelectedItem);
                return (int)type;
            }
        }
    }
}
