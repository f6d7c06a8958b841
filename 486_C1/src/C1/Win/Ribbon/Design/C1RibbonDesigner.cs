/*
 * Provides design-time behaviour for the C1Ribbon control in the Windows Forms designer.
 * Initialize creates a RibbonDesignSupport helper and, when that succeeds, installs an adorner
 * with glyphs, designer verbs and a main floatie toolbar, and subscribes to selection changes.
 * While the host is still loading, attaching the floatie owners waits for LoadComplete. Each
 * selection change rebuilds the helper's replacement and original item lists and creates floatie
 * owners for newly selected elements; these owners are kept in one list and matched to the element
 * they edit. The IFloatieHost members keep one floatie form open at a time, turning help off while
 * it is shown and back on when it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Localization;
using C1.Win.Localization.Design;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// ControlDesigner for C1Ribbon control. Controls the design behavior of the control.
	/// </summary>
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
	public class C1RibbonDesigner : ControlDesigner, IRibbonClientDesigner, IFloatieHost, IFloatieOwner
	{

		#region IRibbonClientDesigner implementation
		/// <summary>
		/// Becomes true only at the end of a successful setup in Initialize; it stays false for
		/// inherited read-only components or when the helper could not be created.
		/// </summary>
		bool IRibbonClientDesigner.Initialized
		{
			get
			{
				return _initialized;
			}
		}

		bool IRibbonClientDesigner.UndoInProgress
		{
			get
			{
				// Reports whether the host's UndoEngine is replaying; false when the host offers
				// no UndoEngine service.
				UndoEngine undoEngine = _sh.DesignerHost.GetService(typeof(UndoEngine)) as UndoEngine;
				return (undoEngine != null && undoEngine.UndoInProgress);
			}
		}
		
		/// <summary>
		/// These accessors pass through the services held by the helper, so ribbon elements raise
		/// change notifications and change the selection through this designer.
		/// </summary>
		IComponentChangeService IRibbonClientDesigner.ChangeService
		{
			get
			{
				return _sh.ComponentChangeService;
			}
		}
		
		IDesignerHost IRibbonClientDesigner.DesignerHost
		{
			get
			{
				return _sh.DesignerHost;
			}
		}
		
		ISelectionService IRibbonClientDesigner.SelectionService
		{
			get
			{
				return _sh.SelectionService;
			}
		}

		/// <summary>
		/// Returns whatever the helper's changing notification reports, so a caller can abandon an
		/// edit the change service refuses.
		/// </summary>
		bool IRibbonClientDesigner.Changing(Component component, PropertyDescriptor pd)
		{
			return _sh.TryNotifyChanging(component, pd);
		}
		
		void IRibbonClientDesigner.Changed(Component component, PropertyDescriptor pd)
		{
			_sh.NotifyChanged(component, pd);
		}

		void IRibbonClientDesigner.ResetGlyphsIfNotHovered()
		{
			_sh.ResetUnlessContainer();
		}
		
		void IRibbonClientDesigner.DeselectQatItem(object qatItem)
		{
			// The argument is cast to IRibbonItem, so an object of any other type throws
			// InvalidCastException here.
			_sh.SwapWithReplacement((IRibbonItem)qatItem);
		}
		
		void IRibbonClientDesigner.SmartClear(RibbonGroup group)
		{
			_sh.ClearGroupItems(group);
		}
		
		void IRibbonClientDesigner.SmartClear(RibbonTab tab)
		{
			_sh.ClearTabGroups(tab);
		}
		
		void IRibbonClientDesigner.SmartClear(RibbonContextualTabGroup group)
		{
			_sh.ClearContextualTabs(group);
		}

		void IRibbonClientDesigner.ClearFloatieOwners()
		{
			// Disposes every registered owner and empties the list; the list object is kept, so
			// later registrations reuse it.
			DisposeOwners();
		}

		/// <summary>
		/// Each Add...FloatieOwner method follows one pattern: remove any owners bound to the same
		/// element, register a new owner, then attach it to the helper. Removing first keeps one
		/// set of owners per element. Nothing happens when _sh is null, which is the case for
		/// inherited read-only components and after Dispose.
		/// </summary>
		void IRibbonClientDesigner.AddQatFloatieOwner(RibbonQat qat)
		{
			if (_sh != null)
			{
				RemoveFloatieOwners(qat.XRibbonElement);
				RibbonFloatieBase ownerQat = new QatAddItemFloatie(qat);
				RegisterFloatieOwner(ownerQat);
				ownerQat.Attach(_sh);
			}
		}

		void IRibbonClientDesigner.AddConfigToolBarFloatieOwner(RibbonConfigToolBar configToolBar)
		{
			if (_sh != null)
			{
				RemoveFloatieOwners(configToolBar.XRibbonElement);
				RibbonFloatieBase ownerConfigToolbar = new ToolBarConfigFloatie(configToolBar);
				RegisterFloatieOwner(ownerConfigToolbar);
				ownerConfigToolbar.Attach(_sh);
			}
		}

		void IRibbonClientDesigner.AddTopToolBarFloatieOwner(RibbonTopToolBar topToolBar)
		{
			if (_sh != null)
			{
				RemoveFloatieOwners(topToolBar.XRibbonElement);
				RibbonFloatieBase ownerTopToolbar = new C1.Win.Ribbon.Designer.RibbonTopToolBarDesigner(topToolBar);
				RegisterFloatieOwner(ownerTopToolbar);
				ownerTopToolbar.Attach(_sh);
			}
		}

		void IRibbonClientDesigner.AddBottomToolBarFloatieOwner(RibbonBottomToolBar bottomToolBar)
		{
			if (_sh != null)
			{
				RemoveFloatieOwners(bottomToolBar.XRibbonElement);
				RibbonFloatieBase ownerBottomToolbar = new RibbonBottomToolBarFloatie(bottomToolBar);
				RegisterFloatieOwner(ownerBottomToolbar);
				ownerBottomToolbar.Attach(_sh);
			}
		}

		void IRibbonClientDesigner.AddAppMenuFloatieOwner(RibbonApplicationMenu appMenu)
		{
			if (_sh != null)
			{
				RemoveFloatieOwners(appMenu.XRibbonElement);
				RibbonFloatieBase ownerAppMenu = new ApplicationMenuFloatie(appMenu);
				RegisterFloatieOwner(ownerAppMenu);
				ownerAppMenu.Attach(_sh);
			}
		}

		void IRibbonClientDesigner.AddStatusBarPaneFloatieOwner(bool left)
		{

		}

		void IRibbonClientDesigner.AddTabGroupFloatieOwner(RibbonContextualTabGroup tabGroup)
		{
			AddTabGroupFloatie(tabGroup);
		}

		void IRibbonClientDesigner.AddTabFloatieOwner(RibbonTab tab)
		{
			AddTabFloatie(tab);
		}

		void IRibbonClientDesigner.AddGroupFloatieOwner(RibbonGroup group)
		{
			AddGroupFloatie(group);
		}

		void IRibbonClientDesigner.AddItemFloatieOwner(RibbonItem item)
		{
			AddItemFloatie(item);
		}

		void IRibbonClientDesigner.RemoveFloatieOwner(object o)
		{
			// Casts to Element; RemoveFloatieOwners matches owners to this element by reference.
			RemoveFloatieOwners((C1.Framework.Element)o);
		}

		void IRibbonClientDesigner.SelectComponent(Component component)
		{
			// The first call empties the selection, so the second one selects the component
			// starting from an empty selection rather than repeating the current one.
			_sh.SelectionService.SetSelectedComponents(new IComponent[0], SelectionTypes.Replace);
			_sh.SelectionService.SetSelectedComponents(new IComponent[] { component }, SelectionTypes.Replace);
		}
		#endregion

		#region fields
		private RibbonDesignSupport _sh; //smart helper
		private Adorner _adorner;
		private C1Ribbon _ribbon;
		/// <summary>
		/// Floatie owners created for ribbon elements. The list is allocated on first use by
		/// RegisterFloatieOwner and set to null by Dispose; each entry is matched to its element
		/// through RibbonElement.
		/// </summary>
		private List<RibbonFloatieBase> _owners;
		/// <summary>
		/// Toolbar floatie for the whole ribbon, built by CreateMainFloatie during Initialize and
		/// disposed in Dispose.
		/// </summary>
		private MainFloatie _mainFloatie = null;
		/// <summary>
		/// The one floatie form currently open, or null; ShowFloatieForm closes any previous form
		/// before replacing it.
		/// </summary>
		private FloatieFormBase _floatieForm = null;
		/// <summary>
		/// Created in Initialize once the helper exists and closed in Dispose.
		/// </summary>
		private InplaceEditor _inplaceForm = null;
		private bool _initialized = false;
		private bool _floatieFormShown = false;
		/// <summary>
		/// Set by UpdateFloatieDeactivated so the next close of the floatie form skips
		/// AfterHideFloatieForm; OnFloatieFormClosed clears it again, so it affects a single close.
		/// </summary>
		private bool _hiding = false;
		private bool _floatieFormListening = false;
		/// <summary>
		/// True while the actions drop-down of the main floatie is open, set by its opening and
		/// closed handlers.
		/// </summary>
		private bool _dropDownVisible = false;
		private bool _inplaceFormVisible = false;
		#endregion
				
		#region smart client services
		bool IFloatieHost.FloatieFormShown
		{
			get
			{
				return _floatieFormShown;
			}
			set
			{
				_floatieFormShown = value;
			}
		}

		bool IFloatieHost.DropDownVisible
		{
			get
			{
				return this._dropDownVisible;
			}
			set
			{
				this._dropDownVisible = value;
			}
		}
		bool IFloatieHost.InplaceFormVisible
		{
			get
			{
				return this._inplaceFormVisible;
			}
			set
			{
				this._inplaceFormVisible = value;
			}
		}

		InplaceEditor IFloatieHost.InplaceForm
		{
			get
			{
				return _inplaceForm;
			}
		}

		void IFloatieHost.UpdateFloatieDeactivated()
		{
			// Marks the coming close as a deactivation. OnFloatieFormClosed then leaves help
			// disabled and FloatieFormShown true instead of calling AfterHideFloatieForm.
			_hiding = true;
		}
		
		void IFloatieHost.HideMainFloatie()
		{
			if (_mainFloatie != null)
			{
				_mainFloatie.IsOpen = false;
			}
		}
		
		void IFloatieHost.ShowError(Exception e)
		{
			// The localized prefix is joined directly to the exception message, and the designer's
			// localized name is used as the caption.
			MessageBox.Show(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.UnableToChange + e.Message, C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.C1RibbonDesigner);
		}

		void IFloatieHost.ShowFloatieForm(FloatieBase sender, ToolStripItem hitItem, FloatieFormBase form)
		{
			// Only one floatie form is kept open, so any previous form is closed before the new
			// one is placed.
			if (_floatieForm != null)
			{
				_floatieForm.Close();
			}

			// With a clicked item, the form goes under that item, and the point is converted from
			// the tool strip's client coordinates to screen coordinates. With no item, the
			// lower-left corner of the sender's Bounds is used unchanged.
			Point p = hitItem == null ? new Point(sender.Bounds.Left, sender.Bounds.Bottom) :
				sender.ToolStrip.PointToScreen(new Point(hitItem.Bounds.Left, hitItem.Bounds.Bottom));
			// Shifts the form so it fits in the working area of the screen that holds the anchor
			// point; only the right and bottom edges are checked. Example: right edge 1920, X
			// 1800, form width 300 gives 2100 > 1920, so X becomes 1620.
			Rectangle r = Screen.FromPoint(p).WorkingArea;
			if (p.X + form.Width > r.Right)
			{
				p.X = r.Right - form.Width;
			}
			if (p.Y + form.Height > r.Bottom)
			{
				p.Y = r.Bottom - form.Height;
			}

			// The form is owned by the sending floatie, and InOwnerDropDown is set on it;
			// OnFloatieFormClosed finds that owner again to reset the flag.
			form.Owner = sender;
			form.TopMost = true;
			sender.InOwnerDropDown = true;

			_floatieForm = form;
			// Removed again in OnFloatieFormClosed, so each shown form holds the handler only
			// while it is current.
			_floatieForm.FormClosed += new FormClosedEventHandler(OnFloatieFormClosed);
			_floatieForm.Location = p;
			// BeforeShowFloatieForm runs before Show, so help is disabled and the selection
			// repainted before the form appears.
			_floatieForm.AttachHost(_sh);
			((IFloatieHost)this).BeforeShowFloatieForm();
			_floatieForm.Show();
		}

		/// <summary>
		/// Runs however the current form closes. It unhooks itself, clears the owner's
		/// InOwnerDropDown and forgets the form. It then restores help through AfterHideFloatieForm
		/// unless _hiding was set, and resets _hiding in both cases.
		/// </summary>
		private void OnFloatieFormClosed(object sender, FormClosedEventArgs e)
		{
			if (_floatieForm != null)
			{
				_floatieForm.FormClosed -= new FormClosedEventHandler(OnFloatieFormClosed);
				FloatieBase owner = _floatieForm.Owner as FloatieBase;
				if (owner != null)
				{
					owner.InOwnerDropDown = false;
				}
				_floatieForm = null;
				if (!_hiding)
				{
					((IFloatieHost)this).AfterHideFloatieForm();
				}
				_hiding = false;
			}
		}

		void IFloatieHost.CloseFloatieForm()
		{
			// Close raises FormClosed, so OnFloatieFormClosed runs its cleanup before the field is
			// set to null here.
			if (_floatieForm != null)
			{
				_floatieForm.Close();
				_floatieForm = null;
			}
		}

		/// <summary>
		/// Marks a form as shown, hides help on the main floatie and on every owner, and
		/// invalidates the behaviour layer so selected items repaint.
		/// </summary>
		void IFloatieHost.BeforeShowFloatieForm()
		{
			((IFloatieHost)this).FloatieFormShown = true;
			_mainFloatie.ShowHelp = false;
			if (_owners != null)
			{
				for (int i = 0; i < _owners.Count; i++)
				{
					_owners[i].DisableHelp();
				}
			}
			_sh.Behaviors.Invalidate(); //repaint selected items
		}

		/// <summary>
		/// Undoes BeforeShowFloatieForm: clears FloatieFormShown, re-enables help on all owners and
		/// on the main floatie if it exists, then repaints.
		/// </summary>
		void IFloatieHost.AfterHideFloatieForm()
		{
			((IFloatieHost)this).FloatieFormShown = false;
			if (_owners != null)
			{
				for (int i = 0; i < _owners.Count; i++)
				{
					_owners[i].EnableHelp();
				}
			}
			if (_mainFloatie != null)
			{
				_mainFloatie.ShowHelp = true;
			}
			_sh.Behaviors.Invalidate(); //repaint selected items
		}

		#endregion

		/// <summary>
		/// Returns the live list itself, which is null before the first registration and after
		/// Dispose.
		/// </summary>
		internal List<RibbonFloatieBase> OwnerList
		{
			get
			{
				return _owners;
			}
		}

		/// <summary>
		/// Attaches every registered owner to the given helper. It is called from Initialize when
		/// the host is not loading, and otherwise from OnLoadComplete.
		/// </summary>
		internal void AttachOwners(RibbonDesignSupport smc)
		{
			if (_owners != null)
			{
				for (int i = 0; i < _owners.Count; i++)
				{
					_owners[i].Attach(smc);
				}
			}
		}

		internal void DisposeOwners()
		{
			if (_owners != null)
			{
				for (int i = 0; i < _owners.Count; i++)
				{
					_owners[i].Dispose();
				}
				_owners.Clear();
			}
		}

		/// <summary>
		/// Linear search for the first owner whose RibbonElement is the same reference; returns
		/// null when the list is missing or nothing matches. A group has two owners, and only the
		/// first registered is returned.
		/// </summary>
		internal RibbonFloatieBase FindOwner(C1.Framework.Element ribbonElement)
		{
			if (_owners != null)
			{
				foreach (RibbonFloatieBase owner in _owners)
				{
					if (owner.RibbonElement == ribbonElement)
					{
						return owner;
					}
				}
			}
			return null;
		}

		internal void AddTabGroupFloatie(RibbonContextualTabGroup tabGroup)
		{
			if (_sh != null)
			{
				// Contextual tab group owners are keyed by XTabGroup, not by an XRibbonElement.
				RemoveFloatieOwners(tabGroup.XTabGroup);
				RibbonFloatieBase ownerTabGroup = new ContextualTabGroupDesigner(tabGroup);
				RegisterFloatieOwner(ownerTabGroup);
				ownerTabGroup.Attach(_sh);
			}
		}

		internal void AddTabFloatie(RibbonTab tab)
		{
			if (_sh != null)
			{
				RemoveFloatieOwners(tab.XRibbonTab);
				RibbonFloatieBase ownerTab = new global::RibbonTabDesigner(tab);
				RegisterFloatieOwner(ownerTab);
				ownerTab.Attach(_sh);
			}
		}

		/// <summary>
		/// A group gets two owners, a button drop target and a cursor drop target, both keyed by
		/// XRibbonGroup, so a single RemoveFloatieOwners call drops both.
		/// </summary>
		internal void AddGroupFloatie(RibbonGroup group)
		{
			if (_sh != null)
			{
				RemoveFloatieOwners(group.XRibbonGroup);
				RibbonFloatieBase ownerGroup = new GroupButtonDropTarget(group);
				RegisterFloatieOwner(ownerGroup);
				ownerGroup.Attach(_sh);
				ownerGroup = new GroupCursorDropTarget(group);
				RegisterFloatieOwner(ownerGroup);
				ownerGroup.Attach(_sh);
			}
		}

		/// <summary>
		/// Chooses the owner type by testing the item's runtime type in order. The first matching
		/// branch wins, and items matching none of the listed types get the general
		/// RibbonItemDesigner.
		/// </summary>
		internal void AddItemFloatie(RibbonItem item)
		{
			if (_sh != null)
			{
				RemoveFloatieOwners(item.XRibbonElement);
				RibbonFloatieBase ownerItem;
				if (item is RibbonQat)
				{
					ownerItem = new QatAddItemFloatie((RibbonQat)item);
				}
				else if (item is RibbonConfigToolBar)
				{
					ownerItem = new ToolBarConfigFloatie((RibbonConfigToolBar)item);
				}
				else if (item is RibbonTopToolBar)
				{
					ownerItem = new C1.Win.Ribbon.Designer.RibbonTopToolBarDesigner((RibbonTopToolBar)item);
				}
				else if (item is RibbonBottomToolBar)
				{
					ownerItem = new RibbonBottomToolBarFloatie((RibbonBottomToolBar)item);
				}
				else if (item is RibbonApplicationMenu)
				{
					ownerItem = new ApplicationMenuFloatie((RibbonApplicationMenu)item);
				}
				else if (item is RibbonControlHost)
				{
					ownerItem = new ControlHostFloatie((RibbonControlHost)item);
				}
				else if (item is RibbonToggleGroup)
				{
					ownerItem = new ToggleGroupDesigner((RibbonToggleGroup)item);
				}
                else if (item is RibbonToolBar)
				{
					ownerItem = new RibbonToolBarAddItemFloatie((RibbonToolBar)item);
				}
                else if (item is RibbonSeparator)
				{
					ownerItem = new RibbonSeparatorFloatie((RibbonSeparator)item);
				}
				else if (item is RibbonQatGroupButton)
				{
					ownerItem = new QatGroupFloatie((RibbonQatGroupButton)item);
                }
                else
				{
					ownerItem = new global::RibbonItemDesigner(item);
				}
				RegisterFloatieOwner(ownerItem);
				ownerItem.Attach(_sh);
			}
		}

		/// <summary>
		/// Creates the list on first use. Duplicates are not checked here, which is why callers
		/// remove existing owners for the element first.
		/// </summary>
		internal void RegisterFloatieOwner(RibbonFloatieBase owner)
		{
			if (_owners == null)
			{
				_owners = new List<RibbonFloatieBase>();
			}
			_owners.Add(owner);
		}

		internal void RemoveFloatieOwners(C1.Framework.Element ribbonElement)
		{
			if (_owners != null)
			{
				// Walks backwards so RemoveAt does not shift entries that are still to be checked;
				// each match is disposed before it is removed.
				for (int i = _owners.Count - 1; i >= 0; i--)
				{
					if (_owners[i].RibbonElement == ribbonElement)
					{
						_owners[i].Dispose();
						_owners.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// This method is called when this designer is initialized, but before the Component property is set.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			_ribbon = (C1Ribbon)component;
			base.Initialize(component);

			// Smart design is set up only when the component is not inherited read-only. Otherwise
			// _sh stays null, and the drag overrides fall back to the base designer.
			if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
			{
				// Create may return null; then no adorner, verbs or floaties are set up, and
				// Initialized stays false.
				_sh = RibbonDesignSupport.Create(_ribbon, this);
				if (_sh != null)
				{
					// One adorner holds every glyph, and all of them share the same helper.
					_adorner = new Adorner();
					_sh.Behaviors.Adorners.Add(_adorner);
					_adorner.Glyphs.Add(new global::ToggleGroupGlyph(_sh));
					_adorner.Glyphs.Add(new global::ToolBarGlyph(_sh));
					_adorner.Glyphs.Add(new RibbonQatGlyph(_sh));
					_adorner.Glyphs.Add(new global::TopToolBarGlyph(_sh));
					_adorner.Glyphs.Add(new RibbonBottomToolBarGlyph(_sh));
					_adorner.Glyphs.Add(new RibbonConfigToolBarGlyph(_sh));
					_adorner.Glyphs.Add(new RibbonDesignerGlyph(_sh));
					_adorner.Glyphs.Add(new HelpTextGlyph(_sh));

					// Unsubscribed in Dispose.
					_sh.SelectionService.SelectionChanged += new System.EventHandler(OnSelectionChanged);

					_inplaceForm = new InplaceEditor(_sh);

					// Configure Designer Verbs Collection
					this.Verbs.Add(new DesignerVerb(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.LoadRibbonTemplate, new EventHandler(this.OnLoadTemplateClick)));
					this.Verbs.Add(new DesignerVerb(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.SaveRibbonTemplate, new EventHandler(this.OnSaveTemplateClick)));
					this.Verbs.Add(new DesignerVerb(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AboutC1Ribbon, new EventHandler(this.OnAboutClick)));

					// The main floatie exists before Initialized reports true and before the
					// helper's timer starts.
					CreateMainFloatie();
					_initialized = true;
					_sh.StartTimer();

					// While the host is loading the document, attaching the owners is deferred to
					// LoadComplete.
					if (!_sh.DesignerHost.Loading)
					{
						AttachOwners(_sh);
					}
					else
					{
						_sh.DesignerHost.LoadComplete += new EventHandler(OnLoadComplete);
					}
				}
			}
		}

		/// <summary>
		/// Attaches the owners once loading ends; does nothing if the designer was disposed in the
		/// meantime.
		/// </summary>
		private void OnLoadComplete(object sender, EventArgs e)
		{
			if (_sh != null)
			{
				AttachOwners(_sh);
			}
		}
		/// <summary>
		/// Release all resources used by this designer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Teardown runs only when disposing with a live helper. It stops the timer, disposes
			// the owners, closes the in-place and floatie forms, disposes the main floatie,
			// restores the standard commands, and removes the adorner and the selection handler.
			// _sh is then nulled so later handlers find no helper.
			if (disposing && _sh != null)
			{
				_sh.StopTimer();
				if (_owners != null)
				{
					DisposeOwners();
					_owners = null;
				}

				if (_inplaceForm != null)
				{
					_inplaceForm.Close();
					_inplaceForm = null;
				}

				if (_floatieForm != null)
				{
					_floatieForm.Close();
					_floatieForm = null;
				}

				if (_mainFloatie != null)
				{
					_mainFloatie.Dispose();
					_mainFloatie = null;
				}

				// Undoes any ReplaceStandardCommands done in OnSelectionChanged.
				_sh.RestoreStandardCommands();
				_sh.Behaviors.Adorners.Remove(_adorner);
				_sh.SelectionService.SelectionChanged -= new System.EventHandler(OnSelectionChanged);
				_sh = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Called after the control has been added to the design environment.
		/// </summary>
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			// For a ribbon newly dropped on a form, default elements and items are created first,
			// then the initial tab layout.
			base.InitializeNewComponent(defaultValues);
			_ribbon.InitializeDefaultElements();
			_ribbon.InitializeDefaultItems();
			CreateInitialLayout();
		}

		/// <summary>
		/// Adds one tab holding one group and selects it, but only when the ribbon has no tabs yet.
		/// Derived designers may override this.
		/// </summary>
		protected virtual void CreateInitialLayout()
		{
			if (_ribbon.Tabs.Count == 0)
			{
				RibbonTab tab = new RibbonTab();
				tab.InitializeNew();
				_ribbon.Tabs.Add(tab);
				RibbonGroup group = new RibbonGroup();
				group.InitializeNew();
				tab.Groups.Add(group);
				_ribbon.SelectedTab = tab;
			}
		}

		internal void OnLoadTemplateClick(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.DefaultExt = ".xml";
				dlg.Filter = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.XmlFileMask;
				dlg.Title = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.LoadRibbonTemplate;

				IComponentChangeService changeSvc = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
				// With no change service the dialog is never shown, because the && test stops
				// first.
				if (changeSvc != null && dlg.ShowDialog() == DialogResult.OK)
				{
					// The load is wrapped in changing and changed notifications for the whole
					// component, with no property descriptor. If the changing notification is
					// refused, nothing is loaded.
					if (!NotifyComponentChanging(changeSvc))
						return;

					// A failed Load shows a message but still sends the changed notification, so
					// the changing notification above is always paired.
					if (!_ribbon.Load(dlg.FileName))
					{
						MessageBox.Show(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.BadRibbonXml, dlg.Title);
					}

					NotifyComponentChanged(changeSvc);
				}
			}

		}

		internal void OnSaveTemplateClick(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.DefaultExt = ".xml";
				// Suggests the name "ribbon" with the .xml extension; Save writes the current
				// ribbon, and no change notification is raised.
				dlg.FileName = "ribbon";
				dlg.Filter = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.XmlFileMask;
				dlg.Title = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.SaveRibbonTemplate;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					_ribbon.Save(dlg.FileName);
				}
			}
		}

		internal void OnAboutClick(object sender, EventArgs e)
		{
			if (_sh != null)
			{
				// Hides the smart-tag panel before the modal about box opens.
				_sh.ActionUiService.HideUI(_ribbon);
			}
			AboutDialog.ShowAboutBox(Component.GetType());
		}

		/// <summary>
		/// Turns an InvalidOperationException from the change service into an error message and a
		/// false result; other exception types propagate.
		/// </summary>
		private bool NotifyComponentChanging(IComponentChangeService svc)
		{
			try
			{
				svc.OnComponentChanging(Component, null);
				return true;
			}
			catch (InvalidOperationException ex)
			{
				((IFloatieHost)this).ShowError(ex);
				return false;
			}
		}

		private void NotifyComponentChanged(IComponentChangeService svc)
		{
			// Null member, old value and new value report a change to the whole component.
			svc.OnComponentChanged(Component, null, null, null);
		}

		/// <summary>
		/// Rebuilds the helper's ReplacementItems and OriginalItems from the current selection.
		/// Only ribbon items that belong to this ribbon count, and the ribbon itself is excluded.
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			if (_sh != null)
			{
				_sh.ActionUiService.HideUI(_ribbon);
				_sh.ReplacementItems.Clear();
				_sh.OriginalItems.Clear();
				foreach (object selComp in _sh.SelectionService.GetSelectedComponents())
				{
					IRibbonItem item = selComp as IRibbonItem;
					if (item != null && item.RibbonControl == _ribbon && item != _ribbon)
					{
						_sh.ReplacementItems.Add(item);
						// When the selected item is the helper's ActiveItem, OriginalItems
						// receives PendingItem at that position instead. The owner lookup below
						// then also uses PendingItem.
						if (item == _sh.ActiveItem)
						{
							item = _sh.PendingItem;
						}
						_sh.OriginalItems.Add(item);
						// Owners are created only for elements that have none yet, so selecting
						// the same element again keeps its existing owners.
						if (FindOwner(item.ThisElement) == null)
						{
							if (item is RibbonTab)
							{
								AddTabFloatie((RibbonTab)item);
							}
							else if (item is RibbonGroup)
							{
								AddGroupFloatie((RibbonGroup)item);
							}
							else if (item is RibbonItem)
							{
								AddItemFloatie((RibbonItem)item);
							}
						}
					}
				}
				_adorner.Invalidate();
				// With nothing from this ribbon selected, the standard commands are restored;
				// otherwise the helper's replacements are installed.
				if (_sh.ReplacementItems.Count == 0)
				{
					_sh.RestoreStandardCommands();
				}
				else
				{
					_sh.ReplaceStandardCommands();
				}
				_sh.ResetUnlessContainer();
			}
		}

		/// <summary>
		/// Builds the main floatie: an actions drop-down (load, save, separator, add tab, add
		/// contextual tab group), a button for item visibility and a localize button. The load and
		/// save entries repeat the designer verbs.
		/// </summary>
		protected virtual void CreateMainFloatie()
		{
			_mainFloatie = new MainFloatie(this);
			_mainFloatie.HelpVisibleChanged += new EventHandler(OnHelpVisibleChanged);

			ToolStripDropDownButton actions = new ToolStripDropDownButton();
			actions.Image = ImageUtil.FloatieActions;
			actions.DropDownOpening += new System.EventHandler(OnActionsDropDownOpening);
			actions.DropDownClosed += new System.EventHandler(OnActionsDropDownClosed);
			actions.ToolTipText = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.Actions;
			_mainFloatie.Items.Add(actions);

			ToolStripMenuItem loadTemplate = new ToolStripMenuItem();
			loadTemplate.Image = ImageUtil.LoadTemplate;
			loadTemplate.Click += new EventHandler(OnLoadTemplateClick);
			loadTemplate.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.LoadRibbonTemplate;
			actions.DropDown.Items.Add(loadTemplate);

			ToolStripMenuItem saveTemplate = new ToolStripMenuItem();
			saveTemplate.Image = ImageUtil.SaveTemplate;
			saveTemplate.Click += new EventHandler(OnSaveTemplateClick);
			saveTemplate.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.SaveRibbonTemplate;
			actions.DropDown.Items.Add(saveTemplate);

			actions.DropDown.Items.Add(new ToolStripSeparator());

			ToolStripMenuItem addTab = new ToolStripMenuItem();
			addTab.Image = ImageUtil.RibbonTab;
			addTab.Click += new EventHandler(OnAddTabClick);
			addTab.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTab;
			actions.DropDown.Items.Add(addTab);

			ToolStripMenuItem addTabGroup = new ToolStripMenuItem();
			addTabGroup.Image = ImageUtil.RibbonContextualTabGroup;
			addTabGroup.Click += new EventHandler(OnAddContextualTabGroupClick);
			addTabGroup.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddContextualTabGroup;
			actions.DropDown.Items.Add(addTabGroup);

			ToolStripButton itemVisibility = new ToolStripButton();
			itemVisibility.Image = ImageUtil.ItemVisibility;
			itemVisibility.Click += new EventHandler(OnItemVisibilityClick);
			itemVisibility.ToolTipText = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.HideShowItems;
			_mainFloatie.Items.Add(itemVisibility);

			ToolStripButton designerAction = new ToolStripButton();
			designerAction.Image = ImageUtil.LocalizeActions;
			designerAction.ToolTipText = C1.Win.Localization.Design.DesignLocalizationStrings.Localizer.DesignActionCaption;
			designerAction.Click += new EventHandler(OnLocalizeClick);
			_mainFloatie.Items.Add(designerAction);
		}

		internal void OnHelpVisibleChanged(object sender, EventArgs e)
		{
			if (_sh != null)
			{
				// The helper's IsPendingRefresh follows the main floatie's HelpVisible, and the
				// editor text is set to the ribbon's ToString only when help becomes visible. The
				// sender must be a MainFloatie, or the cast throws.
				_sh.IsPendingRefresh = ((MainFloatie)sender).HelpVisible;
				if (_sh.IsPendingRefresh)
				{
					_sh.SetEditorText(_ribbon.ToString());
				}
			}
		}

		private void OnActionsDropDownOpening(object sender, EventArgs e)
		{
			((IFloatieHost)this).CloseFloatieForm();
			((IFloatieHost)this).DropDownVisible = true;
		}
		private void OnActionsDropDownClosed(object sender, EventArgs e)
		{
			((IFloatieHost)this).DropDownVisible = false;
		}

		private void OnAddTabClick(object sender, EventArgs e)
		{
			// The new tab and its first group are added in one designer transaction. If the Tabs
			// change is refused, the unused tab is disposed and the transaction cancelled.
			// Example: a ribbon with two tabs ends with three, the new one selected and holding
			// one group.
			DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTab);
			RibbonTab tab = new RibbonTab();
			tab.InitializeNew();
			if (!_sh.TryNotifyPropertyChanging("Tabs"))
			{
				tab.Dispose();
				dt.Cancel();
				return;
			}
			_ribbon.Tabs.Add(tab);
			_sh.NotifyPropertyChanged("Tabs");

			RibbonGroup group = new RibbonGroup();
			group.InitializeNew();
			// The Groups notifications use the tab's own property descriptor, since this change is
			// to the tab, not to the ribbon.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);
			_sh.TryNotifyChanging(tab, pd);
			tab.Groups.Add(group);
			_sh.NotifyChanged(tab, pd);
			dt.Commit();
			// The new tab is selected after the transaction commits.
			_ribbon.SelectedTab = tab;
		}

		private void OnAddContextualTabGroupClick(object sender, EventArgs e)
		{
			// Same pattern as OnAddTabClick, one level deeper: a contextual tab group holding one
			// tab, which holds one group. All of it goes in one transaction, and the new tab is
			// selected afterwards.
			DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddContextualTabGroup);
			RibbonContextualTabGroup tabGroup = new RibbonContextualTabGroup();
			tabGroup.InitializeNew();
			if (!_sh.TryNotifyPropertyChanging("ContextualTabGroups"))
			{
				tabGroup.Dispose();
				dt.Cancel();
				return;
			}
			_ribbon.ContextualTabGroups.Add(tabGroup);
			_sh.NotifyPropertyChanged("ContextualTabGroups");

			RibbonTab tab = new RibbonTab();
			tab.InitializeNew();
			PropertyDescriptor pd = TypeDescriptor.GetProperties(tabGroup).Find("Tabs", false);
			_sh.TryNotifyChanging(tabGroup, pd);
			tabGroup.Tabs.Add(tab);
			_sh.NotifyChanged(tabGroup, pd);

			RibbonGroup group = new RibbonGroup();
			group.InitializeNew();
			pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);
			_sh.TryNotifyChanging(tab, pd);
			tab.Groups.Add(group);
			_sh.NotifyChanged(tab, pd);
			dt.Commit();
			_ribbon.SelectedTab = tab;
		}

		private void OnItemVisibilityClick(object sender, EventArgs e)
		{
			((IFloatieHost)this).ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new ElementsTreeForm(_ribbon));
		}

		private void OnColorsClick(object sender, EventArgs e)
		{
			((IFloatieHost)this).ShowFloatieForm(_mainFloatie, sender as ToolStripItem,
				new global::ColorsFloatieForm(_ribbon));
		}

		private void OnLocalizeClick(object sender, EventArgs e)
		{
			try
			{
				// InOwnerDropDown stays true while localization runs and is reset in finally, even
				// if Localize throws.
				_mainFloatie.InOwnerDropDown = true;
				LocalizeActionList.Localize(this);
			}
			finally
			{
				_mainFloatie.InOwnerDropDown = false;
			}
		}
		#region IFloatieOwner
		Control IFloatieOwner.Control
		{
			get
			{
				// The IFloatieOwner members give the main floatie its control, form, position and
				// opacity.
				return _ribbon;
			}
		}
		
		/// <summary>
		/// True only when smart design is enabled, the in-place editor is hidden, and some selected
		/// component is a ribbon item of this ribbon. Unlike OnSelectionChanged, the ribbon itself
		/// is not excluded here.
		/// </summary>
		private bool HasSelection
		{
			get
			{
				if (_sh != null && RibbonDesignSupport.DesignTimeEnabled && !((IFloatieHost)this).InplaceFormVisible)
				{
					foreach (object selComp in _sh.SelectionService.GetSelectedComponents())
					{
						IRibbonItem item = selComp as IRibbonItem;
						if (item != null && item.RibbonControl == _ribbon)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		Form IFloatieOwner.Ribbon
		{
			get
			{
				// FindForm returns null when the ribbon is not on a form.
				return _ribbon.FindForm();
			}
		}

		IDesignerEventService IFloatieOwner.DesignerEventService
		{
			get
			{
                if (_sh != null)
                    return _sh.DesignerEventService;
                return null;
			}
		}
		
		bool IFloatieOwner.CursorInside
		{
			get
			{
				// The && test checks the cursor only after HasSelection, which has already
				// confirmed _sh is not null.
				return HasSelection && _sh.IsCursorInRect(_ribbon.DisplayRectangle);
			}
		}
		
		Point IFloatieOwner.PopupLocation
		{
			get
			{
				// Screen point 8 pixels right of and 7 pixels above the ribbon's client origin.
				return _ribbon.PointToScreen(new Point(8, -7));
			}
		}
		
		double IFloatieOwner.FloatieOpacity
		{
			get
			{
				return 1d;
			}
		}
		
		void IFloatieOwner.KeepShowing()
		{
		}
		
		void IFloatieOwner.AllowFocus()
		{

		}
		#endregion

		#region Main Designer overrides

		protected override void OnMouseDragBegin(int x, int y)
		{
			// With the helper active, a drag only selects the ribbon, and the base drag behaviour
			// is skipped; OnMouseDragEnd skips the base in the same case.
			if (_sh != null)
			{
				_sh.SelectionService.SetSelectedComponents(new IComponent[] { Component }, SelectionTypes.Auto);
			}
			else
			{
				base.OnMouseDragBegin(x, y);
			}
		}

		protected override void OnMouseDragEnd(bool cancel)
		{
			if (_sh == null)
			{
				base.OnMouseDragEnd(cancel);
			}
		}

		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);
			if (_sh != null)
			{
				// Adds a design-only, unserialized EnableSmartDesigner property that reads and
				// writes this designer's property below; it is added only when the helper exists.
				props["EnableSmartDesigner"] = TypeDescriptor.CreateProperty(GetType(), "EnableSmartDesigner", typeof(Boolean),
					CategoryAttribute.Design, DesignOnlyAttribute.Yes, new DefaultValueAttribute(true),
					new C1.Win.Ribbon.Localization.C1DescriptionAttribute("C1Ribbon.EnableSmartDesigner", "Specifies whether the smart designer behavior is enabled."),
					new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
			}
		}

		/// <summary>
		/// Specifies whether the smart designer behavior is enabled.
		/// </summary>
		public bool EnableSmartDesigner
		{
			get
			{
				// DesignTimeEnabled is read through the type name, so it is a static value shared
				// by every ribbon designer; changing it on one ribbon changes it for all.
				return RibbonDesignSupport.DesignTimeEnabled;
			}
			set
			{
				RibbonDesignSupport.DesignTimeEnabled = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the specified point is contained within the control designer's control.
		/// </summary>
		/// <returns>
		/// true to return the specified point; otherwise, false.
		/// </returns>
		/// <param name="point">The point to search for, in virtual screen coordinates. </param>
		protected override bool GetHitTest(Point point)
		{
			// A hit on a tab header returns true, so the ribbon itself receives the mouse at that
			// point; elsewhere the base designer decides.
			object o = _ribbon.HitTest(_ribbon.PointToClient(point));
			if (o is XRibbonTab)
			{
				return true;
			}
			return base.GetHitTest(point);
		}

		/// <summary>
		/// Gets the selection rules that indicate the movement capabilities of a component.
		/// </summary>
		/// <returns>
		/// A bitwise combination of the <see cref="T:System.Windows.Forms.Design.SelectionRules"/> values. The default is <see cref="F:System.Windows.Forms.Design.SelectionRules.Visible"/>.
		/// </returns>
		/// <PermissionSet>
		/// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode"/>
		/// </PermissionSet>
		public override SelectionRules SelectionRules
		{
			get
			{
				// Leave the control in a half locked state (no sizing or vertical movement)
				return base.SelectionRules & ~SelectionRules.Moveable;
			}
		}

		/// <summary>
		/// Gets an <see cref="T:System.Collections.ICollection"/> associated with the component managed by the designer.
		/// </summary>
		/// <returns>
		/// The components that are associated with the component managed by the designer.
		/// </returns>
		/// <PermissionSet>
		/// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode"/>
		/// </PermissionSet>
		public override ICollection AssociatedComponents
		{
			get
			{
				// Lists the subcomponents the designer handles together with the ribbon. The
				// tooltip and image lists are listed only when set, and the holders always. Tabs,
				// contextual tab groups, QAT items and context menu items are listed only when
				// they are sited.
				var list = new ArrayList();
				if (_ribbon.SuperTooltip != null)
					list.Add(_ribbon.SuperTooltip);
				if (_ribbon.SmallImageList != null)
					list.Add(_ribbon.SmallImageList);
				if (_ribbon.LargeImageList != null)
					list.Add(_ribbon.LargeImageList);
				list.Add(_ribbon.QatHolder);
				list.Add(_ribbon.ApplicationMenuHolder);
				list.Add(_ribbon.TopToolBarHolder);
				list.Add(_ribbon.BottomToolBarHolder);
				list.Add(_ribbon.ConfigToolBarHolder);
				foreach (RibbonTab tab in _ribbon.Tabs)
				{
					if (tab.Site != null)
						list.Add(tab);
				}
				foreach (RibbonContextualTabGroup tabGroup in _ribbon.ContextualTabGroups)
				{
					if (tabGroup.Site != null)
						list.Add(tabGroup);
				}
				foreach (RibbonItem item in _ribbon.QatItemsHolder)
				{
					if (item.Site != null)
						list.Add(item);
				}
				foreach (RibbonItem item in _ribbon.ContextMenuItems)
				{
					if (item.Site != null)
						list.Add(item);
				}
				return list;
			}
		}

		/// <summary>
		/// Gets the collection of smart tag panels supported by this component. This property is read-only.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.ComponentModel.Design.DesignerActionListCollection"/> containing the <see cref="T:System.ComponentModel.Design.DesignerActionList"/> objects associated with this designer. The default is null.
		/// </returns>
		/// <PermissionSet>
		/// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode"/>
		/// </PermissionSet>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Order of the panels: the ribbon's own list first, then the base designer's
				// lists, then localization.
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.Add(new RibbonActionList(this, _sh));
				actionLists.AddRange(base.ActionLists);
				actionLists.Add(new LocalizeActionList(this.Control, this));

				return actionLists;
			}
		}

		/// <summary>
		/// Smart-tag panel for the ribbon. The DesignerActionMethodItem and
		/// DesignerActionPropertyItem entries find methods and properties by their names as
		/// strings, so those strings must match the members below.
		/// </summary>
		internal class RibbonActionList : DesignerActionList
		{
			C1RibbonDesigner _designer;
			RibbonDesignSupport _sh;
			internal RibbonActionList(C1RibbonDesigner designer, RibbonDesignSupport sh)
				: base(designer._ribbon)
			{
				_designer = designer;
				_sh = sh;
			}

			C1Ribbon Ribbon
			{
				get { return _designer._ribbon; }
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				items.Add(new DesignerActionMethodItem(this, "LoadRibbonTemplate", C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.LoadRibbonTemplate, "XmlTemplate", false));
				items.Add(new DesignerActionMethodItem(this, "SaveRibbonTemplate", C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.SaveRibbonTemplate, "XmlTemplate", false));
				items.Add(new DesignerActionPropertyItem("QatLocationProp", C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.QatLocation, "Appearance"));
				items.Add(new DesignerActionPropertyItem("HideTabHeaderRow", C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.HideTabHeaderRow, "Appearance"));
				// EnableSmartDesigner appears in the panel only when the helper exists.
				if (_sh != null)
				{
					items.Add(new DesignerActionPropertyItem("EnableSmartDesigner", C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.EnableSmartDesigner, "SmartDesigner"));
				}
				items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AboutC1Ribbon, "OtherCategory"));
				return items;
			}

			public bool EnableSmartDesigner
			{
				get { return RibbonDesignSupport.DesignTimeEnabled; }
				set { RibbonDesignSupport.DesignTimeEnabled = value; }
			}

			public enum QatLocation
			{
				AboveRibbon,
				BelowRibbon
			}

			/// <summary>
			/// Maps Qat.BelowRibbon onto the two enum values. The setter goes through the property
			/// descriptor, inside Qat notifications when the helper exists; a refused changing
			/// notification leaves the value unchanged.
			/// </summary>
			public QatLocation QatLocationProp
			{
				get
				{
					return this.Ribbon.Qat.BelowRibbon ? QatLocation.BelowRibbon : QatLocation.AboveRibbon;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this.Ribbon.Qat).Find("BelowRibbon", false);
					if (_sh != null && !_sh.TryNotifyPropertyChanging("Qat"))
						return;
					pd.SetValue(this.Ribbon.Qat, value == QatLocation.BelowRibbon);
					if (_sh != null)
						_sh.NotifyPropertyChanged("Qat");
				}
			}

			public bool HideTabHeaderRow
			{
				get
				{
					return this.Ribbon.HideTabHeaderRow;
				}
				set
				{
					// Skipped when the ribbon has no HideTabHeaderRow property descriptor.
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this.Ribbon).Find("HideTabHeaderRow", false);
					if (pd != null)
						pd.SetValue(this.Ribbon, value);
				}
			}

			/// <summary>
			/// These panel methods reuse the designer's own handlers, so they behave the same as
			/// the verbs and the main floatie entries.
			/// </summary>
			public void LoadRibbonTemplate()
			{
				_designer.OnLoadTemplateClick(null, EventArgs.Empty);
			}

			public void SaveRibbonTemplate()
			{
				_designer.OnSaveTemplateClick(null, EventArgs.Empty);
			}

			public void ShowAboutBox()
			{
				// Same steps as OnAboutClick: hide the smart-tag panel, then show the about box.
				if (_sh != null)
				{
					_sh.ActionUiService.HideUI(this.Ribbon);
				}
				AboutDialog.ShowAboutBox(Component.GetType());
			}
		}
		#endregion


	}
}
