/*
 * Property editor for a CompositeTableField that picks a database field of the field's table from
 * a drop-down list and returns the chosen item as the new value.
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
	public class DiagramFieldEditor : UITypeEditor
	{
		private IWindowsFormsEditorService m_wfes;

		public DiagramFieldEditor() : base()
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

		/// <summary>
		/// Painting is offered only when the property currently holds a value; PaintValue then
		/// draws the diagram field image into the given bounds.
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
			int ind = Consts.imgDiagramField;
			e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[ind], e.Bounds);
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

					listEntities.Service = m_wfes;
					
					// Only CompositeTableField instances get a list, scoped through ParentTable to
					// the field's table; for any other instance the value comes back unchanged and
					// no list is shown.
					if (context.Instance is CompositeTableField)
					{
						CompositeTableField ctf = (CompositeTableField)context.Instance;
						listEntities.ParentTable = ctf.Table;
					}
					else
						return value;
                
						// The list's item type is the database field id constant, and whatever the
						// list holds after the drop-down closes is returned.
						listEntities.ItemType = Consts.DBFieldID;
						listEntities.SelectedObject = value;
						m_wfes.DropDownControl(listEntities);
						object newValue = listEntities.SelectedObject;
						return newValue;
				}
			}
			return value; 
		}
	}
}
