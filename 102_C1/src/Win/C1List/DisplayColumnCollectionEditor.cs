/*
 * Adapts the standard collection editor to display columns. The form's add and remove buttons are
 * hidden, so columns are edited in place, and pressing OK refreshes the view of the selected
 * column. CreateCollectionForm walks the form's control tree once to adjust the buttons, keep the
 * property grid and hook OK.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.C1List;

namespace C1.Win.C1List
{
  class DisplayColumnCollectionEditor : System.ComponentModel.Design.CollectionEditor
  {
        protected PropertyGrid propGrid;

        public DisplayColumnCollectionEditor(Type type)
			: base(type)
		{
		}

        /// <summary>
        /// Recurses only into container controls; a button or property grid is matched by name and
        /// not descended into. The up and down buttons are enabled only when objs holds at least
        /// one item.
        /// </summary>
        void ScanControls(Control control, object[] objs)
        {
            foreach (Control c in control.Controls)
            {
                if (c is IButtonControl || c is PropertyGrid)
                {
                    switch (c.Name)
                    {
                        case "removeButton":
                        case "addButton":
                            c.Visible = false;
                            break;
                        case "okButton":
                            c.Click += new EventHandler(OnOK);
                            break;
                        case "upButton":
                        case "downButton":
                            c.Enabled = objs.Length > 0;
                            break;
						case "propertyBrowser":
							propGrid = (PropertyGrid) c;
							break;
                    }
                    continue;
                }
                ScanControls(c, objs);
            }
        }

        // overridden method to scan controls (pass 2 CollectionForm)
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            object[] objs = base.GetItems(null);
            ScanControls(form, objs);
            return form;
        }

        /// <summary>
        /// Only the column shown in the property grid when OK is pressed is refreshed; OnSize and
        /// Modified run on its view when it has one.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            if (propGrid != null)
            {
                C1DisplayColumn dc = propGrid.SelectedObject as C1DisplayColumn;
                if (dc != null)
                {
                    // apply the layout (so changes reflect in grid when Design button pressed)
                    if (dc.View != null)
                    {
                        dc.View.OnSize();
                        dc.View.Modified();
                    }
                }
            }
        }
    }
}
