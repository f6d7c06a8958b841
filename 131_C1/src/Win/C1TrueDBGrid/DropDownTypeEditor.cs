/*
 * Provides the design-time drop-down editor that lets a grid column pick one of its grid's
 * dropdown controls, or none. GetEditStyle asks for a drop-down whenever a component instance is
 * being edited. EditValue fills a borderless ListBox with "(none)" followed by the owner grid's
 * sorted dropdown names, shows it through the editor service, and maps the chosen row back to a
 * dropdown object. The service is kept in a field so that OnListBoxClick can close the list on the
 * first click.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Data;
using C1.Util;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid
{
    public class DropDownTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Assigned in EditValue before the list is shown. OnListBoxClick uses it to close the
        /// list, so it always refers to the service from the most recent edit.
        /// </summary>
        private IWindowsFormsEditorService edSvc;

        public DropDownTypeEditor()
        {}	

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if((context!=null)&& (context.Instance!=null))
            {
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle (context);
        }
        public  void OnListBoxClick(object sender, EventArgs e)
        {
            edSvc.CloseDropDown();		
        }	
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            if((context!=null)&& (context.Instance!=null)&& (provider!=null))
            {
                C1DataColumn col = context.Instance as C1DataColumn;
                // Only a column with an owner frame has dropdowns to offer. Any other instance
                // returns the value unchanged.
                C1.Win.C1TrueDBGrid.BaseGrid.Frame grid = (col != null) ? col.m_owner : null;
                if (grid == null)
                    return value;

                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if(edSvc!=null)
                {
                    ListBox dde = new ListBox();
                    dde.IntegralHeight=true;
                    dde.Click += new EventHandler(OnListBoxClick);
                    dde.BorderStyle=BorderStyle.None;
                    dde.Items.Add(C1Localizer.GetString("(none)"));
	              ArrayList ddc = grid.m_dropdowns;
	              if (ddc.Count == 0) // It's OK, can enumerate dropdowns in DT time.
                        grid.enumerateDesignTimeDropdowns();
	              // The list is sorted in place before the items are added, so list row i+1 always
	              // matches ddc[i]. The mapping on return relies on this.
	              ddc.Sort();
	              int selIndex = -1;
	              for (int i = 0; i < ddc.Count; i++) 
	              {
		              C1TrueDBDropdown dd = (C1TrueDBDropdown)ddc[i];
		              dde.Items.Add(dd.Name);
		              // The offset of one skips the "(none)" row, and the comparison is by
		              // reference. For example, if the current value is ddc[2], row 3 is
		              // preselected.
		              if ((object)dd == value) selIndex = i+1;
	              }
	              if (selIndex > -1) dde.SelectedIndex = selIndex;
                    // DropDownControl blocks until the list closes.
                    edSvc.DropDownControl(dde);
                    // If no row is selected, the original value is kept. Row 0 clears the property
                    // to null.
                    if(dde.SelectedItem == null)
                    {
                        return value;
                    }
                    else
                    {
                        if(dde.SelectedIndex == 0)
                        {
                            return null;
                        }
                        else
                        {
                            return ddc[dde.SelectedIndex-1];
                        }
                    }
                }
            }
            return value;
        }
    }
}
