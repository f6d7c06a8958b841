/*
 * Backs the smart-tag panel for one display column of a C1List. Property items read straight from
 * the held column and write through property descriptors, then call the designer's OnChanged. The
 * two style methods edit a copy of a style in a dialog and copy it back only on OK. Choosing
 * another column through SelectedColumn swaps the held column and re-shows the panel, so every
 * item then works on the new column.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Design;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;

using C1.Win.C1List;
using D = C1.Win.C1List.Localization.DesignStrings;

namespace C1.Win.C1List.Design
{
    /// <summary>
	/// Class for defining the Designer Actionlist for a column of C1List.
	/// </summary>
    internal class C1ColumnActionList : C1ListActionListBase
    {
        /// <summary>
        /// The column every property and style action works on. SelectedColumn replaces it.
        /// </summary>
        protected C1DisplayColumn _dispCol;

        /// <summary>
        /// Only a null column triggers the message box. The column is stored either way.
        /// </summary>
        public C1ColumnActionList(C1ListDesigner relatedDesigner, C1List grid, C1DisplayColumn dc)
            : base(relatedDesigner, grid)
        {
            
            if (dc == null)
                MessageBox.Show("Null DisplayColumn");
            _dispCol = dc;
        }

        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _c1List.DataSource; }
            set { SetProperty("DataSource", value); }
        }

        [Editor(typeof(Design.SelectColumnActionUITypeEditor), typeof(UITypeEditor))]
        public C1DisplayColumn SelectedColumn
        {
            get { return _dispCol; }
            // Re-showing the action UI for the list rebuilds the panel, so Caption, DataField and
            // Visible show the newly chosen column. Assigning the column that is already held does
            // nothing.
            set
            {
                if (_dispCol != value)
                {
                    _dispCol = value;
                    _designer._designerActionUISvc.ShowUI(_c1List);
                }
            }
        }

        public string Caption
        {
            get { return _dispCol.DataColumn.Caption; }
            // The caption is written through the data column's property descriptor rather than by
            // direct assignment, and the designer is told of the change afterwards.
            set 
            {
                GetProperty(_dispCol.DataColumn, "Caption").SetValue(_dispCol.DataColumn, value);
                _designer.OnChanged();
            }
        }



        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
        public string DataField 
        {
            get { return _dispCol.DataColumn.DataField; }
            set
            {
                // Same descriptor-then-OnChanged pattern as Caption, applied to the column's data
                // field binding.
                GetProperty(_dispCol.DataColumn, "DataField").SetValue(_dispCol.DataColumn, value);
                _designer.OnChanged();
            }
        }

        /// <summary>
        /// The editor form is opened on the heading style. On OK, the edited style is copied into
        /// the column's heading style, the designer is notified and the list is repainted. On
        /// Cancel, nothing changes. The dialog title is the localized caption-style text followed
        /// by the column's ToString in parentheses.
        /// </summary>
        public void HeadingStyle()
        {
            StyleEditorForm styleEd = new StyleEditorForm(_dispCol.HeadingStyle);
            styleEd.Text = D.CaptionStyle + "(" + _dispCol.ToString() + ")";
            if (styleEd.ShowDialog() == DialogResult.OK)
            {
                _dispCol.HeadingStyle.CopyFrom(styleEd.Style);
                _designer.OnChanged();
                _c1List.Invalidate();
            }
 
        }

        /// <summary>
        /// Same flow as HeadingStyle, but for the column's body style.
        /// </summary>
        public void ColumnStyle()
        {
            StyleEditorForm styleEd = new StyleEditorForm(_dispCol.Style);
            styleEd.Text = D.ColumnStyle + "(" + _dispCol.ToString() + ")";
            if (styleEd.ShowDialog() == DialogResult.OK)
            {
                _dispCol.Style.CopyFrom(styleEd.Style);
                _designer.OnChanged();
                _c1List.Invalidate();
            }

        }

        
        public bool Visible
        {
            get { return _dispCol.Visible; }
            set 
            { 
                GetProperty(_dispCol, "Visible").SetValue(_dispCol, value);
                _designer.OnChanged();
            }
        }



        /// <summary>
        /// Items appear in the order added. The category strings group them: SelectedColumn,
        /// Caption and DataField share "Caption", and the two style actions share "Style".
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
                DesignerActionItemCollection items = new DesignerActionItemCollection();
                items.Add(new DesignerActionHeaderItem(D.ColumnTasks));
                items.Add(new DesignerActionPropertyItem("SelectedColumn", D.SelectColumn, "Caption"));
                items.Add(new DesignerActionPropertyItem("Caption", D.ColumnCaption, "Caption"));
                items.Add(new DesignerActionPropertyItem("DataField", D.DataField, "Caption"));
                items.Add(new DesignerActionPropertyItem("Visible", D.Visible, "Visible"));
                items.Add(new DesignerActionMethodItem(this, "HeadingStyle", D.CaptionStyle, "Style"));
                items.Add(new DesignerActionMethodItem(this, "ColumnStyle", D.ColumnStyle, "Style"));
                items.Add(new DesignerActionMethodItem(this, "GridTasks", D.C1ListTasks, "DesignTask"));
                return items;
        }

    }

}
