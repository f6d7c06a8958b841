/*
 * Gives a CalviNix command its design-time behaviour: the designer subscribes to the host's change
 * and load events, registers the command with its holder once loading is over, and repaints every
 * bar that shows a link to the command when the command changes. It keeps the user's Visible
 * setting in a shadow property while forcing the live component visible, and GetVisibility reads
 * that stored setting back when a bar is hiding invisible items. On removal it takes the command
 * out of its control, child bars, holder and links, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Drawing;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design.Data;

using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design {
	/// <summary>
	/// CalviNix Designer.
	/// </summary>
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
	internal class CalviNixDesigner : ComponentDesigner, IInheritanceInfo {
		/// <summary>
		/// Set once in Initialize; turns on the bar-specific paths for default links, refreshing
		/// and teardown.
		/// </summary>
		bool _componentIsBar = false;
		protected IDesignerHost _designerHost = null;
		IComponentChangeService _componentChangeService = null;

		/// <summary>
		/// When true, OnComponentChanged skips repainting bars; nothing here sets it, but it is
		/// protected so subclasses can.
		/// </summary>
		protected bool _suppressRefresh = false;

		#region ** IDesigner Members

		public override void Initialize(IComponent component) {
			base.Initialize(component);

			_componentIsBar = (Component is IBarHost);

			_designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			if (_componentChangeService != null) {
				_componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}

			// While the host is loading, registration with the holder waits for
			// OnDesignerHostLoadComplete; a command added to a design that is already loaded is
			// registered at once.
			if (_designerHost != null) {
				if (_designerHost.Loading == true) {
					_designerHost.LoadComplete += new EventHandler(OnDesignerHostLoadComplete);
				}
				else {
					BarDesignerUtil.AddCommandToHolder(Component as CalviNix, _componentChangeService);
				}
			}

			// Order matters: the real Visible value is copied into the shadow property first and
			// only then forced to true, so the design surface keeps showing the component while
			// the user's setting is kept; swapping the two lines would always record true.
			Visible = ((CalviNix)component).Visible;
			((CalviNix)component).Visible = true;
		}

		/// <summary>
		/// Unsubscribing stops a disposed designer from reacting to later changes in other
		/// components.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (_componentChangeService != null) {
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService = null;
			}

			_designerHost = null;

			base.Dispose(disposing);
		}

		#endregion

		#region ** IInheritanceInfo interface implementation

		/// <summary>
		/// Exposes the protected base InheritanceAttribute through the interface so callers holding
		/// only IInheritanceInfo can read it.
		/// </summary>
		InheritanceAttribute IInheritanceInfo.InheritanceAttribute {
			get {
				return base.InheritanceAttribute;
			}
		}

		#endregion

		#region ** ComponentDesigner

		/// <summary>
		/// A newly created bar-hosting command with no links gets one link.
		/// </summary>
		public override void OnSetComponentDefaults() {
			base.OnSetComponentDefaults();

			if (_componentIsBar && ((IBarHost)Component).CommandLinks.Count == 0) {
				BarDesignerUtil.AddNewLink(Component as IBarHost);
			}
		}

		/// <summary>
		/// Runs once: it registers the command after loading and then unsubscribes itself; the null
		/// check covers a designer disposed before loading finished.
		/// </summary>
		private void OnDesignerHostLoadComplete(object sender, EventArgs e) {
			if (_designerHost == null) { return; }

			BarDesignerUtil.AddCommandToHolder(Component as CalviNix, _componentChangeService);

			_designerHost.LoadComplete -= new System.EventHandler(OnDesignerHostLoadComplete);
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e) {
			if (e.Component == Component) {
				// When the Control property is replaced, the old control is handed to
				// _findNewControlParent so it can be moved out of the bar it was in.
				if (e.Member != null && e.Member.Name == "Control" && e.NewValue != e.OldValue) {
					this._findNewControlParent(e.OldValue as Control);
				}

				// Repaints each bar showing a link to this command, skipping bars whose designer
				// suppresses refresh; a bar-hosting command also repaints itself.
				if (!_suppressRefresh) {
					App.Util.C1Stack linkStack = ((CalviNix)Component).LinkStack;
					foreach (CalviNixLink cmdLink in linkStack) {
						if (cmdLink.OwnerBar != null &&
							cmdLink.OwnerBar.BarDesigner != null &&
							!cmdLink.OwnerBar.BarDesigner.SuppressRefresh) {

							cmdLink.OwnerBar.Refresh();
						}
					}

					if (_componentIsBar && !((IBarHost)Component).BarDesigner.SuppressRefresh) {
						((IBarHost)Component).Refresh();
					}
				}
			}
        }

		private void OnComponentRemoving(object sender, ComponentEventArgs e) {
			if (e.Component == Component) {
				// Detaching the hosted control comes first, before the bar children are destroyed.
				if (Component is CalviNixControl) {
					((CalviNixControl)Component).Control = null;
				}

				if (_componentIsBar) {
					((IBarHost)Component).BarAddIn.CloseOwnChildren();

					// A bar that is currently on the popup stack is deactivated before its
					// children are destroyed.
					if (PopupStack.Instance.Contains2(Component)) {
						((IBarHost)Component).SetActive(false);
					}

					BarDesignerUtil.DestroyChildren(_designerHost, Component);
				}

				CalviNixHolder ch = BarDesignerUtil.GetOwnerHolder(Component, false);

				if (ch != null) {
					ch.Commands.Remove(Component);
				}

				CalviNix command = (CalviNix)Component;
				// Walks LinkStack backwards so the indices still to be visited stay valid if
				// clearing a link's Command removes it from the stack; the value is set through
				// the property descriptor so the change goes through the designer's change
				// notifications.
				for (int i = command.LinkStack.Count - 1; i >= 0; i--) {
					CalviNixLink link = command.LinkStack[i] as CalviNixLink;
					if (link != null) {
						PropertyDescriptorCollection props = TypeDescriptor.GetProperties(link);
						props["Command"].SetValue(link, null);
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// The sited children returned here are treated by the designer as belonging to this
		/// command, for example when it is copied.
		/// </summary>
		public override ICollection AssociatedComponents {
			get {
				return BarDesignerUtil.GetSitedChildren(Component);
			}
		}

		#region ** DesignerVerb functionality

		public override DesignerVerbCollection Verbs {
			get {
				return BarDesignerUtil.GetDesignerVerbs(Component);
			}
		}
		#endregion

		#region ** New properties definition

		/// <summary>
		/// Designer-time overridden property.
		/// </summary>
		public bool Visible {
			// Reads as true until a value has been stored; after that the stored value is
			// returned.
			get {
				return !ShadowProperties.Contains("Visible") || (bool)ShadowProperties["Visible"];
			}
			// After storing the value, owner bars are repainted so they pick up the new
			// design-time visibility through GetVisibility.
			set {
				ShadowProperties["Visible"] = value;

				App.Util.C1Stack linkStack = ((CalviNix)Component).LinkStack;
				foreach (CalviNixLink cmdLink in linkStack) {
					if (cmdLink.OwnerBar != null &&
						cmdLink.OwnerBar.BarDesigner != null &&
						!cmdLink.OwnerBar.BarDesigner.SuppressRefresh) {

						cmdLink.OwnerBar.Refresh();
					}
				}
			}
		}

		#endregion

		#region ** PreFilter new properties

		protected override void PreFilterProperties(IDictionary props) {
			base.PreFilterProperties(props);

			// Swaps the component's Visible descriptor for one bound to this designer type, so the
			// property grid and serializer use the shadow value and not the live component's
			// forced true.
			props["Visible"] = TypeDescriptor.CreateProperty(GetType(), (PropertyDescriptor)props["Visible"], new Attribute[0]);
		}

		#endregion

		#region ** Support of IDesignerHost and IComponentChangeService

		/// <summary>
		/// Find control's new parent.
		/// </summary>
		/// <param name="c">The control.</param>
		private void _findNewControlParent(Control c) {
			// Acts only on a real old control, inside a designer transaction, and only when that
			// control still sits on a bar.
			if (c == null) { return; }

			if (_designerHost == null || !_designerHost.InTransaction) { return; }

			if (!(c.Parent is IBarHost)) { return; }

			CalviNixHolder ch = BarDesignerUtil.GetOwnerHolder(Component, false);
			if (ch != null) {
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(c);
				// Moves the control to the holder's owner at the origin, using descriptors so the
				// move is recorded like a user edit.
				props["Parent"].SetValue(c, ch.Owner);
				props["Location"].SetValue(c, Point.Empty);
			}
		}
		#endregion

		#region ** Static methods

		/// <summary>
		/// Gets the CalviNixDesigner object by its CalviNix instance.
		/// </summary>
		/// <param name="cmd">The CalviNix.</param>
		/// <returns>The CalviNix's CalviNixDesigner.</returns>
		internal static CalviNixDesigner GetCalviNixDesigner(CalviNix cmd) {
            // Returns null for an unsited command, a site without a designer host, or a designer
            // of another type.
            if (cmd == null || cmd.Site == null) {
                return null;
            }

			IDesignerHost host = cmd.Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as IDesignerHost;
			if(host == null) {
				return null;
			}

			CalviNixDesigner designer = host.GetDesigner((IComponent)cmd) as CalviNixDesigner;

			return designer;
		}

		/// <summary>
		/// Worked case: with a command designer present and a root bar designer whose
		/// ShowInvisibleItems is false, a command the user set invisible returns false even though
		/// the live component is forced visible; with ShowInvisibleItems true the link's own
		/// Visible is returned instead.
		/// </summary>
		internal static bool GetVisibility(CalviNixLink cl) {
			CalviNixDesigner cmdDesigner = CalviNixDesigner.GetCalviNixDesigner(cl.Command);
			if (cmdDesigner != null) {
				RootBarDesigner barDesigner = RootBarDesigner.GetBarDesigner(cl.OwnerBar.TopBar);
				if (barDesigner != null) {
					if (!barDesigner.ShowInvisibleItems) {
						return cmdDesigner.Visible;
					}
				}
				else {
					// With no root bar designer, the holder's ShowInvisibleItems decides the same
					// way.
					CalviNixHolder cmdHolder = CalviNixHolder.GetHolderFor(cl.OwnerBar);
					if (cmdHolder != null && !cmdHolder.ShowInvisibleItems) {
						return cmdDesigner.Visible;
					}
				}
			}

			// Fallback when no designer applies or invisible items are shown.
			return cl.Visible;
		}

		#endregion
	}
}
