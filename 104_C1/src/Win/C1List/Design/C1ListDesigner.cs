using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Reflection;
using C1.Win.C1List;
using System.Windows.Forms.ComponentModel;
using C1.Win.C1List.Localization;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Custom Designer class for the C1List control.

	/// Provides verbs for design-time functionality.
	/// </summary>
	internal class C1ListDesigner : ControlDesigner
	{
		// design-time verbs
		private Assembly _xasm;
		private Control _control;
		private DesignerVerb m_retrieveFields;
		private DesignerVerb m_clearFields;
		private DesignerVerb	m_editColumns;
		private DesignerVerb	m_saveLayout;
		private DesignerVerb	m_loadLayout;
		private DesignerActionListCollection _actions;

		// as we need design time support for adorners, we also need to keep references
		// to DesignerHost and ComponentChangeService
		IDesignerHost           _designerHost;
		IComponentChangeService _changeService;
		ISelectionService       _selectionService;

		// to support adorners, we need the following services:
		internal BehaviorService        _behaviorSvc;
		internal DesignerActionUIService _designerActionUISvc;

		// only one Adorner, with as many glyphs as there are splits
		internal Adorner      _adorner;

		#region Initialization

		// initializes the designer object
		public override void Initialize( System.ComponentModel.IComponent component )
		{
			base.Initialize (component);

			_control = this.Control;

			// seek management assemblies
			_xasm = Assembly.GetAssembly( component.GetType() );

			// add design-time verbs
			m_retrieveFields = new DesignerVerb(DesignStrings.RetrieveFields, new EventHandler(RetrieveFields));
			m_clearFields = new DesignerVerb(DesignStrings.ClearFields, new EventHandler(ClearFields));
			m_editColumns = new DesignerVerb(DesignStrings.Design, new EventHandler(EditColumns));

			// layout verbs
			m_saveLayout = new DesignerVerb(DesignStrings.SaveLayout, new EventHandler(SaveLayout));
			m_loadLayout = new DesignerVerb(DesignStrings.LoadLayout, new EventHandler(LoadLayout));

			// C1List verbs
			Verbs.Add( m_retrieveFields );
			Verbs.Add( m_clearFields );
			Verbs.Add( m_editColumns );
			Verbs.Add( m_saveLayout );
			Verbs.Add( m_loadLayout );

			// make sure base C1 verbs are available
			Verbs.Add( new DesignerVerb( DesignStrings.AboutC1List, new System.EventHandler(DisplayAboutBox) ) );

			// Must follow verb creation because SetStatus writes the Enabled flags of these verb
			// fields.
			SetStatus();

			_designerHost = GetService( typeof( IDesignerHost ) ) as IDesignerHost;
			// Adorners are built once the designer has finished loading (at once, below, when it
			// already has), because the splits and the services they need may not be ready before.
			_designerHost.LoadComplete += new System.EventHandler(_designerHost_LoadComplete);
			_changeService = GetService( typeof( IComponentChangeService ) ) as IComponentChangeService;
			if( _changeService != null )
			{
				// Subscribed here and again in the LoadComplete handler; that handler detaches
				// first, so only one subscription is ever active.
				_changeService.ComponentChanged += new ComponentChangedEventHandler( _changeService_ComponentChanged );
			}

			_selectionService = GetService (typeof (ISelectionService)) as ISelectionService;
			_behaviorSvc = GetService( typeof( BehaviorService ) ) as BehaviorService;
			_designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;

			if( !_designerHost.Loading )
				InitializeAdorners();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( _designerHost != null )
				{
					_designerHost.LoadComplete -= new System.EventHandler(_designerHost_LoadComplete);
				}
				if( _changeService != null )
				{
					_changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);
				}
				if( _adorner != null && _behaviorSvc != null )
				{
					_behaviorSvc.Adorners.Remove( _adorner );
					// The count is read before the loop, and each glyph is cast to
					// C1ListGlyphBase, so every glyph in this adorner must derive from that type.
					int n = _adorner.Glyphs.Count;
					for( int i=0; i<n; i++ )
						((C1ListGlyphBase)_adorner.Glyphs[i]).Dispose();
					// Glyphs are disposed before the collection is cleared so none is left holding
					// references to the services or the split.
					_adorner.Glyphs.Clear();
				}
			}
			base.Dispose( disposing );
		}

		// connect to services
		private void _designerHost_LoadComplete(object sender, EventArgs e)
		{

			// remove old event handler
			if( _changeService != null )
			{
				// disconnect change service
				_changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);
			}
			// connect to new designer host
			_changeService = GetService( typeof( IComponentChangeService ) ) as IComponentChangeService;

			// connect change service
			if( _changeService != null )
			{
				// Detaching the old handler first stops the same handler from being attached twice
				// when this replaces the service obtained in Initialize.
				_changeService.ComponentChanged += new ComponentChangedEventHandler( _changeService_ComponentChanged );
			}

			_selectionService = GetService (typeof (ISelectionService)) as ISelectionService;
			_behaviorSvc = GetService( typeof( BehaviorService ) ) as BehaviorService;
			_designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
			// Must come after the services above are fetched, since it returns early when the
			// behavior service is null.
			InitializeAdorners();
		}
		private void _changeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// refresh the adorners whenever the control or one
			// of its sub-objects has changed
			if( e.Component == this.Control )
			{
				// when the DataSource or DataView changes, first refresh the adorner,
				// hide the UI, clear and repopulate the action lists, then force a
				// refresh of the action UI.
				if( e.Member != null && ( e.Member.Name == "DataSource" || e.Member.Name == "DataView" ) )
				{
					// The order matters: glyphs are rebuilt for the new set of splits, the open
					// panel is hidden, then the action list is rebuilt and the panel refreshed, so
					// it never shows items from the old data.
					InitializeAdorners();

					this._designerActionUISvc.HideUI( this.Control );
					ActionLists.Clear();
					ActionLists.Add( new C1ListActionList( this, this.Control as C1List ) );
					_designerActionUISvc.Refresh( this.Control );
				}
				else
				{
					// Other property changes keep the existing action list and only redraw the
					// smart-tag panel.
					_designerActionUISvc.Refresh( this.Control );
				}
			}
		}

		// create adorners
		internal void InitializeAdorners()
		{
			// we need behavior service to add glyphs
			if( _behaviorSvc == null )
				return;

			// remove old adorner, if present
			if( _adorner != null)
			{
				// Removing the previous adorner keeps a single adorner on the behavior service, no
				// matter how often this runs.
				_behaviorSvc.Adorners.Remove( _adorner );
				int n = _adorner.Glyphs.Count;
				for( int i=0; i<n; i++ )
					((C1ListGlyphBase)_adorner.Glyphs[i]).Dispose();
				_adorner.Glyphs.Clear();
			}

			_adorner = new Adorner();
			_behaviorSvc.Adorners.Add( _adorner );

			// create glyphs for each split
			C1List control = this.Control as C1List;
			// One glyph per split; with zero splits the adorner stays empty but is still
			// registered.
			for( int i=0; i<control.Splits.Count; i++ )
			{
				_adorner.Glyphs.Add( 
					new C1ListSplitGlyph( control.Splits[i], _behaviorSvc, _changeService, _selectionService, this, _adorner ) );
			}
		}

		#endregion

		#region Properties

		// "Smart Tag" panel for C1List
		/// <summary>
		/// Gets the collection of DesignerActionList objects supported
		/// by the C1ListDesigner object.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built lazily on first access, and later replaced by the change handler when
				// DataSource or DataView changes.
				if( _actions == null )
				{
					_actions = new DesignerActionListCollection();
					_actions.Add( new C1ListActionList( this, (C1List)this.Control ) );
				}
				return _actions;
			}
		}

		#endregion

		#region SmartTag support

		// Keep the control's hittest when the cursor is within the horizontal
		// scrollbar of the split under the cursor; otherwise let the designer
		// base class decide.
		//
		// Note that point is already in client coordinates.
		protected override bool GetHitTest (Point point)
		{
			// get the point in screen coords to check whether its within the
			// associated split's horizontal scrollbar area
			Point pointInScreen = Cursor.Position;
			C1List c1list = this.Control as C1List;
			// The split is found from the live cursor position converted to client coordinates;
			// the point argument is used only by the base class.
			pointInScreen = c1list.PointToClient( pointInScreen );
			int i = c1list.SplitContaining( pointInScreen.X, pointInScreen.Y );
			// A negative index means the cursor is over no split.
			if( i >= 0 )
			{
				Split split = c1list.Splits[i];
				if( split.m_horzSB.Visible )
				{
					// check if within the horizontal scrollbar area
					pointInScreen = c1list.PointToScreen( pointInScreen );
					Point pointInSBar = split.m_horzSB.Control.PointToClient( pointInScreen );
					// Returning true passes the mouse to the control, so the horizontal scrollbar
					// can be scrolled at design time.
					if( split.m_horzSB.Control.ClientRectangle.Contains( pointInSBar ) )
						return true;
				}
			}

			// otherwise handle by the Designer base class
			return base.GetHitTest (point);
		}

		#endregion

		#region C1List design-time support
		/// <summary>
		/// Sets the enabled/disabled state of design-time verbs.
		/// </summary>
		internal void SetStatus()
		{
			C1List c1list = (this.Control as C1List);
			if( c1list != null )
			{
				// Fields can be retrieved only when a data object is bound.
				m_retrieveFields.Enabled = (c1list.m_data != null);
				// Clearing is offered only when the layout is in the Modified state.
				m_clearFields.Enabled = (c1list.m_layout == LayoutEnum.Modified);
			}
		}

		// causes the designer to hide the Smart Tag UI 
		// before proceeding with its normal menu handling
		protected override void OnContextMenu(int x, int y)
		{
			// Refreshing verb states here makes the context menu reflect any layout or data change
			// made since the last update.
			SetStatus();
			if( this._designerActionUISvc != null )
				this._designerActionUISvc.HideUI( this.Control );

			base.OnContextMenu(x, y);
		}

		// saves Layout to specified file
		private void SaveLayout(Object sender, EventArgs e)
		{
			C1List c1list = (this.Control as C1List);

			if (c1list != null)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = DesignStrings.LayoutFiles;
				dlg.RestoreDirectory = true;

				if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					c1list.SaveLayout(dlg.FileName, false);
			}
		}

		// loads Layout from specified file
		private void LoadLayout(Object sender, EventArgs e)
		{
			C1List c1list = (this.Control as C1List);

			if (c1list != null)
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = DesignStrings.LayoutFiles;
				dlg.RestoreDirectory = true;
				dlg.ValidateNames = true;

				if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					OnChanging();
					c1list.LoadLayout(dlg.FileName);
					// Without this notification the loaded layout would not be marked as changed
					// and would not be serialized.
					OnChanged();
				}
			}
		}

		// displays the C1List About Box
		internal void DisplayAboutBox(Object sender, EventArgs e)
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox( this._control );
		}

		// retrieves the Fields from the Data object
		// at design time
		internal void RetrieveFields(Object sender, EventArgs e)
		{
			C1List c1list = (this.Control as C1List);

			if (c1list != null)
			{
				OnChanging();
				c1list.deriveLayout();

				SetStatus();
				OnChanged();
			}
		}

		// clears the Fields from the Layout object
		// at design time
		internal void ClearFields(Object sender, EventArgs e)
		{
			C1List c1list = (this.Control as C1List);

			if (c1list != null)
			{
				OnChanging();
				c1list.ClearFields();
				SetStatus();
				OnChanged();
			}
		}

		// triggers OnComponentChanged event to notify
		// design environment that the control has been changed
		internal void OnChanged()
		{
			// notify designer that component was changed
			// so it can save layout in InitializeComponent() at design-time
			// and enable/disable "Save/Reset" action items
			if (this._changeService != null)
			{
				// Get PropertyDescriptor for the property to test with changing and changed notification.
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(C1List))["PropBag"];
        
				// First notify component is changing. pass the PropertyDescriptor for which notification need to be sent 
				// PS: Here we need to pass component instance not site instance thats why passed this._control.
				this._changeService.OnComponentChanging(this._control, propDesc);
      
				// Notify the change service that the change was complete.
				// PS: Here we need to pass component instance not site instance thats why passed this._control.
				this._changeService.OnComponentChanged(this._control, propDesc, null, null);
			}
		}

		// raised before the grid is modified, so undo keeps the old state
		private void OnChanging()
		{
			if (this._changeService != null)
				this._changeService.OnComponentChanging(this._control, TypeDescriptor.GetProperties(typeof(C1List))["PropBag"]);
		}

		// shows the GridColumnDlg custom dialog
		internal void EditColumns()
		{
			// Lets callers without event arguments open the same column editor.
			EditColumns(this, EventArgs.Empty);
		}
		private void EditColumns(Object sender, EventArgs e)
		{
			C1List c1list = (this.Control as C1List);

			// pop up column editor dialog and notify the change if it's been closed OK
			if (c1list == null)
				return;
			OnChanging();
			if ((new GridColumnEditorForm2(c1list)).ShowDialog() == DialogResult.OK)
				OnChanged();
		}
		#endregion
	}
}
