using System;
using System.Collections.Generic;
using System.Text;
using C1.Designer;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Reflection;
using C1.Util.Licensing;
using C1.Util.Localization;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.BrateTra.Design
{
    #region ColumnActionList

	/// <summary>
	/// Provides action lists for the C1 Column component inside Visual Studio .NET.
	/// </summary>
	internal class ColumnActionList : DesignerActionList
    {
		internal GridDesigner designer;
        private BrateTraBase flex;
        private Column column;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnActionList"/> class.
        /// </summary>
        /// <param name="owner">Designer for the component this action list is for.</param>
        /// <param name="col">The column.</param>
		public ColumnActionList(GridDesigner owner, Column col)
			: base(owner.Control)
		{
            this.designer = owner;
            this.flex = Component as BrateTraBase;
            this.column = col;
            // With AutoShow set, the panel opens on its own after the column list is put in place.
            AutoShow = true;
        }

        /// <summary>
        /// Returns the collection of <see cref="T:System.ComponentModel.Design.DesignerActionItem" /> objects
        /// contained in the list.
        /// </summary>
        /// <returns>
        /// A collection of <see cref="T:System.ComponentModel.Design.DesignerActionItem" /> objects
        /// contained in the list.
        /// </returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Rebuilt on every call so the header shows the current index of the column.
            DesignerActionItemCollection actionItems = new DesignerActionItemCollection();

            // add header showing column name
            if (column != null)
            {
                actionItems.Add(new DesignerActionHeaderItem(string.Format("Column {0}:", column.Index)));
            }

            // add the actions, categorized by type
            actionItems.Add(new DesignerActionPropertyItem("Caption", Localizer.GetString("Column Caption"), "Caption"));

            actionItems.Add(new DesignerActionPropertyItem("DataField", Localizer.GetString("Data Field"), "Data"));
            actionItems.Add(new DesignerActionPropertyItem("DataType", Localizer.GetString("Data Type"), "Data"));

            actionItems.Add(new DesignerActionPropertyItem("EditMask", Localizer.GetString("Edit Mask"), "Input"));
            actionItems.Add(new DesignerActionPropertyItem("Format", Localizer.GetString("Format String"), "Input"));
            actionItems.Add(new DesignerActionPropertyItem("ComboList", Localizer.GetString("Combo List"), "Input"));

            actionItems.Add(new DesignerActionPropertyItem("AllowSorting", Localizer.GetString("Allow Sorting"), "Behavior"));
            actionItems.Add(new DesignerActionPropertyItem("AllowEditing", Localizer.GetString("Allow Editing"), "Behavior"));
            actionItems.Add(new DesignerActionPropertyItem("AllowResizing", Localizer.GetString("Allow Resizing"), "Behavior"));
            actionItems.Add(new DesignerActionPropertyItem("AllowDragging", Localizer.GetString("Allow Dragging"), "Behavior"));
            actionItems.Add(new DesignerActionPropertyItem("AllowMerging", Localizer.GetString("Allow Merging"), "Behavior"));
            actionItems.Add(new DesignerActionPropertyItem("AllowFiltering", Localizer.GetString("Allow Filtering"), "Behavior"));

            actionItems.Add(new DesignerActionPropertyItem("Visible", Localizer.GetString("Visible"), "Visible"));

            // Method items are found by name, so HeaderStyle, ColumnStyle and GridTasks must keep
            // these exact names.
            actionItems.Add(new DesignerActionMethodItem(this, "HeaderStyle", Localizer.GetString("Caption Style..."), "Style"));
            actionItems.Add(new DesignerActionMethodItem(this, "ColumnStyle", Localizer.GetString("Column Style..."), "Style"));

            // add grid tasks at bottom
            actionItems.Add(new DesignerActionMethodItem(this, "GridTasks", Localizer.GetString("BrateTra Tasks"), "DesignTask"));

            return actionItems;
        }

        /// <summary>
        /// Sets a property on the grid.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        internal virtual void SetProperty(string propertyName, object value)
        {
            // Sets the property on the grid itself; column properties use the overload that takes
            // the column as the target.
            SetProperty(flex, propertyName, value);
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        internal void SetProperty(object obj, string propertyName, object value)
        {
            // Does nothing if the host refuses the change; errors from the setter are swallowed,
            // and OnChanged is sent only after a successful set.
            if (designer.OnChanging())
            {
                try
                {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(obj)[propertyName];
                    if (pd != null)
                    {
                        pd.SetValue(obj, value);
                        designer.OnChanged();
                    }
                }
                catch
                {
                }
            }
        }
        #region Action properties

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption
        {
            get { return column.Caption; }
            set { SetProperty(column, "Caption", value); }
        }

        /// <summary>
        /// Gets or sets the source of the data that populates the grid.
        /// </summary>
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            set { SetProperty("DataSource", value); }
            get { return flex.DataSource; }
        }

        /// <summary>
        /// Gets or sets the data field.
        /// </summary>
        /// <value>The data field.</value>
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
        public string DataField
        {
            // Data Field is shown to the user but maps to the column's Name property.
            get { return column.Name; }
            set { SetProperty(column, "Name", value); }
        }

        /// <summary>
        /// Runs the <see cref="StyleEditorForm"/> to edit the column header style.
        /// </summary>
        public void HeaderStyle()
        {
            if (designer.OnChanging())
            {
                // The dialog edits the column's fixed-cell style, and on OK its result is merged
                // back and the grid is repainted so the designer surface shows it at once.
                StyleEditorForm dlg = new StyleEditorForm(column.StyleFixedNew);
                dlg.Text = Localizer.GetString("Caption Style");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    column.StyleFixedNew.MergeWith(dlg.Style);
                    designer.OnChanged();
                    flex.Invalidate();
                }
            }
        }
        /// <summary>
        /// Runs <see cref="StyleEditorForm"/> to edit the column style.
        /// </summary>
        public void ColumnStyle()
        {
            if (designer.OnChanging())
            {
                // Same as HeaderStyle, but for the style of the column's scrollable cells.
                StyleEditorForm dlg = new StyleEditorForm(column.StyleNew);
                dlg.Text = Localizer.GetString("Column Style");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    column.StyleNew.MergeWith(dlg.Style);
                    designer.OnChanged();
                    flex.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the data type of the column.
        /// </summary>
        [TypeConverter(typeof(GridDataTypeConverter))]
        [DefaultValue(null)]
        public Type DataType
        {
            get { return column.DataType; }
            set { SetProperty(column, "DataType", value); }
        }

        /// <summary>
        /// Gets or sets the edit mask used to edit data in this column.
        /// </summary>
        [Editor(typeof(InputMaskEditor), typeof(UITypeEditor))]
        public string EditMask
        {
            get { return column.EditMask; }
            set { SetProperty(column, "EditMask", value); }
        }

        /// <summary>
        /// Gets or sets a .NET format string used to determine how to display
        /// non string values as strings.
        /// </summary>
        [Editor(typeof(C1.Design.C1FormatStringUITypeEditor), typeof(UITypeEditor))]
        public string Format
        {
            get { return column.Format; }
            set { SetProperty(column, "Format", value); }
        }

        /// <summary>
        /// Gets or sets a value indicating
        /// the content that is provided for combo box editing.
        /// </summary>
        [Editor(typeof(ComboListUITypeEditor), typeof(UITypeEditor))]
        public string ComboList
        {
            get { return column.ComboList; }
            set { SetProperty(column, "ComboList", value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the column is visible.
        /// </summary>
        public bool Visible
        {
            get { return column.Visible; }
            set { SetProperty(column, "Visible", value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the user can sort column
        /// contents by clicking the column header.
        /// </summary>
        public bool AllowSorting
        {
            get { return column.AllowSorting; }
            set { SetProperty(column, "AllowSorting", value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether cell editing is enabled for the column.
        /// </summary>
        public bool AllowEditing
        {
            get { return column.AllowEditing; }
            set { SetProperty(column, "AllowEditing", value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the user can resize columns.
        /// </summary>
        public bool AllowResizing
        {
            get { return column.AllowResizing; }
            set { SetProperty(column, "AllowResizing", value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the user can drag columns.
        /// </summary>
        public bool AllowDragging
        {
            get { return column.AllowDragging; }
            set { SetProperty(column, "AllowDragging", value); }
        }

        /// <summary>
        /// Gets or sets a value that toggles merging for this column.
        /// </summary>
        public bool AllowMerging
        {
            get { return column.AllowMerging; }
            set { SetProperty(column, "AllowMerging", value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="AllowFiltering"/> value that determines the 
        /// user's ability to show filters for this column.
        /// </summary>
        public AllowFiltering AllowFiltering
        {
            get { return column.AllowFiltering; }
            set { SetProperty(column, "AllowFiltering", value); }
        }

        #endregion

        /// <summary>
        /// Opens the grid tasks.
        /// </summary>
        public void GridTasks()
        {
            // hide task list
			designer._designerActionUISvc.HideUI(flex);

            // update task list for grid
            designer.ActionLists.Clear();
			designer.ActionLists.Add(new GridDesignerActionList(designer));

            // restore task list
            designer._designerActionUISvc.ShowUI(flex);
        }
    }
    #endregion
}
