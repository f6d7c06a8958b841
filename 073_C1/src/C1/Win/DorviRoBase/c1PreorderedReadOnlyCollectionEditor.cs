/*
 * Opens an existing collection in the design-time collection dialog so its items can be edited but
 * not added, removed or reordered, with the chart restored if the user cancels. EditValue saves
 * the chart held in m_chart as a string, along with its background image, before the base dialog
 * opens. CreateCollectionForm hides the add, remove, up and down buttons and hooks the cancel
 * button. The cancel handler reloads the saved string. Derived editors must set m_chart before
 * calling EditValue, or neither the snapshot nor the rollback happens.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.DorviRoBase
{
    public class c1PreorderedReadOnlyCollectionEditor : CollectionEditor
    {
        public c1PreorderedReadOnlyCollectionEditor(Type type) : base(type)
        {           
        }

        /// <summary>
        /// Controls are matched by their Name strings; a control whose name matches no case is left
        /// untouched.
        /// </summary>
        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            CollectionEditor.CollectionForm collectionForm = base.CreateCollectionForm();
            PropertyGrid propGrid = null;
            // The base version returns null, which keeps the base form's title; derived editors
            // override it to supply their own caption.
            string formTitle = getFormCaption();
            if (formTitle != null)
                collectionForm.Text = formTitle;
            foreach (Control ctrl in collectionForm.Controls)
            {
                switch (ctrl.Name)
                {
                    case "addButton":
                    case "removeButton":
                        ctrl.Visible = false;
                        break;
                    case "upButton":
                    case "downButton":
                        ctrl.Visible = false;
                        break;
                    case "propertyBrowser":
                        propGrid = (PropertyGrid)ctrl;
                        propGrid.HelpVisible = true;
                        break;
                    case "cancelButton":
                        // Hooks cancel so the chart can be rolled back to the string EditValue
                        // saved before the dialog opened.
                        ctrl.Click += new EventHandler(this.OnCancelButtonClick);
                        break;
                }
            }
            return collectionForm;
        }

        protected virtual string getFormCaption()
        {
            return null;
        }

        /// <summary>
        /// Acts only when a chart is set and a snapshot exists. Clearing the snapshot afterwards
        /// means a second cancel does not reload the chart again.
        /// </summary>
        protected virtual void OnCancelButtonClick(object sender, EventArgs e)
        {
            if (m_chart != null && m_savedChart.Length > 0)
            {
                m_chart.LoadChartFromString(m_savedChart);
                m_savedChart = string.Empty;
            }
        }
		
        protected internal PropertyGrid m_propGrid;
        /// <summary>
        /// Set by derived editors, for example from the edited collection's owner, before base
        /// EditValue runs.
        /// </summary>
        protected baseChart m_chart;
        protected string m_savedChart = string.Empty;


        /// <summary>
        /// The snapshot is taken before base.EditValue opens the dialog, so cancel can restore it.
        /// When the dialog closes, the background image reference is put back if it changed.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {            
            Image buffImg=null;
            if(m_chart != null)
            {
                m_savedChart = m_chart.SaveChartToString();
                buffImg = m_chart.BackgroundImage;
            }

            object result = base.EditValue(context, provider, value);
            
            if(m_chart!=null && m_chart.BackgroundImage != buffImg)
                m_chart.BackgroundImage=buffImg;

            return result;
        }

        /// <summary>
        /// Collapses a selected node in the property grid by setting value Expanded=False
        /// </summary>
        internal static void CollapseItem(object item)
        {
            // Looks up a public property named "Expanded" by reflection and does nothing if there
            // is none. Any exception, including one from a null item or a failing setter, is
            // swallowed, so the call never throws.
            try
            {
                Type type = item.GetType();
                PropertyInfo pi = type.GetProperty("Expanded");
                if (pi != null)
                {
                    pi.SetValue(item, false, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refusing removal here and creating no instance below keep the item set fixed, matching
        /// the hidden buttons.
        /// </summary>
        protected override bool CanRemoveInstance(object obj)
        {
            return false;
        }

        protected override object CreateInstance(Type type)
        {
            return null;
        }
    }
}
