using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using System.Drawing.Design;
using C1.Web.UI;
using C1.Web.UI.Controls.MisaVia.Common;

namespace C1.Web.UI.Controls.MisaVia.C1WebDataStorage
{
	[
	PersistenceMode (PersistenceMode.InnerProperty),
	DefaultProperty("DataSourceID"),
	TypeConverter(typeof (ExpandableObjectConverter))
	]
	public class WebAppointmentStorage : IDataSourceViewSchemaAccessor, IStateManager, IWebScheduleDesignSupport
	{
		private C1.Web.UI.Controls.MisaVia.MisaVia parentControl;
		internal C1.MisaVia.MisaViaStorage winStorage;


		/// <summary>
		/// Wraps the appointment part of the shared inner schedule storage; DataSourceID,
		/// DataMember and field mappings are kept in this object's ViewState and also forwarded to
		/// that storage.
		/// </summary>
		public WebAppointmentStorage(C1.Web.UI.Controls.MisaVia.MisaVia parentControl, C1.MisaVia.MisaViaStorage winStorage)
		{
			this.parentControl = parentControl;
			this.winStorage = winStorage;
            // The inner appointment storage is told which web control owns it before any data
            // source or mapping is applied.
            this.winStorage.AppointmentStorage.OwnerControl = parentControl;
		}

		private WebAppointmentStorageMappings _WebAppointmentStorageMappings = null;

