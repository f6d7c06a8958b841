/*
 * Property editor that lets the user pick a database table name for a DbTable from a drop-down
 * list scoped to the table's schema. If the list returns its edit entry, a connection dialog opens
 * on the table's connection. After OK it may attach a newly chosen connection to a table that had
 * none, then shows the list again and takes that selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

using C1.Data.SchemaObjects;
using C1.Data.Designer.Design;
using C1.Data.Designer.Gui;

namespace C1.Data.Designer
{
	public class DBTableNameEditor : UITypeEditor
	{
		private IWindowsFormsEditorService m_wfes;

		public DBTableNameEditor() : base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{ 
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}   
			return base.GetEditStyle (context);
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				if (context.PropertyDescriptor.GetValue(context.Instance) == null)
					return false;
				else
					return true;
			}
			else
				return base.GetPaintValueSupported (context);
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[Consts.imgValueTable], e.Bounds);
		}

		/// <summary>
		/// Without a context, an instance or an editor service, the incoming value is returned
		/// unchanged.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{ 
			if(context != null && context.Instance != null && provider != null)
			{ 
				m_wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
 
				if (m_wfes != null)
				{ 
					// Drop down a list of keys. 
					EntityItemEditorCtrl listEntities = new EntityItemEditorCtrl();

					// Only DbTable instances are supported, and the table's Schema feeds the list;
					// any other instance type raises an exception.
					if (context.Instance is DbTable)
						listEntities.SchemaInfo = ((DbTable)context.Instance).Schema;
					else
						throw new Exception("SchemaInfo not specified for the Connection Property Editor");

					listEntities.Service = m_wfes;
					listEntities.SelectedEntity = context.Instance as DbTable;
					listEntities.ItemType = Consts.imgValueTable;
					listEntities.SelectedObject = value;
					// Have the IWindowsFormsEditorService display the control (and wait until it is closed) 
					m_wfes.DropDownControl(listEntities);

					// When the list returns EntityItemSpecialValues.EditTable, SetUpdating
					// brackets the dialog and the second drop-down; a cancelled dialog leaves the
					// original value in place.
					if (object.Equals(listEntities.SelectedObject, EntityItemSpecialValues.EditTable))
					{
						MainForm.SchemaDesigner.SetUpdating(true);
						DBConnectForm dbForm = new DBConnectForm();
						dbForm.Connection = (context.Instance as DbTable).Connection;
						if (m_wfes.ShowDialog(dbForm) == DialogResult.OK)
						{
							// A connection is copied back only when the table had none and the
							// dialog produced one, so an existing connection is not replaced here.
							if ((context.Instance as DbTable).Connection == null && dbForm.Connection != null)
								(context.Instance as DbTable).Connection = dbForm.Connection;
							
							listEntities.ItemType = Consts.imgValueTable;
							listEntities.SelectedObject = value;
							// Have the IWindowsFormsEditorService display the control (and wait until it is closed) 
							m_wfes.DropDownControl(listEntities);

							value = listEntities.SelectedObject;
						}
						MainForm.SchemaDesigner.SetUpdating(false);
					}
					else
						value = listEntities.SelectedObject;

				}
			}
			return value; 
		}
	}
}
