using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Collections;
using C1.Win.C1SuperTooltip;
using C1.Win.C1SplitContainer.Localization;

namespace C1.Win.C1SplitContainer.Design
{
	/// <summary>
	/// Editor for the ImageCollection property.
	/// </summary>
	public class ImageCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the ImageCollectionEditor class.
		/// </summary>
		/// <param name="type">Type of the collection.</param>
		public ImageCollectionEditor(System.Type type)
			: base(type)
		{
		}

		#region Overrides

		/// <summary>
		/// Create an instance of the CollectionForm.
		/// </summary>
		/// <returns>The new CollectionForm.</returns>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();
			cf.Text = Strings.DesignStrings.EditImageCollection;
			return cf;
		}

		/// <summary>
		/// Creates a new ImageEntry.
		/// </summary>
		/// <param name="type">Type of the collection.</param>
		/// <returns>The new ImageEntry.</returns>
		protected override object CreateInstance(System.Type type)
		{
			// Each item added in the dialog is produced by ImageEntry.NewEntries, not by creating
			// the requested type.
			return ImageEntry.NewEntries(true);
		}

		// we need to override this method in order to display the key in the collection dlg.
		/// <summary>
		/// Get the string for the specified value.
		/// </summary>
		/// <param name="value">The specified value.</param>
		/// <returns>The string of the specified value.</returns>
		protected override string GetDisplayText(object value)
		{
			// The list shows each entry by its Key; anything that is not an ImageEntry gets an
			// empty label.
			ImageEntry temp = value as ImageEntry;
			if (temp != null)
			{
				return temp.Key;
			}
			return string.Empty;
		}

		// we need to override this method in order to get the list items from ImageCollection
		/// <summary>
		/// Retrieves the list from the specified object.
		/// </summary>
		/// <param name="instance">The specified object.</param>
		/// <returns>The list of the object.</returns>
		protected override IList GetObjectsFromInstance(object instance)
		{
			// The instance is expected to be an ArrayList; any other type yields null.
			return instance as ArrayList;
		}

		#endregion
	}
}
