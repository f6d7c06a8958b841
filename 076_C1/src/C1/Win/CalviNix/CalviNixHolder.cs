/*
 * A non-visual component bound to one owner control, usually a form, that holds that form's
 * commands, binds controls to commands and context menus through extender properties, and keeps a
 * static "active holder" slot. A static table maps each registered owner form to its holder, and
 * idle processing walks that table to poll command state in batches, recursing into slave holders.
 * A holder on a non-form control finds the holder of its top-level control, creating one if
 * needed, and registers there as a slave, so command, shortcut and context-menu lookups fall
 * through to slaves. BeginInit and EndInit bracket setup: EndInit sorts links, applies any layout
 * stored meanwhile and registers the shortcut message filter. Owner events then drive layout load
 * and save, MDI menu merging and look-and-feel refreshes.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Reflection;
using App.Util;
using C1.Win.CalviNix.Design;
using App.Util.Localization;

#pragma warning disable 1591

namespace C1.Win.CalviNix {
	/// <summary>
	/// This component allows commands to be used in command based applications.</summary>
	/// <remarks>The command holder is not visibile at runtime, but is the master object that manages the commands. 
	/// It must be present on every form in which you use a command based user interface.
	/// </remarks>
	[DefaultEvent("OnCommandClick" )]
	// designer
	[ProvideProperty("CalviNix", typeof(Control))]
	[ProvideProperty("C1ContextMenu", typeof(Control))]
	[System.Drawing.ToolboxBitmap(typeof(CalviNixHolder), "CalviNixHolder.bmp")]
	[System.ComponentModel.Designer(typeof(CalviNixHolderDesigner))]
	[System.ComponentModel.DesignTimeVisible(true)]
	[System.ComponentModel.ToolboxItem(false)]
	// locking
	[System.ComponentModel.LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
	// localization
	[C1Description("CalviNixHolder", "Container for all commands on a form.")]
	public class CalviNixHolder : Component, ISupportInitialize, IExtenderProvider, ICallerProvider, IRuntimeInfo
	{
		//--------------------------------------------------------------------------
		// statics
		//--------------------------------------------------------------------------
		#region statics
		static CalviNixHolder()
		{
			// Static field initializers run before this body, so s_timer already exists here.
			// Because s_idleTimerMode starts false, idle work is hooked to Application.Idle first.
			// The timer only gets its interval now; its Tick is hooked only when UseIdleTimer
			// switches to true.
			Application.Idle += new EventHandler(OnApplicationIdle);
			// The interval stays fixed for the process; switching modes later changes only which
			// source drives OnApplicationIdle.
			s_timer.Interval = IdleStateQueryInterval;
		}

		/// <summary>
		/// Gets or sets whether idle processing is driven by a timer instead of the application's idle event.
		/// </summary>
		public static bool UseIdleTimer 
		{
			// The mode is static, so it applies to every holder in the process, not to one form.
			get { return s_idleTimerMode;}
			set
			{ 
				// The early return keeps OnApplicationIdle from being subscribed twice to the same
				// source when the same value is assigned again.
				if(s_idleTimerMode == value)
					return;
				s_idleTimerMode = value;
				if(s_idleTimerMode)
				{
					// The handler moves from Idle to the timer's Tick. The timer starts only if at
					// least one form holder is registered; otherwise AttachToParent starts it when
					// the first one registers.
					Application.Idle -= new EventHandler(OnApplicationIdle);
					s_timer.Tick += new EventHandler(OnApplicationIdle);
					if(s_formHolderMap.Count > 0)
						s_timer.Enabled = true;
				}
				else
				{
					// Going back to Idle reverses the subscriptions and stops the timer whether or
					// not holders are registered.
					Application.Idle += new EventHandler(OnApplicationIdle);
					s_timer.Tick -= new EventHandler(OnApplicationIdle);
					s_timer.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Public method to install the global message filter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		static public void InstallMessageFilter()
		{
			// EndInit calls this same RegisterThreadFilter for every holder it initializes, so a
			// direct call is only needed on a thread with no initialized holder.
			ShortcutMessageFilter.RegisterThreadFilter();
		}

		/// <summary>
		/// Public method to uninstall the global message filter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		static public void UninstallMessageFilter()
		{
			// Unregisters through the same static ShortcutMessageFilter used by
			// InstallMessageFilter.
			ShortcutMessageFilter.UnregisterThreadFilter();
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		static public bool HandleMessage(ref Message m)
		{
			// Lets a caller that runs its own message handling pass a message through
			// ShortcutMessageFilter's shortcut processing, returning that method's result
			// unchanged.
			return ShortcutMessageFilter.ProcessShortcutMessage(ref m);
		}
		#endregion

		//--------------------------------------------------------------------------
		// constructing
		//--------------------------------------------------------------------------
		#region constructing

		private string _runtimeInfo = "none";

		/// <summary>
		/// Licensing is checked through ProviderInfo.Validate before any state is built, and both
		/// constructors follow the same sequence.
		/// </summary>
		public CalviNixHolder()
		{
			ProviderInfo.Validate(typeof(CalviNixHolder), this);
			Init();
		}

		/// <summary>
		/// Same as the parameterless constructor, except that GetRuntimeSupportInfo later returns
		/// the given string instead of "none".
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CalviNixHolder(string info)
		{
			_runtimeInfo = info;
			ProviderInfo.Validate(typeof(CalviNixHolder), this);
			Init();
		}

		/// <summary>
		/// The order is fixed: UI strings first, then the command collection and layout manager,
		/// both given this holder as owner.
		/// </summary>
		private void Init()
		{
			Localize();
			_commands = new CalviNixs(this);
			_workspace = new LayoutManager(this);
			// A first guess at the working area (the screen holding the origin point);
			// Owner_HandleCreated replaces it with the owner's own screen.
			_screenRectangle = Screen.GetWorkingArea(Point.Empty);
		}

		/// <summary>
		/// Seeds _uis with one entry per UIStringsEnum key, each pairing a display text with a
		/// description.
		/// </summary>
		private void Localize()
		{
			// These entries use the text and its separate description as given.
			_uis.AddInOrder(UIStringsEnum.More, UiStrings.MoreText, UiStrings.MoreCommandDescription);
			_uis.AddInOrder(UIStringsEnum.CustomizeToolbarOptions, UiStrings.ToolbarOptionsText, UiStrings.ToolbarOptionsDescription);
			_uis.AddInOrder(UIStringsEnum.CustomizeAddRemoveItems, UiStrings.AddOrRemoveButtonsText, UiStrings.AddOrRemoveButtonsDescription);
			_uis.AddInOrder(UIStringsEnum.CustomizeReset, UiStrings.ResetText, UiStrings.ResetDescription);
			_uis.AddInOrder(UIStringsEnum.CustomizeCustomize, UiStrings.CustomizeText, UiStrings.CustomizeDescription);
			_uis.AddInOrder(UIStringsEnum.MoreMdiChildren, UiStrings.MoreWindowsText, UiStrings.MoreWindowsDescription);
			_uis.AddInOrder(UIStringsEnum.DockingTabCloseTooltip, UiStrings.CloseText, UiStrings.CloseButtonTooltip);
			_uis.AddInOrder(UIStringsEnum.DockingTabPinTooltip, UiStrings.AutoHideText, UiStrings.AutoHideButtonTooltip);
			_uis.AddInOrder(UIStringsEnum.DockingTabScrollNextTooltip, UiStrings.ScrollRightText, UiStrings.ScrollRightTooltip);
			_uis.AddInOrder(UIStringsEnum.DockingTabScrollPrevTooltip, UiStrings.ScrollLeftText, UiStrings.ScrollLeftTooltip);
			_uis.AddInOrder(UIStringsEnum.DockingTabListTooltip, UiStrings.TabListText, UiStrings.TabListButtonTooltip);
			// From here on the description is built from the text: the delete-toolbar entry goes
			// through the prompt format, and the six after it through the status format.
			_uis.AddInOrder(UIStringsEnum.CustomizeDeleteToolbarFmt, UiStrings.DeleteToolbarPrompt, string.Format(UiStrings.CustomizerPromptFormat, UiStrings.DeleteToolbarPrompt));
			_uis.AddInOrder(UIStringsEnum.CustomizeStatusSaving, UiStrings.SavingText, string.Format(UiStrings.CustomizerStatusFormat, UiStrings.SavingText));
			_uis.AddInOrder(UIStringsEnum.CustomizeStatusRestoring, UiStrings.RestoringText, string.Format(UiStrings.CustomizerStatusFormat, UiStrings.RestoringText));
			_uis.AddInOrder(UIStringsEnum.CustomizeStatusResetting, UiStrings.ResettingText, string.Format(UiStrings.CustomizerStatusFormat, UiStrings.ResettingText));
			_uis.AddInOrder(UIStringsEnum.CustomizeRenameToolbarDlg, UiStrings.RenameToolbarTitle, string.Format(UiStrings.CustomizerStatusFormat, UiStrings.RenameToolbarTitle));
			_uis.AddInOrder(UIStringsEnum.CustomizeDuplicateToolbarName, UiStrings.DuplicateToolbarNameError, string.Format(UiStrings.CustomizerStatusFormat, UiStrings.DuplicateToolbarNameError));
			_uis.AddInOrder(UIStringsEnum.CustomizeStatusDone, UiStrings.DoneText, string.Format(UiStrings.CustomizerStatusFormat, UiStrings.DoneText));
		}

		#endregion

		//--------------------------------------------------------------------------
		// initializing
		//--------------------------------------------------------------------------
		#region initializing

		void ISupportInitialize.BeginInit()
		{
			// While this flag is set, the Layout setter only stores its value, and RebuildPainter
			// and ShowInvisibleItems skip their refreshes.
			_isInitializing = true;
		}

		/// <summary>
		/// The flag is cleared before anything else, so the layout and look-and-feel work below
		/// runs in normal mode.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			_isInitializing = false;
			// Sorts the links of every bar found for the owner; it does nothing if no owner was
			// assigned during initialization.
			RefreshLinks();
			// A layout given through the Layout property during initialization is applied only
			// now, and only at run time.
			if(!DesignMode && _runtimeLayout.Length > 0)
			{
				_workspace.Updated = false;
				_workspace.SetLayout(_runtimeLayout);
			}

			// The internal Initialized event fires after the layout is in place, so its handlers
			// see the final layout.
			if(Initialized != null)
			{
				Initialized(this, EventArgs.Empty);
			}
			// Every initialized holder registers the thread's shortcut filter. How repeat
			// registrations are handled is left to ShortcutMessageFilter.
			ShortcutMessageFilter.RegisterThreadFilter();
		}

		/// <summary>
		/// True between BeginInit and EndInit; other code in the assembly reads it to defer its own
		/// work.
		/// </summary>
		internal bool IsInitializing 
		{
			get { return _isInitializing;}
		}

		/// <summary>
		/// Teardown order matters. The image list callback goes first, then owner events and the
		/// static map entry, then the static active slot and the master's slave list. The renderer
		/// is disposed last.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Without this, disposing the image list later would still call back into this
				// disposed holder.
				if(_imageList != null)
					_imageList.Disposed -= new EventHandler(ImageList_Disposed);
				// Removes the owner from s_formHolderMap, so idle processing and
				// CommandHolderByForm stop seeing this holder.
				DetachOwner();
				// Clears the static active slot only if it points at this instance, leaving
				// another form's active holder alone.
				if(s_cholder == this)
					s_cholder = null;
				ClearCurrent();
				// _colors is never null here, because it starts as an OfficeXpRenderer and
				// RebuildPainter always replaces it with a new one.
				_colors.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		//--------------------------------------------------------------------------
		// Attach / Dettach
		//--------------------------------------------------------------------------
		#region Attach / Dettach
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Assembly GetCallingAssembly()
		{
			// Returns the assembly captured by the field initializer, which runs as part of
			// construction.
			return _callingAssembly;
		}

		/// <summary>
		/// Returns the string passed to the constructor that takes it, or "none".
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetRuntimeSupportInfo()
		{
			return _runtimeInfo;
		}

		/// <summary>
		/// Only forms and one designer document-window type, matched by full type name, get into
		/// s_formHolderMap. Holders owned by other controls are reached only as slaves of a
		/// registered holder.
		/// </summary>
		bool IsValidSupportedType(Control b)
		{
			if(b is Form) return true;
			// A string comparison avoids a compile-time reference to the designer host type.
			if(b.GetType().FullName == "Microsoft.VisualStudio.Designer.Host.DocumentWindow") return true;
			return false;
		}

		/// <summary>
		/// A null control is ignored, so assigning Owner = null only detaches.
		/// </summary>
		void AttachToParent(Control b)
		{
			if(b == null) return;
			_owner = b;
			// At design time the owner is recorded but no events are hooked and nothing is
			// registered.
			if(!DesignMode)
			{
				_owner.HandleCreated += new EventHandler(Owner_HandleCreated);
				_owner.HandleDestroyed += new EventHandler(Owner_HandleDestroyed);
				_owner.ParentChanged += new EventHandler(Owner_ParentChanged);
				_owner.SystemColorsChanged += new EventHandler(Owner_OnSystemColorsChanged);
				// Example: a Form owner is registered here and also gets the form events below. A
				// UserControl owner gets only the four control events above and no map entry.
				if(IsValidSupportedType(_owner))
				{
					// The indexer replaces any earlier holder stored for the same control. Only
					// CreateCommandHolder refuses a second holder.
					s_formHolderMap[_owner] = this;
					if(s_idleTimerMode) s_timer.Enabled = true;
				}

				// Form-only events drive activation tracking, layout load and save, MDI merging
				// and teardown on dispose.
				if(_owner is Form)
				{
					Form f = (Form)_owner;
					f.Activated += new EventHandler(Form_Activated);
					f.Deactivate += new EventHandler(Form_Deactivate);
					f.GotFocus += new EventHandler(Form_GotFocus);
					f.Load += new EventHandler(Form_Load);
					f.Closed += new EventHandler(Form_Closed);
					f.MdiChildActivate += new EventHandler(Form_MdiChildActivate);
					f.Layout += new LayoutEventHandler(Form_Layout);
					f.Disposed += new EventHandler(Form_Disposed);
				}
			}
		}
		
		/// <summary>
		/// Mirrors AttachToParent, and so it removes exactly the handlers that were added for the
		/// same owner.
		/// </summary>
		internal void DetachOwner()
		{
			if(_owner == null) return;
			if(!DesignMode)
			{
				_owner.HandleCreated -= new EventHandler(Owner_HandleCreated);
				_owner.HandleDestroyed -= new EventHandler(Owner_HandleDestroyed);
				_owner.ParentChanged -= new EventHandler(Owner_ParentChanged);
				_owner.SystemColorsChanged -= new EventHandler(Owner_OnSystemColorsChanged);
				// The shared timer is stopped once the last registered form is gone, so an empty
				// map costs no timer ticks.
				if(IsValidSupportedType(_owner))
				{
					s_formHolderMap.Remove(_owner);
					if(s_formHolderMap.Count == 0)
						s_timer.Enabled = false;
				}

				if(_owner is Form)
				{
					Form f = (Form)_owner;
					f.Activated -= new EventHandler(Form_Activated);
					f.Deactivate -= new EventHandler(Form_Deactivate);
					f.GotFocus -= new EventHandler(Form_GotFocus);
					f.Closed -= new EventHandler(Form_Closed);
					f.MdiChildActivate -= new EventHandler(Form_MdiChildActivate);
					f.Layout -= new LayoutEventHandler(Form_Layout);
					f.Load -= new EventHandler(Form_Load);
					f.Disposed -= new EventHandler(Form_Disposed);
				}

			}
			// Resets the working area to the default screen, because no owner is left to measure.
			_screenRectangle = Screen.GetWorkingArea(Point.Empty);
			_owner = null;
		}

		/// <summary>
		/// s_cholder is the one process-wide active holder.
		/// </summary>
		private void SetCurrent()
		{
			// A form's holder takes the slot unless it already belongs to this form's active MDI
			// child. Example: while child C's holder is active, parent P's Activated leaves the
			// slot with C, because s_cholder.Owner equals P.ActiveMdiChild.
			if(Owner is Form)
			{
				if(s_cholder == null || s_cholder.Owner != ((Form)Owner).ActiveMdiChild)
				{
					s_cholder = this;
				}
			}
			else
			{
				// A non-form owner only takes the slot when it is empty.
				if(s_cholder == null)
					s_cholder = this; // fallback
			}
		}

		/// <summary>
		/// Walks the owner's control tree depth first and attaches every IBarHost to this holder
		/// and form.
		/// </summary>
		private void InstallMenuDM(Form f, Control c)
		{
			// MdiClient is skipped, so bars inside MDI child forms stay with their own forms'
			// holders.
			if(c is MdiClient) return; // No Need to check MdiClient
			
			foreach(Control child in c.Controls) 
			{
				// When several main menus exist, the last one reached in the walk becomes
				// _mainMenu.
				if(child is C1MainMenu)
					_mainMenu = child as C1MainMenu;

				if(child is IBarHost) 
					((IBarHost)child).Attach(this, f);
			
				// The walk also goes into bars themselves, so nested bar hosts are attached too.
				InstallMenuDM(f, child); 
			}
		}

		/// <summary>
		/// Lets other code in the assembly replace the main menu that InstallMenuDM or
		/// InstallMdiMenu would pick.
		/// </summary>
		internal void SetMainMenu(C1MainMenu mm)
		{
			_mainMenu = mm;
		}
		#endregion

		//--------------------------------------------------------------------------
		// finding instance for a handle
		//--------------------------------------------------------------------------
		#region finding instance for a handle
		public static CalviNixHolder CreateCommandHolder(Control form)
		{
			// Refuses a second holder for a control that already has one registered. The check
			// goes through CommandHolderByForm, so it also throws for a null form.
			CalviNixHolder cholder = CalviNixHolder.CommandHolderByForm(form);
			if(cholder != null)
			{	
				throw new CalviNixException(String.Format("Command holder already exists for {0}.", form.Text));
			}
			
			// Built through the same BeginInit, Owner, EndInit sequence the designer uses, so
			// EndInit sees the owner.
			cholder = new CalviNixHolder();
			((ISupportInitialize)cholder).BeginInit();
			cholder.Owner = form;
			((ISupportInitialize)cholder).EndInit();
			// If the handle already exists, HandleCreated and Load have already fired, so they are
			// replayed here in their usual order. Only Form owners get this replay.
			if(form is Form && form.IsHandleCreated)
			{
				cholder.Owner_HandleCreated(form, EventArgs.Empty);
				cholder.Form_Load(form, EventArgs.Empty);
			}
			return cholder;
		}

		/// <summary>
		/// Returns the command holder from the given form.</summary>
		/// <remarks>This function uses the control as an index into a hashtable and returns the 
		/// command holder for a given control/form if one has been assigned.</remarks>
		/// <param name="form">The control/form to find the command holder.</param>
		/// <returns>Returns a CalviNixHolder or a null if the control is not found.</returns>
		public static CalviNixHolder CommandHolderByForm(Control form)
		{
			// Explicit check, so a null argument gives a CalviNixException rather than a Hashtable
			// error.
			if(form == null)
				throw new CalviNixException("Form parameter is null");
			
			// Hashtable returns null for a missing key, so an unregistered control yields null.
			return s_formHolderMap[form] as CalviNixHolder;
		}

		/// <summary>
		/// Finds the top-level control of c and reads the string from that control's registered
		/// holder. It returns string.Empty when there is no top-level control or no holder for it.
		/// </summary>
		internal static string GetUIString(UIStringsEnum uie, Control c)
		{
			Control control = ControlUtils.FindTopLevelControl(c);
			if(control != null)
			{
				CalviNixHolder ch = CalviNixHolder.CommandHolderByForm(control);
				if(ch != null)
					return ch.UIStrings[uie];
			}
			return string.Empty;
		}

		/// <summary>
		/// For a form, the bars in its control tree are attached. Any other control looks for a
		/// master holder.
		/// </summary>
		private void Owner_HandleCreated(object sender, EventArgs e)
		{
			Form f = sender as Form;
			if(f != null)
			{
				InstallMenuDM(f, f);
			}
			else 
			{
				ForceMdiChildCheck();
			}
			// Measures the working area of the screen showing the owner.
			_screenRectangle = Screen.GetWorkingArea(sender as Control);
			// Captures the layout before Form_Load can apply a saved one, so LayoutReset and
			// ResetToolbar return to the designed layout.
			_runtimeDefaultLayout = _workspace.ToString();
		}

		/// <summary>
		/// One-shot timer that delays layout loading for a modal form.
		/// </summary>
		GuardedTimer __m_saveOwner = null;
		/// <summary>
		/// The holder whose _slaves this holder is in; null when it is top-level or not yet linked.
		/// </summary>
		CalviNixHolder _master = null;
		/// <summary>
		/// Retry timer used while the owner is not yet under a top-level control.
		/// </summary>
		GuardedTimer __m_mdiTimer = null;

		/// <summary>
		/// Releasing the active slot and leaving the master keep a destroyed owner from being
		/// reached through either path.
		/// </summary>
		private void Owner_HandleDestroyed(object sender, EventArgs e)
		{
			if(s_cholder == this)
				s_cholder = null;

			ClearCurrent();
		}

		/// <summary>
		/// Does nothing while a master is set. One attempt is made at once; if it fails and no
		/// retry timer exists, a single timer is started.
		/// </summary>
		private void ForceMdiChildCheck()
		{
			if(_master != null) return;
			// The null check keeps repeated calls from stacking several retry timers.
			if(!SetChildCommandHolder() && __m_mdiTimer == null)
			{
				__m_mdiTimer = new GuardedTimer();
				__m_mdiTimer.Interval = 77;
				__m_mdiTimer.Tick += new EventHandler(OnMdiCheckTimer);
				__m_mdiTimer.Start();
			}
		}

		/// <summary>
		/// The timer is stopped during the attempt so no tick lands in the middle of it.
		/// </summary>
		private void OnMdiCheckTimer(object sender, EventArgs e)
		{
			__m_mdiTimer.Stop();
			// Leaves any earlier master before trying again, so this holder is never pushed onto
			// two masters.
			ClearCurrent();
			// On success the timer is released and the field cleared, which lets a later
			// ForceMdiChildCheck start a new one.
			if(SetChildCommandHolder())
			{
				__m_mdiTimer.Tick -= new EventHandler(OnMdiCheckTimer);
				__m_mdiTimer.Dispose();
				__m_mdiTimer = null;
			}
			else
			{
				// Otherwise polling goes on until the owner has been placed under a top-level
				// control.
				__m_mdiTimer.Start();
			}
		}
		
		/// <summary>
		/// Returns false when there is no owner or no top-level control yet. It returns true when
		/// the owner is its own top-level control (no master needed) or once a master is linked.
		/// </summary>
		private bool SetChildCommandHolder()
		{
			if(_owner == null) return false;

			Control formP = ControlUtils.FindTopLevelControl(_owner);
			if(formP != null)
			{	
				// A top-level owner is itself registered, so it needs no master.
				if(formP == _owner) return true;

				// Only registered holders (forms) are found here.
				_master = s_formHolderMap[formP] as CalviNixHolder;

				// set masterparent's options to slave parent
				if(_master == null)
				{
					// If the top-level form has no holder, one is created and given this holder's
					// look first. That way the line that copies the master's look back leaves this
					// holder's look unchanged.
					_master = CalviNixHolder.CreateCommandHolder(formP);
					_master.LookAndFeel = LookAndFeel;
				}

				// adds current holder to master parent's slaves
				if(_master != null)
				{	
					// Pushed after any look change on the master, so this holder is not yet among
					// the slaves the LookAndFeel setter updates. It copies the look itself on the
					// next line.
					_master._slaves.Push(this);  // registers slave cholder
					// Example: a master set to some look makes this slave take the same look. The
					// setter does nothing when the value already matches.
					LookAndFeel = _master.LookAndFeel;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unregisters from the master's slave list and forgets the master. It does nothing when
		/// there is none.
		/// </summary>
		private void ClearCurrent()
		{
			if(_master != null)
			{
				_master._slaves.Remove(this);
				_master = null;
			}
		}

		/// <summary>
		/// A form that becomes an MDI child makes sure its MDI parent has a holder, creating one
		/// with this form's look. Other owners drop their master and search again.
		/// </summary>
		private void Owner_ParentChanged(object sender, EventArgs e)
		{
			if(_owner is Form)
			{
				Form f = ((Form)_owner).MdiParent;
				if(f != null)
				{
					// When the MDI parent already has a holder, nothing else happens here.
					CalviNixHolder cholder = s_formHolderMap[f] as CalviNixHolder;
					if(cholder == null)
					{
						// The return only leaves this branch early; the method has nothing after
						// it.
						cholder = CreateCommandHolder(f);
						cholder.LookAndFeel = this.LookAndFeel;
						return;
					}
				}
			}
			else
			{
				// default implementation -> scan upward
				ClearCurrent();
				// Without an owner there is nothing to search from.
				if(_owner != null)
					ForceMdiChildCheck();
			}
		}

		/// <summary>
		/// Runs only for the current owner when it is also the holder registered for it in the
		/// static map. This filters out stale subscriptions and the replayed call from
		/// CreateCommandHolder for unregistered owners.
		/// </summary>
		private void Form_Load(object sender, EventArgs e)
		{
			if(_owner != sender) return;
			if(s_formHolderMap[sender] != this) return;

			if(AutoSaveLayout)
			{
				// The delay applies only to a modal form with a key name whose saved layout
				// contains "floating=" after its first character.
				if(_owner is Form && ((Form)_owner).Modal && _runtimeLayoutKeyName.Length > 0)
				{
					// Reads the saved layout once here just to decide; RaiseLayoutLoad reads it
					// again when it applies it.
					string lay = _workspace.GetLayout(_runtimeLayoutKeyName);
					if(lay.IndexOf("floating=") > 0)
					{
						//fix for VS.NET Modal Form docking problem.
						__m_saveOwner = new GuardedTimer();
						__m_saveOwner.Interval = 100;
						__m_saveOwner.Tick += new EventHandler(OnSaveOwner);
						__m_saveOwner.Start();
						return;
					}
				}
				// Loads the saved layout from app config (AutoSaveLayout is true here), then
				// raises LayoutLoad.
				RaiseLayoutLoad(EventArgs.Empty);
			}
			// On the delayed path this is skipped here and done by OnSaveOwner instead.
			RefreshLookAndFeel();
		}

		/// <summary>
		/// One-shot handler: the timer is stopped, unhooked and disposed before loading, so it
		/// never fires twice.
		/// </summary>
		private void OnSaveOwner(object sender, EventArgs e)
		{
			__m_saveOwner.Stop();
			__m_saveOwner.Tick -= new EventHandler(OnSaveOwner);
			__m_saveOwner.Dispose();
			__m_saveOwner = null;
			// Same load and refresh as the undelayed path of Form_Load.
			RaiseLayoutLoad(EventArgs.Empty);
			RefreshLookAndFeel();
		}

		/// <summary>
		/// Layout saving is tied to Closed, so a layout changed after the form closes is not saved.
		/// </summary>
		private void Form_Closed(object sender, EventArgs e)
		{
			RaiseLayoutSave(EventArgs.Empty);
			if(s_cholder == this)
				s_cholder = null;
		}

		/// <summary>
		/// Unhooks every owner event, including this one, and removes the map entry and the slave
		/// registration.
		/// </summary>
		private void Form_Disposed(object sender, EventArgs e)
		{
			this.DetachOwner();
			ClearCurrent();
		}

		private void Form_Activated(object sender, EventArgs e)
		{
			SetCurrent();
		}

		/// <summary>
		/// Nothing happens while a drop-down is open. With popups open, deactivation caused by
		/// clicking one of them is ignored. Otherwise all bars close and the active slot is
		/// cleared.
		/// </summary>
		private void Form_Deactivate(object sender, EventArgs e)
		{
			if(!PopupStack.Instance.HasOpenDropDown)
			{
				if(!PopupStack.Instance.IsEmpty)
				{
					// Control.MousePosition is in screen coordinates, which is what bar.HitTest
					// receives.
					Point p = Control.MousePosition;
					IEnumerator popups = PopupStack.Instance.GetPopupEnumerator();
					try
					{
						while(popups.MoveNext())
						{
							IBarHost bar = (IBarHost)popups.Current;
							// The mouse is over an open popup, so focus went there and the bars
							// stay open.
							if(bar.HitTest(p))
								return;
						}
					}
					finally
					{
						// Disposes the enumerator if it supports IDisposable, matching what a
						// foreach loop would do.
						IDisposable disposable = popups as IDisposable;
						if(disposable != null)
							disposable.Dispose();
					}
					CommandBarController.CloseAllBars(true);
				}
				// Also reached when no popups are open at all.
				s_cholder = null;
			}
		}

		/// <summary>
		/// Only a form that can take focus claims the active slot.
		/// </summary>
		private void Form_GotFocus(object sender, EventArgs e)
		{
			if(sender is Form && ((Control)sender).CanFocus)
				SetCurrent();
		}

		/// <summary>
		/// The native menu is dropped first, then the active slot is updated, and only then are the
		/// menus merged for the newly active child.
		/// </summary>
		private void Form_MdiChildActivate(object sender, EventArgs e)
		{
			EnableMdiMenu();
			SetCurrent();
			InstallMdiMenu();
		}

		/// <summary>
		/// Only commands that are also bar hosts, such as menus, refresh their colors here.
		/// </summary>
		private void Owner_OnSystemColorsChanged(object sender, EventArgs e)
		{
			foreach(CalviNix c in _commands)
			{
				if(c is IBarHost)
					((IBarHost)c).RefreshColors();
			}
		}

		private void Form_Layout(object sender, LayoutEventArgs e)
		{
		}

		/// <summary>
		/// Polls this holder's commands, then each slave's, recursively. This is how unregistered
		/// non-form holders get idle updates.
		/// </summary>
		void PerformIdle()
		{
			UpdateCommandStates();
			foreach(CalviNixHolder slave in _slaves)
				slave.PerformIdle();
		}

		/// <summary>
		/// Round-robin batches. With 250 commands and _idleCmdIndex at 0, calls poll 0-99, then
		/// 100-199, then 200-249 and 0-49. With 30 commands, each call polls all 30 once.
		/// </summary>
		internal void UpdateCommandStates()
		{
			// the holder is disabled or no commands to process
			if(!_stateUpdateOnIdle || _commands.Count == 0) return;

			// limit the state update to 100 commands at once
			int cnt = Math.Min(100, _commands.Count);
			// cnt never exceeds the collection size, so one call never polls a command twice.
			for(int i = 0; i < cnt; i ++)
			{
				// Checked before every read, so the index wraps and also survives commands removed
				// since the last call.
				if(_idleCmdIndex >= _commands.Count)
					_idleCmdIndex = 0;

				// _idleCmdIndex persists between calls, and that is where the next batch starts.
				CalviNix c = _commands[_idleCmdIndex++];
				c.StateQuery();
			}
		}

		/// <summary>
		/// Only clears the reference; the handler is removed in the ImageList setter and in
		/// Dispose.
		/// </summary>
		private void ImageList_Disposed (object sender, EventArgs e)
		{
			_imageList = null;
		}
		/// <summary>
		/// Merges two link lists into result in merge order. Links whose command is CalviNix.Empty
		/// are dropped. Add always appends a clone. Replace swaps out an earlier Replace or
		/// MergeItems entry with the same MergeOrder. MergeItems on two menus with the same
		/// MergeOrder merges their child links recursively. Only clones or newly built menus go
		/// into result, so the source lists keep their own link objects.
		/// </summary>
		private void InternMerge(IList result, IList links1, IList links2)
		{
			// links1 goes first, so at equal MergeOrder its entries come before those of links2,
			// and a later Replace can override an earlier one.
			ArrayList merged = new ArrayList(links1.Count + links2.Count);
			ArrayList groups = new ArrayList();
			
			merged.AddRange(links1);
			merged.AddRange(links2);

			for(int i = 0; i < merged.Count; i++)
			{
				CalviNixLink link = merged[i] as CalviNixLink;
				// Placeholder links are dropped and never reach the result.
				if(link.Command == CalviNix.Empty) continue;
				
				switch(link.MergeType)
				{
					case MenuMerge.Add:
					{
						// A clone keeps the source list's link object out of the result.
						CalviNixLink iLink = (CalviNixLink)link.Clone();
						groups.Add(iLink);
						break;
					}
					case MenuMerge.Replace: 
					{
						// Only the first earlier entry with the same MergeOrder whose type is
						// Replace or MergeItems is overwritten in place. Add entries with that
						// order are kept beside it.
						CalviNixLink iLink = (CalviNixLink)link.Clone();
						// Despite its name, this flag is true when an existing entry was replaced,
						// so no new entry is added.
						bool shouldBeAdded = false;
						// try to find existing one in the list
						for(int j = 0; j < groups.Count; j++)
						{
							CalviNixLink cLink = (CalviNixLink)groups[j];
							if(cLink.MergeOrder == link.MergeOrder)
							{
								if(cLink.MergeType == MenuMerge.Replace || cLink.MergeType == MenuMerge.MergeItems)
								{
									// ok let's replace the command
									iLink.MergeOrder = cLink.MergeOrder;
									// Example: links1 has File (MergeItems, order 0) and links2
									// has Open (Replace, order 0). The File slot now holds a clone
									// of Open.
									groups[j] = iLink;
									shouldBeAdded = true;
									break; // --> exit loop
								}
							}
						}
						if(shouldBeAdded) continue;
						groups.Add(iLink);
						break;
					}
					case MenuMerge.MergeItems:
					{
						// A MergeItems link whose command is not a menu is handled exactly like
						// Replace.
						if((link.Command is CalviNixMenu) == false)
						{
							goto case MenuMerge.Replace;
						}

						// merging command menu items
						// try to find existing one in the list
						bool shouldBeAdded = false;

						for(int j = 0; j < groups.Count; j++)
						{
							CalviNixLink cLink = (CalviNixLink)groups[j];
							// Only earlier menu entries with the same MergeOrder are candidates.
							if((cLink.Command is CalviNixMenu) == false) continue;
							if(cLink.MergeOrder != link.MergeOrder) continue;
							if(cLink.MergeType == MenuMerge.MergeItems)
							{
								// The earlier entry is already a clone in groups, so swapping its
								// command leaves the source links untouched.
								CalviNixMenu mergedMenu = new CalviNixMenu();
								// Recursion merges the two menus' child links with the same rules.
								// The earlier menu's children come first.
								InternMerge(mergedMenu.CommandLinks, ((CalviNixMenu)cLink.Command).CommandLinks, ((CalviNixMenu)link.Command).CommandLinks);
								// The merged menu's own properties are taken from the later link's
								// command through AssignFrom.
								mergedMenu.AssignFrom(link.Command);
								
								cLink.Command = mergedMenu;
								shouldBeAdded = true;
								break;
							}
							// An earlier Replace entry is swapped for a clone of this MergeItems
							// link rather than merged with it.
							if(cLink.MergeType == MenuMerge.Replace)
							{
								CalviNixLink iLink = (CalviNixLink)link.Clone();
								iLink.MergeOrder = cLink.MergeOrder;
								groups[j] = iLink;
								shouldBeAdded = true;
								break;
							}
						}
						if(!shouldBeAdded) 
						{
							// With no matching entry the link is appended as a clone, as with Add.
							goto case MenuMerge.Add;
						}
						break;
					}
				}
			}

			// sort items by mergeOrder
			groupComparer.linkOrder = groups;
			// The comparer is static, so linkOrder points at groups only for this sort. The
			// recursive merge above has already finished its own sort and reset it.
			groups.Sort(groupComparer);
			// Clearing linkOrder drops the comparer's reference to groups once the sort is done.
			groupComparer.linkOrder = null;
			
			// Appended without clearing, so whatever result already holds stays in front.
			foreach(object o in groups)
				result.Add(o);
		}

		#endregion

		//--------------------------------------------------------------------------
		// Control extensions
		//--------------------------------------------------------------------------
		#region Control Extensions
		
		#region ContextMenuItem

		bool IExtenderProvider.CanExtend(object item)
		{
			// Any control can get the two extender properties except commands, links and holders
			// themselves.
			if(item is Control && !(item is CalviNix)
				&& !(item is CalviNixLink) 
				&& !(item is CalviNixHolder))
			{
				return true;
			}
			return false;
		}

		/// <summary>Determines the context menu (of the type C1ContextMenu) associated with the control.</summary>
		[C1Description("CalviNixHolder.C1ContextMenu", "Determines the context menu (of the type C1ContextMenu) associated with the control.")]
		public C1ContextMenu GetC1ContextMenu(Control control)
		{
			// Reads only this holder's map; FindContextMenu also searches slaves.
			C1ContextMenu cm = _map_ContextMenu[control] as C1ContextMenu;
			return cm;
		}

		/// <summary>
		/// Assigning null removes the mapping instead of storing null.
		/// </summary>
		public void SetC1ContextMenu(Control control, C1ContextMenu value)
		{
			if(value == null) 
				_map_ContextMenu.Remove(control);
			else
				_map_ContextMenu[control] = value;
		}

		/// <summary>
		/// Designer name pattern for the extender property: a value is serialized only for controls
		/// that have a mapping.
		/// </summary>
		protected bool ShouldSerializeC1ContextMenu(Control control)
		{
			return _map_ContextMenu.Contains(control);
		}

		/// <summary>
		/// Removes the mapping if present, with the same effect as assigning null.
		/// </summary>
		protected void ResetC1ContextMenu(Control control)
		{
			if(_map_ContextMenu.Contains(control))
				_map_ContextMenu.Remove(control);
		}

		/// <summary>
		/// This holder's map is searched first, then each slave recursively in the order _slaves
		/// enumerates.
		/// </summary>
		private C1ContextMenu FindContextMenu(Control control)
		{
			C1ContextMenu cm = _map_ContextMenu[control] as C1ContextMenu;
			if(cm != null) return cm;

			foreach(CalviNixHolder s in _slaves)
			{
				cm = s.FindContextMenu(control);
				if(cm != null) 
					return cm;
			}
			return null;
		}

		/// <summary>
		/// Walks from ctrl up through its parents, and the first control with a mapped menu wins.
		/// Example: a text box inside a panel that has a menu shows the panel's menu.
		/// </summary>
		internal bool ShowContextMenuFor(Control ctrl, Point pt)
		{
			C1ContextMenu cm = null;
			// probe to find control
			for(Control c = ctrl; c != null; c = c.Parent)
			{
				cm = FindContextMenu(c);
				if(cm != null) break;
			}

			// Returns false so the caller can fall back to its own handling.
			if(cm == null) return false;

			// Mouse capture is released and focus moved to ctrl before the menu opens. The point
			// is passed on as given.
			ctrl.Capture = false;
			if(!ctrl.Focused)
				ctrl.Focus();
			cm.ShowContextMenu(ctrl, pt);
			return true;
		}

		/// <summary>
		/// On a right-button press, shows the menu mapped directly to the sender at the click
		/// point. Ancestors and slaves are not searched.
		/// </summary>
		private void ControlMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				// handle automatic context menu
				C1ContextMenu cm = _map_ContextMenu[sender] as C1ContextMenu;
				if(cm == null)  return;

				Control control = sender as Control;
				if(control == null) return;

				// The mouse event's X and Y are passed through unchanged.
				cm.ShowContextMenu(control, new Point(e.X, e.Y));
			}
		}
		#endregion
		
		#region Command item

		/// <summary>Determines the command (of the type CalviNix or inherited) invoked when the control's default (or, if there is none, Click) event fires.</summary>
		[C1Description("CalviNixHolder.CalviNix", "Determines the command (of the type CalviNix or inherited) invoked when the control's default (or, if there is none, Click) event fires.")]
		public CalviNix GetCalviNix(Control control)
		{
			// Reads only this holder's map.
			return _map_Command[control] as CalviNix;
		}

		/// <summary>
		/// Binds a command to the control's default event. A null control is ignored, a null
		/// command unbinds, and a control without that event throws.
		/// </summary>
		public void SetCalviNix(Control control, CalviNix value)
		{
			if(control == null) return;

			// Click is used when the control type declares no DefaultEventAttribute. Example: a
			// control whose type declares DefaultEvent("CheckedChanged") invokes its command when
			// its check state changes.
			string ev = "Click";
			Type type = control.GetType();
			object[] attrs = type.GetCustomAttributes(typeof(DefaultEventAttribute), true);
			if(attrs.Length > 0)
			{
				DefaultEventAttribute attr = attrs[0] as DefaultEventAttribute;
				if(attr != null)
					ev = attr.Name;
			}
			EventInfo ei = type.GetEvent(ev);
			// Only a public bool property named Checked counts; controls without it take no part
			// in check syncing.
			PropertyInfo pi = type.GetProperty("Checked", typeof(bool));

			if(ei == null)
				throw new CalviNixException(UiStrings.ExtenderPropertyTargetError);

			// The handlers of the command mapped so far are removed first, whether value is null
			// or a new command.
			CalviNix old = GetCalviNix(control);
			if(old != null && !DesignMode)
			{
				// A new delegate for the same instance method compares equal to the one added
				// earlier, so this removes the handler that was added.
				ei.RemoveEventHandler(control, new EventHandler(ControlEventFire));
				old.VisibleChanged -= new EventHandler(CommandVisibleChanged);
				old.EnabledChanged -= new EventHandler(CommandEnabledChanged);
				if(pi != null)
				{
					old.CheckedChanged -= new CheckedChangedEventHandler(CommandCheckedChanged);
				}
			}

			// Setting null unbinds.
			if(value == null)
			{
				// Removing only when something was mapped leaves the map unchanged for unmapped
				// controls.
				if(old != null)
					_map_Command.Remove(control);
			}
			else
			{
				// At design time only the map changes, so the designer can serialize it without
				// any run-time wiring.
				_map_Command[control] = value;
				if(!DesignMode)
				{
					// The control takes the command's Visible, Enabled and Checked state before
					// handlers are attached, so it starts in sync.
					control.Visible = value.Visible;
					control.Enabled = value.Enabled;
					if(pi != null)
					{
						pi.SetValue(control, value.Checked, null);
						value.CheckedChanged += new CheckedChangedEventHandler(CommandCheckedChanged);
					}
					// Each control forwards its default event to ControlEventFire, which looks the
					// command up again at fire time.
					ei.AddEventHandler(control, new EventHandler(ControlEventFire));
					value.VisibleChanged += new EventHandler(CommandVisibleChanged);
					value.EnabledChanged += new EventHandler(CommandEnabledChanged);
				}
			}
		}

		/// <summary>
		/// The command extender property is serialized only for mapped controls.
		/// </summary>
		protected bool ShouldSerializeCalviNix(Control control)
		{
			return _map_Command.Contains(control);
		}

		protected void ResetCalviNix(Control control)
		{
			if(_map_Command.Contains(control))
				_map_Command.Remove(control);
		}

		/// <summary>
		/// Returns null for a null control; otherwise searches this holder's map first, then each
		/// slave recursively.
		/// </summary>
		private CalviNix FindCommand(Control control)
		{
			if(control == null) return null;

			CalviNix cmd = GetCalviNix(control);
			if(cmd != null) return cmd;

			foreach(CalviNixHolder s in _slaves)
			{
				cmd = s.FindCommand(control);
				if(cmd != null) 
					return cmd;
			}
			return null;
		}

		/// <summary>
		/// Ignored while CommandCheckedChanged is writing Checked values, because that write can
		/// raise the very event mapped here and would invoke the command again.
		/// </summary>
		private void ControlEventFire(object sender, EventArgs e)
		{
			if(_isUpdateStateFlag) return;
			CalviNix c = FindCommand(sender as Control);
			if(c != null)
			{
				// The command runs with ClickSourceEnum.External and a context holding the sender
				// and Point.Empty.
				c.Invoke(new C1.Win.CalviNix.ClickEventArgs(ClickSourceEnum.External, null, new ContextInfo(sender as Control, Point.Empty)));
			}
		}

		/// <summary>
		/// Every control mapped to the sending command gets the new Visible value; other controls
		/// are compared and left alone.
		/// </summary>
		private void CommandVisibleChanged(object sender, EventArgs e)
		{
			CalviNix command;
			foreach(Control c in _map_Command.Keys)
			{
				command = GetCalviNix(c);
				if(command == sender)
				{
					c.Visible = command.Visible;
				}
			}
		}

		private void CommandEnabledChanged(object sender, EventArgs e)
		{
			CalviNix command;
			foreach(Control c in _map_Command.Keys)
			{
				command = GetCalviNix(c);
				if(command == sender)
				{
					c.Enabled = command.Enabled;
				}
			}
		}
		/// <summary>
		/// The flag stops the nested change events raised by the writes below from starting another
		/// pass.
		/// </summary>
		private void CommandCheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			if(_isUpdateStateFlag) return;
			_isUpdateStateFlag = true;
			foreach(Control c in _map_Command.Keys)
			{
				// Each control with a bool Checked property gets the Checked value of its own
				// mapped command.
				PropertyInfo pi = c.GetType().GetProperty("Checked", typeof(bool));
				if(pi != null)
				{
					CalviNix cmd = GetCalviNix(c);
					pi.SetValue(c, cmd.Checked, null);
				}
			}
			// Cleared only after the loop, so reentrant events stay suppressed for the whole pass.
			_isUpdateStateFlag = false;
		}
		#endregion

		#endregion

		//--------------------------------------------------------------------------
		// public properties and methods
		//--------------------------------------------------------------------------
		#region public properties and methods

		/// <summary>Sets the associated parent control/form.</summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public System.Windows.Forms.Control Owner
		{
			// The setter always detaches first, so assigning the same control again leaves one set
			// of handlers, not two.
			get
			{
				return _owner;
			}
			set
			{
				// Detaching also removes the old owner's map entry before the new owner is
				// registered.
				DetachOwner();
				AttachToParent(value);
			}
		}

		/// <summary>Gets the collection of commands.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.Commands", "Gets the collection of commands.")]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public CalviNixs Commands { get{return _commands;}}

		/// <remarks>This property is only meant for CalviNixHolderDesigner and should not be used by the user.</remarks>
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1MainMenu MainMenu { get{return _mainMenu;}}
		
		/// <summary>Gets or sets the image list for command images.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.ImageList", "Gets or sets the image list for command images.")]
		[DefaultValue(null)]
		public System.Windows.Forms.ImageList ImageList
		{
			// Assigning the same list returns early. Otherwise the Disposed callback moves from
			// the old list to the new one.
			get{return _imageList;}
			set
			{
				if(_imageList == value) 
					return;
				// One delegate serves both the removal from the old list and the addition to the
				// new one.
				EventHandler h = new EventHandler(ImageList_Disposed);
				if(_imageList != null)
					_imageList.Disposed -= h;
				_imageList = value;
				if(_imageList != null)
					_imageList.Disposed += h;
			}
		}

		/// <summary>Gets or sets the transparent color for images not in image list.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.ImageTransparentColor", "Gets or sets the transparent color for images not in image list.")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color ImageTransparentColor
		{
			// With an image list, the list's TransparentColor is reported. The field is kept as
			// well, so the value survives removing the list.
			get
			{
				if(_imageList == null)
					return _imageTransparentColor;
				return _imageList.TransparentColor;
			}
			set
			{
				// Compared with the effective value, so setting the list's current color is a
				// no-op.
				if(value != ImageTransparentColor)
				{
					// Color.Empty is stored as Color.Transparent, which is also the value
					// ShouldSerialize treats as default.
					if(value == Color.Empty) 
						value = Color.Transparent;
					_imageTransparentColor = value;
					if(_imageList != null)
					{
						// At design time the change goes through the property descriptor, so the
						// designer records it on the image list component.
						if(DesignMode) 
							TypeDescriptor.GetProperties(_imageList)["TransparentColor"].SetValue(_imageList, value);
						else
							_imageList.TransparentColor = value;
					}
				}
			}
		}
		/// <summary>
		/// Decided by the stored field, not by the image list's color.
		/// </summary>
		protected bool ShouldSerializeImageTransparentColor()
		{
			return _imageTransparentColor != Color.Transparent;
		}

		/// <summary>Gets or sets the toolbars layout; To enable automatic layout persistence, add this property to dynamic properties.</summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixHolder.Layout", "Gets or sets the toolbars layout; To enable automatic layout persistence, add this property to dynamic properties.")]
		[DefaultValue("")]
		public string Layout 
		{
			// At design time this returns empty, so no layout is written to designer code. At run
			// time it returns the live layout, not the stored one.
			get
			{
				if(DesignMode)
				{
					return string.Empty;
				}
				return _workspace.ToString();
			}
			set
			{
				// Null is treated as an empty string.
				string str = (value == null) ? string.Empty : value;
				// Compared with the last stored layout, not the live one, so assigning the same
				// string again does not reapply it after the user changed the layout.
				if(str == _runtimeLayout) return;
				_runtimeLayout = str;
				// During initialization the value is only stored; EndInit applies it.
				if(!_isInitializing && !DesignMode)
				{
					_workspace.Updated = false;
					_workspace.SetLayout(_runtimeLayout);
				}
			}
		}
		
		/// <summary>Gets or sets a string for default layout, that should be applyed on resetting (automatically internal).</summary>
		internal string DefaultLayout
		{
			// Set from the live layout at handle creation and by SaveDefaultLayout; LayoutReset
			// and ResetToolbar apply it.
			get{return _runtimeDefaultLayout;}
			set
			{
				_runtimeDefaultLayout  = value;
			}
		}
		
		/// <summary>Gets or sets a name of layout dynamic key in application config file</summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixHolder.LayoutKeyName", "Gets or sets a name of layout dynamic key in application config file")]
		[DefaultValue("")]
		[Browsable(false)]
		public string LayoutKeyName
		{
			// The getter turns a null field into an empty string, and the setter stores null as
			// empty.
			get
			{
				// Form_Load and the config methods read the field directly and rely on it never
				// being null.
				if(_runtimeLayoutKeyName == null) _runtimeLayoutKeyName = string.Empty;
				return _runtimeLayoutKeyName;
			}
			set
			{
				if(_runtimeLayoutKeyName != value)
				{
					_runtimeLayoutKeyName = (value == null) ? string.Empty : value;
				}
			}
		}

		/// <summary>Gets or sets the value indicating whether to automatically save the toolbars layout (for this to work, Layout must be added to dynamic properties).</summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixHolder.AutoSaveLayout", "Gets or sets the value indicating whether to automatically save the toolbars layout (for this to work, Layout must be added to dynamic properties).")]
		[DefaultValue(true)]
		public   bool AutoSaveLayout
		{
			// Controls whether RaiseLayoutLoad and RaiseLayoutSave read and write the app config,
			// and whether Form_Load loads a layout at all.
			get{return _runtimeAutoSave;}
			set{_runtimeAutoSave = value;}
		}

		/// <summary>Gets or sets the value indicating whether to update commands' status when idle.</summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixHolder.StateUpdateOnIdle", "Gets or sets the value indicating whether to update commands' status when idle.")]
		[DefaultValue(true)]
		public bool StateUpdateOnIdle
		{
			// When false, UpdateCommandStates returns without polling. Slaves still follow their
			// own setting.
			get { return _stateUpdateOnIdle; }
			set { _stateUpdateOnIdle = value; }
		}

		/// <summary>Draw smooth images for currently unselected items.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.SmoothImages", "Draw smooth images for currently unselected items.")]
		[DefaultValue(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public bool SmoothImages
		{
			// A change re-lays out every bar holding a link of any command, so images are
			// regenerated with the new setting.
			get{return _smoothImages;}
			set
			{
				// Equal values return before any layout work.
				if(value == _smoothImages) return;
				_smoothImages = value;

				// generate correct images
				try 
				{
					// Each link's bounds are passed to its owner bar's Layout.
					foreach(CalviNix c in Commands)
					{
						foreach(CalviNixLink link in c.LinkStack)
						{
							if(link.OwnerBar != null) 
								link.OwnerBar.Layout(link.Bounds);
						}
					}
				} 
				catch
				{
					// if catched than do nothing - command is not in editing mode, and exception can be ignored.	
				}
			}
		}

		/// <summary>Gets or sets look and feel style of all bars.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.LookAndFeel", "Gets or sets look and feel style of all bars.")]
		[DefaultValue(LookAndFeelEnum.OfficeXP) ]
		[EditorBrowsable (EditorBrowsableState.Always)]
		public LookAndFeelEnum  LookAndFeel 
		{
			// A change rebuilds the renderer, raises LookAndFeelChanged and is pushed to every
			// slave. The equality check ends the recursion where a slave already matches.
			get{return _look;}
			set
			{
				if(value != _look)
				{
					_look = value;
					// The renderer must be rebuilt before the event, so handlers see the new
					// painter.
					RebuildPainter();
					OnLookAndFeelChanged(EventArgs.Empty);
					// Each slave's own setter pushes the value on to its slaves.
					foreach(CalviNixHolder slave in _slaves)
						slave.LookAndFeel = value;
				}
			}
		}

		/// <summary>Gets the array of user interface strings.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.UIStrings", "Gets the array of user interface strings.")]
		[Localizable(true), Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public App.Util.UIStrings UIStrings { get{return _uis;}}
		/// <summary>
		/// Serialization and reset are handed to the UIStrings object itself.
		/// </summary>
		protected bool ShouldSerializeUIStrings()
		{
			bool f = _uis.ShouldSerialize();
			return f;
		}
		protected void ResetUIStrings()
		{
			_uis.Reset();
		}
        
		/// <summary>Gets or sets the class name of the Customizer form.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.CustomizerFormClassName", "Gets or sets the class name of the Customizer form.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(CustomizerFormDropDownEditor), typeof(UITypeEditor))]
		public string CustomizerFormClassName
		{
			// Null, empty and the built-in C1CustomizerForm name all read back as that built-in
			// name and are not serialized. Reset stores empty, which reads back the same way.
			get
			{
				if(!ShouldSerializeCustomizerFormClassName())
					return typeof(C1CustomizerForm).FullName;
				return _uis_customizerFormClassName;
			}
			set
			{
				_uis_customizerFormClassName = value;
			}
		}
		/// <summary>
		/// Designer pattern: a value is written only when it names a form other than the built-in
		/// one.
		/// </summary>
		protected bool ShouldSerializeCustomizerFormClassName()
		{
			if(_uis_customizerFormClassName == null)
				return false;
			if(_uis_customizerFormClassName.Length == 0)
				return false;
			if (_uis_customizerFormClassName == typeof(C1CustomizerForm).FullName) 
				return false;
			return true;
		}
		/// <summary>
		/// Empty is the reset state; the getter then reports the default type name.
		/// </summary>
		protected void ResetCustomizerFormClassName()
		{
			_uis_customizerFormClassName = string.Empty;
		}

		/// <summary>Gets or sets the class name of the Customizer's new toolbar dialog form.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.NewToolbarFormClassName", "Gets or sets the class name of the Customizer's new toolbar dialog form.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(NewToolbarFormDropDownEditor), typeof(UITypeEditor))]
		public string NewToolbarFormClassName
		{
			// Same pattern as CustomizerFormClassName, with C1NewToolbarForm as the default.
			get
			{
				if(!ShouldSerializeNewToolbarFormClassName())
					return typeof(C1NewToolbarForm).FullName;
				return _uis_newToolbarFormClassName;
			}
			set
			{
				_uis_newToolbarFormClassName = value;
			}
		}
		protected bool ShouldSerializeNewToolbarFormClassName()
		{
			if(_uis_newToolbarFormClassName == null)
				return false;
			if(_uis_newToolbarFormClassName.Length == 0)
				return false;
			if (_uis_newToolbarFormClassName == typeof(C1NewToolbarForm).FullName)
				return false;
			return true;
		}
		protected void ResetNewToolbarFormClassName()
		{
			_uis_newToolbarFormClassName = string.Empty;
		}

		/// <summary>Gets or sets the class name of the MDI child selection dialog form.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.SelectMdiChildFormClassName", "Gets or sets the class name of the MDI child selection dialog form.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(SelectMdiChildFormDropDownEditor), typeof(UITypeEditor))]
		public string SelectMdiChildFormClassName
		{
			// Same pattern again, with C1SelectMdiChildForm as the default.
			get
			{
				if(!ShouldSerializeSelectMdiChildFormClassName())
					return typeof(C1SelectMdiChildForm).FullName;
				return _uis_selectMdiChildFormClassName;
			}
			set
			{
				_uis_selectMdiChildFormClassName = value;
			}
		}
		protected bool ShouldSerializeSelectMdiChildFormClassName()
		{
			if(_uis_selectMdiChildFormClassName == null)
				return false;
			if(_uis_selectMdiChildFormClassName.Length == 0)
				return false;
			if (_uis_selectMdiChildFormClassName == typeof(C1SelectMdiChildForm).FullName) 
				return false;
			return true;
		}
		protected void ResetSelectMdiChildFormClassName()
		{
			_uis_selectMdiChildFormClassName = string.Empty;
		}
		
		/// <summary>Gets or sets the class name of the command painter.</summary>
		[C1Category("Appearance")]
		[C1Description("CalviNixHolder.CommandPaintClassName", "Gets or sets the class name of the command painter.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(CommandPaintClassDropDownEditor), typeof(UITypeEditor))]
		internal string CommandPaintClassName
		{
			// Empty when unset. Both the setter and reset rebuild the renderer at once.
			get
			{
				if(!ShouldSerializeCommandPaintClassName())
					return string.Empty;
				return _commandPaintClassName;
			}
			set
			{
				_commandPaintClassName = value;
				RebuildPainter();
			}
		}

		/// <summary>
		/// Any non-empty name is serialized; there is no built-in default name to compare with.
		/// </summary>
		protected bool ShouldSerializeCommandPaintClassName()
		{
			if(_commandPaintClassName == null)
				return false;
			return (_commandPaintClassName.Length > 0);
		}

		/// <summary>
		/// Reset also rebuilds the renderer, as the setter does.
		/// </summary>
		protected void ResetCommandPaintClassName()
		{
			_commandPaintClassName = string.Empty;
			RebuildPainter();
		}

		/// <summary>Gets or sets the value indicating how many times the app must be run before rarely used menu items start hiding.</summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixHolder.RecentLinksRunCount", "Gets or sets the value indicating how many times the app must be run before rarely used menu items start hiding.")]
		[DefaultValue(5)]
		public int RecentLinksRunCount
		{
			// Accepts 0 through 100 and throws for anything else. The change event fires even when
			// the value is unchanged.
			get{return _recentRunLimit;}
			set
			{
				// Example: 0 and 100 are accepted, and 101 throws ArgumentOutOfRangeException.
				if(value >= 0 && value <= 100)
				{
					_recentRunLimit = value;
					OnRecentLinksRunCountChanged(EventArgs.Empty);
				}
				else
				{
					throw new ArgumentOutOfRangeException("RecentLinksRunCount");
				}
			}
		}

		/// <summary>Gets or sets the threshold (in percent) for an item to be considered rarely used. The higher the value, the more items are hidden.</summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[C1Category("Behavior")]
		[C1Description("CalviNixHolder.RecentLinksThreshold", "Gets or sets the threshold (in percent) for an item to be considered rarely used. The higher the value, the more items are hidden.")]
		[DefaultValue(0)]
		public int RecentLinksThreshold
		{
			// Same range rule and event behavior as RecentLinksRunCount.
			get{return _recentUserThreshold;}
			set
			{
				if(value >= 0 && value <= 100)
				{
					_recentUserThreshold = value;
					OnRecentLinksThresholdChanged(EventArgs.Empty);
				}
				else
				{
					throw new ArgumentOutOfRangeException("RecentLinksThreshold");
				}
			}
		}

		/// <summary>Gets or sets the delay (in seconds) for the mouse to hover over the parent menu item in order to show all rarely used item.</summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixHolder.ShowNonRecentLinksHoverDelay", "Gets or sets the delay (in seconds) for the mouse to hover over the parent menu item in order to show all rarely used item.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(3)]
		public int ShowNonRecentLinksHoverDelay
		{
			// Accepts 1 through 10. Outside that range it throws only at design time; at run time
			// the value is ignored and the previous one stays.
			get{return _recentAllHoverDelay;}
			set
			{
				// Example: assigning 0 at run time leaves the default of 3 in place without an
				// error.
				if(value > 0 && value <= 10)
				{
					_recentAllHoverDelay = value;
					OnShowNonRecentLinksHoverDelayChanged(EventArgs.Empty);
				}
				else
				{
					// Only the designer reports the bad value.
					if(DesignMode)
						throw new ArgumentOutOfRangeException("ShowNonRecentLinksHoverDelay");
				}
			}
		}

		/// <summary>Gets or sets the value indicating whether invisible menu and toolbar items are shown at design time.</summary>
		[C1Category("Layout")]
		[C1Description("CalviNixHolder.ShowInvisibleItems", "Gets or sets the value indicating whether invisible menu and toolbar items are shown at design time.")]
		[DefaultValue(true)]
		public bool ShowInvisibleItems
		{
			// The value is always stored. A design-time refresh runs only outside initialization.
			get{return _showInvisibleItems;}
			set
			{
				_showInvisibleItems = value;
				if(DesignMode && !_isInitializing)
					RefreshDesignAppearance();
			}
		}
		#endregion

		//--------------------------------------------------------------------------
		// public methods
		//--------------------------------------------------------------------------
		#region public methods
		
		private CalviNix FindShortcutCommand(Shortcut shortcut)
		{
			// This holder's table is used only if its command is enabled; otherwise the slaves are
			// searched. Example: a disabled Ctrl+S command here lets an enabled Ctrl+S command in
			// a slave win.
			CalviNix cmd = _shortcuts[shortcut] as CalviNix;
			if(cmd != null && cmd.Enabled)
				return cmd;
			
			// Slaves are searched recursively in the order _slaves enumerates, and the first
			// enabled match is returned.
			foreach(CalviNixHolder s in _slaves)
			{
				cmd = s.FindShortcutCommand(shortcut);
				if(cmd != null && cmd.Enabled)
					return cmd;
			}
			return null;
		}

		/// <summary>
		/// Finds an enabled command with the given shortcut in this holder or its slave holders.
		/// </summary>
		public CalviNix FindCommand(Shortcut shortcut)
		{
			// Public entry point for shortcut lookup; it never returns a disabled command.
			return FindShortcutCommand(shortcut);
		}
		
        /// <summary>
		/// Creates a new command and adds it to Commands collection.  
		/// </summary>
		public CalviNix CreateCommand()
		{
			// Creates the command and adds it to this holder's collection.
			CalviNix c = new CalviNix();
			this.Commands.Add(c);
			return c;
		}

		/// <summary>
		/// Creates a new command of the specified type and adds it to
		/// Commands collection.  
		/// </summary>
		public CalviNix CreateCommand(Type commandType)
		{
			// Activator.CreateInstance needs a public parameterless constructor on the given type.
			CalviNix c = Activator.CreateInstance(commandType) as CalviNix;
			this.Commands.Add(c);
			return c;
		}


		/// <summary>
		/// A new CustomizationManager is created for each call.
		/// </summary>
		public void Customize()
		{
			CustomizationManager ce = new CustomizationManager();
			ce.ShowCustomizer(this);
		}

		/// <summary>
		/// The instance overload always restores result's snapshot first.
		/// </summary>
		public void MergeCommandLinks(CalviNixLinks result, CalviNixLinks links1, CalviNixLinks links2)
		{
			MergeCommandLinks(result, links1, links2, true);
		}

		/// <summary>
		/// Runs only when the result's host resolves to a holder that has an owner. The owner's
		/// layout is suspended while the merge runs; it may be a form or a user control.
		/// </summary>
		public static void MergeCommandLinks(CalviNixLinks result, CalviNixLinks links1, CalviNixLinks links2, bool restore)
		{
			// The holder is found from the bar that hosts result. A bar with no holder, or a
			// holder without an owner, makes this a no-op.
			CalviNixHolder cholder = CalviNixHolder.GetHolderFor(result.Host);
			if(cholder == null || cholder.Owner == null)
				return;
			Control form = cholder.Owner;

			// Restoring first makes the merge start from result's own links rather than from an
			// earlier merge.
			if(restore)
				result.RestoreSnapshot(true);

			// The merge runs when registering either source returns true.
			bool shouldMerge = result.RegisterMergeSource(links1);
			// The | does not short-circuit, so links2 is registered even when links1's
			// registration returns true.
			shouldMerge		 = shouldMerge | result.RegisterMergeSource(links2);

			// Layout is suspended on the owner while all three lists are in update mode, so the
			// swap happens in one pass.
			if(shouldMerge)
			{	
				form.SuspendLayout();

				result.BeginUpdate();
				links1.BeginUpdate();
				links2.BeginUpdate();
				// The snapshot is taken before the merge, so a later unmerge can restore result's
				// own links.
				result.TakeSnapshot();

				// A temporary list receives the merge, so result is read intact until it is
				// cleared.
				CommandLinkList merger = new CommandLinkList(null);

				// internal merge - source menus are to be disposed or restored next step
				cholder.InternMerge(merger, links1, links2);		
				// The merged links replace the result's contents in place. The cast relies on
				// CalviNixLinks being an ArrayList.
				result.Clear();
				((ArrayList)result).AddRange (merger);

				// Updates end in the reverse order they began, and layout resumes last.
				links2.EndUpdate();
				links1.EndUpdate();
				result.EndUpdate();
				form.ResumeLayout();
			}
		}

		/// <summary>
		/// Puts result back to its snapshot and restores its commands inside one update block.
		/// </summary>
		public void UnmergeCommandLinks(CalviNixLinks result)
		{
			result.BeginUpdate();
			result.RestoreSnapshot(true);

			result.RestoreCommands();
			result.EndUpdate();
		}

		/// <summary>
		/// Removes the two sources and restores result, then merges any sources still registered on
		/// result back in.
		/// </summary>
		public void UnmergeCommandLinks(CalviNixLinks result, CalviNixLinks links1, CalviNixLinks links2)
		{
			result.BeginUpdate();
			result.UnregisterMergeSource(links1);
			result.UnregisterMergeSource(links2);
			// Restores result from its snapshot, with false passed as the flag.
			result.RestoreSnapshot(false);

			// Restores the commands of the first source list.
			links1.RestoreCommands();
			
			links2.BeginUpdate();
			// The second source's host has its visible links cleared before restoring and
			// recalculated afterwards.
			links2.Host.VisibleLinks.ClearRaw();
			links2.RestoreCommands();
			links2.EndUpdate();

			links2.Host.VisibleLinks.RecalculateLinks();
			// Merges the sources still registered on result back in before its update block ends.
			result.MergeRegisteredSources();

			result.EndUpdate();
		}

		#endregion 

		//--------------------------------------------------------------------------
		// Events
		//--------------------------------------------------------------------------
		#region Events

		/// <summary>Occurs when layout string must be loaded from app config file.</summary>
		[C1Description("CalviNixHolder.LayoutLoad", "Occurs when layout string must be loaded from app config file.")]
		public event System.EventHandler LayoutLoad
		{
			// The public events below use explicit accessors over private event fields. Each is
			// raised by a null-checked call in the matching On or Raise method.
			add{_OnLayoutLoad_EventHandler += value;}
			remove{_OnLayoutLoad_EventHandler -= value;}
		}
		/// <summary>Occurs when layout string must be saved in app config file.</summary>
		[C1Description("CalviNixHolder.LayoutSave", "Occurs when layout string must be saved in app config file.")]
		public event System.EventHandler LayoutSave
		{
			add{_OnLayoutSave_EventHandler += value;}
			remove{_OnLayoutSave_EventHandler -= value;}
		}
		
		/// <summary>Occurs when customization mode starts.</summary>
		[C1Description("CalviNixHolder.CustomizationStarted", "Occurs when customization mode starts.")]
		public event System.EventHandler CustomizationStarted
		{
			add{m_CustomizationStartedEvent += value;}
			remove{m_CustomizationStartedEvent -= value;}
		}

		/// <summary>Occurs when customization mode finishes.</summary>
		[C1Description("CalviNixHolder.CustomizationFinished", "Occurs when customization mode finishes.")]
		public event System.EventHandler CustomizationFinished
		{
			add{m_CustomizationFinishedEvent += value;}
			remove{m_CustomizationFinishedEvent -= value;}
		}

		/// <summary>Occurs when a new toolbar is added or a hidden toolbar becomes visible during customization.</summary>
		[C1Description("CalviNixHolder.CustomizeToolBarAdded", "Occurs when a new toolbar is added or a hidden toolbar becomes visible during customization.")]
		public event CustomizeToolBarEventHandler CustomizeToolBarAdded
		{
			add{m_CustomizeToolBarAddedEvent += value;}
			remove{m_CustomizeToolBarAddedEvent -= value;}
		}

		/// <summary>Occurs when a visible toolbar is hidden during customization.</summary>
		[C1Description("CalviNixHolder.CustomizeToolBarRemoved", "Occurs when a visible toolbar is hidden during customization.")]
		public event CustomizeToolBarEventHandler CustomizeToolBarRemoved
		{
			add{m_CustomizeToolBarRemovedEvent += value;}
			remove{m_CustomizeToolBarRemovedEvent -= value;}
		}

		/// <summary>Occurs when a new command link is added to an existing toolbar during customization.</summary>
		[C1Description("CalviNixHolder.CustomizeLinkAdded", "Occurs when a new command link is added to an existing toolbar during customization.")]
		public event CustomizeLinkEventHandler CustomizeLinkAdded
		{
			add{m_CustomizeLinkAddedEvent += value;}
			remove{m_CustomizeLinkAddedEvent -= value;}
		}

		/// <summary>Occurs when a command link is removed from a toolbar during customization.</summary>
		[C1Description("CalviNixHolder.CustomizeLinkRemoved", "Occurs when a command link is removed from a toolbar during customization.")]
		public event CustomizeLinkEventHandler CustomizeLinkRemoved
		{
			add{m_CustomizeLinkRemovedEvent += value;}
			remove{m_CustomizeLinkRemovedEvent -= value;}
		}

		/// <summary>Occurs when the command is invoked by the user.</summary>
		[C1Description("CalviNixHolder.CommandClick", "Occurs when the command is invoked by the user.")]
		public event CommandClickEventHandler CommandClick
		{
			add{m_CommandClickEvent += value;}
			remove{m_CommandClickEvent -= value;}
		}

		/// <summary>Occurs when the LookAndFeel property value changes.</summary>
		[C1Description("CalviNixHolder.LookAndFeelChanged", "Occurs when the LookAndFeel property value changes.")]
		public event EventHandler LookAndFeelChanged
		{
			add{m_LookAndFeelChangedEvent += value;}
			remove{m_LookAndFeelChangedEvent -= value;}
		}

		/// <summary>Occurs when the value of the RecentLinksRunCount property changes.</summary>
		[C1Description("CalviNixHolder.RecentLinksRunCountChanged", "Occurs when the value of the RecentLinksRunCount property changes.")]
		public event EventHandler RecentLinksRunCountChanged
		{
			add{m_RuntimeRunCountChangedEvent += value;}
			remove{m_RuntimeRunCountChangedEvent -= value;}
		}

		/// <summary>Occurs when the value of the RecentLinksThreshold property changes.</summary>
		[C1Description("CalviNixHolder.RecentLinksThresholdChanged", "Occurs when the value of the RecentLinksRunCount property changes.")]
		public event EventHandler RecentLinksThresholdChanged
		{
			add{m_RuntimeThresholdChangedEvent += value;}
			remove{m_RuntimeThresholdChangedEvent -= value;}
		}

		/// <summary>Occurs when the value of the ShowNonRecentLinksHoverDelay property changes.</summary>
		[C1Description("CalviNixHolder.ShowNonRecentLinksHoverDelayChanged", "Occurs when the value of the ShowNonRecentLinksHoverDelay property changes.")]
		public event EventHandler ShowNonRecentLinksHoverDelayChanged
		{
			add{m_RuntimeAllHoverDelayChangedEvent += value;}
			remove{m_RuntimeAllHoverDelayChangedEvent -= value;}
		}

		#region event raising methods
		/// <summary>
		/// Protected virtual raisers let a derived holder run code when these property changes
		/// happen, or suppress the events.
		/// </summary>
		protected virtual void OnLookAndFeelChanged(EventArgs e)
		{
			if(m_LookAndFeelChangedEvent != null) 
				m_LookAndFeelChangedEvent(this, e);
		}

		protected virtual void OnRecentLinksRunCountChanged(EventArgs e)
		{
			if(m_RuntimeRunCountChangedEvent != null)
				m_RuntimeRunCountChangedEvent(this, e);
		}
		protected virtual void OnRecentLinksThresholdChanged(EventArgs e)
		{
			if(m_RuntimeThresholdChangedEvent != null)
				m_RuntimeThresholdChangedEvent(this, e);
		}
		protected virtual void OnShowNonRecentLinksHoverDelayChanged(EventArgs e)
		{
			if(m_RuntimeAllHoverDelayChangedEvent != null)
				m_RuntimeAllHoverDelayChangedEvent(this, e);
		}

		/// <summary>
		/// Protected internal, so code elsewhere in the assembly can raise the customization events
		/// during a customization session.
		/// </summary>
		protected internal void OnCustomizationStarted(EventArgs e)
		{
			if(m_CustomizationStartedEvent != null)
				m_CustomizationStartedEvent(this, e);
		}

		protected internal void OnCustomizationFinished(EventArgs e)
		{
			if(m_CustomizationFinishedEvent != null)
				m_CustomizationFinishedEvent(this, e);
		}

		protected internal void OnCustomizeToolBarAdded(CustomizeToolBarEventArgs e)
		{
			if(m_CustomizeToolBarAddedEvent != null)
				m_CustomizeToolBarAddedEvent(this, e);
		}

		protected internal void OnCustomizeToolBarRemoved(CustomizeToolBarEventArgs e)
		{
			if(m_CustomizeToolBarRemovedEvent != null)
				m_CustomizeToolBarRemovedEvent(this, e);
		}

		protected internal void OnCustomizeLinkAdded(CustomizeLinkEventArgs e)
		{
			if(m_CustomizeLinkAddedEvent != null)
				m_CustomizeLinkAddedEvent(this, e);
		}

		protected internal void OnCustomizeLinkRemoved(CustomizeLinkEventArgs e)
		{
			if(m_CustomizeLinkRemovedEvent != null)
				m_CustomizeLinkRemovedEvent(this, e);
		}

		/// <summary>
		/// Internal raiser for CommandClick, raised on this holder.
		/// </summary>
		internal void RaiseCommandClick(CommandClickEventArgs e)
		{
			if(m_CommandClickEvent != null)
				m_CommandClickEvent(this, e);
		}

		#endregion event raising methods

		#endregion events

		//--------------------------------------------------------------------------
		// Internal stuff
		//--------------------------------------------------------------------------

		#region Commands mapping

		internal void RegisterShortcut(CalviNix command)
		{
			// Shortcut.None is never stored. A later command with the same shortcut replaces the
			// earlier mapping.
			if(command.Shortcut != Shortcut.None)
				_shortcuts[command.Shortcut] = command;
		}

		internal void UnregisterShortcut(CalviNix command)
		{
			// Removes whatever command is stored under this command's current shortcut, even if it
			// is a different command.
			_shortcuts.Remove(command.Shortcut);
		}

		/// <summary>
		/// The old key is removed before the command's current shortcut is registered, so a command
		/// never stays under two keys.
		/// </summary>
		internal void ChangeShortcut(CalviNix command, Shortcut oldShortcut)
		{
			// remove old mapping
			if(oldShortcut != Shortcut.None)
				_shortcuts.Remove(oldShortcut);

			// add new mapping
			RegisterShortcut(command);
		}
		#endregion

		#region
		/// <summary>
		/// Exposes the layout manager to other code in the assembly.
		/// </summary>
		internal LayoutManager Layouter
		{
			get {return _workspace;}
		}

		internal bool LayoutEnabled
		{
			get {return _layoutEnabled;}
			set {_layoutEnabled = value;}
		}
		internal Rectangle WorkingArea
		{
			get{return _screenRectangle;}
		}
		#endregion

		#region WorkSpace methods

		/// <summary>
		/// The old renderer is disposed and a new one built for the current look. Bars are
		/// refreshed only when initialization is finished and an owner exists.
		/// </summary>
		internal void RebuildPainter()
		{
			// Disposed before it is replaced, because nothing else keeps a reference to the old
			// one.
			_colors.Dispose();
			_colors = LinkRenderer.Create(_look, this);
			if(!_isInitializing && _owner != null)
				RefreshLookAndFeel();
		}

		/// <summary>
		/// For an MDI container, merges the active child's main menu into the parent's. The
		/// parent's original links are stashed in _childLinks and restored when the active child
		/// changes.
		/// </summary>
		private void InstallMdiMenu()
		{
			Form f = _owner as Form;
			// Only MDI container forms take part.
			if(f == null || !f.IsMdiContainer) return;
			// Repeated MdiChildActivate calls for the same child return at once.
			if(this._formMdiChild == f.ActiveMdiChild) return;
			CalviNixHolder child = null;
			// A child menu merges only if the child has a registered holder whose main menu exists
			// and reports CanMerge.
			bool hasChildMenu = f.ActiveMdiChild != null;
			if(hasChildMenu)
			{
				child = s_formHolderMap[f.ActiveMdiChild] as CalviNixHolder;
				hasChildMenu = child != null && child.MainMenu != null
					&& child.MainMenu.CanMerge;
			}

			// If the parent has no main menu, one is created just for merging and flagged, so it
			// is removed again once it ends up empty.
			if(this._mainMenu == null)
			{
				if(hasChildMenu)
				{
					this._mainMenu = new C1MainMenu();
					_owner.Controls.Add(this._mainMenu);
					((IBarHost)_mainMenu).Attach(this, f);
					_mdiMergeMenuCreated = true;
				}
			}
			if(this._mainMenu == null)
				return;

			_mainMenu.EnsureMoreMenu();
			_mainMenu.CommandLinks.BeginUpdate();
			Owner.SuspendLayout();
			// Undoes the previous child's merge: its resize handler is removed, its menu commands
			// are restored and the More menu is reinstalled.
			if(_formMdiChild != null)
			{
				_formMdiChild.Resize -= new EventHandler(OnFormResize);
				CalviNixHolder cmenu = s_formHolderMap[_formMdiChild] as CalviNixHolder;
				if(cmenu != null && cmenu.MainMenu != null)
				{
					cmenu.MainMenu.CommandLinks.RestoreCommands();
				}
				this._mainMenu.MoreMenuInstance.ReinstallMenu();
			}

			// orgLinks is the parent main menu's live link list, which is rewritten in place
			// below.
			CalviNixLinks orgLinks = this._mainMenu.CommandLinks;
			// Puts back the parent links saved before the previous merge, so the next merge starts
			// from the parent's own links.
			if(_childLinks != null)
			{
				orgLinks.Clear();
				((ArrayList)orgLinks).AddRange(_childLinks);
				orgLinks.RestoreCommands();
				_childLinks = null;
			}

			// ActiveMdiChild is null when the last child closes; then only the restore above takes
			// effect.
			this._formMdiChild = f.ActiveMdiChild;
			if(this._formMdiChild != null)
			{
				// Records the parent's own links before the merge overwrites them.
				_childLinks = new CommandLinkList(null);
				CommandLinkList sourceLinks = new CommandLinkList(null);
				// Example: parent [File (MergeItems, 0), Window (Add, 2)] and child [File
				// (MergeItems, 0), Edit (Add, 1)] merge into [File with both item sets, Edit,
				// Window].
				if(hasChildMenu)
				{
					// A parent menu that already existed gives its look to the child. A menu
					// created only for merging takes the child's look, colors, font and tooltip
					// setting.
					if(!_mdiMergeMenuCreated)
					{
						child.LookAndFeel = this.LookAndFeel;
					}
					else
					{
						IBarHost childMenu = child.MainMenu;
						IBarHost mergeMenu = _mainMenu;
						this.LookAndFeel = child.LookAndFeel;
						mergeMenu.Colors.Assign(childMenu.Colors, childMenu.BackColor, childMenu.ForeColor, childMenu.BackHiColor, childMenu.ForeHiColor, child.MainMenu.BackgroundImage);

						this._mainMenu.Font = child.MainMenu.Font;
						this._mainMenu.ShowToolTips = child.MainMenu.ShowToolTips;
					}
					
					// The child's own menu is hidden, since its links now appear in the parent's
					// menu.
					child.MainMenu.Hide();
					// Merged into a separate list, so the source lists stay intact for restoring.
					InternMerge(sourceLinks, orgLinks, child.MainMenu.CommandLinks);
				}
				else
				{
					sourceLinks.AddRange(_mainMenu.CommandLinks);
				}
				// The saved copy holds the parent's links as they were before the merge.
				_childLinks.AddRange(_mainMenu.CommandLinks);

				// The rebuilt list starts with the system menu link when the More menu has one and
				// the child shows a control box, then the merged links.
				orgLinks.Clear();
				if(_mainMenu.MoreMenuInstance.HasSystemMenu && _formMdiChild.ControlBox)
					orgLinks.Add(_mainMenu.MoreMenuInstance.SystemMenuLink);

				((ArrayList)orgLinks).AddRange(sourceLinks);
				// A minimized child gets no More menu; OnFormResize toggles it as the window state
				// changes.
				if(_formMdiChild.WindowState == FormWindowState.Minimized)
					this._mainMenu.MoreMenuInstance.RemoveMenu();
				_formMdiChild.Resize += new EventHandler(OnFormResize);
				
			}

			_mainMenu.CommandLinks.EndUpdate();
			// A menu created only for merging that ends with no links is detached, removed from
			// the form and forgotten.
			if(_mdiMergeMenuCreated && _mainMenu.CommandLinks.Count == 0)
			{
				((IBarHost)_mainMenu).Attach(null, null);
				_owner.Controls.Remove(_mainMenu);
				_mainMenu = null;
				_mdiMergeMenuCreated = false;
			}
			Owner.ResumeLayout();
		}

		/// <summary>
		/// For an MDI container with a native window menu, and a holder main menu not created for
		/// merging, the native menu is detached from the window.
		/// </summary>
		private void EnableMdiMenu()
		{
			if(_owner == null) return;

			if(_owner is Form && ((Form)_owner).IsMdiContainer)
			{
				IntPtr menu = NativeMethods.GetMenu(_owner.Handle);
				if(menu != IntPtr.Zero)
				{
					CalviNixHolder cholder = CommandHolderByForm((Form)_owner);
					// Without a main menu of its own there is nothing to stand in for the native
					// menu, so it is left in place.
					if(cholder == null || cholder.MainMenu == null || cholder._mdiMergeMenuCreated) return;
					// The native menu is destroyed on Win32NT and on PlatformID values above it,
					// and only detached on others.
					if(Environment.OSVersion.Platform >= System.PlatformID.Win32NT)
					{
						NativeMethods.DestroyMenu(menu);
					}
					// Detaching with a zero handle removes the native menu bar from the window.
					NativeMethods.SetMenu(_owner.Handle, IntPtr.Zero);
				}
			}
		}

		/// <summary>
		/// Hidden forms and holders without a main menu are ignored. Otherwise the More menu is
		/// removed while the child is minimized and reinstalled on any other size change.
		/// </summary>
		private void OnFormResize(object sender, EventArgs e)
		{
			if(!((Form)sender).Visible || this._mainMenu == null) return;
			if(((Form)sender).WindowState == FormWindowState.Minimized)
				_mainMenu.MoreMenuInstance.RemoveMenu();
			else
				_mainMenu.MoreMenuInstance.ReinstallMenu();
		}


		/// <summary>
		/// Recursively collects toolbars under c and reports the last main menu seen through
		/// ref_menu. The walk does not descend into main menus or toolbars.
		/// </summary>
		static private void RetrieveMenuLinks(Control c, ArrayList links, ref C1MainMenu ref_menu)
		{
			foreach(Control cc in c.Controls)
			{
				if(cc is C1MainMenu)
					ref_menu = cc as C1MainMenu;
				else if(cc is C1ToolBar) 
				{
					C1ToolBar nn = (C1ToolBar)cc;
					// The toolbar whose Text is "MDISysMenu" is left out of the collected bars.
					if(nn.Text != "MDISysMenu")
						links.Add(nn);
				}
				else if(cc is CalviNixDock)
				{
					// For docks, the toolbars listed by ControlsList are taken. The docking tab
					// forms whose first control is a C1DockingTab are searched, and so are the
					// dock's own child controls.
					CalviNixDock dock = (CalviNixDock)cc;
					ArrayList ctrls = dock.ControlsList();
					foreach(Control sc in ctrls)
						if(sc is C1ToolBar)
							links.Add(sc as C1ToolBar);
					// Each entry of DockingTabs is cast to FloatingTabForm.
					if(dock.DockingTabs.Count > 0)
					{
						foreach(Object o in dock.DockingTabs)
						{
							FloatingTabForm tab = o as FloatingTabForm;
							if(tab.Controls.Count > 0 && tab.Controls[0] is C1DockingTab)
								RetrieveMenuLinks(tab.Controls[0], links, ref ref_menu);
						}
					}

					// The dock's own child controls are searched too.
					RetrieveMenuLinks(cc, links, ref ref_menu);
				}
				else
					RetrieveMenuLinks(cc, links, ref ref_menu);
			}
		}

		/// <summary>
		/// A bar, main menu or context menu whose renderer's look differs from this holder's has
		/// its links hidden and is rebuilt. A bar with hidden links is refreshed. The owner is
		/// repainted at the end.
		/// </summary>
		internal void RefreshLookAndFeel()
		{
			if(_owner == null) return;
			_owner.SuspendLayout();
			ArrayList links = new ArrayList();
			C1MainMenu mm = CollectBars(this, links);
			
			foreach(object o in links)
			{
				// SetAllVisibility(false) before Rebuild makes the bar recompute which links show
				// under the new look.
				if(((IBarStyle)o).Colors.LookAndFeel != this.LookAndFeel)
				{
					((IBarHost)o).CommandLinks.SetAllVisibility(false);
					((IBarHost)o).Rebuild();
				}

				// Bars whose look already matched are still refreshed when they hold hidden links.
				if(((IBarHost)o).CommandLinks.HasHiddenLinks())
					((IBarHost)o).Refresh();
			}
			
			if(mm != null && ((IBarStyle)mm).Colors.LookAndFeel != this.LookAndFeel)
			{
				((IBarHost)mm).CommandLinks.SetAllVisibility(false);
				((IBarHost)mm).Rebuild();
			}

			if(mm != null && ((IBarHost)mm).CommandLinks.HasHiddenLinks())
				((IBarHost)mm).Refresh();

			// Context menus held as commands are handled separately, because they are not in the
			// control tree.
			foreach(CalviNix c in Commands)
			{
				if(c is C1ContextMenu && ((IBarStyle)c).Colors.LookAndFeel != this.LookAndFeel)
				{
					((IBarHost)c).CommandLinks.SetAllVisibility(false);
					((IBarHost)c).Rebuild();
					((C1ContextMenu)c).InvalidateAutoTranslate();
				}
			}
			// Context menus mapped to controls may not be in Commands, so they are checked here
			// too.
			foreach(Control ip in _map_ContextMenu.Keys)
			{
				object cmnu = _map_ContextMenu[ip];
				if(((IBarStyle)cmnu).Colors.LookAndFeel != this.LookAndFeel)
				{
					((IBarHost)cmnu).CommandLinks.SetAllVisibility(false);
					((IBarHost)cmnu).Rebuild();
					((C1ContextMenu)cmnu).InvalidateAutoTranslate();
				}
			}

			// Layout resumes before Refresh, so the repaint uses the final layout.
			_owner.ResumeLayout();
			_owner.Refresh();
		}

		/// <summary>
		/// Sorts links by their order in every toolbar, the main menu and every menu command.
		/// EndInit calls it, so designer-loaded links show in order.
		/// </summary>
		internal void RefreshLinks()
		{
			if(_owner == null) return;
			ArrayList links = new ArrayList();
			C1MainMenu mm = null;
			mm = CollectBars(this, links);
			foreach(object o in links)
			{
				((C1ToolBar)o).CommandLinks.SortByOrder();
			}
			if(mm != null)
				mm.CommandLinks.SortByOrder();
			foreach(CalviNix c in Commands)
			{
				if(c is CalviNixMenu)
					((IBarHost)c).CommandLinks.SortByOrder();
			}
		}

		/// <summary>
		/// Design-time counterpart: links are hidden and every bar is refreshed, so
		/// ShowInvisibleItems takes effect.
		/// </summary>
		internal void RefreshDesignAppearance()
		{
			if(_owner == null) return;
			ArrayList links = new ArrayList();
			C1MainMenu mm = null;
			mm = CollectBars(this, links);
			foreach(object o in links)
			{
				((C1ToolBar)o).CommandLinks.SetAllVisibility(false);
				((IBarHost)o).Refresh();
			}
			if(mm != null)
				((IBarHost)mm).Refresh();
			foreach(CalviNix c in Commands)
			{
				if(c is CalviNixMenu)
					((IBarHost)c).Refresh();
			}
		}

		/// <summary>
		/// At design time the toolbars come from the designer container's components. At run time
		/// they come from the owner's control tree, and any main menu found is discarded.
		/// </summary>
		internal void CollectToolBars(ArrayList links)
		{
			C1MainMenu mm = null;
			// The container is used only when the component is sited in one at design time.
			if(DesignMode && Container != null)
			{
				foreach(object o in Container.Components)
				{
					if(o is C1ToolBar)
						links.Add(o);
				}
				return;
			}
			RetrieveMenuLinks(Owner, links, ref mm);
		}

		/// <summary>
		/// Returns the main menu found, or null, and adds toolbars to links. At design time it
		/// scans the container; at run time it walks the owner's control tree.
		/// </summary>
		static internal C1MainMenu CollectBars(CalviNixHolder cholder, ArrayList links)
		{
			if(cholder == null) return null;
			Control c = cholder.Owner;

			C1MainMenu retVal = null;
			// At design time the last main menu among the components is returned.
			if(cholder.DesignMode && cholder.Container != null)
			{
				foreach(object o in cholder.Container.Components)
				{
					if(o is C1ToolBar)
						links.Add(o);
					else if(o is C1MainMenu)
						retVal = o as C1MainMenu;
				}
				return retVal;
			}

			RetrieveMenuLinks(c, links, ref retVal);
			return retVal;
		}

		/// <summary>
		/// Falls back to a new OfficeXpRenderer, created on each call, when no holder can be found
		/// for the bar.
		/// </summary>
		static internal LinkRenderer GetPainter(IBarHost bar)
		{
			CalviNixHolder cholder = CalviNixHolder.GetHolderFor(bar);
			if(cholder != null)
			{
				return cholder.Painter;
			}
			return new OfficeXpRenderer();
		}

		/// <summary>
		/// Tries in order: the bar's own holder, then at design time the designer's lookup. At run
		/// time it tries the holder registered for MasterParent, else the holder of the top-level
		/// control of the bar's control.
		/// </summary>
		static internal CalviNixHolder GetHolderFor(IBarHost bar)
		{
			if(bar != null)
			{
				// A holder set directly on the bar always takes precedence.
				if(bar.CommandHolder != null)	 return bar.CommandHolder;

				if(bar.DesignMode)
				{
					CalviNixHolder cholder = BarDesignerUtil.GetOwnerHolder(bar , false);
					if(cholder != null)						 return cholder;
				}
				else
				{
					// When MasterParent is set, the top-level search is not tried even if that
					// lookup fails.
					if(bar.MasterParent != null)
					{
						CalviNixHolder cholder = CommandHolderByForm(bar.MasterParent);
						if(cholder != null)
							return cholder;
					}
					else if(bar.Control != null)
					{
						// Only registered holders can be found through the top-level control.
						Control c = ControlUtils.FindTopLevelControl(bar.Control);
						if(c != null)
						{
							CalviNixHolder cholder = CommandHolderByForm(c);
							if(cholder != null)
								return cholder;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns at once when the OS does not report theme support. Otherwise each registered
		/// holder whose painter reports a shadow rebuilds its renderer and its slaves' renderers.
		/// </summary>
		static internal void RefreshAllThemes()
		{
			// The OSFeature check keeps this from running on systems without visual themes.
			if(!OSFeature.Feature.IsPresent(OSFeature.Themes)) return;

			foreach(DictionaryEntry item in s_formHolderMap)
			{
				CalviNixHolder c = (CalviNixHolder)item.Value;
				// Holders whose painter reports no shadow are left as they are.
				if(c.Painter.HasShadow())
				{
					c.RebuildPainters();
				}
			}
		}

		/// <summary>
		/// Rebuilds this holder's renderer, then each slave's recursively.
		/// </summary>
		private void RebuildPainters()
		{
			RebuildPainter();
			foreach (CalviNixHolder slave in _slaves)
				slave.RebuildPainters();
		}

		internal LinkRenderer Painter { get{return _colors;}}

		/// <summary>Checks whether this holder is a slave of the given holder.</summary>
		/// <param name="holder">The possible master holder.</param>
		/// <returns>Returns true if this holder is slave of argument holder</returns>
		internal bool IsChildOf(CalviNixHolder holder)
		{
			// Checks direct slaves only; a slave of a slave does not count.
			return holder._slaves.Contains(this);
		}

		/// <summary>
		/// Current command holder 
		/// </summary>
		internal static CalviNixHolder ActiveHolder
		{
			// The holder set by activation and focus events, or null after deactivation, close,
			// handle destruction or disposal.
			get { return s_cholder; }
		}

		/// <summary>
		/// Retrieves the holder of currently active control
		/// </summary>
		/// <returns>Returns one of the command holders that have owner that contains focus or null.</returns>
		internal static CalviNixHolder FindFocusedHolder()
		{
			// Returns the first registered holder whose owner contains focus. Hashtable order is
			// unspecified, so when an MDI parent and its child both qualify, either one may be
			// returned.
			foreach(DictionaryEntry item in s_formHolderMap)
			{
				CalviNixHolder c = (CalviNixHolder)item.Value;
				if (c.Owner!=null && c.Owner.ContainsFocus)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Shared by Application.Idle and the timer. Each registered holder polls its own commands
		/// and then its slaves'.
		/// </summary>
		private static void OnApplicationIdle(object sender, EventArgs e)
		{
			foreach(DictionaryEntry item in s_formHolderMap)
			{
				CalviNixHolder cholder = (CalviNixHolder)item.Value;
				cholder.PerformIdle();
			}
		}

		/// <summary>
		/// Creates an instance of the named type, checking that it derives from the expected type.
		/// </summary>
		/// <param name="typeName">Type name to be created</param>
		/// <param name="expectedType">Expected type of the object</param>
		/// <param name="argName">Agrument string for exception</param>
		/// <returns>Returns created object</returns>
		static internal object CreateInstanceFromName(string typeName, Type expectedType, string argName)
		{
			// Resolves the name through FindTypeByName and throws when the type does not derive
			// from expectedType. The instance comes from its parameterless constructor.
			Type theT = FindTypeByName.Find(typeName);
			if(!expectedType.IsAssignableFrom(theT))
				throw new CalviNixException(String.Format("{0} must inherit from {1}.", argName, expectedType.FullName));

			object retVal = Activator.CreateInstance(theT);

			if(retVal == null)
				throw new CalviNixException(String.Format("Could not create {0} of type {1}.", argName, theT.FullName));

			return retVal;
		}

		#endregion

		#region Layout related

		/// <summary>
		/// Use this method to save the toolbars' layout as the default layout. 
		/// </summary>
		public void SaveDefaultLayout()
		{
			// The live layout becomes the default that LayoutReset and ResetToolbar apply. Bars
			// are then refreshed.
			_runtimeDefaultLayout = _workspace.ToString();
			RefreshLookAndFeel();
		}

		/// <summary>
		/// Use this method to save the toolbars' layout to the app config file.
		/// </summary>
		public void LayoutSaveInAppConfig()
		{
			// The live layout is kept in _runtimeLayout even when nothing is written.
			try
			{
				_runtimeLayout = _workspace.ToString();
				// Writes only when both the layout and the key name are non-empty.
				if(_runtimeLayout.Length > 0 && _runtimeLayoutKeyName.Length > 0)
					_workspace.SaveLayout(_runtimeLayoutKeyName, _runtimeLayout);
			}
			catch
			{
				// just in case not to crash users' app.
			}
		}

		/// <summary>
		/// Use this method to retrieve the toolbars' layout from the app config file.
		/// </summary>
		public void LayoutLoadFromAppConfig()
		{
			// Without a key name nothing is read and the current layout stays.
			if(_runtimeLayoutKeyName.Length > 0)
			{
				try
				{
					_runtimeLayout = _workspace.GetLayout(_runtimeLayoutKeyName);
					// Updated is set to false before applying, as in every load path; the reset
					// paths set it to true.
					_workspace.Updated = false;
					_workspace.SetLayout(_runtimeLayout);
				}
				catch
				{
					// just in case not to crash users' app if the app's config file is corrupted.
				}
			}
		}

		/// <summary>
		/// Use this method to completely redraw the toolbars with the default layout.
		/// </summary>
		public void LayoutReset()
		{
			// Applies the stored default to this holder and, recursively, to every slave.
			_workspace.Updated = true;
			_workspace.SetLayout(_runtimeDefaultLayout);
			foreach(CalviNixHolder slave in _slaves)
				slave.LayoutReset();
		}

		/// <summary>
		/// Resets the toolbar given, e.g. CommandHolder.ResetToolbar("Standard"). This will reset the toolbar layout and 
		/// contents to the default.
		/// </summary>
		/// <param name="name">Name of toolbar.</param>
		public void ResetToolbar(string name)
		{
			// Resets only the named toolbar, from this holder's default layout; slaves are not
			// touched.
			_workspace.Updated = true;
			_workspace.SetLayout(_runtimeDefaultLayout, name);
		}

		/// <summary>
		/// The config file is read first, so LayoutLoad handlers see the loaded layout and can
		/// replace it.
		/// </summary>
		internal void RaiseLayoutLoad(EventArgs e)
		{
			if(_runtimeAutoSave)
			{
				LayoutLoadFromAppConfig();
			}
			if(_OnLayoutLoad_EventHandler != null)
			{
				_OnLayoutLoad_EventHandler(this, e);
			}
		}

		/// <summary>
		/// The config file is written first, then LayoutSave handlers run.
		/// </summary>
		internal void RaiseLayoutSave(EventArgs e)
		{
			if(_runtimeAutoSave)
			{
				LayoutSaveInAppConfig();
			}
			if(_OnLayoutSave_EventHandler != null)
			{
				_OnLayoutSave_EventHandler(this, e);
			}
		}
		#endregion

		#region fields

		/// <summary>
		/// Compares the links by merge order, then by position in the list.
		/// </summary>
		private class MergeOrderComparer:IComparer
		{
			/// <summary>
			/// Set to the list being sorted, so ties on MergeOrder keep their list order even
			/// though the sort is unstable. Example: two links with order 1 at positions 0 and 3
			/// stay in that order.
			/// </summary>
			public IList linkOrder;
			public int Compare(object x, object y)
			{
				CalviNixLink l1 = x as CalviNixLink;
				CalviNixLink l2 = y as CalviNixLink;

				if(l1 == null)
				{
					if(l2 != null) return 1;
					return 0;
				}

				if(l2 == null)
				{
					if(l1 != null) return -1;
					return 0;
				}

				if(l1.MergeOrder < l2.MergeOrder) return -1;
				if(l1.MergeOrder > l2.MergeOrder) return 1;

				// IndexOf is a linear search, done for each comparison that reaches a tie.
				int index1 = linkOrder.IndexOf(l1);
				int index2 = linkOrder.IndexOf(l2);

				if(index1 < index2) return -1;
				if(index1 > index2) return 1;
				return 0;
			}
		}

		// runtime
		private string _runtimeLayout = string.Empty;
		/// <summary>
		/// The layout captured at owner handle creation or by SaveDefaultLayout.
		/// </summary>
		private string _runtimeDefaultLayout = string.Empty;
		private string _runtimeLayoutKeyName = string.Empty;
		private bool _runtimeAutoSave = true;

		/// <summary>
		/// Evaluated during construction; GetCallingAssembly returns it.
		/// </summary>
		private Assembly _callingAssembly = Assembly.GetCallingAssembly();


		bool _layoutEnabled = true;
		
		/// <summary>
		/// Never null; RebuildPainter disposes it and replaces it with a renderer for the current
		/// look.
		/// </summary>
		LinkRenderer _colors = new OfficeXpRenderer();

		Control _owner = null;
		C1MainMenu _mainMenu = null;

		/// <summary>
		/// One static instance shared by every InternMerge call; linkOrder is set only for the
		/// length of one sort.
		/// </summary>
		static readonly MergeOrderComparer groupComparer = new MergeOrderComparer();

		bool _isInitializing = false;

		CalviNixs _commands = null;
		
		ImageList _imageList = null;
		Color _imageTransparentColor = Color.Transparent;

		bool _stateUpdateOnIdle = true;
		
		/// <summary>
		/// Where the next idle batch starts; it wraps to 0 when it passes the end of the
		/// collection.
		/// </summary>
		int _idleCmdIndex = 0;

		bool _smoothImages = true;

		LookAndFeelEnum _look = LookAndFeelEnum.OfficeXP;
		
		/// <summary>
		/// Both maps are keyed by control, one holding context menus and the other commands, and
		/// both are filled through the extender properties.
		/// </summary>
		Hashtable _map_ContextMenu = new Hashtable();
		Hashtable _map_Command = new Hashtable();
		/// <summary>
		/// Read by ControlEventFire and CommandCheckedChanged.
		/// </summary>
		bool _isUpdateStateFlag = false; // prevents recursive update calls
		/// <summary>
		/// Keyed by Shortcut value, so each shortcut maps to at most one command per holder.
		/// </summary>
		Hashtable _shortcuts = new Hashtable();
		LayoutManager _workspace;
		
		//Changed for mdichildren menu
		Form _formMdiChild		  = null;
		
		//fastcall
		static CalviNixHolder s_cholder = null;
		
		App.Util.UIStrings _uis = new App.Util.UIStrings();
		
		//CustomizerFormClassName
		string _uis_customizerFormClassName = string.Empty;
		//NewToolbarFormClassName
		string _uis_newToolbarFormClassName = string.Empty;
		//SelectMdiChildFormClassName
		string _uis_selectMdiChildFormClassName = string.Empty;
		//CommandPaintClassName
		string _commandPaintClassName = string.Empty;

		/// <summary>
		/// Holders registered under this one by SetChildCommandHolder. Look-and-feel changes, idle
		/// polling, lookups, layout reset and painter rebuilds go through it recursively.
		/// </summary>
		C1Stack _slaves = new C1Stack();

		/// <summary>
		/// Maps each registered form (or designer document window) to its holder, shared by every
		/// holder in the process.
		/// </summary>
		private static Hashtable s_formHolderMap = new Hashtable();

		const int IdleTimeInterval		= 77;

		//for idleTimer
		private static GuardedTimer s_timer = new GuardedTimer();
		/// <summary>
		/// Interval given to the shared idle timer in the static constructor.
		/// </summary>
		const int IdleStateQueryInterval = 100;
		static bool s_idleTimerMode = false; // false by default


		internal static int activeCount = 0, suspendCount = 0;
		
		/// <summary>
		/// True only while the parent main menu was created by InstallMdiMenu for merging.
		/// </summary>
		bool _mdiMergeMenuCreated = false;
		/// <summary>
		/// The parent's own main menu links saved before the current MDI merge, or null when
		/// nothing is merged.
		/// </summary>
		CommandLinkList _childLinks = null;

		bool _showInvisibleItems = true;

		//runtime
		int _recentRunLimit = 5; //RecentRunCount
		int _recentUserThreshold = 0; //RecentUserThreshold
		int _recentAllHoverDelay = 3;  //RecentHoverDelay
		/// <summary>
		/// Returned by WorkingArea, and reset on detach and at handle creation.
		/// </summary>
		Rectangle _screenRectangle = Rectangle.Empty;

		/// <summary>
		/// Raised only through the matching protected virtual On methods.
		/// </summary>
		event EventHandler m_LookAndFeelChangedEvent = null;
		event EventHandler m_RuntimeRunCountChangedEvent = null;
		event EventHandler m_RuntimeThresholdChangedEvent = null;
		event EventHandler m_RuntimeAllHoverDelayChangedEvent = null;

		///loading saving custamization events
		internal event EventHandler Initialized = null;
		/// <summary>
		/// Customization and click events are raised through protected internal or internal
		/// raisers, so code elsewhere in the assembly can fire them.
		/// </summary>
		event EventHandler	m_CustomizationStartedEvent = null;
		event EventHandler	m_CustomizationFinishedEvent = null;
		event CustomizeToolBarEventHandler		m_CustomizeToolBarAddedEvent = null;
		event CustomizeToolBarEventHandler		m_CustomizeToolBarRemovedEvent = null;
		event CustomizeLinkEventHandler			m_CustomizeLinkAddedEvent = null;
		event CustomizeLinkEventHandler			m_CustomizeLinkRemovedEvent = null;
		event CommandClickEventHandler m_CommandClickEvent = null;

		//runtime custamization
		/// <summary>Occurs when layout string must be loaded from app config file.</summary>
		event EventHandler _OnLayoutLoad_EventHandler;
		/// <summary>Occurs when layout string must be saved to app config file.</summary>
		event EventHandler _OnLayoutSave_EventHandler;


		#endregion
	}
}
#pragma warning restore 1591
