using System;
using System.ComponentModel;
using System.Web.UI;

using C1.MisaVia;
using C1.Util.Localization;

namespace C1.Web.UI.Controls.MisaVia.C1WebDataStorage
{
	/// <summary>
    /// The WebStatusStorageMappings class contains the mapping information necessary 
    /// for binding the information contained in a Status objects to columns in the 
    /// underlying data store.
    /// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class WebStatusStorageMappings
	{
		
		#region ** fields

        /// <summary>
        /// Owning storage; every mapping reads its inner mappings and ViewState through it.
        /// </summary>
        private WebStatusStorage parentWebStatusStorage;
		/// <summary>
		/// Each WebMappingInfo is created once on first access and cached in these fields.
		/// </summary>
		private WebMappingInfo _Caption;
		private WebMappingInfo _Color;
		private WebMappingInfo _IdMapping;
		private WebMappingInfo _IndexMapping;
		private WebMappingInfo _TextMapping;
		
		#endregion

		#region ** ctor

		/// <summary>
		/// Class constructor.
		/// </summary>
		public WebStatusStorageMappings(WebStatusStorage parentWebStatusStorage)
		{
            this.parentWebStatusStorage = parentWebStatusStorage;
		}
		
		#endregion

		#region ** public

        /// <summary>
        /// Gets a WebMappingInfo object that contains information used for mapping a Status item to a data field.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.IndexMapping", "Index Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public WebMappingInfo IndexMapping
		{
			get
			{
				if(_IndexMapping == null)
				{
                    // Wraps the inner IndexMapping and stores its value in the parent's ViewState
                    // under the key "mappings_IndexMapping"; every mapping key must be distinct so
                    // values do not overwrite each other.
                    _IndexMapping = new WebMappingInfo(this.parentWebStatusStorage.winStorage.StatusStorage.Mappings.IndexMapping, "mappings_IndexMapping", parentWebStatusStorage.ViewState);
				}
				return _IndexMapping;
			}
		}


        /// <summary>
        /// Gets a WebMappingInfo object that contains information used for mapping a Status item to a data field.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.CaptionMapping", "Caption Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public WebMappingInfo CaptionMapping
		{
			get
			{
				if(_Caption == null)
				{
                    // The ViewState key is "mappings_Caption", not the property name, so renaming
                    // the property must keep this key or saved state would no longer load.
                    _Caption = new WebMappingInfo(this.parentWebStatusStorage.winStorage.StatusStorage.Mappings.CaptionMapping, "mappings_Caption", parentWebStatusStorage.ViewState);
				}
				return _Caption;
			}
		}

        /// <summary>
        /// Gets a WebMappingInfo object that contains information used for mapping a Status item to a data field.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.ColorMapping", "Color Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public WebMappingInfo ColorMapping
		{
			get
			{
				if(_Color == null)
				{
                    // Uses the ViewState key "mappings_Color" in the same shared bag as the other
                    // mappings.
                    _Color = new WebMappingInfo(this.parentWebStatusStorage.winStorage.StatusStorage.Mappings.ColorMapping, "mappings_Color", parentWebStatusStorage.ViewState);
				}
				return _Color;
			}
		}

        /// <summary>
        /// Gets a WebMappingInfo object that contains information used for mapping a Status item to a data field.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.IdMapping", "Id Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public WebMappingInfo IdMapping
		{
			get
			{
				if(_IdMapping == null)
				{
					// Uses the ViewState key "mappings_IdMapping" on the parent's bag, so the
					// value persists across postbacks alongside DataSourceID and DataMember.
					_IdMapping = new WebMappingInfo(this.parentWebStatusStorage.winStorage.StatusStorage.Mappings.IdMapping, "mappings_IdMapping", parentWebStatusStorage.ViewState);
				}
				return _IdMapping;
			}
		}

        /// <summary>
        /// Gets a WebMappingInfo object that contains information used for mapping a Status item to a data field.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.TextMappingMapping", "TextMapping Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public WebMappingInfo TextMappingMapping
		{
			get
			{
				if(_TextMapping == null)
				{
                    // Property is named TextMappingMapping but wraps the inner TextMapping under
                    // the key "mappings_TextMapping".
                    _TextMapping = new WebMappingInfo(this.parentWebStatusStorage.winStorage.StatusStorage.Mappings.TextMapping, "mappings_TextMapping", parentWebStatusStorage.ViewState);
				}
				return _TextMapping;
			}
		}

		#endregion
		
		#region ** overrides

        /// <summary>
        /// Returns a string that represents the current WebStatusStorageMappings.
        /// </summary>
        /// <returns>A string that represents the current WebStatusStorageMappings</returns>
		public override string ToString()
		{
			// Empty text keeps designers from showing the type name.
			return string.Empty;
		}

		#endregion

	}
}
