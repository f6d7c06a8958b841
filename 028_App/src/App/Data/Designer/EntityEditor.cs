/*
 * Property-grid editors and converters for a schema designer. Several drop-down editors let the
 * user pick a table, a field, a relation or a field type name. The table, field and relation
 * editors paint an icon from the main form's image list and share the static MainForm.Instance and
 * MainForm.SchemaDesigner objects. A collection editor manages the fields of a table: it adds,
 * removes, renames, sorts, copies and pastes them, and imports them from the database. A converter
 * shows native database type numbers as an enum name plus the number. A user control moves table
 * names between an available list and a selected list. Each drop-down editor stores the host's
 * IWindowsFormsEditorService in a field at the start of EditValue and uses it only during that
 * call.
 */
using System;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms.Design;
using System.ComponentModel;
using C1.Data.Designer.Design;
using C1.Data.Designer.Gui;
using C1.Data.SchemaObjects;
using System.Windows.Forms;


namespace C1.Data.Designer
{
    /// <summary>
    /// Drop-down editor for a table-valued property. It shows EntityItemEditorCtrl and applies the
    /// user's choice. Replacing the Table of a TableView that already has fields asks for
    /// confirmation first, unless the view is on a composite table diagram.
    /// </summary>
    public class EntityEditor : UITypeEditor
    {
        public EntityEditor()
        {
        }

