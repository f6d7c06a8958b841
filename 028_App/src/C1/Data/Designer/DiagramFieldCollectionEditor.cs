/*
 * Adapts the shared collection editor to the fields of a diagram table view. It creates, removes,
 * renames, sorts and swaps TableViewField items, and routes copy and paste through the schema
 * designer's field clipboard. BeforeEdit restores the editor window state and splitter position
 * from stored settings. AfterEdit saves them again and refreshes the view on its diagram, so the
 * two methods bracket an editing session.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

using C1.Data.SchemaObjects;
using C1.Data.Designer.Gui;
using C1.Data.Designer.Common;
using C1.Data.Designer.Design;
using System.Globalization;

namespace C1.Data.Designer
{
	public class DiagramFieldCollectionEditor : BaseCollectionEditor
	{
		public DiagramFieldCollectionEditor(Type type) : base(type)
		{
			enableRename = true;
			collectionName = Consts.res_fields;
		}

		public override object AddItem()
		{
			TableViewFieldCollection col = (TableViewFieldCollection)collection;
			// A new field gets a name that Schema.GetUniqueName makes unique within the
			// collection, and its type defaults to String.
			string newName = Schema.GetUniqueName(col, "Field_", "Field");
			TableView view = col.TableView;
			TableViewField field = new TableViewField(view);
			field.Name = newName;
			field.Type = typeof(System.String);
			return field;
		}

		public override bool RemoveItem(object obj)
		{
			TableViewFieldCollection col = (TableViewFieldCollection)collection;

			TableViewField field = (TableViewField)obj;
			// Returns false when the field is not in the collection, and nothing is removed.
			int index = col.IndexOf(field);
			if (index > -1)
			{
				col.RemoveAt(index);
				return true;
			}
			return false;
		}

		public override bool RenameItem(object obj, string newName)
		{
			TableView view = ((TableViewField)obj).TableView;
			bool bError = false;
			// Cheching, that field with name "newName" existes
			for (int i = 0; i < view.Fields.Count; i++)
			{
				if (String.Compare(view.Fields[i].Name, newName, true, CultureInfo.InvariantCulture) == 0 &&
					!object.ReferenceEquals(view.Fields[i], obj))
				{
					bError = true;
					break;
				} 
			}
			if (!bError)
			{
				((TableViewField)obj).Name = newName;
			}
			return !bError;
		}

		public override string GetItemText(object obj)
		{
			return ((TableViewField)obj).Name;
		}

		public override void CopyItemsToClipboard(ArrayList items)
		{
			MainForm.SchemaDesigner.FieldClipboard().CopyDiagramEntityFields(items);
		}

		public override void PasteFromClipboard()
		{
			MainForm.SchemaDesigner.FieldClipboard().Paste(MainForm.SchemaInfo, collection);
		}

		public override void BeforeEdit()
		{
			editorForm.Name = "TableViewFieldsEditor";
			// The stored splitter position is read as invariant text; unparsable text and any
			// value outside the open range 0 to 1, such as 1.2, fall back to 0.5.
			string tmp = ApplicationServices.GetRegValue(editorForm.Name, "SplitterPosition", 0.5.ToString(CultureInfo.InvariantCulture)).ToString();
			double d = 0;
			try
			{
				d = Double.Parse(tmp, CultureInfo.InvariantCulture);
			}
			catch (Exception ) {d = 0;}
			if (d <= 0 || d >=1) d = 0.5;
			editorControl.SplitterPosition = d;
			ApplicationServices.LoadFormState(editorForm);
		}

		public override void AfterEdit()
		{
			TableViewFieldCollection col = (TableViewFieldCollection)collection;
			
			TableView view = col.TableView;
			MainForm.SchemaDesigner.RefreshDiagramTableView(view.Diagram, view);
			ApplicationServices.SaveFormState(editorForm);
			ApplicationServices.SetRegValue(editorForm.Name, "SplitterPosition",editorControl.SplitterPosition.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Primary key fields get the primary key id; other fields get the database field id when
		/// bound and the plain field id when not.
		/// </summary>
		public override int GetObjectId(object obj)
		{
			TableViewField field = (TableViewField)obj;
			if (field.PrimaryKey)
				return (int)Consts.DBPrimaryFieldID;

			if (field.Bound)
				return field.PrimaryKey ? (int)Consts.DBPrimaryFieldID : (int)Consts.DBFieldID;
			else
				return (int)Consts.FieldID;
		}

		public override int NewObjectId
		{
			get { return (int)Consts.NewFieldID; }
		}

		public override bool CanPaste()
		{
			return MainForm.SchemaDesigner.FieldClipboard().Paste(MainForm.SchemaInfo, collection, 0, 0, true);
		}

		public override bool CanCopy(object obj)
		{
			return (obj is TableViewField);
		}

		public override bool CanRemove(object obj)
		{
			if (obj == null)
				return false;

			// Fields that C1DataSchemaManager reports as free primary key fields cannot be
			// removed.
			if (C1DataSchemaManager.IsFreePrimaryKeyField((TableViewField)obj))
				return false;

			return true;
		}

		public override void DoSwap(int index1, int index2)
		{
			TableViewFieldCollection col = (TableViewFieldCollection)collection;
			TableViewField o1 = col[index1];
			TableViewField o2 = col[index2];
			col.Swap(index1, index2);
		}

		public override bool CanSort
		{
			get { return true; }
		}

		/// <summary>
		/// Selection sort by name using String.Compare, which is culture-sensitive and
		/// case-sensitive, unlike the rename check; for [c,a,b] the first pass gives [a,c,b] and
		/// the second gives [a,b,c].
		/// </summary>
		public override void Sort()
		{
			TableViewFieldCollection col = (TableViewFieldCollection)collection;
			for (int j = 0; j < col.Count; j++)
			{
				TableViewField minField = col[j];
				int minIndex = j;
				for (int i = j; i < col.Count; i++)
				{
					if (String.Compare(col[i].Name, minField.Name) < 0)
					{
						minField = col[i];
						minIndex = i;
					}
				}
				if (j != minIndex)
				{
					col.Swap(j, minIndex);
				}
			}
		}

		public override bool CanShowDependencies()
		{
			return true;
		}
	}
}
