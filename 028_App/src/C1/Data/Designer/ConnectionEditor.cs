/*
 * Supplies a drop-down property editor for picking a connection for a DbTable, and paints a
 * connection icon beside non-null values. EditValue fills an EntityItemEditorCtrl with the table's
 * schema and shows it in the property grid's drop-down. When the drop-down closes, it returns
 * whatever the control holds as selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Data.SchemaObjects;
using C1.Data.Designer.Gui;
using C1.Data.Designer.Design;

namespace C1.Data.Designer
{
	/// <summary>
	/// Implements a specific value editor to select a connection
	/// from the connection collection.
	/// </summary>
	public class ConnectionEditor : UITypeEditor
	{
		private IWindowsFormsEditorService _editorService;
		public ConnectionEditor()
		{
		}
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A drop-down is offered only when there is an instance; otherwise the base style
			// applies.
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			else
			{
				return base.GetEditStyle(context);
			}
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				// No icon is painted for a null property value.
				if (context.PropertyDescriptor.GetValue(context.Instance) == null)
					return false;

				return true;
			}
			else
				return base.GetPaintValueSupported(context);
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if( e.Value != null )
				e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[Consts.iiConnection], e.Bounds);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if( context != null && context.Instance != null && provider != null)
			{
				// Without the editor service, or without a context, instance or provider, the
				// value is returned unchanged.
				_editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (_editorService != null) 
				{
                    EntityItemEditorCtrl _eiec = new EntityItemEditorCtrl();
                    // Only DbTable instances provide the schema; any other instance throws.
                    if (context.Instance is DbTable)
                        _eiec.SchemaInfo = ((DbTable)(context.Instance)).Schema;
                    else
                        throw new Exception("SchemaInfo not specified for the Connection Property Editor");
                    _eiec.ItemType = Consts.iiConnection;
                    _eiec.Service = _editorService;
                    _eiec.SelectedObject = value;
					// DropDownControl blocks until the drop-down closes, after which the control's
					// selection becomes the result.
					_editorService.DropDownControl(_eiec);

					value = _eiec.SelectedObject;
				}
			}
			return value;
		}
	}
}