        /// <summary>
        /// The drop-down is offered only when there is an instance being edited. With no context or
        /// instance, the base class decides, which gives no editing UI.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if(context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;
            else
                return base.GetEditStyle(context);
        }
        /// <summary>
        /// An icon is painted only when the property currently holds a value, so an empty property
        /// shows a blank box.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            if(context != null && context.Instance != null)
            {
                if(context.PropertyDescriptor.GetValue(context.Instance) == null)
                    return false;
                else
                    return true;
            }
            else
                return base.GetPaintValueSupported (context);

        }
        /// <summary>
        /// A CompositeTable value gets the composite icon, and any other value gets the database
        /// table icon.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            int intImageID = Consts.ENT_P_DB;

            if (e.Value is CompositeTable)
                intImageID = Consts.ENT_P_CT;

            e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[intImageID], e.Bounds);
        }

        /// <summary>
        /// Set from the service provider on each EditValue call and overwritten on the next one.
        /// </summary>
        private IWindowsFormsEditorService wfes;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if(context != null && context.Instance != null && provider != null)
            {
                // If the host offers no editor service, no drop-down appears and the value comes
                // back unchanged.
                this.wfes = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
                if(this.wfes != null)

                {
                    EntityItemEditorCtrl eiect = new EntityItemEditorCtrl();
                    eiect.Service = this.wfes;

                    // The list kind depends on the designer's current selection, not on the edited
                    // value. A selected CompositeTable gives ENT_P_DB, and anything else gives
                    // ENT_M_SEL.
                    object o = MainForm.SchemaDesigner.SelectedObject();

                    if(o is CompositeTable)
                        eiect.ItemType = Consts.ENT_P_DB;
                    else
                        eiect.ItemType = Consts.ENT_M_SEL;

                    eiect.SelectedObject = value;
                    
                    // DropDownControl blocks until the drop-down closes. SelectedObject was primed
                    // with the current value just above, so it is read back afterwards as the
                    // user's choice.
                    this.wfes.DropDownControl(eiect);
                    object objToReturn = eiect.SelectedObject;
                    // This is a reference comparison: only a different object goes through the
                    // replacement rules below.
                    if(value != objToReturn)
                    {
                        C1.Data.SchemaObjects.Table tblTarget = (Table) objToReturn;

                        // When the edited property is a TableView's Table, a view on a
                        // CompositeTableDef diagram takes the new table directly. Otherwise a view
                        // with fields asks Yes/No, and on No the old value is returned. For
                        // example, a view with 3 fields where the user answers No keeps its table.
                        if(context.Instance is TableView && context.PropertyDescriptor.Name == "Table")
                        {
                            TableView tvTarget = (TableView) context.Instance;
                            Diagram diag = tvTarget.Diagram;

                            if(diag is CompositeTableDef)
                            {
                                value = objToReturn;
                            }
                            else
                            {
                                if(tvTarget.Fields.Count > 0)
                                {
                                    if(MessageBox.Show(Consts.MsgTableFieldsCdFllw, Consts.CAPTION_MSG_BOX, MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    {
                                        value = objToReturn;
                                    }
                                }
                                else 
                                {
                                    value = objToReturn;
                                }
                            }
                        }
                        else
                        {
                            // Any other instance or property takes the new choice without a
                            // prompt.
                            value = objToReturn;
                        }

                    }
                }

            }
            return value;
        }
    }

    /// <summary>
    /// Drop-down editor for a field-valued property. The table whose fields are listed is found
    /// through the LookupSourceAttribute on the property, which names another property holding that
    /// table.
    /// </summary>
    public class EntityFieldEditor : UITypeEditor
    {
        public EntityFieldEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if(context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;
            else
                return base.GetEditStyle(context);
        }
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            if(context != null && context.Instance != null)
            {
                if(context.PropertyDescriptor.GetValue(context.Instance) == null)
                    return false;
                else
                    return true;
            }
            else
                return base.GetPaintValueSupported (context);

        }

        /// <summary>
        /// Bound fields get the view-field icon and unbound fields get the free-field icon. A value
        /// that is not a TableField paints nothing.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            if(e.Value is TableField)
            {
                TableField tf = (TableField) e.Value;

                if(tf.Bound)
                    e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[Consts.ENT_F_VW], e.Bounds);
                else
                    e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[Consts.ENT_F_FR], e.Bounds);
            }
        }

        private IWindowsFormsEditorService wfes;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if(context != null && context.Instance != null && provider != null)
            {
                this.wfes = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
                if(this.wfes != null)
                {
                    EntityItemEditorCtrl eiect = new EntityItemEditorCtrl();

                    // Without a LookupSourceAttribute the drop-down is never shown, and the value
                    // is returned as is.
                    Attribute atb = context.PropertyDescriptor.Attributes[typeof(LookupSourceAttribute)];
                    
                    if(atb != null)
                    {
                        string strSourceName = ((LookupSourceAttribute) atb).SourceName;

                        Table tbl = null;

                        // objInstanceField is the object on which the source property is looked
                        // up. For a JoinCondition it is the Relation of its owning collection, for
                        // a TableViewField it is its TableView, and otherwise it is the edited
                        // instance itself.
                        object objContext = context.Instance;
                        object objInstanceField = context.Instance;

                        if(objContext is JoinCondition)
                        {
                            JoinCondition jc = (JoinCondition) objContext;
                            JoinConditionCollection jcc = jc.Owner;

                            objInstanceField = jcc.Relation;
                        }
                        else if(objContext is TableViewField)
                        {
                            TableViewField tvf = (TableViewField) objContext;
                            objInstanceField = tvf.TableView;
                        }

                        // objInstanceField is null only when that Relation or TableView is null.
                        // In that case the table is taken from the current value, which must then
                        // be a TableField.
                        if(objInstanceField != null)
                        {
                            Type type = objInstanceField.GetType();

                            // This is an exact, case-sensitive search over public properties, and
                            // the first match is read and cast to Table. If no name matches, tbl
                            // stays null and the control receives a null SelectedEntity.
                            foreach(System.Reflection.PropertyInfo prop in type.GetProperties())
                            {
                                if(prop.Name == strSourceName)
                                {
                                    tbl = (Table) prop.GetValue(objInstanceField, new object[0]);
                                    break;
                                }
                            }
                        }
                        else
                            tbl = ((TableField) value).Table;

                        eiect.SelectedEntity = tbl;
                        eiect.ItemType = Consts.ENT_F_VW;
                        eiect.Service = this.wfes;
                        eiect.SelectedObject = value;

                        this.wfes.DropDownControl(eiect);
                        // Whatever the control returns is applied, with no confirmation step.
                        value = eiect.SelectedObject;
                    }
                }
            }
            
            return value;
        }
    }

    /// <summary>
    /// Hooks for BaseCollectionEditor that specialise it for table fields. Every member casts the
    /// inherited collection to TableFieldCollection or its items to TableField, so it must only be
    /// used on such collections.
    /// </summary>
    public class FieldCollectionEditor : BaseCollectionEditor
    {
        /// <summary>
        /// Makes the database-import toolbar buttons get added once per editor instance, however
        /// often BeforeEdit runs.
        /// </summary>
        private bool _stToolBarButtonsAdded = false;

        public FieldCollectionEditor(Type type) : base(type)
        {
            this.enableRename = true;
            this.collectionName = Consts.DT_EDIT_ENTITY_FIELDS_TITLE;
        }
        /// <summary>
        /// Only a DbTable gets the extra toolbar items: a separator, then a drop-down button whose
        /// menu loads descriptions (the default item) or parameters from the database. For other
        /// tables the flag is still set, so the type check is not repeated.
        /// </summary>
        public override void BeforeEdit()
        {
            if(!_stToolBarButtonsAdded)
            {
                TableFieldCollection col = (TableFieldCollection) collection;

                if(col.Table is DbTable)
                {
                    ToolBarButton tbbSplit = new ToolBarButton("");
                    ContextMenu cMenu = new ContextMenu();
                    MenuItem menuItem1 = cMenu.MenuItems.Add(Consts.MENU_LOAD_DESC_FROM_DB, new EventHandler(mnuLoadDescriptionFromDB_Click));
                    menuItem1 .DefaultItem = true;

                    cMenu.MenuItems.Add(Consts.MENU_LOAD_PARAMS_FROM_DB, new EventHandler(mnuLoadParamsFromDB_Click));

                    tbbSplit.Style = ToolBarButtonStyle.Separator;
                    this.editorControl.MainToolBar.Buttons.Add(tbbSplit);

                    ToolBarButton tbb = new ToolBarButton("");
                    tbb.Style = ToolBarButtonStyle.DropDownButton;
                    tbb.ImageIndex = Consts.TLBR_IMG_DBIMP;
                    tbb.ToolTipText = Consts.TI_TBD_IMPORT_FIELDS_DESC;
                    tbb.DropDownMenu = cMenu ;
                    this.editorControl.MainToolBar.Buttons.Add(tbb);
                }
                _stToolBarButtonsAdded = true;
            }
        }

        /// <summary>
        /// The new field matches the owning table's kind, starts as a string and gets a unique
        /// default name. It is built with a null table and attached by adding it to the collection.
        /// For a table that is neither kind, null is returned, though SetDirtyFlag(true) is still
        /// called.
        /// </summary>
        public override object AddItem()
        {
            TableFieldCollection col = (TableFieldCollection) collection;
            TableField field = null;

            if(col.Table is DbTable)
            {
                field = new DbTableField((Table) null);
                field.Type = typeof(string);
                field.Name = Schema.GetUniqueName(col, Consts.DEF_TABLEFIELD_NEWNAME + "_" , Consts.DEF_TABLEFIELD_NEWNAME);
                col.Add (field);
            }
            if(col.Table is CompositeTable)
            {
                field = new CompositeTableField((CompositeTable) null);
                field.Type = typeof(string);
                field.Name = Schema.GetUniqueName(col, Consts.DEF_SVFIELD_NEWNAME + "_" , Consts.DEF_SVFIELD_NEWNAME);
                col.Add (field);
            }

            MainForm.SchemaDesigner.SetDirtyFlag(true);
            return field;
        }

        /// <summary>
        /// A field that is referenced elsewhere needs the user's Yes before it is removed, and No
        /// cancels with false. Removal goes by index, so a field not found in the collection also
        /// returns false.
        /// </summary>
        public override bool RemoveItem(object obj)
        {
            if(C1DataSchemaManager.IsFieldReferenced((TableField) obj, true))
            {
                DialogResult dr = MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, Consts.MSG_DEL_FLD_R, obj),
                    Consts.CAPTION_MSG_BOX, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if(dr == DialogResult.No)
                    return false;
            }

            TableFieldCollection col = (TableFieldCollection) collection;

            TableField field = (TableField) obj;

            int nIDX = col.IndexOf(field);

            if(nIDX > -1)
            {
                col.RemoveAt(nIDX);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any custom toolbar action runs the description import, the same work as the default menu
        /// item.
        /// </summary>
        public override bool OnCustomAction(ToolBarButton btn)
        {
            return ImportDBTableFields(true);
        }
        public override string GetItemText(object obj)
        {
            return ((TableField) obj).Name;
        }

        public override void CopyItemsToClipboard(ArrayList items)
        {
            MainForm.SchemaDesigner.FieldClipboard().CopyEntityFields(items);
        }

        public override void PasteFromClipboard()
        {
            MainForm.SchemaDesigner.FieldClipboard().Paste(MainForm.SchemaInfo, collection);

        }
        /// <summary>
        /// After editing, the designer's view of the owning table is refreshed, using the refresh
        /// routine that matches the table's kind.
        /// </summary>
        public override void AfterEdit()
        {
            TableFieldCollection fc = (TableFieldCollection) collection;
            Table tbl = fc.Table;

            if(tbl is DbTable)
                MainForm.SchemaDesigner.RefreshDbTable((DbTable) tbl);
            else if(tbl is CompositeTable)
                MainForm.SchemaDesigner.RefreshCompositeTableFields((CompositeTable) tbl, true, null);


        }

        /// <summary>
        /// The new name is compared without regard to case, using the invariant culture, against
        /// every other field of the same table. The field itself is skipped, so renaming "Id" to
        /// "ID" succeeds. Renaming to "name" while another field is called "Name" returns false and
        /// leaves the name unchanged. SetDirtyFlag(false) is called in both cases.
        /// </summary>
        public override bool RenameItem(object obj, string newName)
        {
            TableField fld = (TableField) obj;
            Table tbl = fld.Table;

            bool bSameNameExists = false;

            for(int i = 0; i < tbl.Fields.Count; i++)
            {
                if(string.Compare(tbl.Fields[i].Name, newName, true, CultureInfo.InvariantCulture) == 0 
                    && tbl.Fields[i] != fld)
                {
                    bSameNameExists = true;
                    break;
                }
            }

            if(!bSameNameExists)
                fld.Name = newName;

            MainForm.SchemaDesigner.SetDirtyFlag(false);

            return !bSameNameExists;
        }

        /// <summary>
        /// Icon priority runs from free primary key, to primary key, to bound, to free field. A
        /// field that is both a primary key and bound therefore shows the primary key icon.
        /// </summary>
        public override int GetObjectId(object obj)
        {
            TableField fld = (TableField) obj;

            if(C1DataSchemaManager.IsFreePrimaryKeyField(fld))
                return Consts.ENT_F_PKFRE;

            if(fld.PrimaryKey)
                return Consts.ENT_F_PK;

            if(fld.Bound)
                return Consts.ENT_F_VW;

            return Consts.ENT_F_FR;
        }

        public override int NewObjectId
        {
            get
            {
                return Consts.ENT_MIMG_NEW;
            }
        }

        /// <summary>
        /// Calls the same clipboard Paste with an extra true argument, and its boolean result
        /// decides whether paste is offered.
        /// </summary>
        public override bool CanPaste()
        {
            return MainForm.SchemaDesigner.FieldClipboard().Paste(MainForm.SchemaInfo, collection, true);
        }
        public override bool CanCopy(object obj)
        {
            return true;
        }

        /// <summary>
        /// Only composite fields can be refused. A composite field that is a free primary key may
        /// be removed only if another field of the same composite table maps to the same
        /// TableViewField, which keeps at least one such field. Every field of a composite table is
        /// cast to CompositeTableField here. Database table fields always return true.
        /// </summary>
        public override bool CanRemove(object obj)
        {
            TableField fld = (TableField) obj;

            if(fld is CompositeTableField)
            {
                CompositeTableField ctfld = (CompositeTableField) fld;
                bool bSameFieldExists = false;

                for(int i = 0; i < ctfld.Table.Fields.Count; i++)
                {
                    CompositeTableField ctfld1 = (CompositeTableField) ctfld.Table.Fields[i];

                    if(ctfld1 != ctfld && ctfld1.TableViewField == ctfld.TableViewField)
                    {
                        bSameFieldExists = true;
                        break;
                    }
                }

                if(C1DataSchemaManager.IsFreePrimaryKeyField((TableField) obj))
                {
                    if(!bSameFieldExists)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reordering is delegated to the collection's Swap on the two positions.
        /// </summary>
        public override void DoSwap(int index1, int index2)
        {
            TableFieldCollection col = (TableFieldCollection) collection;
            TableField fld1 = col[index1];
            TableField fld2 = col[index2];

            col.Swap(index1, index2);
        }

        /// <summary>
        /// This is a selection sort by Name using string.CompareTo, which is culture-sensitive.
        /// Each position i receives the smallest name found from i onward, and ties keep the
        /// earlier field because only a strictly smaller name replaces the candidate. For example,
        /// [C, A, B] becomes [A, C, B] and then [A, B, C], with at most Count−1 swaps.
        /// </summary>
        public override void Sort()
        {
            TableFieldCollection col = (TableFieldCollection) collection;

            for(int i = 0; i < col.Count; i++)
            {
                TableField tf = col[i];
                int idx = i;

                for(int j = i; j < col.Count; j++)
                {
                    if(col[j].Name.CompareTo(tf.Name) < 0)
                    {
                        tf = col[j];
                        idx = j;
                    }
                }

                if(i != idx)
                {
                    col.Swap(i, idx);
                }
            }
        }
        public override bool CanShowDependencies()
        {
            return true;
        }


        /// <summary>
        /// Loads parameters, passing false to the shared import routine.
        /// </summary>
        private void mnuLoadParamsFromDB_Click(object sender, EventArgs e)
        {
            ImportDBTableFields(false);
        }

        /// <summary>
        /// Loads descriptions, passing true to the shared import routine.
        /// </summary>
        private void mnuLoadDescriptionFromDB_Click(object sender, EventArgs e)
        {
            ImportDBTableFields(true);
        }

        /// <summary>
        /// Checks that the table has a connection with a non-empty connection string. It then
        /// checks for select text in SQL-based mode, or a database table name in any other mode.
        /// Each failed check shows a warning and returns false before anything is retrieved.
        /// </summary>
        private bool ImportDBTableFields(bool dataSchema)
        {
            DbTable tbl = ((TableFieldCollection) collection).Table as DbTable;

            if(tbl.Connection == null || tbl.Connection.ConnectionString.Length == 0)
            {
                MessageBox.Show(Consts.MSG_DBCONN_NULL, Consts.CAPTION_MSG_BOX,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if(tbl.DataMode == DataModeEnum.SqlBased)
            {
                if(tbl.SelectCommandText.Length == 0)
                {
                    MessageBox.Show(Consts.MSG_SELTXT_NOT_SET, Consts.CAPTION_MSG_BOX,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            else
            {
                if(tbl.DbTableName.Length == 0)
                {
                    MessageBox.Show(Consts.MSG_DBTBL_NOT_SET, Consts.CAPTION_MSG_BOX,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            try
            {
                // The wait cursor and the dirty flag are reset in finally, so an exception from
                // RetrieveTableFields still restores the default cursor and calls
                // SetDirtyFlag(false) before it propagates. True is returned only after retrieval
                // completes.
                MainForm.Instance.Cursor = Cursors.WaitCursor;
                MainForm.SchemaDesigner.SetDirtyFlag(true);

                MainForm.SchemaDesigner.RetrieveTableFields(tbl, dataSchema);
            }
            finally
            {
                MainForm.Instance.Cursor = Cursors.Default;
                MainForm.SchemaDesigner.SetDirtyFlag(false);
            }
            return true;
        }

        public override bool CanSort
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Drop-down editor for a string property holding a type name. The list is filled from the
    /// FieldTypes set that a subclass supplies through Types, and a click closes the list.
    /// </summary>
    public abstract class FieldTypeEditorBase : UITypeEditor
    {
        private IWindowsFormsEditorService wfes;

        protected abstract FieldTypes Types { get; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if(context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;
            else
                return base.GetEditStyle(context);
        }
        /// <summary>
        /// Any click, including one on the item already selected, closes the drop-down, so a single
        /// click both selects and commits.
        /// </summary>
        public void OnListBoxClick(object sender, EventArgs e)
        {
            this.wfes.CloseDropDown();
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if(context != null && context.Instance != null && provider != null)
            {
                this.wfes = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
                if(this.wfes != null)
                {
                    ListBox lb = new ListBox();
                    lb.Click += new EventHandler(this.OnListBoxClick);

                    lb.BorderStyle = BorderStyle.None;

                    for(int i = 0; i < Types.Count; i++)
                    {
                        lb.Items.Add(Types.GetTypeNameAt(i));
                    }

                    // The value must be a string or null. A name that is not in the set leaves the
                    // list unselected.
                    int nIdx = Types.IndexOfTypeName((string) value);
                    if(nIdx > -1)
                    {
                        lb.SelectedIndex = nIdx;
                    }

                    this.wfes.DropDownControl(lb);
                    // If no item is selected when the drop-down closes, the old value is kept.
                    // Otherwise the name at the selected index is returned, and it matches the
                    // list text because the list was filled from the same set in order.
                    object obj = lb.SelectedItem;

                    if(obj == null)
                        return(value);
                    else
                        return Types.GetTypeNameAt(lb.SelectedIndex);
                }
            }
            
            return value;
        }
    }

    /// <summary>
    /// Supplies the .NET field type set to the shared list editor.
    /// </summary>
    public class FieldTypeEditor : FieldTypeEditorBase
    {
        protected override FieldTypes Types
        {
            get
            {
                return FieldTypes.DotNetFieldTypes;
            }
        }
    }

    /// <summary>
    /// Displays native database type codes as "Name(number)", taking the enum type from the edited
    /// object's Connection. Code -1 is shown as "Any(-1)", and codes with no known enum appear as
    /// "?(number)".
    /// </summary>
    public class FieldNativeDBTypeConverter : Int32Converter
    {
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            if (destinationType == null) 
                throw new ArgumentNullException("destinationType");

            // Enum.GetName returns null for a number the enum does not define, so such a value
            // shows as "(7)". With no enum type at all, 7 shows as "?(7)".
            if(destinationType == typeof(string) && value is int)
            {
                if(value.Equals(-1))
                    return "Any(-1)";

                Type enumType = GetEnumType(context);
                return enumType == null ? "?(" + value + ")" : Enum.GetName(enumType, value) + "(" + value + ")";
            }
            return base.ConvertTo (context, culture, value, destinationType);
        }
        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            string str = value as string;

            if (str != null) 
            {
                // After trimming, text with a '(' that ends in ')' keeps only what is inside, so "
                // ?(12) " becomes "12" and "Any(-1)" becomes "-1", and the base Int32Converter
                // then parses it. The length check sends "()" to name parsing instead.
                str = str.Trim();
                // Text like "DBTYPE_I8(-5)" is parsed to retrieve the numeric value:
                int n = str.IndexOf('(');
                if (n != -1 && str.Length > 2 && str[str.Length-1] == ')')
                {
                    str = str.Substring(n+1, str.Length-n-2);
                }
                else
                {
                    // Plain text is parsed as an enum member name when the enum is known, and the
                    // result is a boxed enum value rather than an int. Without an enum, the text
                    // goes to the base converter.
                    Type enumType = GetEnumType(context);
                    if (enumType != null)
                        return Enum.Parse(enumType, str);
                }
                // NB the parsed value could be -1, for representation of "Any" as DBNull

            }
            return base.ConvertFrom(context, culture, str);
        }
        /// <summary>
        /// A list of standard values is always offered. It is exclusive only when the enum is
        /// known, so free typing of numbers stays possible otherwise.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return GetEnumType(context) != null;
        }
        /// <summary>
        /// -1 comes first, followed by every member of the enum in the order Enum.GetValues returns
        /// them.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList valuesArray = new ArrayList();
            valuesArray.Add(-1);  // indicates that DBNull is a possible value
            Type enumType = GetEnumType(context);
            if (enumType != null)
                valuesArray.AddRange(Enum.GetValues(enumType));
            return new StandardValuesCollection(valuesArray);
        }
        /// <summary>
        /// Looks up a property named "Connection" by reflection, first among public properties and
        /// then among non-public instance ones. It returns that connection's NativeDBTypeEnum. A
        /// missing property, a null or non-Connection value, or any exception from the getter all
        /// yield null, which makes callers fall back to bare numbers.
        /// </summary>
        private Type GetEnumType(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
                return null;
            System.Reflection.PropertyInfo prop = context.Instance.GetType().GetProperty("Connection");
            if (prop == null)
                prop = context.Instance.GetType().GetProperty("Connection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (prop == null)
                return null;
            Connection conn = prop.GetValue(context.Instance, null) as Connection;
            if (conn == null)
                return null;
            try
            {
                return conn.NativeDBTypeEnum;
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Drop-down editor for a relation-valued property. It passes the endpoints of the edited
    /// relation to the picker control so the choice can be limited to them.
    /// </summary>
    public class RelationshipEditor : UITypeEditor
    {
        public RelationshipEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if(context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;
            else
                return base.GetEditStyle(context);
        }
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            if(context != null && context.Instance != null)
            {
                if(context.PropertyDescriptor.GetValue(context.Instance) == null)
                    return false;
                else
                    return true;
            }
            else
                return base.GetPaintValueSupported (context);

        }

        /// <summary>
        /// The relation icon is drawn for every value.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            int intImageID = Consts.ENT_MIMG_REL;

            e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[intImageID], e.Bounds);
        }

        private IWindowsFormsEditorService wfes;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if(context != null && context.Instance != null && provider != null)
            {
                this.wfes = (IWindowsFormsEditorService) provider.GetService(typeof (IWindowsFormsEditorService));
                if(this.wfes != null)
                {
                    EntityItemEditorCtrl eiect = new EntityItemEditorCtrl();
                    eiect.Service = this.wfes;

                    // The two type checks are independent. A ViewRelation supplies diagram
                    // entities, a CompositeRelation supplies tables, and any other instance
                    // supplies neither.
                    if(context.Instance is ViewRelation)
                    {
                        ViewRelation rel = (ViewRelation) context.Instance;
                        
                        eiect.ParentDiagramEntity = rel.Parent;
                        eiect.ChildDiagramEntity = rel.Child;
                    }
                    if(context.Instance is CompositeRelation)
                    {
                        CompositeRelation rel = (CompositeRelation) context.Instance;

                        eiect.ParentTable = rel.Parent;
                        eiect.ChildTable = rel.Child;
                    }

                    eiect.ItemType = Consts.ENT_MIMG_REL;
                    eiect.SelectedObject = value;
                    
                    this.wfes.DropDownControl(eiect);
                    // The picked relation is applied without confirmation.
                    value = eiect.SelectedObject;
                }
            }
            
            return value;
        }
    }
    /// <summary>
    /// Two-list picker of table names. Items move between the available and selected lists, and a
    /// checkbox chooses whether relations are created from foreign keys. The attributes hide the
    /// control from the designer and from code completion.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class DBImportTablesCtrl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Internal so other code in the assembly can fill this list. The selected list and the
        /// checkbox below are internal so that code can read them.
        /// </summary>
        internal System.Windows.Forms.ListBox availableTablesList;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnAddAll;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnRemoveAll;
        internal System.Windows.Forms.ListBox selectedTablesList;
        internal System.Windows.Forms.CheckBox createRelationsCheckBox;
        private System.Windows.Forms.Label label2;
        
        
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Localization runs after InitializeComponent, because the child controls it touches exist
        /// only from then on.
        /// </summary>
        public DBImportTablesCtrl()
        {
            InitializeComponent();
            C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Both lists are Sorted and MultiExtended, so several items can move at once and items
        /// moved back land in alphabetical order.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.createRelationsCheckBox = new System.Windows.Forms.CheckBox();
            this.btnAddAll = new System.Windows.Forms.Button();
            this.selectedTablesList = new System.Windows.Forms.ListBox();
            this.availableTablesList = new System.Windows.Forms.ListBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnRemoveAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Available tables:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(248, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 16);
            this.label2.TabIndex = 6;
            this.label2.Text = "Create schema tables:";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(208, 32);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(32, 32);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = ">";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // createRelationsCheckBox
            // 
            this.createRelationsCheckBox.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.createRelationsCheckBox.Location = new System.Drawing.Point(8, 264);
            this.createRelationsCheckBox.Name = "checkBox1";
            this.createRelationsCheckBox.Size = new System.Drawing.Size(320, 24);
            this.createRelationsCheckBox.TabIndex = 8;
            this.createRelationsCheckBox.Text = "Create relations from foreign key information";
            // 
            // btnAddAll
            // 
            this.btnAddAll.Location = new System.Drawing.Point(208, 72);
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.Size = new System.Drawing.Size(32, 32);
            this.btnAddAll.TabIndex = 3;
            this.btnAddAll.Text = ">>";
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            // 
            // selectedTablesList
            // 
            this.selectedTablesList.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom);
            this.selectedTablesList.IntegralHeight = false;
            this.selectedTablesList.Location = new System.Drawing.Point(248, 32);
            this.selectedTablesList.Name = "listSelTables";
            this.selectedTablesList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.selectedTablesList.Size = new System.Drawing.Size(180, 216);
            this.selectedTablesList.Sorted = true;
            this.selectedTablesList.TabIndex = 7;
            // 
            // availableTablesList
            // 
            this.availableTablesList.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.availableTablesList.IntegralHeight = false;
            this.availableTablesList.Location = new System.Drawing.Point(8, 32);
            this.availableTablesList.Name = "listTables";
            this.availableTablesList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.availableTablesList.Size = new System.Drawing.Size(192, 216);
            this.availableTablesList.Sorted = true;
            this.availableTablesList.TabIndex = 1;
            this.availableTablesList.DoubleClick += new System.EventHandler(listTables_DoubleClick);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(208, 112);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(32, 32);
            this.btnRemove.TabIndex = 4;
            this.btnRemove.Text = "<";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnRemoveAll
            // 
            this.btnRemoveAll.Location = new System.Drawing.Point(208, 152);
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.Size = new System.Drawing.Size(32, 32);
            this.btnRemoveAll.TabIndex = 5;
            this.btnRemoveAll.Text = "<<";
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // DBImportTablesCtrl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.label2,
                                                                          this.createRelationsCheckBox,
                                                                          this.selectedTablesList,
                                                                          this.label1,
                                                                          this.btnRemoveAll,
                                                                          this.btnRemove,
                                                                          this.btnAddAll,
                                                                          this.btnAdd,
                                                                          this.availableTablesList});
            this.Name = "DBImportTablesCtrl";
            this.Size = new System.Drawing.Size(440, 296);
            this.Resize += new System.EventHandler(this.OnResize);
            this.Load += new EventHandler(DBImportForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Selected items are copied first and then removed by repeatedly taking the first selected
        /// index. Each removal shifts later indices, so the loop ends only when no selection
        /// remains. For example, with indices 1 and 3 selected, item 1 goes, item 3 becomes 2 and
        /// is still selected, and it goes next.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            for(int i = 0; i < this.availableTablesList.SelectedIndices.Count; i++)
            {
                this.selectedTablesList.Items.Add(this.availableTablesList.SelectedItems[i]);
            }
            while(this.availableTablesList.SelectedItems.Count > 0)
                this.availableTablesList.Items.RemoveAt(this.availableTablesList.SelectedIndices[0]);
        }

        /// <summary>
        /// Copies every item across, then empties the source list in one call.
        /// </summary>
        private void btnAddAll_Click(object sender, System.EventArgs e)
        {
            for(int i = 0; i < this.availableTablesList.Items.Count; i++)
            {
                this.selectedTablesList.Items.Add(this.availableTablesList.Items[i]);
            }
            this.availableTablesList.Items.Clear();
        }
        /// <summary>
        /// Mirror of add-all: everything goes back to the available list.
        /// </summary>
        private void btnRemoveAll_Click(object sender, System.EventArgs e)
        {
            for(int i = 0; i < this.selectedTablesList.Items.Count; i++)
                this.availableTablesList.Items.Add(this.selectedTablesList.Items[i]);
            this.selectedTablesList.Items.Clear();
        }

        /// <summary>
        /// Mirror of btnAdd_Click, using the same remove-first-selected loop for the same
        /// index-shift reason.
        /// </summary>
        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            for(int i = 0; i < this.selectedTablesList.SelectedIndices.Count; i++)
            {
                this.availableTablesList.Items.Add(this.selectedTablesList.SelectedItems[i]);
            }
            while(this.selectedTablesList.SelectedItems.Count > 0)
                this.selectedTablesList.Items.RemoveAt(this.selectedTablesList.SelectedIndices[0]);
        }

        /// <summary>
        /// Centres the button column and lets each list fill the space beside it, with 10-pixel
        /// gaps and equal widths. For example, with Width 440 and 32-pixel buttons, the buttons sit
        /// at 204, the left list spans 8 to 194 (width 186), and the right list starts at 246 with
        /// the same width.
        /// </summary>
        private void OnResize(object sender, System.EventArgs e)
        {
            this.btnAdd.Left = this.Width / 2 - this.btnAdd.Width / 2;
            this.btnAddAll.Left = this.btnAdd.Left;
            this.btnRemove.Left = this.btnAdd.Left;
            this.btnRemoveAll.Left = this.btnAdd.Left;
            this.availableTablesList.Width = this.btnAdd.Left - 10 - this.availableTablesList.Left;
            this.selectedTablesList.Left = this.btnAdd.Left + this.btnAdd.Width + 10;
            this.label2.Left = this.selectedTablesList.Left;
            this.selectedTablesList.Width = this.availableTablesList.Width;
        }

        /// <summary>
        /// A double-click on the available list moves its selected items, just as the "&gt;" button
        /// does.
        /// </summary>
        private void listTables_DoubleClick(object sender, System.EventArgs e)
        {
            btnAdd_Click (sender, e);
        }

        /// <summary>
        /// The checkbox starts from the application's ApplyRelationships option, or starts checked
        /// when there is no main form.
        /// </summary>
        private void DBImportForm_Load(object sender, EventArgs e)
        {
            if(MainForm.Instance != null)
                this.createRelationsCheckBox.Checked = MainForm.Instance.Options.ApplyRelationships;
            else
                this.createRelationsCheckBox.Checked = true;
        }
    }
}
