namespace C1.Win.GaldaZoPanel.Design
{
	using System;
	using System.Collections;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using C1.Win.C1SuperTooltip;

	/// <summary>
	/// Provides a editor for <see cref="C1.Win.C1SuperTooltip.ImageCollection"/> class.
	/// </summary>
	public class ImageCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Constructor of the <see cref="T:ImageCollectionEditor"/> class.
		/// </summary>
		public ImageCollectionEditor(Type type) : base(type)
		{
		}

		// Collection form
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();
			cf.Text = Localization.Strings.Misc.EditImageCollection;
			return cf;
		}

		// New images
		protected override object CreateInstance(Type type)
		{
			// The value is handed over as an ArrayList, which GetObjectsFromInstance below unpacks
			// as the list of items to add.
			return ImageEntry.NewEntries(true);
		}

		// Get displayed text
		protected override string GetDisplayText(object value)
		{
			ImageEntry entry = value as ImageEntry;
			return (entry != null) ? entry.Key : string.Empty;
		}

		// Returns list of objects
		protected override IList GetObjectsFromInstance(object instance)
		{
			// Anything that is not an ArrayList yields null.
			return instance as ArrayList;
		}
	}
}
