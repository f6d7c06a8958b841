/*
 * Designs a dock container control at design time. A newly dropped dock is sized to a 32-pixel
 * square and undocked. It then gets an Id above every existing dock Id and is docked to a side
 * chosen from where it sits in its parent. Before the dock changes, the designer announces a
 * pending change for each child and arms a one-shot Layout handler that announces the matching
 * change after layout. It warns when a child gets a Dock or a non-default Anchor, and it hides the
 * AutoScroll properties.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using C1.Win.CalviNix.Design;
using System.Resources;
using System.ComponentModel.Design;       

namespace C1.Win.CalviNix.Design 
{
	/// <summary>
	/// Designer for the CalviNixDock.
	/// </summary>
	internal class CalviNixDockDesigner : ParentControlDesigner
	{
		/// <summary>
		/// Created on the first read of ActionLists and reused after that.
		/// </summary>
		private DesignerActionListCollection _actionLists = null; // this is for the Smart tag UI
		private IComponentChangeService _componentChangeService = null;
		private IDesignerHost _designerHost = null;
		/// <summary>
		/// Set only by InitializeNewComponent and cleared by InitializeDockProperty, so the
		/// automatic docking runs once, and only for a newly created dock.
		/// </summary>
		private bool _new = false;

		public override void Initialize( IComponent component )
		{
			base.Initialize( component );

            _designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
            _componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

            // Both handlers are hooked only when the service exists, and Dispose unhooks them
            // under the same check.
            if( _componentChangeService != null )
            {
                _componentChangeService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
                _componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}

			// get rid of smart tag for control that use DesignerActionList
			DesignerActionService das = this.GetService(typeof(DesignerActionService)) as DesignerActionService;
			// Clears any actions already registered for this component in the action service.
			if (das != null)
				das.Remove(this.Component);
		}

		
		protected override void Dispose( bool disposing )
		{
			// Unhooks the handlers added in Initialize and drops the service reference, so a
			// repeated Dispose skips this block.
			if( _componentChangeService != null )
			{
				_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService = null;
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Build the smart tag UI
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The list holds a single CommandDesignerActionList, built with true as its second
				// argument.
				if(_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();

					_actionLists.Add(new CommandDesignerActionList(this.Component, true));
				}
				return _actionLists;
			}
		}

		/// <summary>
		/// Remove a limited number of properties from the property grid.
		/// </summary>
		protected override void PreFilterProperties( IDictionary props )
		{
			base.PreFilterProperties( props );

			// These three are removed before the property grid sees them, so auto-scrolling cannot
			// be set on the dock at design time.
			props.Remove( "AutoScroll" );
			props.Remove( "AutoScrollMargin" );
			props.Remove( "AutoScrollMinSize" );
		}

        private const int _newControlSize = 32; // determined through experiments
		/// <summary>
		/// Runs when the dock is first dropped, not when it is loaded from code. Size and Dock are
		/// set before the base call and the grid is turned off after it. Then an Id is assigned and
		/// a dock side chosen.
		/// </summary>
		public override void InitializeNewComponent( IDictionary defaultValues )
		{
			_new = true;
			CalviNixDock dock = this.Component as CalviNixDock;
            dock.Width = dock.Height = _newControlSize;
			dock.Dock = DockStyle.None;
			base.InitializeNewComponent( defaultValues );
			base.DrawGrid = false;

     		// Id is the largest Id among docks in the container plus the incremented static
     		// counter. For example, docks with Ids 3 and 5 and NextId 0 give NextId 1 and Id 6.
     		// Without a site, only the counter is used.
     		int id = 0;
			if (this.Component.Site != null) 
			{
				foreach (Object obj in this.Component.Site.Container.Components)
					if (obj is CalviNixDock)
						id = Math.Max(id, ((CalviNixDock) obj).Id);
			}
            //for identifying duplicates in the designer
			CalviNixDock.NextId++;
			dock.Id = CalviNixDock.NextId + id;

			// Does nothing while the host is loading or the dock has no parent; _new then stays
			// set for a later call.
			InitializeDockProperty();
		}


        private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
        {
            // Only changes to this dock itself are relayed.
            if (e.Component == this.Component)
            {
                CalviNixDock dock = this.Component as CalviNixDock;
				try
                {
					// Each child gets its own changing notification. The changed notifications
					// sent from OnCommandDockLayout pair with these, so child moves caused by the
					// re-layout reach the change service.
					foreach (Control ctrl in dock.Controls) 
					{
						_componentChangeService.OnComponentChanging(ctrl, null);
					}
					// A fresh handler is added for each change, and it removes itself on its first
					// call.
					dock.Layout += new LayoutEventHandler(OnCommandDockLayout);
				} 
				catch (Exception ex)
                {
						// Any failure while notifying is shown in a message box instead of
						// propagating.
						MessageBox.Show(ex.Message);
				}
            }
        }


        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
			Control c = e.Component as Control;
			// Only children directly parented to this dock are checked, and only when the changed
			// member is known.
			if (c != null && c.Parent == this.Component && e.Member != null) 
			{
				if (e.Member.Name == "Dock" || e.Member.Name == "Anchor")
				{
					// The warning appears for any Dock other than None or any Anchor other than
					// Top|Left.
					if (c.Dock != DockStyle.None || c.Anchor != (AnchorStyles.Top | AnchorStyles.Left))
					{
						using (ReadOnlyDialog dlg = new ReadOnlyDialog())
						{
							dlg.SetKey("Software\\VelteNor\\CalviNix\\CommandDockChildDockAnchor");
							dlg.SetMessage(CommandStrings.Strings.InvalidChildDockAnchor);
							// ShowAgain decides whether the dialog is displayed; the string passed
							// to SetKey identifies this particular warning.
							if (dlg.ShowAgain())		
								dlg.ShowDialog();
						}
					}
				}
			}
        }


        #region Event Handler

		/// <summary>
		/// The handler detaches itself first, so it runs once for each arming in
		/// OnComponentChanging.
		/// </summary>
		private void OnCommandDockLayout(object sender, LayoutEventArgs e)
        {
			((CalviNixDock)sender).Layout -= new LayoutEventHandler(OnCommandDockLayout);

			CalviNixDock dock = this.Component as CalviNixDock;
			if (dock != null)
			{
				foreach (Control ctrl in dock.Controls) 
				{
					// Null member, old and new values report that each child changed without
					// naming a property.
					this._componentChangeService.OnComponentChanged(ctrl, null, null, null);
				}
			}
        }
        #endregion

		/// <summary>
		/// Chooses a side from the dock's shape and position. The margin m is a quarter of the
		/// parent's smaller outer dimension, so a 400x300 parent gives m = 75. A square dock uses
		/// the mouse position in parent client coordinates: (20,150) gives Left, (390,150) gives
		/// Right because 390 &gt; 325, and (200,280) gives Bottom because 280 &gt; 225. Anything
		/// else stays Top. A non-square dock uses its bounds instead: tall near the left or right
		/// edge docks there, and wide near the bottom docks Bottom.
		/// </summary>
		internal void InitializeDockProperty ()
		{
			CalviNixDock dock = this.Component as CalviNixDock;
			// don't continue if we have a null parent
			if (this._designerHost.Loading == false && dock.Parent != null && _new == true) 
			{
				_new = false;
				// Bounds are captured before docking and written back after Dock is set.
				Rectangle r = dock.Bounds;
				DockStyle ds = DockStyle.Top;
				Rectangle pr = dock.Parent.ClientRectangle;
				int m = Math.Min(dock.Parent.Width, dock.Parent.Height)/4;
				// Difference is command dock is square, lets take position of the mouse into account.
				if (r.Height == r.Width)
				{
					Point pos = Control.MousePosition;
					Point parentPos = dock.Parent.PointToClient(pos);
					if (parentPos.X < m && parentPos.Y > m) // left
						ds = DockStyle.Left;
					else if (parentPos.X > pr.Width - m && parentPos.Y > m) // right
						ds = DockStyle.Right;
					else if (parentPos.Y > pr.Height - m) // bottom
						ds = DockStyle.Bottom;
				}
				else if (r.Left < m && r.Height > r.Width) // left
					ds = DockStyle.Left;
				else if (r.Right > pr.Right - m && r.Height > r.Width) // right
					ds = DockStyle.Right;
				else if (r.Bottom > pr.Bottom - m && r.Height < r.Width) // bottom
					ds = DockStyle.Bottom;
				dock.Dock = ds;
				dock.Bounds = r;
			}
		}

		/// <summary>
		/// Returns null for an unsited dock, when no host is found, or while the host is loading.
		/// </summary>
		public static CalviNixDockDesigner GetCommandDockDesigner(CalviNixDock dock)
		{
			if (dock.Site == null)
				return null;
			IDesignerHost dh = dock.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (dh == null || dh.Loading)
				return null;
			return dh.GetDesigner(dock) as CalviNixDockDesigner;
		}

	}
}
