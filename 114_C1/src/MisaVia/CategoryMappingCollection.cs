namespace C1.MisaVia
{
	using System.ComponentModel;
	using System.ComponentModel.Design;

	using C1.Win.MisaVia.Localization;
	
	/// <summary>
	/// Represents the collection of the <see cref="MappingInfo"/> objects for <see cref="Category"/> object.
	/// </summary>
	[ToolboxItem(false)]
	public class CategoryMappingCollection : MappingCollectionBase<Category>
	{
		#region Constructors
		/// <summary>
		/// Initializes new instance of the <see cref="CategoryMappingCollection"/> class.
		/// </summary>
		public CategoryMappingCollection()
		{
			// The third argument marks Text as required and MenuCaption as optional; ReadObject
			// relies on this split.
			_textMapping = Add(typeof(Category), "Text", true, "");
			_menuCaptionMapping = Add(typeof(Category), "MenuCaption", false, "");
		}
		#endregion //Constructors

		#region PublicProperties
		/// <summary>
		/// Specifies the mapping between <strong>Text</strong> property of related <see cref="Category"/> object and appropriate bound field item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Mapping.Text", "Allows the Text property of the object to be bound to appropriate field in the data source.")]
		[C1Category("Mapping")]
		public MappingInfo TextMapping
		{
			get { return _textMapping; }
		}

		/// <summary>
		/// Specifies the mapping between <strong>MenuCaption</strong> property of related <see cref="Category"/> object and appropriate bound field item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Mapping.MenuCaption", "Allows the MenuCaption property of the object to be bound to appropriate field in the data source.")]
		[C1Category("Mapping")]
		public MappingInfo CaptionMapping
		{
			get { return _menuCaptionMapping; }
		}
		#endregion

		#region ProtectedMethods
		protected internal override bool ReadObject(Category internalObject, object boundObject, bool raiseChanged)
		{
			bool changed = false;
			
			// The text field is required, so it is read on every pass with no IsMapped check. The
			// "|| changed" order makes each setter run even when an earlier one already reported a
			// change.
			changed = internalObject.SetText((string)_textMapping.GetPropertyValue(boundObject)) || changed;

			// The menu caption is optional; when it is not mapped, the category keeps its current
			// caption instead of taking a value from the bound item.
			if (_menuCaptionMapping.IsMapped)
			    changed = internalObject.SetMenuCaption((string) _menuCaptionMapping.GetPropertyValue(boundObject)) || changed;

			// The base class gets the combined change flag, so a change in either field counts as
			// a change of the whole object.
			return base.ReadObject(internalObject, boundObject, raiseChanged, changed);
		}

		protected internal override void WriteObject(Category internalObject, object boundObject)
		{
			base.WriteObject(internalObject, boundObject);

			_textMapping.SetPropertyValue(boundObject, internalObject.Text);

			// Unlike ReadObject, this write runs without an IsMapped check.
			_menuCaptionMapping.SetPropertyValue(boundObject, internalObject.MenuCaption);
		}
		#endregion

		#region PrivateFields
		private MappingInfo _textMapping;
		private MappingInfo _menuCaptionMapping;
		#endregion
	}
}
