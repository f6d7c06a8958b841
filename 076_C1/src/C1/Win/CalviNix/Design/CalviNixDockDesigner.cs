/*
 * Design-time support for a CalviNixDock container: it hides the auto-scroll properties, gives
 * each new dock an id and a 32 by 32 size, and once the new dock has a parent picks its Dock side
 * from where it was dropped. Before the dock changes, it announces a change for each child control
 * and hooks a single Layout pass, after which it reports those children as changed, so their
 * updated positions are recorded along with the dock's change. When a child's Dock or Anchor is
 * set away from the default, it shows a note the user can turn off.
 */
using System;

using System.Drawing;
using System.Collections;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design.Data;

using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design {
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
	internal class CalviNixDockDesigner : ParentControlDesigner {
		#region ** Designer initialization

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component"></param>
		public override void Initialize(IComponent component) {
			base.Initialize(component);

			// Both services are cached for the change handlers and InitializeDockProperty.
			_designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			if (_componentChangeService != null) {
				_componentChangeService.ComponentChanging += new ComponentChangingEventHandler(this.OnComponentChanging);
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(this.OnComponentChanged);
			}
		}

		protected override void Dispose(bool disposing) {
			if (_componentChangeService != null) {
				_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(this.OnComponentChanging);
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(this.OnComponentChanged);
				_componentChangeService = null;
			}

			base.Dispose(disposing);
		}

		#endregion

		#region ** ParentControlDesigner

		protected override void PreFilterProperties(IDictionary props) {
			base.PreFilterProperties(props);

			props.Remove("AutoScroll");
			props.Remove("AutoScrollMargin");
			props.Remove("AutoScrollMinSize");
		}

		public override void OnSetComponentDefaults() {
			base.OnSetComponentDefaults();

			// The design grid is hidden on a new dock.
			base.DrawGrid = false;

			CalviNixDock inst = Component as CalviNixDock;

			// The id is a pseudo-random int taken from the hash of a fresh Guid.
			inst.Id = Guid.NewGuid().GetHashCode();
			// A square size is what InitializeDockProperty reads as a freshly dropped dock, whose
			// side is then chosen from the mouse position.
			inst.Width = inst.Height = 32;

			// Arms InitializeDockProperty to run once for this dock.
			_new = true;
		}

		private void OnComponentChanging(object sender, ComponentChangingEventArgs e) {
			if (e.Component == Component) {
				CalviNixDock cDock = Component as CalviNixDock;
				try {
					// Each child is announced as changing so its current state is captured before
					// the dock change; then the next Layout is hooked to report them as changed.
					foreach (Control c in cDock.Controls) {
						_componentChangeService.OnComponentChanging(c, null);
					}

					cDock.Layout += new LayoutEventHandler(this.OnCommandDockLayout);
				}
				catch(Exception ex) {
					System.Windows.Forms.MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Only direct children of this dock are checked, and only for edits to Dock or Anchor.
		/// </summary>
		private void OnComponentChanged(object sender, ComponentChangedEventArgs e) {
			Control csender = e.Component as Control;
			if (csender != null && csender.Parent == Component && e.Member != null) {
				if (e.Member.Name == "Dock" || e.Member.Name == "Anchor") {
					// Any Dock other than None, or any Anchor other than Left plus Top, triggers
					// the note, which the user can dismiss for good.
					if (csender.Dock != DockStyle.None || csender.Anchor != (AnchorStyles.Left|AnchorStyles.Top)) {
						using (DontShowAgainDialog form = new DontShowAgainDialog()) {
							form.RegisterKey = "Software\\VelteNor\\CalviNix\\CommandDockChildDockAnchor";
							form.Message = UiStrings.DockAnchorIgnoredNote;
							if (form.ShouldShow())
								form.ShowDialog();
						}
					}
				}
			}
		}

		#endregion

		#region ** Support of IDesignerHost and IComponentChangeService

		/// <summary>
		/// A one-shot handler: it unsubscribes itself, then reports every child as changed after
		/// the dock has laid them out.
		/// </summary>
		private void OnCommandDockLayout(object sender, LayoutEventArgs e) {
			CalviNixDock cDock = sender as CalviNixDock;

			cDock.Layout -= new LayoutEventHandler(this.OnCommandDockLayout);

			CalviNixDock c = Component as CalviNixDock;
			if (c != null) {
				foreach (Control control in c.Controls) {
					_componentChangeService.OnComponentChanged(control, null, null, null);
				}
			}
		}

		#endregion

		#region ** CommandDock specific

		/// <summary>
		/// Runs at most once per new dock, after loading and once it has a parent, and sets Dock
		/// from where it was dropped.
		/// </summary>
		internal void InitializeDockProperty() {
			CalviNixDock c = Component as CalviNixDock;
			if (!_designerHost.Loading && c.Parent != null && _new) {
				_new = false;
				Rectangle r = c.Bounds;
				DockStyle dockStyle = DockStyle.Top;
				Rectangle rParent = c.Parent.ClientRectangle;

				// The edge band is a quarter of the parent's smaller side: for an 800 by 600
				// parent it is 150. For a square dock the mouse decides: (100, 300) gives Left,
				// (700, 300) gives Right since 700 is past 650, (400, 500) gives Bottom since 500
				// is past 450, and (400, 100) keeps Top. A non-square dock uses its own bounds:
				// tall near the left or right edge docks there, wide near the bottom docks Bottom.
				int nValue = Math.Min(c.Parent.Width, c.Parent.Height) / 4;
				if (r.Height == r.Width) {
					Point transitpos = Control.MousePosition;
					Point pos = c.Parent.PointToClient(transitpos);
					if (pos.X < nValue && pos.Y > nValue) {
						dockStyle = DockStyle.Left;
					}
					else if (pos.X > rParent.Width - nValue && pos.Y > nValue) {
						dockStyle = DockStyle.Right;
					}
					else if (pos.Y > rParent.Height - nValue) {
						dockStyle = DockStyle.Bottom;
					}
				}
				else if (r.Left < nValue && r.Height > r.Width) {
					dockStyle = DockStyle.Left;
				}
				else if (r.Right > rParent.Right - nValue && r.Height > r.Width) {
					dockStyle = DockStyle.Right;
				}
				else if (r.Bottom > rParent.Bottom - nValue && r.Height < r.Width) {
					dockStyle = DockStyle.Bottom;
				}

				c.Dock = dockStyle;

				// Reapplies the bounds taken before docking so the drawn size is kept where the
				// docked layout allows it.
				c.Bounds = r;
			}
		}

		#endregion

		#region ** Static methods

		/// <summary>
		/// Gets the CalviNixDockDesigner by control.
		/// </summary>
		/// <param name="dock">The control.</param>
		/// <returns>The CalviNixDockDesigner.</returns>
		public static CalviNixDockDesigner GetCommandDockDesigner(CalviNixDock dock) {
			// Returns null when the dock is unsited, has no host, or the host is still loading.
			if (dock.Site == null) {
				return null;
			}
			IDesignerHost host =
				dock.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as IDesignerHost;

			if (host == null || host.Loading) {
				return null;
			}

			return host.GetDesigner(dock) as CalviNixDockDesigner;
		}
		#endregion

		#region ** Private fields

		private IComponentChangeService _componentChangeService = null;

		private IDesignerHost _designerHost = null;

		bool _new = false;

		#endregion
	}
}
