/*
 * Gives gallery items a text label kept in the shared item object, and fixes two inherited layout
 * properties to constant values hidden from the designer and from serialization.
 */
using C1.Win.C1Ribbon.Localization;
using System.ComponentModel;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents an item contained in a <see cref="RibbonGallery"/> control.
	/// </summary>
	public abstract class RibbonGalleryBaseItem : RibbonItem
	{
		/// <summary>
		/// Returns the same string as Text, so the label always comes from the shared item.
		/// </summary>
		internal override string GetTextLabel()
		{
			return Text;
		}
		#region Public properies
		/// <summary>
		/// Gets or sets the text associated with the gallery Item.
		/// </summary>
		[C1Category("Appearance"),
		 C1Description("RibbonGalleryBaseItem.Text", "Gets or sets the text associated with the gallery Item."),
		 DefaultValue(""),
		 Localizable(true)]
		public string Text
		{
			// The value is stored in the shared item, not in this instance.
			get { return SharedGalleryBaseItem.Text; }
			set { SharedGalleryBaseItem.Text = value; }
		}
		#endregion

		#region Hide base properties
		/// <hidden/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextImageRelation TextImageRelation
		{
			// Always reports Automatic; the empty setter discards any assignment.
			get { return Win.C1Ribbon.TextImageRelation.Automatic; }
			set { }
		}

		/// <hidden/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SupportedGroupSizing SupportedGroupSizing
		{
			// Always reports Any; assignments are ignored.
			get { return Win.C1Ribbon.SupportedGroupSizing.Any; }
			set { }
		}
		#endregion

		#region Internal properties
		private SharedGalleryBaseItem SharedGalleryBaseItem
		{
			// Casts the inherited _sharedItem; a shared item of another type throws
			// InvalidCastException here.
			get { return (SharedGalleryBaseItem)_sharedItem; }
		}
		#endregion
	}
}
