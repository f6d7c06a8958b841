/*
 * Provides design-time support for the status bar control. Initialize builds a RibbonDesignSupport
 * helper and attaches an adorner with glyphs, an in-place editor and three designer verbs. It then
 * creates the popup floaties right away, or after the designer host finishes loading. Floatie
 * owners are kept in one list, keyed by the element each one serves: the left pane, the right pane
 * or a selected item. Showing a floatie form disables help on every owner, and closing it enables
 * help again. Selection changes refill the helper's item lists and swap the standard commands.
 * Dispose reverses the setup that Initialize made.
 */
namespace C1.Win.Ribbon.Design
{
	using System;
	using System.IO;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Windows.Forms.Design.Behavior;
	using System.ComponentModel.Design;
	using System.Drawing;
	using C1.Util.Design.Floaties;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using C1.Win.Ribbon.Localization;
	using System.Drawing.Design;
	using C1.Win.Localization.Design;
	using C1.Framework;
	using System.Xml.Linq;

	internal class C1StatusBarDesigner : ControlDesigner, IRibbonClientDesigner, IFloatieHost
	{
		/// <summary>
		/// Created in Initialize and set back to null in Dispose. It stays null for an inherited
		/// read-only component or when Create returns null, and most members check it before doing
		/// anything.
		/// </summary>
		private RibbonDesignSupport _sh;

		private Adorner _adorner;

		private C1StatusBar _statusBar;

		/// <summary>
		/// Created on first add by AddFloatieOwner. The Add...FloatieOwner methods remove any owner
		/// for the same element first, so they keep one owner per element.
		/// </summary>
		private List<RibbonFloatieBase> _floatieOwners;

		/// <summary>
		/// The floatie form that is currently open. ShowFloatieForm closes any previous one, so at
		/// most one is tracked.
		/// </summary>
		private FloatieFormBase _floatieForm;

		private InplaceEditor _inplaceForm;

		private bool _initialized;
		/// <summary>
		/// Set by UpdateFloatieDeactivated so that the next FloatieFormClosed skips
		/// AfterHideFloatieForm once; that handler then clears it.
		/// </summary>
		private bool _floatieDeactivated;

		private bool _floatieFormShown;

		private bool _dropDownVisible;

		private bool _inplaceFormVisible;

		#region IRibbonClientDesigner

		bool IRibbonClientDesigner.Initialized
		{
			get { return _initialized; }
		}

		/// <summary>
		/// Looks up the UndoEngine service on each call; with no undo engine registered the result
		/// is false.
		/// </summary>
		bool IRibbonClientDesigner.UndoInProgress
		{
			get
			{
				UndoEngine undoEngine = (UndoEngine)_sh.DesignerHost.GetService(typeof(UndoEngine));
				return undoEngine != null && undoEngine.UndoInProgress;
			}
		}

		IComponentChangeService IRibbonClientDesigner.ChangeService
		{
			get { return _sh.ComponentChangeService; }
		}

		IDesignerHost IRibbonClientDesigner.DesignerHost
		{
			get { return _sh.DesignerHost; }
		}

		ISelectionService IRibbonClientDesigner.SelectionService
		{
			get { return _sh.SelectionService; }
		}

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

		/// <summary>
		/// This member and the other empty-bodied interface members below have no effect when
		/// called on this designer.
		/// </summary>
		void IRibbonClientDesigner.DeselectQatItem(object item)
		{
		}

		void IRibbonClientDesigner.SmartClear(RibbonGroup group)
		{
		}

		void IRibbonClientDesigner.SmartClear(RibbonTab tab)
		{
		}

		void IRibbonClientDesigner.SmartClear(RibbonContextualTabGroup tabGroup)
		{
		}

		void IRibbonClientDesigner.ClearFloatieOwners()
		{
			ClearFloatieOwners();
		}

		void IRibbonClientDesigner.AddQatFloatieOwner(RibbonQat qat)
		{
		}

		void IRibbonClientDesigner.AddConfigToolBarFloatieOwner(RibbonConfigToolBar configToolBar)
		{
		}

