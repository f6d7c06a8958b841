/*
 * Supplies the holder's smart-tag panel: three Appearance entries for VisualStyle, ImageList and
 * ImageTransparentColor, and a Verbs entry that runs EditCommands. Each property item binds by
 * name to a wrapper property of this class. The wrapper reads and writes the holder through its
 * PropertyDescriptor rather than through the property directly.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix.Design {
	/// <summary>
	/// Viewing
	///		A designer action list manages all custom smart tags for a Windows Forms control at design time.
	///		
	///		Access
	///		A designer action list is accessed like any other object collection:
	///		
	///		MyDesigner.ActionLists.Add(New MyActionListItem);
	///		
	///		
	///		How to use it
	///		Use it to build task panel for set the poperties of the control's design time.
	/// </summary>
	internal class CalviNixHolderActionList : DesignerActionList {
		private CalviNixHolder _holder;
        private CalviNixHolderDesigner _designer;

		public CalviNixHolderActionList( CalviNixHolderDesigner designer ) : base(designer.Component)
		{
			// The designer's component must be a CalviNixHolder, or this cast throws.
			this._holder = (CalviNixHolder)designer.Component;
            this._designer = designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(new DesignerActionPropertyItem("VisualStyle",
					  CommandStrings.Strings.DsgnHolderVisualStyleName,
					  "Appearance",
					  CommandStrings.Strings.DsgnHolderVisualStyleDesc));

			items.Add(new DesignerActionPropertyItem("ImageList",
					  CommandStrings.Strings.DsgnHolderImageListName,
					  "Appearance",
					  CommandStrings.Strings.DsgnHolderImageListDesc));
			items.Add(new DesignerActionPropertyItem("ImageTransparentColor",
					  CommandStrings.Strings.DsgnHolderTransparentColorName,
					  "Appearance",
					  CommandStrings.Strings.DsgnHolderTransparentColorDesc));

			// The method item refers to EditCommands by name, so renaming that method breaks the
			// item.
			items.Add(new DesignerActionMethodItem(this, "EditCommands",
					  CommandStrings.Strings.DsgnHolderEditCommandsDisp,
					  "Verbs",
					  CommandStrings.Strings.DsgnHolderEditCommandsDesc, false));

			return items;                               
		}

		/// <summary>
		/// Returns null when the holder has no property of that name.
		/// </summary>
		private object GetProperty(string propertyName)
		{
			PropertyDescriptor psd = TypeDescriptor.GetProperties(_holder)[propertyName];
			if (psd != null)
				return psd.GetValue(_holder);
			return null;
		}

		/// <summary>
		/// Does nothing when the property is missing.
		/// </summary>
		private void SetProperty(string propertyName, object value)
		{
			PropertyDescriptor psd = TypeDescriptor.GetProperties(_holder)[propertyName];
			if (psd != null)
				psd.SetValue(_holder, value);
		}


		public void EditCommands()
		{
            // Opens the editor for the holder's Commands property through the holder designer.
            BarDesignHelper.EditorInvoke(_designer, Component, "Commands");
		}

		public ImageList ImageList
		{
			get { return (ImageList) GetProperty("ImageList"); }
			set 
			{ 
				// Setting is skipped when the value is unchanged; for ImageList this is a
				// reference comparison.
				if(value != ImageList)
				{
					SetProperty("ImageList", value); 
				}
			}
		}

        
		public VisualStyle VisualStyle
		{
			// This getter and the ImageTransparentColor getter unbox the result, so the property
			// must exist; a null could not become a value type.
			get { return (VisualStyle) GetProperty("VisualStyle"); }
			set 
			{ 
				if(value != VisualStyle)
				{
					SetProperty("VisualStyle", value); 
				}
			}
		}

		public Color ImageTransparentColor
		{
			get { return (Color) GetProperty("ImageTransparentColor"); }
			set 
			{ 
				if(value != ImageTransparentColor)
				{
					SetProperty("ImageTransparentColor", value); 
				}
			}
		}
	}
}
