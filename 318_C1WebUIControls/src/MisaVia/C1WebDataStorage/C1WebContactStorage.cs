/*
 * Connects the label, resource and contact storages of a MisaViaStorage to ASP.NET view state and
 * to the designer's property grid. Each web storage wraps one inner storage and keeps its own
 * StateBag. It also lazily creates a mappings object whose WebMappingInfo wrappers keep their
 * MappingName in that StateBag under prefixed keys, and write each value through to the inner
 * MappingInfo. Saved state is a one-slot array holding the bag's state. On load the bag is
 * restored first, then every stored mapping name is pushed back into the inner storage by
 * reflection. DataMember reaches the inner storage only after DataSourceID has been set on the
 * same instance.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design.Serialization;

using C1.Util.Localization;
using C1.Web.UI.Controls.MisaVia.Common;

using C1.MisaVia;

#endregion

namespace C1.Web.UI.Controls.MisaVia.C1WebDataStorage 
{
	#region ** classes

	/// <summary>
	/// Mapping wrappers for the contact storage. Each property builds its wrapper on the parent's
	/// winStorage.ContactStorage and ViewState on first read, so the parent's winStorage must
	/// already be set by then.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class WebContactStorageMappings
	{

		#region ** fields

		/// <summary>
		/// Owner whose winStorage and ViewState every wrapper below is built on; set once by the
		/// constructor.
		/// </summary>
		private WebContactStorage parentWebContactStorage;

		/// <summary>
		/// Cached wrappers, null until the matching property is first read. After that the same
		/// instance is returned, so every caller works through one wrapper per mapping.
		/// </summary>
		private WebMappingInfo _Caption;
		private WebMappingInfo _Color;
		private WebMappingInfo _IdMapping;
		private WebMappingInfo _IndexMapping;
		private WebMappingInfo _TextMapping;

		#endregion
	
		internal WebContactStorageMappings(WebContactStorage parentWebContactStorage)
		{
			this.parentWebContactStorage = parentWebContactStorage;
		}

		#region ** properties

		/// <summary>
		/// Gets mapping information for Index property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.IndexMapping", "Index Mapping.")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo IndexMapping
		{
			get
			{
				// The prefix "mappings_IndexMapping" becomes the StateBag key
				// "mappings_IndexMappingMappingName" inside WebMappingInfo. This keeps it apart
				// from the other four wrappers, which share the same parent bag.
				if( this._IndexMapping == null )
				{
					this._IndexMapping = new WebMappingInfo(parentWebContactStorage.winStorage.ContactStorage.Mappings.IndexMapping,"mappings_IndexMapping",parentWebContactStorage.ViewState);
				}
				return this._IndexMapping;
			}
		}
	
		/// <summary>
		/// Gets mapping information for Caption property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[Bindable(false)]
		[C1Description("WebMappingInfo.CaptionMapping", "Caption Mapping.")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public WebMappingInfo CaptionMapping
		{
			get
			{
				if( this._Caption == null )
				{
					// The prefix must stay the same from one request to the next, because a name
					// saved under one key is looked up again under that same key when view state
					// is loaded.
					this._Caption = new WebMappingInfo(parentWebContactStorage.winStorage.ContactStorage.Mappings.CaptionMapping,"mappings_Caption",parentWebContactStorage.ViewState);
				}
				return this._Caption;
			}
		}


		/// <summary>
		/// Gets mapping information for Color property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[NotifyParentProperty(true)]
		[C1Description("WebMappingInfo.ColorMapping", "Color Mapping.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo ColorMapping
		{
			get
			{
				if( this._Color == null )
				{
					this._Color = new WebMappingInfo(parentWebContactStorage.winStorage.ContactStorage.Mappings.ColorMapping,"mappings_Color",parentWebContactStorage.ViewState);
				}
				return this._Color;
			}
		}
		/// <summary>
		/// Gets mapping information for Id property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.IdMapping", "Id Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo IdMapping
		{
			get
			{
				if( this._IdMapping == null )
				{
					this._IdMapping = new WebMappingInfo(parentWebContactStorage.winStorage.ContactStorage.Mappings.IdMapping,"mappings_IdMapping",parentWebContactStorage.ViewState);
				}
				return this._IdMapping;
			}
		}

		/// <summary>
		/// Gets mapping information for Text property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.TextMappingMapping", "TextMapping Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo TextMappingMapping
		{
			get
			{
				if( this._TextMapping == null )
				{
					this._TextMapping = new WebMappingInfo(parentWebContactStorage.winStorage.ContactStorage.Mappings.TextMapping,"mappings_TextMapping",parentWebContactStorage.ViewState);
				}
				return this._TextMapping;
			}
		}

		#endregion		


		/// <summary>
		/// returns text string describing this object instance
		/// </summary>
		/// <returns>text string describing this object instance</returns>
		public override string ToString()
		{
			// Returns an empty string, so the collapsed value text shown through
			// ExpandableObjectConverter is blank.
			return "";
		}
	}

	/// <summary>
	/// Wraps the inner label storage for a web page. It holds the label data-binding settings and
	/// mapping names in its own StateBag, and saves and restores that bag through the parent's
	/// IStateManager calls.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class WebLabelStorage : IWebScheduleDesignSupport, IStateManager  
	{
		#region ** fields

		/// <summary>
		/// Control passed in at construction; returned by GetParentSchedule and set as the inner
		/// label storage's owner.
		/// </summary>
		private MisaVia parentControl;
		/// <summary>
		/// Inner storage whose LabelStorage receives every data-source, data-member and mapping
		/// value set here.
		/// </summary>
		internal C1.MisaVia.MisaViaStorage winStorage;

		#endregion

		#region ** view state

		/// <summary>
		/// Created on first read of Mappings; LoadViewState reads it too, which creates it if
		/// needed.
		/// </summary>
		private WebLabelStorageMappings _WebLabelStorageMappings;
		/// <summary>
		/// Stays null until ViewState is first read, so an untouched storage saves a null slot.
		/// </summary>
		private StateBag viewState;
		/// <summary>
		/// Set by TrackViewState; lets a bag created later start tracking at once.
		/// </summary>
		private bool isTrackingViewState;
	
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState
		{
			get
			{
				// Creating the bag on demand means reading any property, even a getter, allocates
				// it.
				if (viewState == null)
				{
					// The false argument makes keys case-sensitive, so "DataSourceID" and
					// "datasourceid" are different entries.
					viewState = new StateBag(false);
					// If tracking began before the bag existed, the new bag must track too.
					// Otherwise values set now would not be marked dirty and would not be saved.
					if (isTrackingViewState)
					{
						((IStateManager)viewState).TrackViewState();
					}
				}
				return viewState;
			}
		}

		#endregion


		#region ** initializing and finalizing

		/// <summary>
		/// Initializes a new instance of the WebLabelStorage class.
		/// </summary>
		public WebLabelStorage(MisaVia parentControl, C1.MisaVia.MisaViaStorage winStorage)
		{
			this.parentControl = parentControl;
			this.winStorage = winStorage;
			// Registers the parent as owner of the inner label storage; winStorage must not be
			// null here or the constructor throws.
			this.winStorage.LabelStorage.OwnerControl = this.parentControl;
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets object that contains mappings for WebLabelStorage.
		/// </summary>
		[Browsable(true)]
		[NotifyParentProperty(true)]
		[C1Category("Data")]
		[C1Description("WebLabelStorage.Mappings", "Gets WebLabelStorageMappings object.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Bindable(false)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public WebLabelStorageMappings Mappings
		{
			get
			{
				// Lazy creation; the same mappings object, and so the same cached wrappers, is
				// returned from then on.
				if( this._WebLabelStorageMappings==null)
				{
					this._WebLabelStorageMappings = new WebLabelStorageMappings(this);
				}
				return this._WebLabelStorageMappings;
			}
		}			

		/// <summary>
		/// Starts false on every new instance and is not written to view state. On a postback it
		/// stays false until DataSourceID is assigned again on that instance.
		/// </summary>
		private bool IsDataSourceSetted = false;
		/// <summary>
		/// Gets or sets the DataSourceID for label data binding.
		/// </summary>
		[Bindable(false)]
		[C1Category("Data")]
		[C1Description("WebLabelStorage.DataSourceID", "Data source ID.")]
		[NotifyParentProperty(true)]
		[Editor("C1.Web.UI.Design.C1DataSourceIDEditor", typeof(UITypeEditor))]
		[DefaultValue("")]
		public string DataSourceID
		{
			get
			{
				// A missing key reads as "", matching the DefaultValue attribute.
				object obj = ViewState["DataSourceID"];
				if (obj != null) return (string)obj;
				return "";
			}
			set
			{
				// The value goes into the bag for later requests and into the inner storage for
				// this one.
				this.ViewState["DataSourceID"] = value;
				winStorage.LabelStorage.DataSourceID = value;
				// Example: DataMember = "Items" while the flag is false only stores "Items" in the
				// bag. A later DataSourceID = "src" copies "Items" to the inner storage here and
				// sets the flag. After that, DataMember changes go straight through.
				if (!IsDataSourceSetted)
				{
					winStorage.LabelStorage.DataMember = this.DataMember;
				}
				IsDataSourceSetted = true; 
			}
		}

		/// <summary>
		/// Gets or sets the data member for label data binding.
		/// </summary>
		[Bindable(false)]
		[C1Category("Data")]
		[C1Description("DataMember", "Data member.")]
		[NotifyParentProperty(true)]
		[Editor("C1.Web.UI.Design.C1DataMemberEditor", typeof(UITypeEditor))]
		[DefaultValue("")]
		public string DataMember
		{
			get
			{
				// A missing key reads as "", and that empty value is what the first DataSourceID
				// assignment copies down if DataMember was never set.
				object obj = ViewState["DataMember"];
				if (obj != null) return (string)obj;
				return "";
			}
			set
			{
				this.ViewState["DataMember"] = value;
				// Before a data source is set, the value is kept only in the bag and is pushed
				// down later by the DataSourceID setter.
				if (IsDataSourceSetted)
				{
					winStorage.LabelStorage.DataMember = value;
				}
			}
		}

		/// <summary>
		/// Gets the labels associated with MisaVia.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets a LabelCollection object that contains Labels related information.")]
		public LabelCollection Labels
		{
			get
			{
				// Returns the inner collection itself, not a copy. It is hidden from designer
				// serialization and does not pass through this object's StateBag.
				return this.winStorage.LabelStorage.Labels;
			}
		}
		#endregion




		#region ** IStateManager interface implementation

		private bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		/// <summary>
		/// Any exception here is caught and discarded.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			try
			{
				// The flag is set before checking the bag, so a bag created later also starts
				// tracking through the ViewState getter.
				this.isTrackingViewState = true;
				if (this.viewState != null)
				{
					((IStateManager)this.viewState).TrackViewState();
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Returns a one-slot array whose slot is null when the bag was never created. If saving
		/// throws, an empty one-slot array is returned instead.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			try
			{
				object[] state = new object[1];
				if (this.viewState != null)
				{
					state[0] = ((IStateManager)this.viewState).SaveViewState();
				}
				return state;
			}
			catch(Exception)
			{
				return new object[1];
			}
		}

		/// <summary>
		/// Expects the one-slot array made by SaveViewState; any other shape, such as a non-array,
		/// throws and is caught and ignored.
		/// </summary>
		void IStateManager.LoadViewState(object state)
		{
			try
			{
				if (state != null)
				{
					object[] savedState = (object[])state;
					int cnt = savedState.Length;
					// An empty array or a null slot leaves the bag as it is.
					if (cnt > 0 && savedState[0] != null)
					{
						((IStateManager)this.ViewState).LoadViewState(savedState[0]);
					}
				}
				// Runs even when state is null, so mapping names already in the bag are still
				// pushed into the inner storage. Reading Mappings here may create the mappings
				// object and all its wrappers.
				WebMappingInfo.ApplyStoredMappingNames(this.Mappings);
			}
			catch(Exception)
			{
			}
		}

		#endregion

		#region ** ToString override
		
		/// <summary>
		/// returns text string describing this object instance
		/// </summary>
		/// <returns>text string describing this object instance</returns>
		public override string ToString()
		{
			return "";
		}

		#endregion

		#region IWebScheduleDesignSupport Members

		/// <summary>
		/// Returns the control given to the constructor.
		/// </summary>
		public MisaVia GetParentSchedule()
		{
			return parentControl;
		}
		#endregion
	}

	/// <summary>
	/// Mapping wrappers for the label storage. Each of the five properties lazily wraps the
	/// matching mapping of winStorage.LabelStorage and keeps its name in the parent
	/// WebLabelStorage's ViewState.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class WebLabelStorageMappings
	{

		#region ** fields

		/// <summary>
		/// Owner supplying winStorage and ViewState; a null owner makes the first property read
		/// throw.
		/// </summary>
		private WebLabelStorage parentWebLabelStorage;

		/// <summary>
		/// One cached wrapper per mapping, null until first read.
		/// </summary>
		private WebMappingInfo _Caption;
		private WebMappingInfo _Color;
		private WebMappingInfo _IdMapping;
		private WebMappingInfo _IndexMapping;
		private WebMappingInfo _TextMapping;

		#endregion
	
		public WebLabelStorageMappings(WebLabelStorage parentWebLabelStorage)
		{
			this.parentWebLabelStorage = parentWebLabelStorage;
		}

		#region ** properties

	
		
		/// <summary>
		/// Gets mapping information for Caption property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.CaptionMapping", "Caption Mapping.")]
		[System.ComponentModel.NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo CaptionMapping
		{
			get
			{
				if( this._Caption == null )
				{
					// The StateBag key here is "mappings_CaptionMappingName", in the parent's bag,
					// which also holds DataSourceID and DataMember.
					this._Caption = new WebMappingInfo(parentWebLabelStorage.winStorage.LabelStorage.Mappings.CaptionMapping,"mappings_Caption",parentWebLabelStorage.ViewState);
				}
				return this._Caption;
			}
		}

		/// <summary>
		/// Gets mapping information for Color property.
		/// </summary>
		[Browsable(true)]
		[Bindable(false)]
		[C1Category("Mappings")]
		[NotifyParentProperty(true)]
		[C1Description("WebMappingInfo.ColorMapping", "Color Mapping.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public WebMappingInfo ColorMapping
		{
			get
			{
				if( this._Color == null )
				{
					this._Color = new WebMappingInfo(parentWebLabelStorage.winStorage.LabelStorage.Mappings.ColorMapping,"mappings_Color",parentWebLabelStorage.ViewState);
				}
				return this._Color;
			}
		}
		/// <summary>
		/// Gets mapping information for Id property.
		/// </summary>
		[Browsable(true)]
		[NotifyParentProperty(true)]
		[C1Category("Mappings")]
		[Bindable(false)]
		[C1Description("WebMappingInfo.IdMapping", "Id Mapping.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public WebMappingInfo IdMapping
		{
			get
			{
				if( this._IdMapping == null )
				{
					this._IdMapping = new WebMappingInfo(parentWebLabelStorage.winStorage.LabelStorage.Mappings.IdMapping,"mappings_IdMapping",parentWebLabelStorage.ViewState);
				}
				return this._IdMapping;
			}
		}

		/// <summary>
		/// Gets mapping information for Index property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.IndexMapping", "Index Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo IndexMapping
		{
			get
			{
				if( this._IndexMapping == null )
				{
					// Reading this through ApplyStoredMappingNames creates the wrapper if needed,
					// so a name saved on an earlier request is applied even if no code has touched
					// IndexMapping yet.
					this._IndexMapping = new WebMappingInfo(parentWebLabelStorage.winStorage.LabelStorage.Mappings.IndexMapping,"mappings_IndexMapping",parentWebLabelStorage.ViewState);
				}
				return this._IndexMapping;
			}
		}

		/// <summary>
		/// Gets mapping information for Text property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.TextMappingMapping", "TextMapping Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo TextMappingMapping
		{
			get
			{
				if( this._TextMapping == null )
				{
					this._TextMapping = new WebMappingInfo(parentWebLabelStorage.winStorage.LabelStorage.Mappings.TextMapping,"mappings_TextMapping",parentWebLabelStorage.ViewState);
				}
				return this._TextMapping;
			}
		}
		#endregion		

		/// <summary>
		/// returns text string describing this object instance
		/// </summary>
		/// <returns>text string describing this object instance</returns>
		public override string ToString()
		{
			// Returns an empty string, so the collapsed value text in the property grid is blank.
			return "";
		}
	}

	/// <summary>
	/// Links one inner MappingInfo to a StateBag entry. Reads of MappingName come from the bag,
	/// writes go to both, and the read-only properties pass straight through to the inner object.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class WebMappingInfo
	{
		
		#region ** fields

		/// <summary>
		/// Inner mapping whose name, type, mapped state and required flag this object exposes.
		/// </summary>
		private MappingInfo pMappingInfo;
		/// <summary>
		/// Key prefix; "MappingName" is appended to form the StateBag key.
		/// </summary>
		private string mappingInfoName;
		/// <summary>
		/// Bag of the owning storage, shared by all wrappers of that storage.
		/// </summary>
		private StateBag pStateBag;

		#endregion
	
		public WebMappingInfo(MappingInfo pMappingInfo, string mappingInfoName, System.Web.UI.StateBag pStateBag)
		{
			this.pMappingInfo = pMappingInfo;
			this.mappingInfoName = mappingInfoName;
			this.pStateBag = pStateBag;
		}

		#region ** properties

		/// <summary>
		/// Gets or sets the name of the data field or property to be bound to this object.
		/// </summary>
		[NotifyParentProperty(true)]
		[C1Description("WebMappingInfo.MappingName", "Name of data field or property to be bound to this object.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public string MappingName
		{
			get
			{
				// Example: the prefix "mappings_Color" reads the key "mappings_ColorMappingName".
				// If that key is absent, "" is returned even when the inner MappingInfo holds a
				// name set elsewhere.
				object obj = pStateBag[this.mappingInfoName+"MappingName"];
				if (obj != null) return (string)obj;
				return "";
			}
			set
			{
				// The value is written to two places: the StateBag, so it survives postbacks, and
				// the underlying MappingInfo, so the storage uses it now. On a postback, the
				// StateBag value comes back through the storage's LoadViewState, which pushes it
				// to pMappingInfo (ApplyStoredMappingNames).
				this.pStateBag[this.mappingInfoName+"MappingName"] = value;
				this.pMappingInfo.MappingName = value;
			}
		}

		/// <summary>
		/// Copies the stored name into the inner mapping only when the key exists and differs from
		/// the current name. A missing key leaves the inner name unchanged, and an equal name skips
		/// the write.
		/// </summary>
		private void ApplyStoredMappingName()
		{
			object obj = pStateBag[this.mappingInfoName+"MappingName"];
			if (obj != null && (string)obj != this.pMappingInfo.MappingName)
			{
				this.pMappingInfo.MappingName = (string)obj;
			}
		}

		/// <summary>
		/// Pushes the names a storage's LoadViewState restored to each WebMappingInfo of its
		/// mappings object into the wrapped MappingInfo.
		/// </summary>
		internal static void ApplyStoredMappingNames(object mappings)
		{
			// Looks over the public properties of whatever mappings object is passed in. Each
			// getter that is called lazily creates its wrapper before it is used.
			foreach (System.Reflection.PropertyInfo property in mappings.GetType().GetProperties())
			{
				// Only properties declared exactly as WebMappingInfo are used, so other members of
				// the mappings object are skipped.
				if (property.PropertyType == typeof(WebMappingInfo))
					((WebMappingInfo)property.GetValue(mappings, null)).ApplyStoredMappingName();
			}
		}

		/// <summary>
		/// Gets the name of the property which should be mapped.
		/// </summary>
		[C1Description("WebMappingInfo.PropertyName", "Name of the property which should be mapped. (readonly)")]
		public string PropertyName
		{
			get
			{
				// Read-only pass-through; nothing is kept in the StateBag for this or the
				// properties below.
				return this.pMappingInfo.PropertyName;
			}
		}

		/// <summary>
		/// Gets the data type of the operand which should be mapped.
		/// </summary>
		[C1Description("WebMappingInfo.DataType", "Name of the data field or property to be bound to this object.(readonly)")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue("")]
		[TypeConverter(typeof(StringConverter))]
		public Type DataType
		{
			get
			{
				return this.pMappingInfo.DataType;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this object is mapped to some data field or property.
		/// </summary>
		[C1Description("WebMappingInfo.IsMapped", "Indicates if this objects is mapped to data field or property.(readonly)")]
		public bool IsMapped
		{
			get
			{
				return this.pMappingInfo.IsMapped;
			}
		}

		/// <summary>
		/// Gets a value indicating whether mapping for this property is required or optional.
		/// </summary>
		[C1Description("WebMappingInfo.Required", "Indicates if mapping for this property is required or optional.(readonly)")]
		public bool Required
		{
			get
			{
				return this.pMappingInfo.Required;
			}
		}
		#endregion		
	
		#region ** ToString override

		/// <summary>
		/// returns text string describing this object instance
		/// </summary>
		/// <returns>text string describing this object instance</returns>
		public override string ToString()
		{
			// "Mapped." or "Not Mapped." depending on the inner IsMapped.
			string s = "Not Mapped.";
			if( this.IsMapped ) s = "Mapped.";
			return s;
		}
		#endregion
	}

	/// <summary>
	/// Wraps the inner resource storage for a web page in the same way as WebLabelStorage: its own
	/// StateBag, mappings created on demand, and DataMember held back until DataSourceID is set. It
	/// also adds RefreshData.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class WebResourceStorage : IWebScheduleDesignSupport, IStateManager  
	{
		#region ** fields

		private MisaVia parentControl;
		/// <summary>
		/// Inner storage whose ResourceStorage receives every value set here.
		/// </summary>
		internal C1.MisaVia.MisaViaStorage winStorage;

		#endregion

		#region ** view state

		private WebResourceStorageMappings _WebResourceStorageMappings;
		private StateBag viewState;
		private bool isTrackingViewState;
	
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState
		{
			get
			{
				// Created on first read; if tracking has already started, the new bag begins
				// tracking at once.
				if (viewState == null)
				{
					viewState = new StateBag(false);
					if (isTrackingViewState)
					{
						((IStateManager)viewState).TrackViewState();
					}
				}
				return viewState;
			}
		}

		#endregion

		#region ** initializing and finalizing

		/// <summary>
		/// Initializes a new instance of the WebResourceStorage class.
		/// </summary>
		internal WebResourceStorage(MisaVia parentControl, C1.MisaVia.MisaViaStorage winStorage)
		{
			this.parentControl = parentControl;
			this.winStorage = winStorage;
			// Registers the parent as owner of the inner resource storage; winStorage must not be
			// null.
			this.winStorage.ResourceStorage.OwnerControl = this.parentControl;
		}
		#endregion


		#region ** properties

		/// <summary>
		/// Gets object that contains mappings for WebResourceStorage.
		/// </summary>
		[Browsable(true)]
		[NotifyParentProperty(true)]
		[C1Category("Data")]
		[C1Description("WebResourceStorage.Mappings", "Gets WebResourceStorageMappings object.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Bindable(false)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public WebResourceStorageMappings Mappings
		{
			get
			{
				if( this._WebResourceStorageMappings==null)
				{
					this._WebResourceStorageMappings = new WebResourceStorageMappings(this);
				}
				return this._WebResourceStorageMappings;
			}
		}			

		/// <summary>
		/// Per-instance flag, not saved in view state; the first DataSourceID assignment sets it.
		/// </summary>
		private bool IsDataSourceSetted = false;
		/// <summary>
		/// Gets or sets the DataSourceID for resource data binding.
		/// </summary>
		[C1Category("Data")]
		[C1Description("WebResourceStorage.DataSourceID", "Data source ID.")]
		[NotifyParentProperty(true)]
		[Editor("C1.Web.UI.Design.C1DataSourceIDEditor", typeof(UITypeEditor))]
		[DefaultValue("")]
		[Bindable(false)]
		public string DataSourceID
		{
			get
			{
				object obj = ViewState["DataSourceID"];
				if (obj != null) return (string)obj;
				return "";
			}
			set
			{
				this.ViewState["DataSourceID"] = value;
				this.winStorage.ResourceStorage.DataSourceID = value;
				// The first time a data source is set, the DataMember stored so far (or "") is
				// copied down. Later DataSourceID changes leave the inner DataMember as it is.
				if (!IsDataSourceSetted)
				{
					winStorage.ResourceStorage.DataMember = this.DataMember;
				}
				IsDataSourceSetted = true; 
			}
		}

		/// <summary>
		/// Gets or sets the data member for resource data binding.
		/// </summary>
		[C1Category("Data")]
		[C1Description("WebResourceStorage.DataMember", "Data member.")]
		[NotifyParentProperty(true)]
		[Editor("C1.Web.UI.Design.C1DataMemberEditor", typeof(UITypeEditor))]
		[DefaultValue("")]
		[Bindable(false)]
		public string DataMember
		{
			get
			{
				object obj = ViewState["DataMember"];
				if (obj != null) return (string)obj;
				return "";
			}
			set
			{
				this.ViewState["DataMember"] = value;
				// Before any DataSourceID assignment the value stays only in the bag.
				if (IsDataSourceSetted)
				{
					winStorage.ResourceStorage.DataMember = value;
				}
			}
		}

		/// <summary>
		/// Gets the resources associated with MisaVia.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets a ResourceCollection object that contains Resources related information.")]
		public ResourceCollection Resources
		{
			get
			{
				// Returns the inner collection itself; its contents are not kept in this object's
				// StateBag.
				return this.winStorage.ResourceStorage.Resources;
			}
		}
		#endregion

				
		#region ** IStateManager interface implementation

		private bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			try
			{
				// The flag is set first so a bag created later starts tracking through the
				// ViewState getter.
				this.isTrackingViewState = true;
				if (this.viewState != null)
				{
					((IStateManager)this.viewState).TrackViewState();
				}
			}
			catch(Exception)
			{
			}
		}

		object IStateManager.SaveViewState()
		{
			try
			{
				// A one-slot array with a null slot when the bag was never created, the same form
				// LoadViewState expects.
				object[] state = new object[1];
				if (this.viewState != null)
				{
					state[0] = ((IStateManager)this.viewState).SaveViewState();
				}
				return state;
			}
			catch(Exception)
			{
				return new object[1];
			}
		}

		void IStateManager.LoadViewState(object state)
		{
			try
			{
				if (state != null)
				{
					object[] savedState = (object[])state;
					int cnt = savedState.Length;
					// An empty array or a null slot leaves the bag as it is.
					if (cnt > 0 && savedState[0] != null)
					{
						((IStateManager)this.ViewState).LoadViewState(savedState[0]);
					}
				}
				// Runs even when state is null, pushing any stored mapping names into the inner
				// resource storage.
				WebMappingInfo.ApplyStoredMappingNames(this.Mappings);
			}
			catch(Exception)
			{
			}
		}

		#endregion

		#region ** ToString override
		
		/// <summary>
		/// returns text string describing this object instance
		/// </summary>
		/// <returns>text string describing this object instance</returns>
		public override string ToString()
		{
			return "";
		}

		#endregion

		#region IWebScheduleDesignSupport Members

		public MisaVia GetParentSchedule()
		{
			return parentControl;
		}

		/// <summary>
		/// Asks the inner resource storage to refresh its data; nothing in this object's view state
		/// changes.
		/// </summary>
		public void RefreshData()
		{
			winStorage.ResourceStorage.RefreshData();
		}

		#endregion

	}

	/// <summary>
	/// Mapping wrappers for the resource storage. Each of the five properties lazily wraps the
	/// matching mapping of winStorage.ResourceStorage and keeps its name in the parent's ViewState
	/// under the same prefixes used by the other mappings classes.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class WebResourceStorageMappings
	{

		#region ** fields

		/// <summary>
		/// Owner supplying winStorage and ViewState; it is read on each first access of a mapping
		/// property.
		/// </summary>
		private WebResourceStorage parentWebResourceStorage;

		private WebMappingInfo _Caption;
		private WebMappingInfo _Color;
		private WebMappingInfo _IdMapping;
		private WebMappingInfo _IndexMapping;
		private WebMappingInfo _TextMapping;

		#endregion
	
		public WebResourceStorageMappings(WebResourceStorage parentWebResourceStorage)
		{
			this.parentWebResourceStorage = parentWebResourceStorage;
		}

		#region ** properties

		/// <summary>
		/// Gets mapping information for Index property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.IndexMapping", "Index Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo IndexMapping
		{
			get
			{
				if( this._IndexMapping == null )
				{
					// The first read also creates the parent's StateBag if it does not exist yet.
					this._IndexMapping = new WebMappingInfo(parentWebResourceStorage.winStorage.ResourceStorage.Mappings.IndexMapping,"mappings_IndexMapping",parentWebResourceStorage.ViewState);
				}
				return this._IndexMapping;
			}
		}
	
		/// <summary>
		/// Gets mapping information for Caption property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.CaptionMapping", "Caption Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo CaptionMapping
		{
			get
			{
				if( this._Caption == null )
				{
					this._Caption = new WebMappingInfo(parentWebResourceStorage.winStorage.ResourceStorage.Mappings.CaptionMapping,"mappings_Caption",parentWebResourceStorage.ViewState);
				}
				return this._Caption;
			}
		}


		/// <summary>
		/// Gets mapping information for Color property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[NotifyParentProperty(true)]
		[C1Description("WebMappingInfo.ColorMapping", "Color Mapping.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo ColorMapping
		{
			get
			{
				if( this._Color == null )
				{
					this._Color = new WebMappingInfo(parentWebResourceStorage.winStorage.ResourceStorage.Mappings.ColorMapping,"mappings_Color",parentWebResourceStorage.ViewState);
				}
				return this._Color;
			}
		}
		/// <summary>
		/// Gets mapping information for Id property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.IdMapping", "Id Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo IdMapping
		{
			get
			{
				if( this._IdMapping == null )
				{
					this._IdMapping = new WebMappingInfo(parentWebResourceStorage.winStorage.ResourceStorage.Mappings.IdMapping,"mappings_IdMapping",parentWebResourceStorage.ViewState);
				}
				return this._IdMapping;
			}
		}

		/// <summary>
		/// Gets mapping information for Text property.
		/// </summary>
		[Browsable(true)]
		[C1Category("Mappings")]
		[C1Description("WebMappingInfo.TextMappingMapping", "TextMapping Mapping.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		public WebMappingInfo TextMappingMapping
		{
			get
			{
				if( this._TextMapping == null )
				{
					this._TextMapping = new WebMappingInfo(parentWebResourceStorage.winStorage.ResourceStorage.Mappings.TextMapping,"mappings_TextMapping",parentWebResourceStorage.ViewState);
				}
				return this._TextMapping;
			}
		}

		#endregion		


		#region ** ToString override
		
		/// <summary>
		/// returns text string describing this object instance
		/// </summary>
		/// <returns>text string describing this object instance</returns>
		public override string ToString()
		{
			// Returns an empty string, so the collapsed value text in the property grid is blank.
			return "";
		}

		#endregion
				
	}


	#endregion

}