 		void IRibbonClientDesigner.AddTopToolBarFloatieOwner(RibbonTopToolBar topToolBar)
		{
		}

 		void IRibbonClientDesigner.AddBottomToolBarFloatieOwner(RibbonBottomToolBar bottomToolBar)
		{
		}

		void IRibbonClientDesigner.AddAppMenuFloatieOwner(RibbonApplicationMenu appMenu)
		{
		}

		void IRibbonClientDesigner.AddStatusBarPaneFloatieOwner(bool isRightPane)
		{
			AddStatusBarPaneFloatieOwner(isRightPane);
		}

		void IRibbonClientDesigner.AddTabGroupFloatieOwner(RibbonContextualTabGroup tabGroup)
		{
		}

		void IRibbonClientDesigner.AddTabFloatieOwner(RibbonTab tab)
		{
		}

		void IRibbonClientDesigner.AddGroupFloatieOwner(RibbonGroup group)
		{
		}

		void IRibbonClientDesigner.AddItemFloatieOwner(RibbonItem item)
		{
			AddItemFloatieOwner(item);
		}

		/// <summary>
		/// The cast throws InvalidCastException for an argument that is not an Element.
		/// </summary>
		void IRibbonClientDesigner.RemoveFloatieOwner(object element)
		{
			RemoveFloatieOwner((Element)element);
		}

		void IRibbonClientDesigner.SelectComponent(Component component)
		{
		}
		#endregion

		#region IFloatieHost

		bool IFloatieHost.FloatieFormShown
		{
			get { return _floatieFormShown; }
			set { _floatieFormShown = value; }
		}

		bool IFloatieHost.DropDownVisible
		{
			get { return _dropDownVisible; }
			set { _dropDownVisible = value; }
		}

		bool IFloatieHost.InplaceFormVisible
		{
			get { return _inplaceFormVisible; }
			set { _inplaceFormVisible = value; }
		}

		InplaceEditor IFloatieHost.InplaceForm
		{
			get { return _inplaceForm; }
		}

		void IFloatieHost.UpdateFloatieDeactivated()
		{
			_floatieDeactivated = true;
		}

		void IFloatieHost.HideMainFloatie()
		{
		}

		void IFloatieHost.ShowError(Exception e)
		{
			// The exception message is appended directly after the localized prefix, so the prefix
			// string supplies any separator.
			MessageBox.Show(DesignStrings.MiscStrings.UnableToChange + e.Message, DesignStrings.MiscStrings.C1StatusBarDesigner);
		}

		/// <summary>
		/// Places the form under the clicked toolstrip item, in screen coordinates, or under the
		/// floatie bounds when no item is given. It then pulls the form back inside the screen's
		/// working area. Example: with the working area's right edge at 1920, a form width of 300
		/// and X = 1800, X becomes 1620. The left and top edges are not adjusted.
		/// </summary>
		void IFloatieHost.ShowFloatieForm(FloatieBase floatie, ToolStripItem floatieItem, FloatieFormBase form)
		{
			// Closing the previous form runs its FormClosed handler, which resets its owner's
			// InOwnerDropDown before the new form replaces it.
			if (_floatieForm != null)
			{
				_floatieForm.Close();
			}

			Point location = floatieItem != null
				? floatie.ToolStrip.PointToScreen(new Point(floatieItem.Bounds.Left, floatieItem.Bounds.Bottom))
				: new Point(floatie.Bounds.Left, floatie.Bounds.Bottom);
			Rectangle r = Screen.FromPoint(location).WorkingArea;
			if (location.X + form.Width > r.Right)
				location.X = r.Right - form.Width;
			if (location.Y + form.Height > r.Bottom)
				location.Y = r.Bottom - form.Height;
			// The floatie must itself be a Form for this cast; owning the form ties it to the
			// floatie window.
			form.Owner = (Form)floatie;
			form.TopMost = true;
			floatie.InOwnerDropDown = true;
			_floatieForm = form;
			// FloatieFormClosed undoes this setup and the help state when the form closes.
			_floatieForm.FormClosed += FloatieFormClosed;
			_floatieForm.Location = location;
			_floatieForm.AttachHost(_sh);
			((IFloatieHost)this).BeforeShowFloatieForm();
			_floatieForm.Show();
		}

