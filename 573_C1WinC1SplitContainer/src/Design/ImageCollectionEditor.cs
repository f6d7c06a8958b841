/*
 * Customizes the design-time collection editor for image entries: it retitles the editor form,
 * creates new items through ImageEntry.NewEntries, labels each item by its Key, and unpacks a
 * created instance as an ArrayList of items.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;

namespace C1.Win.C1SplitContainer.Design
{
	internal class ImageCollectionEditor : CollectionEditor
	{
		public ImageCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();
			cf.Text = Localization.Strings.DesignStrings.EditImageCollection;
			return cf;
		}

		protected override object CreateInstance(Type type)
		{
			return C1.Win.C1SuperTooltip.ImageEntry.NewEntries(true);
		}

		protected override string GetDisplayText(object value)
		{
			C1.Win.C1SuperTooltip.ImageEntry entry = value as C1.Win.C1SuperTooltip.ImageEntry;
			if (entry != null)
			{
				return entry.Key;
			}
			return String.Empty;
		}

		protected override IList GetObjectsFromInstance(object instance)
		{
			// An instance that is not an ArrayList yields null.
			return instance as ArrayList;
		}
	}
}
