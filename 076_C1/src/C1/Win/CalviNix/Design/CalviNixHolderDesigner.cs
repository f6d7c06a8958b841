/*
 * Design-time support for the CalviNixHolder, of which only one may exist in a container. On
 * initialization it rejects a second holder, subscribes to change, selection and load events, and
 * puts itself in place of the host's ITypeDescriptorFilterService so that link property
 * descriptors get their Localizable attribute adjusted, putting the previous filter back on
 * dispose. After loading it makes sure the holder has an owner control and refreshes links and
 * appearance. It follows data-binding edits in two steps: OnComponentChanging records the binding
 * settings object, and the next whole-component OnComponentChanged reads its bindings by
 * reflection and copies the key bound to the Layout property into LayoutKeyName. Selecting
 * anything other than a single command, link or bar closes open bars.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.CalviNix.Design {
	/// <summary>
	/// CalviNix Holder designer class
	/// </summary>
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
	internal class CalviNixHolderDesigner : ComponentDesigner, ITypeDescriptorFilterService {

		#region ** Fields

		IDesignerHost _designerHost = null;
		IComponentChangeService _componentChangeService = null;
		ISelectionService _selectionService = null;
		DesignerVerbCollection _verbs = null;
		/// <summary>
		/// Binding settings object found in OnComponentChanging and read by the following
		/// OnComponentChanged.
		/// </summary>
		object _compSettings = null;
		/// <summary>
		/// Set when a binding edit is seen and cleared once OnComponentChanged has processed it.
		/// </summary>
		bool _bindingChanged = false;
		/// <summary>
		/// The filter service this designer replaced; each filter call is first delegated to it.
		/// </summary>
		ITypeDescriptorFilterService _oldFilter = null;

		#endregion

		#region ** IDesigner Members
		public override void Initialize(IComponent component) {
			// Only one command holder is allowed per container.
			IContainer cont = component.Site.Container;
			// A second holder throws before base.Initialize, so it never gets a working designer.
			if (cont != null) {
				foreach (object obj in cont.Components) {
					if (obj != component && obj is CalviNixHolder) {
						throw new CalviNixException(UiStrings.SingleCommandHolderError);
					}
				}
			}
			base.Initialize(component);

			_designerHost = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			_selectionService = this.GetService(typeof(ISelectionService)) as ISelectionService;

			if (_componentChangeService != null) {
				_componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}

			if (_selectionService != null) {
				_selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
			}

			if (_designerHost != null) {
				_designerHost.LoadComplete += new EventHandler(OnDesignerHostLoadComplete);
			}

			// The filter is replaced only when both the host and a previous filter exist, and the
			// previous one is kept so it can be restored.
			_oldFilter = this.GetService(typeof(ITypeDescriptorFilterService)) as ITypeDescriptorFilterService;
			if (_designerHost != null && _oldFilter != null) {
				_designerHost.RemoveService(typeof(ITypeDescriptorFilterService));
				_designerHost.AddService(typeof(ITypeDescriptorFilterService), this);
			}

			// A bridge is created only if no DesignMenuBridge service is available yet; the new
			// instance is not stored here.
			if (this.GetService(typeof(DesignMenuBridge)) == null) {
				new DesignMenuBridge(component.Site);
			}

			ShortcutMessageFilter.FilterSuppressed = true;
		}

		/// <summary>
		/// Undoes Initialize; everything, the filter included, is reverted only when disposing is
		/// true.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (_oldFilter != null) {
					_designerHost.RemoveService(typeof(ITypeDescriptorFilterService));
					_designerHost.AddService(typeof(ITypeDescriptorFilterService), _oldFilter);
					_oldFilter = null;
				}

				if (_designerHost != null) {
					_designerHost.LoadComplete -= new EventHandler(OnDesignerHostLoadComplete);
					_designerHost = null;
				}

				if (_selectionService != null) {
					_selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
					_selectionService = null;
				}

				if (_componentChangeService != null) {
					_componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
					_componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
					_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
					_componentChangeService = null;
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region ** ITypeDescriptorFilterService

		/// <summary>
		/// The previous filter runs first so its changes stand; for links, Text and ToolTipText are
		/// then rewritten and false is returned, which tells the host not to cache the filtered
		/// properties, since they depend on whether the link has its own text.
		/// </summary>
		bool ITypeDescriptorFilterService.FilterProperties(IComponent component, IDictionary properties) {
			bool res = _oldFilter.FilterProperties(component, properties);

			CalviNixLink cmdlink = component as CalviNixLink;
			if (cmdlink != null) {
				CalviNixLinkDesigner.FilterProperties(cmdlink, properties);

				return false;
			}
			else {
				return res;
			}
		}

		bool ITypeDescriptorFilterService.FilterAttributes(IComponent component, IDictionary attributes) {
			return _oldFilter.FilterAttributes(component, attributes);
		}

		bool ITypeDescriptorFilterService.FilterEvents(IComponent component, IDictionary events) {
			return _oldFilter.FilterEvents(component, events);
		}

		#endregion

		#region ** ComponentDesigner
		public override ICollection AssociatedComponents {
			get {
				return BarDesignerUtil.GetSitedChildren(Component);
			}
		}

		/// <summary>
		/// A new holder gets its owner straight away.
		/// </summary>
		public override void OnSetComponentDefaults() {
			base.OnSetComponentDefaults();

			// Set the default owner
			SetOwner(Component as CalviNixHolder);
		}

		/// <summary>
		/// An owner is only assigned if none came from the loaded design.
		/// </summary>
		private void OnDesignerHostLoadComplete(object sender, EventArgs e) {
			if (((CalviNixHolder)Component).Owner == null)
				SetOwner(Component as CalviNixHolder);

			((CalviNixHolder)Component).RefreshLinks();
			((CalviNixHolder)Component).RefreshLookAndFeel();
			((CalviNixHolder)Component).RefreshDesignAppearance();
		}

		/// <summary>
		/// Scans the container's components in order. A Form becomes the owner at once and ends the
		/// scan. Otherwise each control becomes the owner when there is none yet or it contains the
		/// current owner, so the result moves outward: for [button, panel containing it], button is
		/// set first and then replaced by panel; for [panel, button], panel stays.
		/// </summary>
		internal static void SetOwner(CalviNixHolder ch) {
			if (ch == null || ch.Site == null) {
				return;
			}

			IContainer cont = ch.Site.Container;
			if (cont == null) {
				return;
			}
			foreach (object obj in cont.Components) {
				if (obj is System.Windows.Forms.Form) {
					TypeDescriptor.GetProperties(ch)["Owner"].SetValue(ch, obj);
					break;
				}
				else if (obj is System.Windows.Forms.Control) {
					if (ch.Owner == null || ((Control)obj).Contains(ch.Owner)) {
						TypeDescriptor.GetProperties(ch)["Owner"].SetValue(ch, obj as Control);
					}
				}
			}
		}

		private void OnComponentRemoving(object sender, ComponentEventArgs e) {
			if (e.Component == Component) {
				BarDesignerUtil.DestroyChildren(_designerHost, Component);
			}
		}

		/// <summary>
		/// Recognizes binding edits by the descriptor's type name; a match anywhere after the first
		/// character counts.
		/// </summary>
		private void OnComponentChanging(object sender, ComponentChangingEventArgs e) {
			MemberDescriptor md = e.Member;

			if (md != null) {
				Type mdType = md.GetType();

				// Sets up the current component settings
				if (mdType.FullName.IndexOf("AdvancedPropertyDescriptor") > 0) {
					// The settings object is read by reflection from the descriptor's
					// ComponentSettings property.
					PropertyInfo pi = mdType.GetProperty("ComponentSettings");
					if (pi != null) {
						_compSettings = pi.GetValue(md, null);
						_bindingChanged = true;
					}
				}

				// A plain binding descriptor uses the component itself as the settings source
				// unless one was already found.
				if (mdType.FullName.IndexOf("BindingPropertyDescriptor") > 0) {
					if (_compSettings == null) {
						_compSettings = e.Component;
					}
					_bindingChanged = true;
				}
			}
		}

        // Refresh layout binding if control binding has changed
        private void OnComponentChanged(object sender, ComponentChangedEventArgs e) {
            // Binding results are read only on a whole-component change (no Member) that follows a
            // recorded binding edit.
            if (e.Component == Component) {
                if (e.Member == null) {
                    if (_compSettings != null && _bindingChanged) {
                        Type csType = _compSettings.GetType();

                        // Get all bindings
                        PropertyInfo pi = csType.GetProperty("Bindings");
                        if (pi != null) {
                            // Use GetEnumerator to access the IEnumerator interface
                            object bindings = pi.GetValue(_compSettings, null);
                            // Bindings is enumerated through a reflected GetEnumerator, since its
                            // type is only known at run time.
                            MethodInfo mi = bindings.GetType().GetMethod("GetEnumerator", new Type[] { });
                            IEnumerator ie = (IEnumerator)mi.Invoke(bindings, null);

                            while (ie.MoveNext()) {
                                object dbind = ie.Current;

                                // Get the 'Key' and 'Bound' properties
                                string bindKey = dbind.GetType().GetProperty("Key").GetValue(dbind, null) as string;
                                bool Bound = (bool)dbind.GetType().GetProperty("Bound").GetValue(dbind, null);

                                PropertyDescriptor prop = dbind.GetType().GetProperty("Property").GetValue(dbind, null) as PropertyDescriptor;

                                // Only the binding on the Layout property matters: a bound one
                                // copies its key into LayoutKeyName and an unbound one clears it.
                                if (prop.Name == "Layout") {
                                    if (Bound == true) {
                                        // It is the Layout key binding
                                        ((CalviNixHolder)Component).LayoutKeyName = bindKey;
                                    }
                                    else {
                                        // Not bound, clear the binding if any
                                        ((CalviNixHolder)Component).LayoutKeyName = string.Empty;
                                    }
                                }
                            }
                        }

                        // Cleared so a later unrelated change does not run this again.
                        _bindingChanged = false;
                    }
                }
                else if (e.Member.Name == "LookAndFeel") {
                    // NewValue's text is parsed into LookAndFeelEnum; choosing WindowsXP shows a
                    // note the user can turn off.
                    if ((LookAndFeelEnum)Enum.Parse(typeof(LookAndFeelEnum), e.NewValue.ToString()) == LookAndFeelEnum.WindowsXP) {
                        using (DontShowAgainDialog form = new DontShowAgainDialog()) {
                            form.RegisterKey = "Software\\VelteNor\\CalviNix\\WinXPLookAlert";
                            form.Message = UiStrings.WindowsXpLookNote;
                            if (form.ShouldShow())
                                form.ShowDialog();
                        }
                    }
                }
            }
        }
		private void OnSelectionChanged(object sender, EventArgs e) {
			if (_selectionService != null) {
				// A single selected command, link or bar leaves open bars alone; any other
				// selection closes all bars and re-enables the clipboard commands.
				if (_selectionService.SelectionCount == 1) {
					object o = _selectionService.PrimarySelection;
					if (o is CalviNix || o is CalviNixLink || o is IBarHost) {
						return;
					}
				}
				CommandBarController.CloseAllBars(false);

				BarDesignerUtil.EnableClipboardCommands(GetService(typeof(IMenuCommandService)) as IMenuCommandService);
			}
		}
		#endregion

		#region ** DesignerVerb functionality

		private void OnVerbAbout(Object sender, EventArgs e) {
			ProviderInfo.ShowAboutBox(Component);
		}
		/// <summary>
		/// Built on first access and cached; it holds one About verb.
		/// </summary>
		public override DesignerVerbCollection Verbs {
			get {
				if (this._verbs == null) {
					this._verbs = new DesignerVerbCollection();

					// Information
					this._verbs.Add(new DesignerVerb(UiStrings.AboutText, new EventHandler(OnVerbAbout)));
				}

				return this._verbs;
			}
		}
		#endregion
	}
}