		/// <summary>
		/// Unhooks itself, resets InOwnerDropDown on the owning floatie and forgets the form. Help
		/// is restored only when the host did not mark the floatie as deactivated, and that flag is
		/// cleared in either case.
		/// </summary>
		private void FloatieFormClosed(object sender, FormClosedEventArgs e)
		{
			if (_floatieForm != null)
			{
				_floatieForm.FormClosed -= FloatieFormClosed;
				FloatieBase floatie = _floatieForm.Owner as FloatieBase;
				if (floatie != null)
				{
					floatie.InOwnerDropDown = false;
				}
				_floatieForm = null;
				if(!_floatieDeactivated)
				((IFloatieHost) this).AfterHideFloatieForm();
				// Reset unconditionally so a single deactivation suppresses only one
				// AfterHideFloatieForm call.
				_floatieDeactivated = false;
			}
		}

		void IFloatieHost.CloseFloatieForm()
		{
			if (_floatieForm != null)
			{
				_floatieForm.Close();
				_floatieForm = null;
			}
		}

		/// <summary>
		/// Sets the shown flag, disables help on every owner, then invalidates behaviors so the
		/// glyphs repaint in the new state.
		/// </summary>
		void IFloatieHost.BeforeShowFloatieForm()
		{
			((IFloatieHost)this).FloatieFormShown = true;
			if (_floatieOwners != null)
			{
				for (int i = 0; i < _floatieOwners.Count; i++)
				{
					_floatieOwners[i].DisableHelp();
				}
			}
			_sh.Behaviors.Invalidate();
		}

		/// <summary>
		/// Mirror of BeforeShowFloatieForm: clears the shown flag, re-enables help on every owner
		/// and repaints.
		/// </summary>
		void IFloatieHost.AfterHideFloatieForm()
		{
			((IFloatieHost)this).FloatieFormShown = false;
			if (_floatieOwners != null)
			{
				for (int i = 0; i < _floatieOwners.Count; i++)
				{
					_floatieOwners[i].EnableHelp();
				}
			}
			_sh.Behaviors.Invalidate();
		}

		#endregion

		#region RibbonDesignSupport helper

		internal List<RibbonFloatieBase> FloatieOwners
		{
			get { return _floatieOwners; }
		}

		/// <summary>
		/// The view area width is updated before any owner is attached, so attachment sees the
		/// current layout.
		/// </summary>
		internal void CreatePopupFloaties(RibbonDesignSupport sh)
		{
			_statusBar.UpdateViewAreaWidth();
			if (_floatieOwners != null)
			{
				for (int i = 0; i < _floatieOwners.Count; i++)
				{
					_floatieOwners[i].Attach(sh);
				}
			}
		}

		/// <summary>
		/// Disposes each owner and empties the list; the list object itself is kept for reuse.
		/// </summary>
		internal void ClearFloatieOwners()
		{
			if (_floatieOwners != null)
			{
				for (int i = 0; i < _floatieOwners.Count; i++)
				{
					_floatieOwners[i].Dispose();
				}
				_floatieOwners.Clear();
			}
		}

