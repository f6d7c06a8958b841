using C1.Win.MisaVia.Localization;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;

namespace C1.MisaVia
{
	/// <summary>
	/// Implements a collection of mappings that can be bound to custom data class.
	/// </summary>
	public class BaseObjectMappingCollection<T> : MappingCollectionBase<T> where T : BaseObject, new()
	{
		/// <summary>
		/// Creates a new <see cref="BaseObjectMappingCollection{T}"/>.
		/// </summary>
		public BaseObjectMappingCollection()
		{
			m_TextMapping = Add(typeof(T), "Text", true, "");
			// Color is stored as an ARGB string; the default is built from the 0x00FFFFFF value,
			// whose zero alpha byte makes it fully transparent white.
			m_ColorMapping = Add(typeof(T), typeof(string), "Color", false, C1Brush.GetARGBstring(ColorUtil.ColorFromArgb(0x00FFFFFFu)));
			m_CaptionMapping = Add(typeof(T), "MenuCaption", false, "");
		}

		/// <summary>
		/// Gets <see cref="MappingInfo"/> object that represents the mapping to the field storing the Text value.
		/// </summary>
		[C1Description("Mapping.Text", "Allows the Text property of the object to be bound to appropriate field in the data source.")]
		[C1Category("Mapping")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo TextMapping
		{
			get { return m_TextMapping; }
		}

		/// <summary>
		/// Gets <see cref="MappingInfo"/> object that represents the mapping to the field storing the Color value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Mapping.Color", "Allows the Color property of the object to be bound to appropriate field in the data source.")]
		[C1Category("Mapping")]
		public MappingInfo ColorMapping
		{
			get { return m_ColorMapping; }
		}

		/// <summary>
		/// Gets <see cref="MappingInfo"/> object that represents the mapping to the field storing the MenuCaption value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.MenuCaption", "Allows the MenuCaption property of the object to be bound to appropriate field in the data source.")]
		public MappingInfo CaptionMapping
		{
			get { return m_CaptionMapping; }
		}

		MappingInfo m_TextMapping, m_ColorMapping, m_CaptionMapping;

		/// <summary>
		/// See <see cref="MappingCollectionBase{T}.ReadObject(T, object, bool)"/>.
		/// </summary>
		protected internal override bool ReadObject(T internalObject, object boundObject, bool raiseChanged)
		{
			bool params_change = false;
			// Text is read without an IsMapped check, unlike caption and colour, so it is always
			// taken from the bound object.
			params_change |= internalObject.SetText((string)m_TextMapping.GetPropertyValue(boundObject));
			// Caption and colour are read only when mapped, so an unmapped field keeps the item's
			// current value.
			if (m_CaptionMapping.IsMapped)
				params_change |= internalObject.SetMenuCaption((string)m_CaptionMapping.GetPropertyValue(boundObject));
			if (m_ColorMapping.IsMapped)
			{
				// The bound value is cast to string, so a colour field of any other type fails
				// here; the text is expected in the same ARGB form GetARGBstring writes.
				string argb = (string)m_ColorMapping.GetPropertyValue(boundObject);
				params_change |= internalObject.SetColor(ColorUtil.ParseColor(argb));
			}

			// The flag collects whether any of the setters reported a change and is passed on so
			// the base read can account for it.
			return base.ReadObject(internalObject, boundObject, raiseChanged, params_change);
		}

		/// <summary>
		/// See <see cref="MappingCollectionBase{T}.WriteObject(T, object)"/>.
		/// </summary>
		protected internal override void WriteObject(T internalObject, object boundObject)
		{
			// Unlike ReadObject, all three fields are written here without checking IsMapped.
			base.WriteObject(internalObject, boundObject);
			m_TextMapping.SetPropertyValue(boundObject, internalObject.Text);
			m_ColorMapping.SetPropertyValue(boundObject, C1Brush.GetARGBstring(internalObject.Color));
			m_CaptionMapping.SetPropertyValue(boundObject, internalObject.MenuCaption);
		}
	}
}
