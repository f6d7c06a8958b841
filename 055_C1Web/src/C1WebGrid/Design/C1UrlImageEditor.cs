/*
 * Opens a modal URL picker, filtered to image files, for image path properties of grid columns and
 * group settings, and returns the chosen URL.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;

namespace C1.Web.C1WebGrid.Design
{
	/// <summary>
	/// Summary description for C1UrlImageEditor.
	/// </summary>
	public class C1UrlImageEditor : ImageUrlEditor
	{
		public C1UrlImageEditor(): base()
		{
		}
      
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				C1WebGrid grid;

				C1Column col = context.Instance as C1Column;
				if ( col == null )
				{
					// An instance that is not a column is taken to be a GroupInfo, and its grid is
					// reached through its owner column.
					GroupInfo group				= context.Instance as GroupInfo;
					grid = group.OwnerColumn.Grid;
				}
				else
					grid = col.Grid;

				if (grid == null)
					return value;
				// A newly created Windows Forms control is handed to the URL builder as the
				// dialog's owner.
				System.Windows.Forms.Control dummyCtrl = new System.Windows.Forms.Control();
				dummyCtrl.CreateControl();

				string filter = "Image Files (*.gif;*.jpg;*.jpeg;*.bmp;*.wmf;*.png)|*.gif;*.jpg;*.jpeg;*.bmp;*.wmf;*.png|All Files(*.*)|*.*";

				string state = UrlBuilder.BuildUrl(
					grid,
					dummyCtrl,
					value == null ? string.Empty : value.ToString(),
					C1.Util.Localization.Localizer.GetString("Select Image"),
					filter,
					UrlBuilderOptions.None );

				// A null result, as when the dialog is dismissed, keeps the previous value.
				return (state == null ? value : state);
			}
			return base.EditValue(context, provider, value);
		}
	}
}