		/// <summary>
		/// Linear search by reference equality on RibbonElement; returns null when the list is
		/// missing or has no match.
		/// </summary>
		internal RibbonFloatieBase GetFloatieOwner(Element element)
		{
			if (_floatieOwners != null)
			{
				foreach (RibbonFloatieBase floatieOwner in _floatieOwners)
				{
					if (floatieOwner.RibbonElement == element)
						return floatieOwner;
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing without the helper. Any existing owner for the item's element is removed
		/// first, then a floatie is chosen by item type. Toggle groups, toolbars and separators get
		/// their own floaties, and every other item gets the general item designer.
		/// </summary>
		internal void AddItemFloatieOwner(RibbonItem item)
		{
			if (_sh != null)
			{
				RemoveFloatieOwner(item.XRibbonElement);
				RibbonFloatieBase node;
				if (item is RibbonToggleGroup)
				{
					node = new ToggleGroupDesigner((RibbonToggleGroup)item);
				}
				else if (item is RibbonToolBar)
				{
					node = new RibbonToolBarAddItemFloatie((RibbonToolBar)item);
				}
				else if (item is RibbonSeparator)
				{
					node = new RibbonSeparatorFloatie((RibbonSeparator)item);
				}
				else
				{
					node = new global::RibbonItemDesigner(item);
				}
				// The owner is stored before it is attached to the helper.
				AddFloatieOwner(node);
				node.Attach(_sh);
			}
		}

		/// <summary>
		/// Replaces the owner for the chosen pane area, right when isRightPane is true and left
		/// otherwise, with a new StatusBarPaneDesigner.
		/// </summary>
		internal void AddStatusBarPaneFloatieOwner(bool isRightPane)
		{
			if (_sh != null)
			{
				RemoveFloatieOwner(isRightPane ? _statusBar.XStatusBar.RightPaneArea : _statusBar.XStatusBar.LeftPaneArea);
				RibbonFloatieBase node = new StatusBarPaneDesigner(_statusBar, isRightPane);
				AddFloatieOwner(node);
				node.Attach(_sh);
			}
		}

		internal void AddFloatieOwner(RibbonFloatieBase floatieOwner)
		{
			if (_floatieOwners == null)
			{
				_floatieOwners = new List<RibbonFloatieBase>();
			}
			_floatieOwners.Add(floatieOwner);
		}

		/// <summary>
		/// Disposes and removes only the first owner whose element matches, then stops.
		/// </summary>
		internal void RemoveFloatieOwner(Element element)
		{
			if (_floatieOwners != null)
			{
				for (int i = 0; i < _floatieOwners.Count; i++)
				{
					if (_floatieOwners[i].RibbonElement == element)
					{
						_floatieOwners[i].Dispose();
						_floatieOwners.RemoveAt(i);
						return;
					}
				}
			}
		}

		#endregion

		#region ctor
		/// <summary>
		/// Initializes the designer instance.
		/// </summary>
		/// <param name="defaultValues">Property values to assign.</param>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// Runs for a newly created component after Initialize. It adds the left pane owner,
			// then the right one; both calls do nothing when the helper is null.
			base.InitializeNewComponent(defaultValues);
			AddStatusBarPaneFloatieOwner(false);
			AddStatusBarPaneFloatieOwner(true);
			_statusBar.UpdateViewAreaWidth();
		}

		/// <summary>
		/// Initializes the designer with the specified component and attaches event handlers.
		/// </summary>
		/// <param name="component">The <see cref="System.ComponentModel.IComponent">IComponent</see> to associate the designer with.</param>
		public override void Initialize(IComponent component)
		{
			// Stored before base initialization because every later member reads the status bar
			// through this field.
			_statusBar = (C1StatusBar)component;
			base.Initialize(component);
			// For an inherited read-only component no helper, glyphs, editor or verbs are set up.
			// The mouse-drag overrides then fall back to base behavior.
			if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
			{
				_sh = RibbonDesignSupport.Create(_statusBar, this);
				if (_sh != null)
				{
					_adorner = new Adorner();
					_sh.Behaviors.Adorners.Add(_adorner);
					_adorner.Glyphs.Add(new global::ToggleGroupGlyph(_sh));
					_adorner.Glyphs.Add(new global::ToolBarGlyph(_sh));
					_adorner.Glyphs.Add(new RibbonGroupGlyph(_sh));
					_adorner.Glyphs.Add(new RibbonDesignerGlyph(_sh));
					_adorner.Glyphs.Add(new HelpTextGlyph(_sh));
					_sh.SelectionService.SelectionChanged += SelectionService_SelectionChanged;
					_inplaceForm = new InplaceEditor(_sh);
					Verbs.Add(new DesignerVerb(DesignStrings.MiscStrings.LoadSbTemplate, LoadStatusBarTemplate));
					Verbs.Add(new DesignerVerb(DesignStrings.MiscStrings.SaveSbTemplate, SaveStatusBarTemplate));
					Verbs.Add(new DesignerVerb(DesignStrings.MiscStrings.AboutC1StatusBar, ShowAboutBox));
					_initialized = true;
					_sh.StartTimer();
					// While the host is loading, the status bar's contents may be incomplete, so
					// floatie creation waits for LoadComplete.
					if (!_sh.DesignerHost.Loading)
					{
						CreatePopupFloaties(_sh);
					}
					else
					{
						_sh.DesignerHost.LoadComplete += DesignerHost_LoadComplete;
					}
				}
			}
		}

		private void DesignerHost_LoadComplete(object sender, EventArgs e)
		{
			if (_sh != null)
			{
				CreatePopupFloaties(_sh);
			}
		}

		/// <summary>
		/// Detaches the <see cref="System.ComponentModel.Design.IDesignerHost">IDesignerHost</see>
		/// event handlers attached by the designer.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Teardown happens only when disposing with a live helper. It stops the timer,
			// disposes owners, closes the editor and floatie form, restores commands, removes the
			// adorner and unhooks selection.
			if (disposing && _sh != null)
			{
				_sh.StopTimer();
				if (_floatieOwners != null)
				{
					ClearFloatieOwners();
					_floatieOwners = null;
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
				_sh.RestoreStandardCommands();
				_sh.Behaviors.Adorners.Remove(_adorner);
				_sh.SelectionService.SelectionChanged -= SelectionService_SelectionChanged;
				_sh = null;
			}

			base.Dispose(disposing);
		}
		#endregion ctor

		#region Load/save templates
		/// <summary>
		/// Without a change service nothing happens and no dialog is shown. Changed is raised even
		/// when the file fails to load and an error message is shown, so the designer still sees
		/// the change as finished.
		/// </summary>
		internal void LoadStatusBarTemplate(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.DefaultExt = ".xml";
				dlg.Filter = DesignStrings.MiscStrings.XmlFileMask;
				dlg.Title = DesignStrings.MiscStrings.LoadSbTemplate;
				IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				if (ccs != null)
				{
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						if (Changing(ccs))
						{
							if (!_statusBar.Load(dlg.FileName))
							{
								MessageBox.Show(DesignStrings.MiscStrings.BadSbXml, dlg.Title);
							}
							Changed(ccs);
						}
					}
				}
			}
		}

