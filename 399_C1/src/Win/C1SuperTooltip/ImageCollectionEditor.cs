/*
 * Customizes the design-time collection editor for image entries: the dialog gets a localized
 * title, new items come from ImageEntry.Create, and each item is listed by its key.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using C1.Util.Localization;
namespace C1.Win.C1SuperTooltip
{
	internal class ImageCollectionEditor : CollectionEditor
	{
		public ImageCollectionEditor(Type type)
			: base(type)
		{ 
		}

		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm form = base.CreateCollectionForm();
			form.Text = C1Localizer.GetString("Edit Image Collection");
			return form; 						
		}

		protected override object CreateInstance(Type type)
		{
			return ImageEntry.Create(true);
		}
		protected override string GetDisplayText(object value)
		{
            ImageEntry entry = value as ImageEntry;
			// Values that are not ImageEntry objects get an empty label.
			if ( entry != null)		
				return entry.Key;
			else
				return string.Empty;
		}
		protected override IList GetObjectsFromInstance(object instance)
		{
			// An instance that is not an ArrayList yields null here.
			return instance as ArrayList;
		}
	}	
}