		[C1.Util.Localization.C1Category("Data")]
		[C1.Util.Localization.C1Description("WebAppointmentStorage.Mappings", "Gets WebAppointmentStorageMappings object.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]

		public WebAppointmentStorageMappings Mappings
		{
			get
			{
				// Created lazily and then reused, so every mapping wrapper binds to this storage's
				// single ViewState.
				if(this._WebAppointmentStorageMappings == null)
				{
					this._WebAppointmentStorageMappings = new WebAppointmentStorageMappings(this);
				}

				return(this._WebAppointmentStorageMappings);
			}
		}

		[C1.Util.Localization.C1Category("Data")]
		[C1.Util.Localization.C1Description("WebAppointmentStorage.DataSourceID", "Data Source ID.")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.C1DataSourceIDEditor", typeof(UITypeEditor))]
		public string DataSourceID
		{
			get 
			{
				// An unset value reads as an empty string, never null.
				object obj = ViewState["DataSourceID"];
				if (obj != null)
				{
					return (string)obj;
				}
				return "";
			}
			set 
			{ 
				// Both designer placeholder entries mean "no data source" and are stored as an
				// empty string, so the inner storage never receives a placeholder as a control ID.
				if (value == "(None)" || value == "<Create new data source...>")
				{
					value = "";
				}
				ViewState["DataSourceID"] = value;
                this.winStorage.AppointmentStorage.DataSourceID = value;
                // The first DataSourceID assignment also pushes the DataMember already held in
                // ViewState to the inner storage, because the DataMember setter forwards nothing
                // until a data source has been set. Markup may therefore set DataMember before or
                // after DataSourceID and the inner storage still ends up with both.
                if (!this.IsDataSourceSetted)
                {
                    this.winStorage.AppointmentStorage.DataMember = this.DataMember;
                }
                // Set only after the DataMember hand-off above, so the hand-off happens once per
                // instance; this flag is a plain field and is not kept in ViewState.
                this.IsDataSourceSetted = true;

			}
		}

		[C1.Util.Localization.C1Category("Data")]
		[C1.Util.Localization.C1Description("WebAppointmentStorage.DataMember", "Data member.")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.C1DataMemberEditor", typeof(UITypeEditor))]
		[Bindable(false)]
		public string DataMember
		{
			get 
			{
				object obj = ViewState["DataMember"];
				if (obj != null)
				{
					return (string)obj;
				}
				return "";
			}
			set 
			{ 				
				ViewState["DataMember"] = value; 
                // Before any DataSourceID assignment the value is only kept in ViewState; the
                // DataSourceID setter forwards it later. After that, every change goes straight
                // through.
                if (this.IsDataSourceSetted)
                {
                    this.winStorage.AppointmentStorage.DataMember = value;
                }

			}
		}

		/// <summary>
		/// The designer keeps the data source schema in ViewState under its own key, so it
		/// round-trips with the rest of this object's state.
		/// </summary>
		object IDataSourceViewSchemaAccessor.DataSourceViewSchema
		{
			get
			{
				return ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"];
			}
			set
			{
				ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"] = value;
			}
		}

		[Description("Gets a AppointmentCollection object that contains appointment related information.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.MisaVia.AppointmentCollection Appointments
		{
			// Gives the live collection from the inner storage; it is hidden from the designer and
			// not persisted in markup.
			get{return winStorage.AppointmentStorage.Appointments;}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState
		{
			get
			{
				// Created on first use; if tracking already started, the new bag must start
				// tracking too, or values set from here on would not be marked dirty and would be
				// missing from saved state.
				if (viewState == null)
				{
					viewState = new StateBag();

					// In V1 StateBag object was created with ignoreCase = true. In Everett this
					// API is fixed and now it takes case-sensitive parameter.
					if (IsTrackingViewState)
						((IStateManager)viewState).TrackViewState();
				}
				return viewState;
			}
		}
		private StateBag viewState = null;


		private bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		#region IStateManager interface
	
		bool IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		/// <summary>
		/// Exceptions are swallowed, so a failure here leaves the flag set but the bag possibly
		/// untracked without any error.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			try
			{
				isTrackingViewState = true;
				if (viewState != null)
					((IStateManager)viewState).TrackViewState();
			}
			catch(Exception) 
			{
			}
		}
		
		/// <summary>
		/// Saved state is always a one-element array; element 0 stays null when no bag was ever
		/// created. Any failure yields the same empty one-element shape so LoadViewState can read
		/// it.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			try
			{
				object[] state = new object[1];
				if (viewState != null)
					state[0] = ((IStateManager)viewState).SaveViewState();

				return state;
			}
			catch(Exception) 
			{
				return new object[1];
			}
		}
		
		/// <summary>
		/// Accepts null, an empty array or a null first element and then loads nothing. Reading
		/// through ViewState creates the bag on demand so it exists before loading. A savedState
		/// that is not an object array throws inside the try and is ignored.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			try
			{
				if (savedState != null)
				{
					object[] state = (object[])savedState;

					int count = state.Length;

					if (count>0 && state[0] != null)
						((IStateManager)(this.ViewState)).LoadViewState(state[0]);
				}
				WebMappingInfo.ApplyStoredMappingNames(this.Mappings);
			}
			catch(Exception) 
			{
			}
		}

		#endregion

		private bool isTrackingViewState = false;
        bool IsDataSourceSetted = false;



		/// <summary>
		/// Returns an empty string so the property grid shows no summary text next to this
		/// expandable object.
		/// </summary>
		public override string ToString()
		{
			return "";
		}


		/// <summary>
		/// Returns the C1.Web.UI.Controls.MisaVia.MisaVia object containing this C1.Web.UI.Controls.MisaVia.MisaViaStorage. 
		/// </summary>
		public C1.Web.UI.Controls.MisaVia.MisaVia GetParentSchedule()
		{
			return this.parentControl;
		}
	}  

	#region class WebAppointmentStorageMappings
	/// <summary>
	/// Define AppointmentStorageMappings properties.
	/// </summary>
	[
	PersistenceMode (PersistenceMode.InnerProperty),
	TypeConverter(typeof (ExpandableObjectConverter))
	]
	public class WebAppointmentStorageMappings
	{
		private WebAppointmentStorage parentWebAppointmentStorage;

		/// <summary>
		/// Created only by the owning storage, whose inner storage mappings and ViewState each
		/// mapping wrapper reads.
		/// </summary>
		internal WebAppointmentStorageMappings(WebAppointmentStorage parentWebAppointmentStorage)
		{
			this.parentWebAppointmentStorage = parentWebAppointmentStorage;
		}

		private WebMappingInfo _IdMapping = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebAppointmentStorageMappings.IdMapping", "Id Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo IdMapping
		{
			get
			{
				if(this._IdMapping == null)
				{
					// All mapping objects of this storage share the parent's single StateBag, so
					// each must use a distinct key prefix; two mappings with the same prefix would
					// overwrite each other's saved field names.
					this._IdMapping = new WebMappingInfo(parentWebAppointmentStorage.winStorage.AppointmentStorage.Mappings.IdMapping, "mappings_IdMapping", parentWebAppointmentStorage.ViewState);
				}

				return(this._IdMapping);
			}
		}

		private WebMappingInfo _IndexMapping = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebAppointmentStorageMappings.IndexMapping", "Index Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo IndexMapping
		{
			get
			{
				if(this._IndexMapping == null)
				{
					this._IndexMapping = new WebMappingInfo(parentWebAppointmentStorage.winStorage.AppointmentStorage.Mappings.IndexMapping, "mappings_IndexMapping", parentWebAppointmentStorage.ViewState);
				}

				return(this._IndexMapping);
			}
		}

		private WebMappingInfo _Location = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebAppointmentStorageMappings.LocationMapping", "Location Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo LocationMapping
		{
			get
			{
				if(this._Location == null)
				{
					this._Location = new WebMappingInfo(parentWebAppointmentStorage.winStorage.AppointmentStorage.Mappings.Location, "mappings_Location", parentWebAppointmentStorage.ViewState);
				}

				return(this._Location);
			}
		}

		private WebMappingInfo _Start = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebAppointmentStorageMappings.StartMapping", "Start Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo StartMapping
		{
			get
			{
				if(this._Start == null)
				{
					this._Start = new WebMappingInfo(parentWebAppointmentStorage.winStorage.AppointmentStorage.Mappings.Start, "mappings_Start", parentWebAppointmentStorage.ViewState);
				}

				return(this._Start);
			}
		}

		private WebMappingInfo _End = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebAppointmentStorageMappings.EndMapping", "End Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo EndMapping
		{
			get
			{
				if(this._End == null)
				{
					this._End = new WebMappingInfo(parentWebAppointmentStorage.winStorage.AppointmentStorage.Mappings.End, "mappings_End", parentWebAppointmentStorage.ViewState);
				}

				return(this._End);
			}
		}

		private WebMappingInfo _Subject = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebAppointmentStorageMappings.SubjectMapping", "Subject Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo SubjectMapping
		{
			get
			{
				if(this._Subject == null)
				{
					this._Subject = new WebMappingInfo(parentWebAppointmentStorage.winStorage.AppointmentStorage.Mappings.Subject, "mappings_Subject", parentWebAppointmentStorage.ViewState);
				}

				return(this._Subject);
			}
		}

		private WebMappingInfo _Body = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebAppointmentStorageMappings.BodyMapping", "Body Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo BodyMapping
		{
			get
			{
				if(this._Body == null)
				{
					this._Body = new WebMappingInfo(parentWebAppointmentStorage.winStorage.AppointmentStorage.Mappings.Body, "mappings_Body", parentWebAppointmentStorage.ViewState);
				}

				return(this._Body);
			}
		}

		private WebMappingInfo _AppointmentProperties = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebAppointmentStorageMappings.AppointmentProperties", "AppointmentProperties Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo AppointmentProperties
		{
			get
			{
				if(this._AppointmentProperties == null)
				{
					this._AppointmentProperties = new WebMappingInfo(parentWebAppointmentStorage.winStorage.AppointmentStorage.Mappings.AppointmentProperties, "mappings_AppointmentProperties", parentWebAppointmentStorage.ViewState);
				}

				return(this._AppointmentProperties);
			}
		}
		/// <summary>
		/// Empty text keeps the property grid from showing a type name for the expandable node.
		/// </summary>
		public override string ToString()
		{
			return "";
		}
	}

	#endregion

	#region WebCategoryStorage	
	[
	PersistenceMode (PersistenceMode.InnerProperty),
	TypeConverter(typeof (ExpandableObjectConverter))
	]
	public class WebCategoryStorage : IWebScheduleDesignSupport, IStateManager
	{
		private C1.Web.UI.Controls.MisaVia.MisaVia parentControl;
		internal C1.MisaVia.MisaViaStorage winStorage;


		/// <summary>
		/// Category counterpart of the appointment storage; unlike it, DataSourceID stores designer
		/// placeholder entries unchanged.
		/// </summary>
		internal WebCategoryStorage(C1.Web.UI.Controls.MisaVia.MisaVia parentControl, C1.MisaVia.MisaViaStorage winStorage)
		{
			this.parentControl = parentControl;
			this.winStorage = winStorage;
            this.winStorage.CategoryStorage.OwnerControl = parentControl;
		}

		private WebCategoryStorageMappings _WebCategoryStorageMappings = null;

		[C1.Util.Localization.C1Category("Data")]
		[C1.Util.Localization.C1Description("WebCategoryStorage.Mappings", "Gets WebCategoryStorageMappings object.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebCategoryStorageMappings Mappings
		{
			get
			{
				if(this._WebCategoryStorageMappings == null)
				{
					this._WebCategoryStorageMappings = new WebCategoryStorageMappings(this);
				}

				return(this._WebCategoryStorageMappings);
			}
		}

		[C1.Util.Localization.C1Category("Data")]
		[C1.Util.Localization.C1Description("WebCategoryStorage.DataSourceID", "Data source ID.")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.C1DataSourceIDEditor", typeof(UITypeEditor))]
		[Bindable(false)]
		public string DataSourceID
		{
			get 
			{
				object obj = ViewState["DataSourceID"];
				if (obj != null)
				{
					return (string)obj;
				}
				return "";
			}
			set 
			{ 
				ViewState["DataSourceID"] = value;

                this.winStorage.CategoryStorage.DataSourceID = value;
                // Same one-time hand-off as for appointments: DataMember held before the first
                // DataSourceID reaches the inner storage here.
                if (!this.IsDataSourceSetted)
                {
                    this.winStorage.CategoryStorage.DataMember = DataMember;
                }

                this.IsDataSourceSetted = true;
			}
		}

		[C1.Util.Localization.C1Category("Data")]
		[C1.Util.Localization.C1Description("WebCategoryStorage.DataMember", "Data member.")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.C1DataMemberEditor", typeof(UITypeEditor))]
		[Bindable(false)]
		public string DataMember
		{
			get 
			{
				object obj = ViewState["DataMember"];
				if (obj != null)
				{
					return (string)obj;
				}
				return "";
			}
			set 
			{ 				
				ViewState["DataMember"] = value;
                
                // Until a data source has been set the value is only kept in ViewState.
                if (this.IsDataSourceSetted)
                {
                    this.winStorage.CategoryStorage.DataMember = value;
                }

			}
		}

		[Description("Gets a CategoryCollection object that contains Category related information.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.MisaVia.CategoryCollection Categories
		{
			get{return winStorage.CategoryStorage.Categories;}
		}

		
        /// <summary>
        /// Reloads categories through the inner storage from its bound source.
        /// </summary>
        public void RefreshData()
        {
            this.winStorage.CategoryStorage.RefreshData();
        }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState
		{
			get
			{
				if (viewState == null)
				{
					viewState = new StateBag();

					// In V1 StateBag object was created with ignoreCase = true. In Everett this
					// API is fixed and now it takes case-sensitive parameter.
					if (IsTrackingViewState)
						((IStateManager)viewState).TrackViewState();
				}
				return viewState;
			}
		}
		private StateBag viewState = null;


		private bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		#region IStateManager interface
	
		bool IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			try
			{
				isTrackingViewState = true;
				if (viewState != null)
					((IStateManager)viewState).TrackViewState();
			}
			catch(Exception) 
			{
			}
		}
		
		object IStateManager.SaveViewState()
		{
			try
			{
				object[] state = new object[1];
				if (viewState != null)
					state[0] = ((IStateManager)viewState).SaveViewState();

				return state;
			}
			catch(Exception) 
			{
				return new object[1];
			}
		}
		
		void IStateManager.LoadViewState(object savedState)
		{
			try
			{
				if (savedState != null)
				{
					object[] state = (object[])savedState;

					int count = state.Length;

					if (count>0 && state[0] != null)
						((IStateManager)(this.ViewState)).LoadViewState(state[0]);
				}
				WebMappingInfo.ApplyStoredMappingNames(this.Mappings);
			}
			catch(Exception) 
			{
			}
		}

		#endregion

		private bool isTrackingViewState = false;
        bool IsDataSourceSetted = false;

		public override string ToString()
		{
			return "";
		}

		public C1.Web.UI.Controls.MisaVia.MisaVia GetParentSchedule()
		{
			return this.parentControl;
		}
	}
	#endregion

	#region WebCategoryStorageMappings	
	[
	PersistenceMode (PersistenceMode.InnerProperty),
	TypeConverter(typeof (ExpandableObjectConverter))
	]
	public class WebCategoryStorageMappings
	{
		private WebCategoryStorage parentWebCategoryStorage;

		internal WebCategoryStorageMappings(WebCategoryStorage parentWebCategoryStorage)
		{
			this.parentWebCategoryStorage = parentWebCategoryStorage;
		}

		private WebMappingInfo _Caption = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebMappingInfo.CaptionMapping", "Caption Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo CaptionMapping
		{
			get
			{
				if(this._Caption == null)
				{
					// These mappings share the category storage's StateBag and need distinct key
					// prefixes; the prefixes repeat those of appointment mappings only because
					// each storage has its own bag.
					this._Caption = new WebMappingInfo(parentWebCategoryStorage.winStorage.CategoryStorage.Mappings.CaptionMapping, "mappings_Caption", parentWebCategoryStorage.ViewState);
				}

				return(this._Caption);
			}
		}

		private WebMappingInfo _IdMapping = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebMappingInfo.IdMapping", "Id Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo IdMapping
		{
			get
			{
				if(this._IdMapping == null)
				{
					this._IdMapping = new WebMappingInfo(parentWebCategoryStorage.winStorage.CategoryStorage.Mappings.IdMapping, "mappings_IdMapping", parentWebCategoryStorage.ViewState);
				}

				return(this._IdMapping);
			}
		}

		private WebMappingInfo _IndexMapping = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebMappingInfo.IndexMapping", "Index Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo IndexMapping
		{
			get
			{
				if(this._IndexMapping == null)
				{
					this._IndexMapping = new WebMappingInfo(parentWebCategoryStorage.winStorage.CategoryStorage.Mappings.IndexMapping, "mappings_IndexMapping", parentWebCategoryStorage.ViewState);
				}

				return(this._IndexMapping);
			}
		}

		private WebMappingInfo _TextMapping = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebMappingInfo.TextMappingMapping", "TextMapping Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo TextMappingMapping
		{
			get
			{
				if(this._TextMapping == null)
				{
					this._TextMapping = new WebMappingInfo(parentWebCategoryStorage.winStorage.CategoryStorage.Mappings.TextMapping, "mappings_TextMapping", parentWebCategoryStorage.ViewState);
				}

				return(this._TextMapping);
			}
		}

		public override string ToString()
		{
			return "";
		}
	}
	#endregion

	#region WebContactStorage	
	[
	PersistenceMode (PersistenceMode.InnerProperty),
	TypeConverter(typeof (ExpandableObjectConverter))
	]
	public class WebContactStorage : IWebScheduleDesignSupport, IStateManager
	{
		private C1.Web.UI.Controls.MisaVia.MisaVia parentControl;
		internal C1.MisaVia.MisaViaStorage winStorage;


		/// <summary>
		/// Contact counterpart; it uses the same one-time DataMember hand-off and ViewState layout
		/// as the other storages.
		/// </summary>
		internal WebContactStorage(C1.Web.UI.Controls.MisaVia.MisaVia parentControl, C1.MisaVia.MisaViaStorage winStorage)
		{
			this.parentControl = parentControl;
			this.winStorage = winStorage;
            this.winStorage.ContactStorage.OwnerControl = parentControl;
		}

		private WebContactStorageMappings _WebContactStorageMappings = null;

		[C1.Util.Localization.C1Category("Data")]
		[C1.Util.Localization.C1Description("WebContactStorage.Mappings", "Gets WebContactStorageMappings object.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebContactStorageMappings Mappings
		{
			get
			{
				if(this._WebContactStorageMappings == null)
				{
					this._WebContactStorageMappings = new WebContactStorageMappings(this);
				}

				return(this._WebContactStorageMappings);
			}
		}

		[C1.Util.Localization.C1Category("Data")]
		[C1.Util.Localization.C1Description("WebContactStorage.DataSourceID", "Data source ID.")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Bindable(false)]
		[Editor("C1.Web.UI.Design.C1DataSourceIDEditor", typeof(UITypeEditor))]
		public string DataSourceID
		{
			get 
			{
				object obj = ViewState["DataSourceID"];
				if (obj != null)
				{
					return (string)obj;
				}
				return "";
			}
			set 
			{ 
				ViewState["DataSourceID"] = value;
                this.winStorage.ContactStorage.DataSourceID = value;
                // The DataMember stored earlier is forwarded only on the first DataSourceID
                // assignment.
                if (!this.IsDataSourceSetted)
                {
                    this.winStorage.ContactStorage.DataMember = DataMember;
                }

                this.IsDataSourceSetted = true;
			}
		}

		[C1.Util.Localization.C1Category("Data")]
		[C1.Util.Localization.C1Description("WebContactStorage.DataMember", "Data member.")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Bindable(false)]
		[Editor("C1.Web.UI.Design.C1DataMemberEditor", typeof(UITypeEditor))]
		public string DataMember
		{
			get 
			{
				object obj = ViewState["DataMember"];
				if (obj != null)
				{
					return (string)obj;
				}
				return "";
			}
			set 
			{ 				
				ViewState["DataMember"] = value; 
                if (this.IsDataSourceSetted)
                {
                    this.winStorage.ContactStorage.DataMember = value;
                }

			}
		}

		[Description("Gets a ContactCollection object that contains Contacts related information.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.MisaVia.ContactCollection Contacts
		{
			get{return winStorage.ContactStorage.Contacts;}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState
		{
			get
			{
				if (viewState == null)
				{
					viewState = new StateBag();

					// In V1 StateBag object was created with ignoreCase = true. In Everett this
					// API is fixed and now it takes case-sensitive parameter.
					if (IsTrackingViewState)
						((IStateManager)viewState).TrackViewState();
				}
				return viewState;
			}
		}
		private StateBag viewState = null;


		private bool IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		#region IStateManager interface
	
		bool IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			try
			{
				isTrackingViewState = true;
				if (viewState != null)
					((IStateManager)viewState).TrackViewState();
			}
			catch(Exception) 
			{
			}
		}
		
		object IStateManager.SaveViewState()
		{
			try
			{
				object[] state = new object[1];
				if (viewState != null)
					state[0] = ((IStateManager)viewState).SaveViewState();

				return state;
			}
			catch(Exception) 
			{
				return new object[1];
			}
		}
		
		void IStateManager.LoadViewState(object savedState)
		{
			try
			{
				if (savedState != null)
				{
					object[] state = (object[])savedState;

					int count = state.Length;

					if (count>0 && state[0] != null)
						((IStateManager)(this.ViewState)).LoadViewState(state[0]);
				}
				WebMappingInfo.ApplyStoredMappingNames(this.Mappings);
			}
			catch(Exception) 
			{
			}
		}

		#endregion

		private bool isTrackingViewState = false;
        bool IsDataSourceSetted = false;

		public override string ToString()
		{
			return "";
		}

		public C1.Web.UI.Controls.MisaVia.MisaVia GetParentSchedule()
		{
			return this.parentControl;
		}

        /// <summary>
        /// Reloads contacts through the inner storage from its bound source.
        /// </summary>
        public void RefreshData()
        {
            this.winStorage.ContactStorage.RefreshData();
        }

	}
	#endregion

#if false // a shorter copy of WebContactStorageMappings (its IdMapping only): C1WebContactStorage.cs holds the full class, built
	#region WebContactStorageMappings	
	[
	PersistenceMode (PersistenceMode.InnerProperty),
	TypeConverter(typeof (ExpandableObjectConverter))
	]
	public class WebContactStorageMappings
	{
		private WebContactStorage parentWebContactStorage;

		internal WebContactStorageMappings(WebContactStorage parentWebContactStorage)
		{
			this.parentWebContactStorage = parentWebContactStorage;
		}

		private WebMappingInfo _IdMapping = null;

		[C1.Util.Localization.C1Category("Mappings")]
		[C1.Util.Localization.C1Description("WebMappingInfo.IdMapping", "Id Mapping.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[PersistenceMode(PersistenceMode.InnerProperty)] 
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[NotifyParentProperty(true)]
		[Browsable(true)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Bindable(false)]
		public WebMappingInfo IdMapping
		{
			get
			{
				if(this._IdMapping == null)
				{
					// Uses the contact storage's own StateBag, so reusing the "mappings_IdMapping"
					// prefix of the other storages does not collide.
					this._IdMapping = new WebMappingInfo(parentWebContactStorage.winStorage.ContactStorage.Mappings.IdMapping, "mappings_IdMapping", parentWebContactStorage.ViewState);
				}

				return(this._IdMapping);
			}
		}

		public override string ToString()
		{
			return "";
		}
	}
	#endregion
#endif
}
