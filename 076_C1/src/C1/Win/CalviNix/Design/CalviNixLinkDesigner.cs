/*
 * Design-time support for a CalviNixLink, which ties a command to a bar. The designer repaints the
 * owning bar whenever the link changes, hands verbs and selection to the bar's designer, and on
 * removal unwinds the link: it destroys the link's children, returns a linked control to the
 * holder's owner, clears the link's command and takes the link out of its bar while renumbering
 * the sort orders of the remaining links. Its static FilterProperties, called from the holder
 * designer's descriptor filter, marks Text and ToolTipText localizable only when the link stores
 * its own value for them.
 */
using System;
using System.Collections;

using System.Windows.Forms;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design {
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
	internal class CalviNixLinkDesigner : ComponentDesigner, IInheritanceInfo {
		IComponentChangeService _componentChangeService = null;
		IDesignerHost _designerHost = null;
		/// <summary>
		/// Guards against re-entry, since the property changes and child removal made inside the
		/// handler can raise ComponentRemoving again for this link.
		/// </summary>
		bool _removing = false;
		CalviNixLink _link = null;

		#region ** IDesigner Members

		public override void Initialize(IComponent component) {
			base.Initialize(component);

			_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			if (_componentChangeService != null) {
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
			}

			_link = component as CalviNixLink;
		}

		protected override void Dispose(bool disposing) {
			if (_componentChangeService != null) {
				_componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService = null;
			}

			base.Dispose(disposing);
		}

		#endregion

		#region ** IInheritanceInfo interface implementation

		InheritanceAttribute IInheritanceInfo.InheritanceAttribute {
			get {
				return base.InheritanceAttribute;
			}
		}

		#endregion

		public override void DoDefaultAction() {
			base.DoDefaultAction ();
		}

		public override ICollection AssociatedComponents {
			get {
				return BarDesignerUtil.GetSitedChildren(Component);
			}
		}

		#region ** Support of IDesignerHost and IComponentChangeService
		private void OnComponentRemoving(object sender, ComponentEventArgs e) {
			// The flag is reset only after the whole teardown has run.
			if (e.Component == Component && !_removing) {
				_removing = true;
				BarDesignerUtil.DestroyChildren(_designerHost, Component);

				CalviNixLink link = Component as CalviNixLink;

				CalviNix command = link.Command;

				Control ctrl = link.LinkedControl;

				if (ctrl != null) {
					// A linked control implies that the command is a CalviNixControl. The control
					// is handed back to the holder's owner and brought to the front, so it stays
					// visible on the form.
					CalviNixControl ccCmd = (CalviNixControl)link.Command;
					PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(ccCmd);
					pds["Control"].SetValue(ccCmd, null);

					CalviNixHolder ch = BarDesignerUtil.GetOwnerHolder(ccCmd, false);
					try {
						PropertyDescriptorCollection cpds = TypeDescriptor.GetProperties(ctrl);
						// Errors while re-parenting the control are caught and ignored, so the
						// rest of the removal still runs.
						cpds["Parent"].SetValue(ctrl, ch.Owner);
						ctrl.BringToFront();
					}
					catch {
					}
				}
				// Clearing Command through the descriptor sends the change through the change
				// service.
				PropertyDescriptorCollection propdes = TypeDescriptor.GetProperties(link);
				propdes["Command"].SetValue(link, null);

				if (link.OwnerBar != null) {
					IBarHost bar = link.OwnerBar;

					// The list edit is wrapped in changing and changed notifications for the bar
					// so its new link list is recorded; UpdateSortOrders then renumbers the links
					// that remain.
					try {
						_componentChangeService.OnComponentChanging(bar, null);

						link.OwnerBar.CommandLinks.Remove(link);
						BarDesignerUtil.UpdateSortOrders(bar.CommandLinks);

						_componentChangeService.OnComponentChanged(bar, null, null, null);
					}
					catch (Exception ex) {
						System.Windows.Forms.MessageBox.Show(ex.Message);
					}
				}

				_removing = false;
			}
		}

		/// <summary>
		/// Repaints the owning bar unless its designer suppresses refresh.
		/// </summary>
		private void OnComponentChanged(object sender, ComponentChangedEventArgs e) {
			if (e.Component == Component) {
				IBarHost bar = ((CalviNixLink)Component).OwnerBar;
				if (bar != null &&
					bar.BarDesigner != null &&
					!bar.BarDesigner.SuppressRefresh) {

					bar.Refresh();
				}
			}
        }

		#endregion

		#region ** DesignerVerb functionality

		public override DesignerVerbCollection Verbs {
			get {
				return BarDesignerUtil.GetDesignerVerbs(Component);
			}
		}
		#endregion

		#region ** methods
        /// <summary>
        /// Select the current component.
        /// </summary>
		public void Select() {
			// Selection is handed to the bar designer so the link is picked inside its bar; a link
			// that is not on a bar is left alone.
			CalviNixLink cmdLink = Component as CalviNixLink;
			if (cmdLink.OwnerBar != null && cmdLink.OwnerBar.BarDesigner != null) {
				cmdLink.OwnerBar.BarDesigner.Select(cmdLink);
			}
		}
		#endregion

		#region ** Localizable attribute of the link's text properties
		/// <summary>
		/// Sets the Localizable attribute of the Text and ToolTipText properties.
		/// </summary>
		internal static void FilterProperties(CalviNixLink cl, IDictionary properties) {
			// Text
			PropertyDescriptor property = properties["Text"] as PropertyDescriptor;
			if (property != null) {
				properties["Text"] = SetLocalizeAttr(property, cl.ShouldSerializeText());
			}

			// ToolTipText
			property = properties["ToolTipText"] as PropertyDescriptor;
			if (property != null) {
				properties["ToolTipText"] = SetLocalizeAttr(property, cl.ShouldSerializeToolTipText());
			}
		}

		/// <summary>
		/// Rebuilds the attribute array with exactly one LocalizableAttribute. Sizing: with three
		/// attributes, one of them Localizable.No, the array stays at three (two copied plus the
		/// new one); with three attributes and no Localizable, it grows to four.
		/// </summary>
		private static PropertyDescriptor SetLocalizeAttr(PropertyDescriptor pd, bool localize) {
			int nCount = pd.Attributes.Count;
			if (!pd.Attributes.Contains(LocalizableAttribute.No) && !pd.Attributes.Contains(LocalizableAttribute.Yes)) {
				nCount++;
			}

			Attribute[] attributes = new Attribute[nCount];

			int i = 0;
			foreach (Attribute attrib in pd.Attributes) {
				if (!(attrib is LocalizableAttribute)) {
					attributes[i++] = attrib;
				}
			}

			// Yes is chosen when the link serializes its own value, so only values actually set
			// are treated as localizable.
			attributes[i++] = localize ? LocalizableAttribute.Yes : LocalizableAttribute.No;

			return TypeDescriptor.CreateProperty(pd.ComponentType, pd, attributes);
		}
		#endregion
	}
}