		internal void SaveStatusBarTemplate(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.DefaultExt = ".xml";
				// Default name offered in the dialog; DefaultExt adds ".xml" when the user types
				// no extension.
				dlg.FileName = "statusBar";
				dlg.Filter = DesignStrings.MiscStrings.XmlFileMask;
				dlg.Title = DesignStrings.MiscStrings.SaveSbTemplate;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					_statusBar.Save(dlg.FileName);
				}
			}
		}
		#endregion Load/save templates

		internal void ShowAboutBox(object sender, EventArgs e)
		{
			if (_sh != null)
			{
				_sh.ActionUiService.HideUI(_statusBar);
			}
			AboutDialog.ShowAboutBox(base.Component.GetType());
		}

		/// <summary>
		/// Returns false, after showing the error, when OnComponentChanging throws
		/// InvalidOperationException. The template load is then skipped entirely.
		/// </summary>
		private bool Changing(IComponentChangeService ccs)
		{
			try
			{
				ccs.OnComponentChanging(base.Component, null);
			}
			catch (InvalidOperationException e)
			{
				((IFloatieHost)this).ShowError(e);
				return false;
			}
			return true;
		}

		private void Changed(IComponentChangeService ccs)
		{
			ccs.OnComponentChanged(base.Component, null, null, null);
		}

		/// <summary>
		/// Rebuilds ReplacementItems and OriginalItems from the current selection. Example:
		/// selecting two of this bar's items and the bar itself adds both items to each list and
		/// creates any missing item and pane owners. The count is then 2, so the standard commands
		/// are replaced; a count of 0 restores them.
		/// </summary>
		private void SelectionService_SelectionChanged(object sender, EventArgs e)
		{
			if (_sh != null)
			{
				_sh.ActionUiService.HideUI(_statusBar);
				_sh.ReplacementItems.Clear();
				_sh.OriginalItems.Clear();
				foreach (IComponent selected in _sh.SelectionService.GetSelectedComponents())
				{
					IRibbonItem designerItem = selected as IRibbonItem;
					// Only items that belong to this status bar count, and the bar itself is
					// excluded even if it implements IRibbonItem.
					if (designerItem != null && designerItem.RibbonControl == _statusBar && designerItem != (IRibbonItem)_statusBar)
					{
						_sh.ReplacementItems.Add(designerItem);
						_sh.OriginalItems.Add(designerItem);
						// Item owners are created on demand here for items that had none, for
						// example items added after floaties were first built.
						if (GetFloatieOwner(designerItem.ThisElement) == null && designerItem is RibbonItem)
						{
							AddItemFloatieOwner((RibbonItem)designerItem);
						}
					}

					if (selected == _statusBar)
					{
						if (GetFloatieOwner(_statusBar.XStatusBar.LeftPaneArea) == null)
						{
							AddStatusBarPaneFloatieOwner(false);
						}

						if (GetFloatieOwner(_statusBar.XStatusBar.RightPaneArea) == null)
						{
							AddStatusBarPaneFloatieOwner(true);
						}
					}
				}

				// Repaints the glyphs so they reflect the new selection.
				_adorner.Invalidate();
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
		/// With the helper active, a drag start only selects the status bar. OnMouseDragEnd also
		/// skips the base call, so no base drag is begun or ended.
		/// </summary>
		protected override void OnMouseDragBegin(int x, int y)
		{
			if (_sh != null)
			{
				_sh.SelectionService.SetSelectedComponents(new IComponent[] { base.Component }, SelectionTypes.Auto);
			}
			else
			{
				base.OnMouseDragBegin(x, y);
			}
		}

		protected override void OnMouseDragEnd(bool cancel)
		{
			if (_sh == null)
				base.OnMouseDragEnd(cancel);
		}

		/// <summary>
		/// Adjusts the set of properties the component will expose through a <see cref="System.ComponentModel.TypeDescriptor">TypeDescriptor</see>.
		/// </summary>
		/// <param name="props">An <b>IDictionary</b> containing the properties for the class of the component.</param>
		protected override void PreFilterProperties(IDictionary props)
		{
			// The extra property is created on the designer type, so the grid reads and writes the
			// designer's EnableSmartDesigner. It is design-only and hidden from serialization, and
			// is added only when the helper exists.
			base.PreFilterProperties(props);
			if (_sh != null)
			{
				props["EnableSmartDesigner"] = TypeDescriptor.CreateProperty(
					GetType(), "EnableSmartDesigner", typeof(bool),
					new Attribute[]{
						CategoryAttribute.Design, DesignOnlyAttribute.Yes,
						new DefaultValueAttribute(true),
						new C1DescriptionAttribute("C1StatusBar.EnableSmartDesigner", "Specifies whether the smart designer behavior is enabled."),
						new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)});
			}
		}

		/// <summary>
		/// Specifies whether the smart designer behavior is enabled.
		/// </summary>
		public bool EnableSmartDesigner
		{
			// Backed by a static setting, so changing it affects every designer that reads
			// RibbonDesignSupport.DesignTimeEnabled.
			get { return RibbonDesignSupport.DesignTimeEnabled; }
			set { RibbonDesignSupport.DesignTimeEnabled = value; }
		}

		/// <summary>
		/// Specifies the selection behaviors available for this object.
		/// </summary>
		/// <value>A SelectionRules value that specifies the selection rules that are available for this object.</value>
		public override SelectionRules SelectionRules
		{
			// Removes only the top sizing grip; every other rule from the base designer is kept.
			get { return base.SelectionRules & ~SelectionRules.TopSizeable; }
		}

		/// <summary>
		/// Gets the collection of components associated with the component managed by the designer.
		/// </summary>
		/// <value>The components associated with the component.</value>
		public override ICollection AssociatedComponents
		{
			// Lists the tooltip and image lists when they are set, then the left-pane and
			// right-pane items in that order. Items without a Site are left out.
			get
			{
				ArrayList list = new ArrayList();
				if (_statusBar.SuperTooltip != null)
				{
					list.Add(_statusBar.SuperTooltip);
				}
				if (_statusBar.SmallImageList != null)
				{
					list.Add(_statusBar.SmallImageList);
				}
				if (_statusBar.LargeImageList != null)
				{
					list.Add(_statusBar.LargeImageList);
				}
				foreach (RibbonItem item in _statusBar.LeftPaneItems)
				{
					if (item.Site != null)
					{
						list.Add(item);
					}
				}
				foreach (RibbonItem item in _statusBar.RightPaneItems)
				{
					if (item.Site != null)
					{
						list.Add(item);
					}
				}

				return list;
			}
		}

		/// <summary>
		/// Gets the design-time action list.
		/// </summary>
		/// <value>The action list collection that is associated with this designer.</value>
		public override DesignerActionListCollection ActionLists
		{
			// Order decides the smart-tag panel layout: the status bar actions come first, then
			// the base lists, then localization.
			get
			{
				DesignerActionListCollection list = new DesignerActionListCollection();
				list.Add(new StatusBarActionList(this, _sh));
				list.AddRange(base.ActionLists);

				list.Add(new LocalizeActionList(Control, this));
				return list;
			}
		}

		#region StatusBarActionList class

		/// <summary>
		/// Smart-tag panel actions; most of them forward to the owning designer with a null sender.
		/// </summary>
		internal class StatusBarActionList : DesignerActionList
		{
			private C1StatusBarDesigner _designer;
			private RibbonDesignSupport _sh;
			internal StatusBarActionList(C1StatusBarDesigner designer, RibbonDesignSupport sh)
				: base(designer._statusBar)
			{
				_designer = designer;
				_sh = sh;
			}

			private C1StatusBar StatusBar
			{
				get { return _designer._statusBar; }
			}

			/// <summary>
			/// Items are grouped by category name. The smart designer toggle appears only when a
			/// helper was passed in.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection list = new DesignerActionItemCollection();
				list.Add(new DesignerActionMethodItem(this, "LoadStatusBarTemplate", DesignStrings.MiscStrings.LoadSbTemplate, "XmlTemplate", false));
				list.Add(new DesignerActionMethodItem(this, "SaveStatusBarTemplate", DesignStrings.MiscStrings.SaveSbTemplate, "XmlTemplate", false));
				if (_sh != null)
				{
					list.Add(new DesignerActionPropertyItem("EnableSmartDesigner", DesignStrings.MiscStrings.EnableSmartDesigner, "SmartDesigner"));
				}
				list.Add(new DesignerActionMethodItem(this, "ShowAboutBox", DesignStrings.MiscStrings.AboutC1StatusBar, "OtherCategory"));
				return list;
			}

			/// <summary>
			/// Specifies whether the smart designer behavior is enabled.
			/// </summary>
			[
			C1Description("C1StatusBar.EnableSmartDesigner", "Specifies whether the smart designer behavior is enabled.") 
			]
			public bool EnableSmartDesigner
			{
				// Uses the same static setting as the designer's property, so both views stay in
				// sync.
				get { return RibbonDesignSupport.DesignTimeEnabled; }
				set { RibbonDesignSupport.DesignTimeEnabled = value; }
			}

			/// <summary>
			/// Loads a status bar from an XML template.
			/// </summary>
			public void LoadStatusBarTemplate()
			{
				_designer.LoadStatusBarTemplate(null, EventArgs.Empty);
			}

			/// <summary>
			/// Saves a status bar as an XML template.
			/// </summary>
			public void SaveStatusBarTemplate()
			{
				_designer.SaveStatusBarTemplate(null, EventArgs.Empty);
			}

			/// <summary>
			/// Shows the About dialog
			/// </summary>
			public void ShowAboutBox()
			{
				// The action UI is hidden before the modal About dialog opens.
				if (_sh != null)
				{
					_sh.ActionUiService.HideUI(StatusBar);
				}
				AboutDialog.ShowAboutBox(base.Component.GetType());
			}
		}
		#endregion StatusBarActionList class
	}
}
