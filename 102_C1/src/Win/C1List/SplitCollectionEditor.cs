/*
 * Shows a split collection in the standard collection editor for editing properties only. The form
 * is retitled, its add, remove, up and down buttons are hidden, and removal is refused.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Util.Localization;
using C1.Win.C1List;

namespace C1.Win.C1List
{
    public class SplitCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        public SplitCollectionEditor(Type type) : base(type)
        {
        }

        /// <summary>
        /// Walks nested containers; buttons themselves are matched by name and not descended into.
        /// </summary>
        void ScanControls(Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (c is IButtonControl)
                {
                    string name = c.Name;
                    switch (name)
                    {
                        case "addButton":
                        case "removeButton":
                        case "upButton":
                        case "downButton":
                            // No add/remove or reordering
                            c.Visible = false;
                            break;
                    }
                    continue;
                }
                ScanControls(c);
            }
        }

        // overridden method to scan controls (pass 2 CollectionForm)
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            form.Text = C1Localizer.GetString("Split Collection Editor");
            ScanControls(form);
            return form;
        }

        /// <summary>
        /// Refusing every removal backs up the hidden remove button.
        /// </summary>
        protected override bool CanRemoveInstance(object value)
        {
            return false;
        }
    }
}
