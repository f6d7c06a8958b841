using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.Win.C1List;
using System.Drawing.Design;
using System.Drawing.Text;
using System.ComponentModel;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Provides the UI for editing collection of <see cref="C1.Win.C1List.Split"/>.
	/// </summary>
	public class SplitCollectionEditor : CollectionEditor
	{
		#region ctor

		/// <summary>
		/// Initializes a new instance of CollectionEditor.
		/// </summary>
		public SplitCollectionEditor(Type type): base(type)
		{
		}

		#endregion

		#region Overrides
		/// <summary>
		/// Create an instance of the collection editor form.
		/// </summary>
		/// <returns></returns>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();
			// The title is localized because the default title comes from the collection type.
			cf.Text = C1.Util.Localization.C1Localizer.GetString("Split Collection Editor");
			ScanControls(cf);
			return cf;
		}

		/// <summary>
		/// Indicates whether the specified split can be removed from the collection.
		/// </summary>
		protected override bool CanRemoveInstance(object value)
		{
			// Splits are never removed through this editor; the Remove button is hidden as well.
			return false;//can't remove
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// Iterates the containers of the new Form
		/// </summary>
		private void ScanControls(Control control)
		{
			foreach(Control c in control.Controls) 
			{
				if (c is IButtonControl)
				{
					switch(c.Name)
					{
						case "addButton":
						case "removeButton":
						case "upButton":
						case "downButton":
							// Splits can only be edited here, so all buttons that change the list
							// or its order are hidden.
							c.Visible = false;
							break;
					}
				}
				else 
				{
					// Only non-button controls are searched, since buttons have no nested controls
					// to hide.
					ScanControls(c);
				}
			}
		}
		#endregion
	}
}
