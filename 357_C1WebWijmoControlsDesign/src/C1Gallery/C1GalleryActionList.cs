/*
 * Supplies the smart-tag panel for the gallery designer. GetSortedActionItems builds, once, a list
 * holding the thumbnail orientation property, an OpenBuilder verb and the base class items, and
 * the panel then reads and writes the matching public properties of this object. Getters read
 * straight from the gallery component, setters go through the base SetProperty by property name,
 * and OpenBuilder hands off to the owning designer.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Web.UI.WebControls;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using C1.Web.Wijmo.Controls.Design.Localization;

namespace C1.Web.Wijmo.Controls.Design.C1Gallery
{
	internal class C1GalleryActionList : DesignerActionListBase
	{
		private DesignerActionItemCollection _items;
		private C1.Web.Wijmo.Controls.C1Gallery.C1Gallery _Gallery;

		public C1GalleryActionList(C1GalleryDesigner parent) :
		  base(parent)
		{
			// The cast uses as, so _Gallery is null when the designer's component is not a
			// gallery.
			this._Gallery = this.Component as C1.Web.Wijmo.Controls.C1Gallery.C1Gallery;
		}

		public C1.Web.Wijmo.Controls.C1Gallery.Orientation ThumbnailOrientation
		{
			get
			{
				return _Gallery.ThumbnailOrientation;
			}
			set
			{
				SetProperty("ThumbnailOrientation", value);
			}
		}

		public Unit Width
		{
			get
			{
				return _Gallery.Width;
			}
			set
			{
				SetProperty("Width", value);
			}
		}

		public Unit Height
		{
			get
			{
				return _Gallery.Height;
			}
			set
			{
				SetProperty("Height", value);
			}
		}

		public void OpenBuilder()
		{
			(this.Designer as C1GalleryDesigner).OpenBuilder();
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Items are built on the first call, and the same collection is returned on every
			// later call.
			if (this._items == null)
			{
				this._items = new DesignerActionItemCollection();

				// Properties
				this._items.Add(new DesignerActionPropertyItem(
				  "ThumbnailOrientation",
				  C1Localizer.GetString("C1Gallery.SmartTag.ThumbnailOrientation"),
				  "Behavior",
				  C1Localizer.GetString("C1Gallery.SmartTag.ThumbnailOrientationDescription")
				  ));



				// Verbs
				this._items.Add(new DesignerActionMethodItem(
				  this,
				  "OpenBuilder",
				  C1Localizer.GetString("C1Gallery.SmartTag.OpenBuilder"),
				  "",
				  C1Localizer.GetString("C1Gallery.SmartTag.OpenBuilderDescription"),
				  true
				  ));
				base.AddBaseSortedActionItems(this._items);
			}

			return this._items;
		}

	}
}
