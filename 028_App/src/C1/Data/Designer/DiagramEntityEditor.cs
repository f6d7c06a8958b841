/*
 * Property editor for a CompositeRelation that picks a table entity from a drop-down. The edited
 * property must carry a LookupSourceAttribute. Its source name chooses which property of the
 * relation supplies the current table, and whether the parent or the child of the simple relation
 * is passed along. Without the attribute, or when the instance is not a CompositeRelation, the
 * value comes back unchanged and no list is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Reflection;
using System.ComponentModel;

using C1.Data.SchemaObjects;
using C1.Data.Designer.Common;
using C1.Data.Designer.Design;
using C1.Data.Designer.Gui;

namespace C1.Data.Designer
{
	public class DiagramEntityEditor : UITypeEditor
	{
		private IWindowsFormsEditorService m_wfes;

		public DiagramEntityEditor() : base()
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
			e.Graphics.DrawImage(MainForm.Instance.tabImages.Images[Consts.imgDiagramEntity], e.Bounds);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{ 
			if(context != null && context.Instance != null && provider != null)
			{ 
				m_wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (m_wfes != null)
				{ 
					EntityItemEditorCtrl listEntities = new EntityItemEditorCtrl();
					
					// The attribute names the relation property to read, for example "Parent";
					// with no attribute nothing is shown.
					LookupSourceAttribute lsa = context.PropertyDescriptor.Attributes[typeof(LookupSourceAttribute)] as LookupSourceAttribute;
					if (lsa != null)
					{
						string lookupSourceName = lsa.SourceName;
						Table obj = null;

						object caller = context.Instance;
						object thisRelInstance = caller;
						CompositeRelation rel = caller as CompositeRelation;
						if (rel == null)
							return value;

						Table simpleEntityTemp = null;
						// Any source name other than "Parent" selects the child table of the
						// simple relation; without a simple relation the simple entity stays null.
						if (rel.SimpleRelation != null)
						{
							if (lookupSourceName == "Parent")
								simpleEntityTemp = rel.SimpleRelation.Parent;
							else
								simpleEntityTemp = rel.SimpleRelation.Child;
						}

						if (thisRelInstance != null)
						{ 
							Type helpInfo = thisRelInstance.GetType();
							PropertyInfo[] propInfo = helpInfo.GetProperties(); 
							// Looks for the public property whose name exactly equals the source
							// name and reads it as a Table; if none matches, obj stays null.
							foreach (PropertyInfo p in propInfo)
							{ 
								if (p.Name == lookupSourceName) 
								{ 
									obj = (Table)p.GetValue(thisRelInstance, null); 
									break; 
								} 
							}
						} 
						listEntities.SelectedEntity = obj;
						listEntities.SimpleEntity = simpleEntityTemp;
						listEntities.ItemType = Consts.imgDiagramEntity;
						listEntities.Service = m_wfes;
						listEntities.SelectedObject = value;
						// Drop down a list of keys. 
						m_wfes.DropDownControl(listEntities);
						// Whatever the list holds after the drop-down closes becomes the new
						// value.
						value = listEntities.SelectedObject;
					}
				}
			}
			return value; 
		}
	}
}
