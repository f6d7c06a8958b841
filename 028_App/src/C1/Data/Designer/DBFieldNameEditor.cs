/*
 * Property editor that lets the user pick a database field name for a TableField from a drop-down
 * list scoped to the field's table. If the list returns its edit entry instead of a field, it
 * opens a connection dialog for that table's connection. After OK it shows the list again and
 * takes that selection. The value changes only when a list selection ends the edit.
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
	public class DBFieldNameEditor : UITypeEditor
	{
		private IWindowsFormsEditorService m_wfes;

		public DBFieldNameEditor() : base()
		{
		}

		/// <summary>
		/// A drop-down arrow is offered only when a component instance is being edited; otherwise
		/// the base style applies.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{ 
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}   
			return base.GetEditStyle (context);
		}

		/// <summary>
		/// The small value image is painted only when the property currently holds a non-null
		/// value.
		/// </summary>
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
			e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[Consts.imgValueField], e.Bounds);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{ 
			if(context != null && context.Instance != null && provider != null)
			{ 
				m_wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
 
				if (m_wfes != null)
				{ 
					// Drop down a list of keys. 
					EntityItemEditorCtrl listEntities = new EntityItemEditorCtrl();

					// Only TableField instances are supported, and the list is scoped to the
					// field's owning table; any other instance type raises an exception.
					if (context.Instance is TableField)
						listEntities.SelectedEntity = ((TableField)context.Instance).Table;
					else
						throw new Exception("Error initializing property editor");

					listEntities.ItemType = Consts.imgValueField;
					listEntities.Service = m_wfes;
					listEntities.SelectedObject = value;
					// Have the IWindowsFormsEditorService display the control (and wait until it is closed) 
					m_wfes.DropDownControl(listEntities);

					// When the list returns EntityItemSpecialValues.EditField, SetUpdating
					// brackets the dialog and the second drop-down; if the dialog is cancelled,
					// the original value is returned.
					if (object.Equals(listEntities.SelectedObject, EntityItemSpecialValues.EditField))
					{
						MainForm.SchemaDesigner.SetUpdating(true);
						DBConnectForm dbForm = new DBConnectForm();
						dbForm.Connection = (listEntities.SelectedEntity as DbTable).Connection;
						if (m_wfes.ShowDialog(dbForm) == DialogResult.OK)
						{
							listEntities.ItemType = Consts.imgValueField;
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
