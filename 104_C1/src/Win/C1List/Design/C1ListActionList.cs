/*
 * Supplies the smart-tag panel for a C1List, plus a drop-down editor for picking one of the list's
 * display columns. The action list reads values from the list and writes through SetProperty from
 * its base class. A "ColumnTasks" entry is offered only when the list has columns. The editor
 * fills a ListBox with the columns of the current column's owning view and drops it down through
 * the property browser's editor service. It returns whichever column the user clicks, or the
 * original value if none is picked.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Design;
using System.Data;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using C1.Util.Licensing;
using D = C1.Win.C1List.Localization.DesignStrings;

namespace C1.Win.C1List.Design
{
    using C1.Win.C1List;


    internal class C1ListActionList : C1ListActionListBase
    {
        public C1ListActionList(C1ListDesigner designer, C1List grid)
            : base(designer, grid)
        {
        }

        public VisualStyle VisualStyle
        {
            get { return (VisualStyle)TypeDescriptor.GetProperties(this.Component)["VisualStyle"].GetValue(this.Component); }
            set { TypeDescriptor.GetProperties(this.Component)["VisualStyle"].SetValue(this.Component, value); }
        }

        public bool AlternatingRows
        {
            get { return (bool)_c1List.AlternatingRows; }
            set { SetProperty("AlternatingRows", value); }
        }

        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _c1List.DataSource; }
            set { SetProperty("DataSource", value); }
        }

        public string Caption
        {
            get { return _c1List.Caption; }
            set { SetProperty("Caption", value); }
        }

        public FlatModeEnum FlatStyle
        {
            get { return _c1List.FlatStyle; }
            set { SetProperty("FlatStyle", value); }
        }

        public void EditColumns()
        {
            if (_designer != null && _c1List != null)
            {
                _designer.EditColumns();
            }
        }

        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(_c1List as object);
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            items.Add(new DesignerActionPropertyItem("DataSource", D.ChooseDataSource, "Data"));
            items.Add(new DesignerActionPropertyItem("Caption", D.Caption, "Presentation"));
            items.Add(new DesignerActionPropertyItem("FlatStyle", D.Appearance, "Presentation"));
            items.Add(new DesignerActionPropertyItem("VisualStyle", D.VisualStyle, "Presentation"));
            items.Add(new DesignerActionPropertyItem("AlternatingRows", D.EnableAlternatingRows, "Enable"));
            // With zero columns there is no column for per-column tasks to act on, so that entry
            // is left out.
            if (_c1List.Columns.Count > 0)
            {
                items.Add(new DesignerActionMethodItem(this, "ColumnTasks", D.ColumnTasks, "DesignTask"));
            }
            items.Add(new DesignerActionMethodItem(this, "EditColumns", D.Designer, "Designer"));
            // The true flag also registers the about box as a designer verb.
            items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", D.AboutC1List, "About", true));

           return items;
        }



    }



    /// <summary>
    /// The column action list's SelectedColumn property names this editor, so choosing that item
    /// opens a list of columns instead of a text field.
    /// </summary>
    public class SelectColumnActionUITypeEditor : UITypeEditor
    {

        /// <summary>
        /// Kept in a field so the ListBox click handler can close the drop-down that EditValue
        /// opened. Each EditValue call overwrites it.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;

        public SelectColumnActionUITypeEditor()
            : base()
        {

        }

        /// <summary>
        /// A drop-down is offered only when there is an instance being edited. Otherwise the base
        /// style applies.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Any click in the list ends the drop-down, which lets EditValue continue past
        /// DropDownControl.
        /// </summary>
        public void OnListBoxClick(object sender, EventArgs e)
        {
            edSvc.CloseDropDown();
        }


        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null)
            {
                if (provider != null)
                {
                    try
                    {
                        // If the value is not a display column, curDC is null and reading its
                        // owner throws. The catch below then returns the value unchanged.
                        Win.C1List.C1DisplayColumn curDC = value as Win.C1List.C1DisplayColumn;
                        // Access the Property Browser's UI display service
                        edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                        // Create the ListBox and components
                        // to display in the UI propertyGrid.

                        if (edSvc != null)
                        {

                            // Create a new ListBox to display the array.
                            ListBox lb = new ListBox();
                            // Turning off integral height lets the docked list fill the drop-down
                            // exactly, rather than shrinking to whole item rows.
                            lb.IntegralHeight = false;
                            lb.Click += new EventHandler(OnListBoxClick);

                            // Remove the border and fill the editor window.
                            lb.BorderStyle = BorderStyle.None;
                            lb.Dock = DockStyle.Fill;

                            // Stays -1 unless the current column is found, and then no row is
                            // preselected.
                            int selectedIndex = -1;
                            
                            Win.C1List.ListBase.View owner = curDC.m_owner;
                            int colCnt = owner.m_columns.Count;
                            for (int i = 0; i < colCnt; i++)
                            {
                                // List rows are added in the same order as owner.m_columns, so a
                                // row index maps straight back to a column.
                                lb.Items.Add(owner.m_columns[i].ToString());
                                // Matches by reference rather than by equality, so the exact
                                // current column is highlighted. For example, with three columns
                                // and the second one current, selectedIndex becomes 1.
                                if ((object)owner.m_columns[i] == (object)curDC)
                                {
                                    selectedIndex = i;
                                }
                            }

                            if (selectedIndex > -1)
                            {
                                lb.SelectedIndex = selectedIndex;
                            }

                            // Drop down the selection UI.
                            edSvc.DropDownControl(lb);
                            // DropDownControl blocks until the drop-down closes. With no row
                            // chosen, the original column is kept. If the user clicks row 2
                            // instead, m_columns[2] is returned.
                            if (lb.SelectedItem == null)
                                return value;
                            return owner.m_columns[lb.SelectedIndex];
                        }
                    }
                    catch { }
                }
            }

            // Reached when there is no context, no provider or no editor service, or after a
            // swallowed exception. In each case the value is left as it was.
            return value;
        }


    }



}
