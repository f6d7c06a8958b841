/*
 * Exposes the status part of a wrapped MisaViaStorage as a persistable property of the MisaVia web
 * control. DataSourceID and DataMember are kept in a private StateBag and also pushed to the
 * wrapped status storage. The Mappings object is created on first use and builds its entries over
 * this same StateBag. On postback, LoadViewState restores the bag and then re-applies the stored
 * mapping names through WebMappingInfo.ApplyStoredMappingNames. Because DataMember is only
 * forwarded once DataSourceID has been set, the order in which markup assigns the two does not
 * matter.
 */
using System;
using System.ComponentModel;
using System.Web.UI;

using C1.MisaVia;
using C1.Util.Localization;

using C1.Web.UI.Controls.MisaVia.Common;

namespace C1.Web.UI.Controls.MisaVia.C1WebDataStorage
{
	/// <summary>
	/// Storage for StatusCollection.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public class WebStatusStorage : IWebScheduleDesignSupport, IStateManager 
	{

		#region ** fields

        private MisaVia parentControl;
	    internal MisaViaStorage winStorage;

		private WebStatusStorageMappings _WebStatusStorageMappings;

		private StateBag viewState ;
	    private bool isTrackingViewState;
        /// <summary>
        /// Stays false until the DataSourceID setter first runs; until then DataMember is only
        /// stored in ViewState and not passed on to the wrapped storage.
        /// </summary>
        private bool IsDataSourceSetted;
		#endregion

		#region ** ctor

		/// <summary>
		/// Class constructor.
		/// </summary>
		public WebStatusStorage(MisaVia parentControl, C1.MisaVia.MisaViaStorage winStorage)
		{
            this.parentControl = parentControl;
            this.winStorage = winStorage;
			// The wrapped status storage is told which web control owns it; a null winStorage
			// makes this line throw.
			this.winStorage.StatusStorage.OwnerControl = parentControl;
		}
		
		#endregion

		#region ** public

        /// <summary>
        /// Gets WebStatusStorageMappings object.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Bindable(false)]
		[C1Category("Data")]
		[C1Description("WebStatusStorage.Mappings", "Gets WebStatusStorageMappings object.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[Browsable(true)]
		public WebStatusStorageMappings Mappings
		{
			get
			{
				if( _WebStatusStorageMappings == null )
				{
					_WebStatusStorageMappings = new WebStatusStorageMappings(this);
				}
				return _WebStatusStorageMappings;
			}
		}

        /// <summary>
        /// Gets a name of a ASP.NET DataSource control providing a data-aware object for the StatusStorage.
        /// </summary>
		[C1Description("WebStatusStorage.DataSourceID", "Data source ID.")]
		[Editor("C1.Web.UI.Design.C1DataSourceIDEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[C1Category("Data")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Bindable(false)]
		public string DataSourceID
        {
			get
			{ 
                // An absent key reads back as "", which matches the DefaultValue("") declared for
                // the designer.
                object o = this.ViewState["DataSourceID"];
				if (o != null)
					return (string) o;
				return "";
			}
			set
			{
				this.ViewState["DataSourceID"] = value;
                this.winStorage.StatusStorage.DataSourceID = value;
                // Suppose markup sets DataMember="X" before DataSourceID. The DataMember setter
                // only stores "X" because the flag is still false, and this first DataSourceID set
                // then copies "X" across. After that, every DataMember set is forwarded directly.
                if(!this.IsDataSourceSetted)
                {
                    this.winStorage.StatusStorage.DataMember = DataMember;
                }
                this.IsDataSourceSetted = true;
			}
		}


        /// <summary>
        /// Gets or sets the name of the list or table in the data source for which 
        /// the data object is retrieved.
        /// </summary>
		[C1Category("Data")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.C1DataMemberEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("WebStatusStorage.DataMember", "Data member.")]
		[Bindable(false)]
		public string DataMember
        {
			get
			{ 
				object o = ViewState["DataMember"];
				if (o != null)
					return (string) o;
				return "";
			}
			set
			{
				this.ViewState["DataMember"] = value;
                if(this.IsDataSourceSetted)
                {
                    this.winStorage.StatusStorage.DataMember = value;
                }
			}
		}

        /// <summary>
        /// Gets a StatusCollection object that contains Statuses related information.
        /// </summary>
		[Description("Gets a StatusCollection object that contains Statuses related information.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StatusCollection Statuses
		{
			get 
			{
				// Read from the wrapped storage on each call; this class keeps no status
				// collection of its own.
				return winStorage.StatusStorage.Statuses;
			}
		}

		#endregion

		
		#region IStateManager Members

        [Browsable(false)]
	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState
		{
			get
			{
				if( this.viewState == null )
				{
					// The StateBag is created lazily with case-sensitive keys. If tracking was
					// switched on before the bag existed, tracking is started now so that later
					// writes are saved.
					this.viewState = new StateBag(false);
					if (this.isTrackingViewState)
						((IStateManager) this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}


		private bool IsTrackingViewState
		{
			get
			{ 
				return this.isTrackingViewState;
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{ 
				return this.isTrackingViewState;
			}
		}

		void IStateManager.TrackViewState()
		{
			try
			{
				// The flag is set even when no bag exists yet, so the ViewState getter can start
				// tracking when it creates the bag.
				this.isTrackingViewState = true;

				if( this.viewState != null )
					(( IStateManager)this.viewState).TrackViewState();

			} 
			catch ( Exception)
			{
			}
		}

		object IStateManager.SaveViewState()
		{
			try
			{
				// The state is a one-element array whose slot 0 holds the bag's state, or null
				// when no bag was ever created; LoadViewState reads this same shape.
				object[] state = new object[1];
				if( this.viewState != null )
					state[0] = (( IStateManager)this.viewState).SaveViewState();
				return state;
			} 
			catch ( Exception)
			{
				return new object[1];
			}
		}
		
		void IStateManager.LoadViewState(object state)
		{
			try
			{
				if( state != null )
				{
					object[] objArray= (object[]) state;
					int i = objArray.Length;
					if( i > 0) 
						if( objArray[0] != null) 
							((IStateManager)this.ViewState).LoadViewState(objArray[0]);
				}
				// Runs after the bag is restored, and even when state is null. This lets the
				// mapping entries, which read from this bag, pick up their saved names.
				WebMappingInfo.ApplyStoredMappingNames(this.Mappings);
			} 
			catch ( Exception)
			{
			}
		}

		#endregion

		#region ** overrides

        /// <summary>
        /// Returns a string that represents the current WebStatusStorage.
        /// </summary>
        /// <returns>A string that represents the current WebStatusStorage</returns>
		public override string ToString()
		{
			return string.Empty;
		}

		#endregion

        #region IWebScheduleDesignSupport Members

        /// <summary>
        /// Returns the control given to the constructor.
        /// </summary>
        public MisaVia GetParentSchedule()
        {
            return this.parentControl;
        }

        #endregion
	}
}
