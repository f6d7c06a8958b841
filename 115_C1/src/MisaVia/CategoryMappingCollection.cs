using System.ComponentModel;
using System.Data.Common;
using C1.Win.MisaVia.Localization;
namespace C1.MisaVia
{
	/// <summary>
	/// Collects mapping info objects (in the <see cref="MappingInfo"/> class) for the objects in the <see cref='C1.MisaVia.Category'/> class and its subclasses.
	/// </summary>
	[ToolboxItem(false)]
	public class CategoryMappingCollection : MappingCollectionBase<Category>
	{
		private MappingInfo _textMapping;
		private MappingInfo _captionMapping;

		/// <summary>
		/// Initializes a new instance of the <see cref='CategoryMappingCollection'/> class.
		/// </summary>
		public CategoryMappingCollection() : base()
		{
			// The third argument marks Text as required and MenuCaption as optional; both default
			// to an empty value.
			_textMapping = CreateMappingInfo(typeof(Category), "Text", true, "");
			_captionMapping = CreateMappingInfo(typeof(Category), "MenuCaption", false, "");
		}

		/// <summary>
		/// Allows the <i>Text</i> property of the <see cref='C1.MisaVia.Category'/> object to be bound to an appropriate field in the data source. 
		/// </summary>
		/// <value>
		/// A <see cref='C1.MisaVia.MappingInfo'/> object that describes mapping for the <i>Text</i> property.
		/// </value>
		[C1Category("Mapping")]
		[C1Description("Mapping.Text", "Allows the Text property of the object to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo TextMapping
		{
			get { return _textMapping; }
		}

		/// <summary>
		/// Allows the <i>MenuCaption</i> property of the <see cref='C1.MisaVia.Category'/> object to be bound to an appropriate field in the data source. 
		/// </summary>
		/// <value>
		/// A <see cref='C1.MisaVia.MappingInfo'/> object that describes mapping for the <i>MenuCaption</i> property.
		/// </value>
		[C1Category("Mapping")]
		[C1Description("Mapping.MenuCaption", "Allows the MenuCaption property of the object to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo CaptionMapping
		{
			get { return _captionMapping; }
		}

		#region Read/write data objects

		internal override bool ReadObject(Category internalObject, object boundObject, bool raiseChanged)
		{
			bool changed = false;
			// Text is always read, with no IsMapped check, because its mapping is created as
			// required; the external value is cast straight to string.
			changed |= internalObject.SetTextCore((string)_textMapping.GetExternalValue(boundObject));
			// MenuCaption is optional, so an unmapped caption leaves the category's current
			// caption untouched rather than overwriting it.
			if (_captionMapping.IsMapped)
			{
				changed |= internalObject.SetMenuCaptionCore((string)_captionMapping.GetExternalValue(boundObject));
			}
			// changed reports whether either setter altered the category; the base overload gets
			// it so it can decide, together with raiseChanged, how to finish the read.
			return base.ReadObject(internalObject, boundObject, raiseChanged, changed);
		}

		internal override void WriteObject(Category internalObject, object boundObject)
		{
			// The base fields are written first, then Text and MenuCaption.
			base.WriteObject (internalObject, boundObject);
			_textMapping.SetExternalValue(boundObject, internalObject.Text);
			// Unlike ReadObject, this call has no IsMapped check; the caption is passed to the
			// mapping even when no field is bound.
			_captionMapping.SetExternalValue(boundObject, internalObject.MenuCaption);
		}
		#endregion
	}
}
