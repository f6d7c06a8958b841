using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A link that shows the toolbar options menu used to customize the toolbar.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	internal class ToolBarCustomizeLink : CalviNixLink
	{
		/// <summary>
		/// Owning form.
		/// </summary>
		internal Form OwnerForm = null;

		private CalviNixHolder _holder = null;
		private CalviNixHolder _holderInner = new CalviNixHolder();
		private CustomizationManager _xmlDesigner = new CustomizationManager();
		private C1ToolBar _toolBar = null;
		private bool _toSelecting = true;
		private CalviNixMenu _cbSelectBars = null;
		private CalviNixMenu _cbToolBar = null;
		private CalviNixLink _cbSelectBar = null;
		private CalviNixLink _cbReset = null;
		private CalviNixLink _cbCustomize = null;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="bar">Toolbar object for customizing.</param>
		public ToolBarCustomizeLink(C1ToolBar bar)
		{
			_toolBar = bar;
			ButtonLook = ButtonLookFlags.Text;
			Init();
			_cbSelectBars.SetColors(((IBarStyle)bar).Colors);
			_cbToolBar.SetColors(((IBarStyle)bar).Colors);
			// add dummy item to prevent redirection to default verb
			CalviNixLink item = new CalviNixLink();
			// Without at least one link the menu would fall back to its default verb instead of
			// opening; this item is replaced by BuildSelectBarsMenu on the first popup.
			_cbSelectBars.CommandLinks.Add(item);
		}

		private void Init()
		{
			// get holder of this C1ToolBar
			_holder = CalviNixHolder.GetHolderFor(_toolBar) as CalviNixHolder;
			// initialize menu bars
			_cbSelectBars = new CalviNixMenu();
			_cbSelectBars.Popup += new EventHandler(OnPopupSelectBars);
			_cbSelectBars.HideNonRecentLinks = false;
			_cbSelectBars.SeparateCheckBar = true;
			_holderInner.Commands.Add(_cbSelectBars);
			_cbSelectBar = new CalviNixLink(_cbSelectBars);
			_cbSelectBar.ButtonLook = ButtonLookFlags.Text;
			_cbToolBar = new CalviNixMenu();
			_cbToolBar.HideNonRecentLinks = false;
			_cbToolBar.CommandLinks.Add(_cbSelectBar);
			_cbToolBar.Popup += new EventHandler(OnPopupToolBar);
			_cbToolBar.Style = BarPart.NotRecentBar;
			_holderInner.Commands.Add(_cbToolBar);
			// initialize dynamic strings
			if (_holder != null)
			{
				_cbToolBar.Text = _holder.UIStrings[UIStringsEnum.CustomizeToolbarOptions];
				_cbSelectBars.Text = _holder.UIStrings[UIStringsEnum.CustomizeAddRemoveItems];
				_holder.UIStrings.CollectionChanged += new EventHandler(OnUIStringsChanged);
				_holderInner.LookAndFeel = _holder.LookAndFeel;
			}
		}

		private void OnUIStringsChanged(object sender, EventArgs e)
		{
			App.Util.UIStrings uistr = (App.Util.UIStrings)sender;
			_cbToolBar.Text = uistr[UIStringsEnum.CustomizeToolbarOptions];
			_cbSelectBars.Text = uistr[UIStringsEnum.CustomizeAddRemoveItems];
			if (_cbReset != null) _cbReset.Command.Text = uistr[UIStringsEnum.CustomizeReset];
			if (_cbCustomize != null) _cbCustomize.Command.Text = uistr[UIStringsEnum.CustomizeCustomize];
		}

		/// <summary>
		/// True shows the full options menu on the link; false opens the add/remove item list
		/// directly.
		/// </summary>
		public bool ShowOptionsMenu
		{
			get { return _toSelecting; }
			set
			{
				_toSelecting = value;
				if (_toSelecting)
				{
					Command = _cbToolBar;
				}
				else
				{
					Command = _cbSelectBars;
				}
			}
		}

		/// <summary>
		/// Get owning toolbar.
		/// </summary>
		public C1ToolBar OwnerToolBar
		{
			get
			{
				return _toolBar;
			}
		}

		/// <summary>
		/// Matches by name against the link's command or its detached command, so a command removed
		/// from view still counts as present. Returns null when none match.
		/// </summary>
		private static CalviNixLink findParent(string name, CalviNixLinks links)
		{
			foreach (CalviNixLink link in links)
			{
				if (link != null)
				{
					// Assumes every non-null link has a non-null Command.
					if (link.Command.Name == name) return link;
					else if (link.DetachedCommand != null && link.DetachedCommand.Name == name) return link;
				}
			}
			return null;
		}

		private void BuildSelectBarsMenu()
		{
			// create list of toolbar's commands
			_cbSelectBars.CommandLinks.BeginUpdate();
			// The menu is rebuilt on every popup, so the handlers added below attach only to
			// freshly created commands and do not pile up on one command.
			_cbSelectBars.CommandLinks.ClearAll();
			_holderInner.DefaultLayout = _holder.DefaultLayout;
			_holderInner.Layouter.CreateCommandsFromParent(_cbSelectBars,_toolBar.Text,_toolBar.Name);
			foreach (CalviNixLink link in _cbSelectBars.CommandLinks)
			{
				if (link.Command != CalviNix.Empty)
				{
					link.Command.CheckAutoToggle = true;
					link.Command.Checked = (findParent(link.Command.Name, _toolBar.CommandLinks) != null);
					link.Command.CheckedChanged += new CheckedChangedEventHandler(OnCheckedChanged);
					// Entries stay visible but cannot be toggled unless the toolbar allows
					// changing items from the toolbar.
					link.Command.Enabled = ((_toolBar.CustomizeOptions & CustomizeOptionsFlags.ChangeItemsFromToolbar) > 0);
					link.Command.Style = BarPart.NotRecentCommand;
				}
			}
			// add "Reset toolbar" and "Customize Toolbar" command
			{
				CalviNix cmdReset = _holderInner.CreateCommand();
				cmdReset.Text = _holder.UIStrings[UIStringsEnum.CustomizeReset];
				cmdReset.Click += new ClickEventHandler(OnCmdReset_Click);
				_cbReset = new CalviNixLink(cmdReset);
				// The reset entry gets a separator only when command entries are listed above it;
				// with an empty list it is the first item.
				_cbReset.Delimiter = (_cbSelectBars.CommandLinks.Count > 0);
				_cbReset.ButtonLook = ButtonLookFlags.Text;
				_cbSelectBars.CommandLinks.Add(_cbReset);
				{
					CalviNix cmdCustomize = _holderInner.CreateCommand();
					cmdCustomize.Text = _holder.UIStrings[UIStringsEnum.CustomizeCustomize];
					cmdCustomize.Click += new ClickEventHandler(OnCmdCustomize_Click);
					_cbCustomize = new CalviNixLink(cmdCustomize);
					_cbCustomize.Delimiter = true;
					_cbCustomize.ButtonLook = ButtonLookFlags.Text;
					_cbSelectBars.CommandLinks.Add(_cbCustomize);
					// EndUpdate must pair with the BeginUpdate at the start; any exception in
					// between leaves the collection in update mode.
					_cbSelectBars.CommandLinks.EndUpdate();
				}
			}
		}

		private void OnCheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			// Each menu entry is a copy made by CopyCommands, whose UserData holds the holder's
			// own command; the toolbar link must be built and searched for with that command, not
			// the copy.
			CalviNix cmd = ((CalviNix)sender).UserData as CalviNix;
			if (e.NewValue)
			{
				// add CalviNixLink to ToolBar
				CalviNixLink link = _holder.Layouter.GetCommandLink(_toolBar.Text, _toolBar.Name, cmd);
				int insertAt = -1;
				foreach (CalviNixLink l in _cbSelectBars.CommandLinks)
				{
					// Counts the checked entries up to and including the toggled one, so insertAt
					// is the number of checked items before it. Example: checked, unchecked, then
					// the toggled one now checked gives insertAt 1, placing the new link second on
					// the toolbar.
					if (l.Command != CalviNix.Empty && l.Command.Checked) insertAt++;
					if (l.Command == sender) break;
				}
				// Stays -1 only when no earlier or current entry counts as checked; the link is
				// then appended at the end.
				if (insertAt >= 0) _toolBar.CommandLinks.Insert(insertAt, link);
				else _toolBar.CommandLinks.Add(link);
				link.AttachControl();
			}
			else
			{
				// remove CalviNixLink from ToolBar
				CalviNixLink link = findParent(cmd.Name, _toolBar.CommandLinks);
				if (link != null) _toolBar.CommandLinks.Remove(link);
			}
			// if it is a menu then ask it to refresh its tab position
			IBarHost mnu = Command as IBarHost;
			if (mnu != null)
				if (mnu.MenuForm != null)
				{
					((MenuPopup)mnu.MenuForm).RefreshTabPosition();
				}
				else if (mnu.ParentBar is CalviNixMenu)
				{
					((MenuPopup)mnu.ParentBar.MenuForm).RefreshTabPosition();
				}
		}

		private void OnCmdReset_Click(object sender, ClickEventArgs e)
		{
			_holder.ResetToolbar(_toolBar.Text);
		}

		private void OnCmdCustomize_Click(object sender, ClickEventArgs e)
		{
			// show customization Form dialog
			ToolBarLayout.openMenuLink = this;
			_xmlDesigner.ShowCustomizer(_holder);
		}

		private void OnPopupSelectBars(object sender, System.EventArgs e)
		{
			// The holder is refreshed first because InitXmlDesigner and BuildSelectBarsMenu
			// dereference _holder without a null check.
			OnPopupToolBar(sender, e);
			InitXmlDesigner();
		}

		private void InitXmlDesigner()
		{
			// Attach and CopyCommands must precede BuildSelectBarsMenu, which lays out commands
			// from _holderInner.
			_xmlDesigner.Attach(_holder);
			_xmlDesigner.CopyCommands(_holderInner);
			BuildSelectBarsMenu();
		}

		private void OnPopupToolBar(object sender, System.EventArgs e)
		{
			CalviNixHolder holderBefore = _holder;
			// The toolbar may have moved to another holder since the last popup, so the holder is
			// looked up again each time.
			_holder = CalviNixHolder.GetHolderFor(_toolBar) as CalviNixHolder;
			// Unsubscribe from the old holder so its string changes no longer update this menu.
			if (holderBefore != null && holderBefore != _holder)
				holderBefore.UIStrings.CollectionChanged -= new EventHandler(OnUIStringsChanged);
			if (_holder != null)
			{
				// share image list and look and feel of _holder with _holderInner
				_holderInner.ImageList = _holder.ImageList;
				_holderInner.LookAndFeel = _holder.LookAndFeel;
				// subscribe for _holder CollectionChanged event to change UIStrings on checkbars
				_holder.UIStrings.CollectionChanged += new EventHandler(OnUIStringsChanged);
			}
		}
	}
	
	/// <summary>
	/// Holds logic to customize toolbars of specified CalviNixHolder object.
	/// </summary>
	internal class CustomizationManager
	{
		/// <summary>
		/// Top-level form of the holder's owner.
		/// </summary>
		private System.Windows.Forms.Form _ownerForm = null;
		private CalviNixHolder _holder = null;
		/// <summary>
		/// List of C1ToolBar elements.
		/// </summary>
		private ArrayList _toolBars = new ArrayList();
		/// <summary>
		/// List of Category elements in command collection.
		/// </summary>
		private ArrayList _categories = new ArrayList();
		/// <summary>
		/// Container C1ToolBar currently docking in.
		/// </summary>
		private CalviNixDock _dockContainer = null;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CustomizationManager()
		{
		}

		public void Attach(CalviNixHolder holder)
		{
			_holder = holder;
			_ownerForm = ControlUtils.FindTopLevelControl(_holder.Owner) as System.Windows.Forms.Form;
		}

		/// <summary>
		/// Return top-level form of the holder's owner.
		/// </summary>
		public System.Windows.Forms.Form OwnerForm
		{
			get { return _ownerForm; }
		}
		/// <summary>
		/// Return holder this object working with.
		/// </summary>
		public CalviNixHolder Holder
		{
			get { return _holder; }
		}
		/// <summary>
		/// Return number of available C1ToolBar elements.
		/// </summary>
		public int CustomToolBarCount
		{
			get { return _toolBars.Count; }
		}
		/// <summary>
		/// Return C1ToolBar object by specified index
		/// </summary>
		/// <param name="index">index of bar element (use <see cref="CustomToolBarCount"/>).</param>
		/// <returns>C1ToolBar object or Nothing if index out of range</returns>
		public C1ToolBar GetCustomToolBar(int index)
		{
			if (index >= 0 && index < _toolBars.Count)
			{
				C1ToolBar result = (C1ToolBar)_toolBars[index];
				return result;
			}
			else return null;
		}
		/// <summary>
		/// Returns number of available Category elements in command collection.
		/// </summary>
		public int CategoryCount
		{
			get { return _categories.Count; }
		}
		/// <summary>
		/// Return category name.
		/// </summary>
		/// <param name="index">index of category elemnet (use <see cref="CategoryCount"/>).</param>
		/// <returns>Category name of empty string if index out of range</returns>
		public string GetCategory(int index)
		{
			if (index >= 0 && index < _categories.Count)
				return _categories[index].ToString();
			else
				return string.Empty;
		}
		/// <summary>
		/// Indicates if layout key name is defined for the holder.
		/// </summary>
		/// <returns>True if layout defined.</returns>
		public bool HasLayoutKey
		{
			get { return _holder.LayoutKeyName.Length > 0; }
		}
		/// <summary>
		/// Indicates if a dock container is defined.
		/// </summary>
		public bool HasCustomDock
		{
			get { return (_dockContainer != null); }
		}
		/// <summary>
		/// Toggle C1ToolBar vsibility.
		/// </summary>
		/// <param name="index">index of bar from <see cref="CustomToolBarCount"/></param>
		/// <param name="visible">Indicated whether bar will be shown or hidden.</param>
		/// <returns>Indicates if this operation is permited, depending on toolbar allowed command set.</returns>
		public bool SetToolBarVisible(int index, bool visible)
		{
			// The index is not range-checked here, unlike GetCustomToolBar; an index out of range
			// throws.
			C1ToolBar bar = (C1ToolBar)_toolBars[index];
			bool allow = ((bar.CustomizeOptions & CustomizeOptionsFlags.ShowHideToolbar) > 0);
			if (allow)
			{
				bar.Visible = visible;
				if (visible) _holder.OnCustomizeToolBarAdded(new CustomizeToolBarEventArgs(bar));
				else _holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(bar));
			}
			return allow;
		}

		/// <summary>
		/// Create new toolbar on base of <see cref="CalviNixHolder"/> object.
		/// </summary>
		/// <param name="text">Text of the toolbar to display in titlebar, dropdownlist and customization contents.</param>
		/// <param name="backcolor">Background color for the toolbar.</param>
		/// <param name="forecolor">Foreground color for the toolbar.</param>
		/// <param name="font">Font for CalviNixLink that will be added.</param>
		public void AddCustomToolBar(string text, Color backcolor, Color forecolor, Font font)
		{
			C1ToolBar bar = new C1ToolBar();
			// Names start from the current count and skip any name already in use.
			int n = _toolBars.Count;
			while (IsToolBarNameUsed("_cust_" + n.ToString())) n++;
			bar.Name = "_cust_" + n.ToString();
			bar.Text = text;
			// apply properties
			if (!backcolor.IsEmpty) bar.BackColor = backcolor;
			if (!forecolor.IsEmpty) bar.ForeColor = forecolor;
			if (font != null) bar.Font = font;
			// and add it to VisualParent in given order
			((IBarHost)bar).Attach(_holder,_ownerForm);
			if (_dockContainer != null)
				_dockContainer.Controls.Add(bar);
			else
				_ownerForm.Controls.Add(bar);
			// finally set this bar to customization mode
			((IBarHost)bar).CustomizeMode = true;
			_toolBars.Add(bar);
		}
		private bool IsToolBarNameUsed(string name)
		{
			ArrayList bars = new ArrayList();
			_holder.CollectToolBars(bars);
			bars.AddRange(_toolBars);
			foreach (C1ToolBar b in bars)
				if (b != null && b.Name == name) return true;
			return false;
		}
		/// <summary>
		/// Modify toolbar's title.
		/// </summary>
		/// <param name="index">index of C1ToolBar from <see cref="CustomToolBarCount"/>.</param>
		/// <param name="text">New text.</param>
		public void RenameToolBar(int index, string text)
		{
			C1ToolBar bar = (C1ToolBar)_toolBars[index];
			bar.Text = text;
		}
		public void RemoveCustomToolBar(int index)
		{
			C1ToolBar bar = (C1ToolBar)_toolBars[index];
			// The removed event is raised while the bar is still alive, before it and its floating
			// window are disposed.
			_holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(bar));
			CaptionOverlayForm pnl = bar.Parent as CaptionOverlayForm;
			_toolBars.RemoveAt(index);
			bar.VisibleLinkSet.Dispose();
			bar.Dispose();
			// A floating bar sits in its own caption form, which would stay open empty if not
			// closed.
			if (pnl != null) pnl.Close();
		}
		/// <summary>
		/// Return UIString object.
		/// </summary>
		public App.Util.UIStrings Strings
		{
			get { return _holder.UIStrings; }
		}

		public void CopyCommands(CalviNixHolder collection)
		{
			// The target holder is emptied first, so repeated calls replace the commands rather
			// than add to them.
			collection.Commands.Clear();
			// share image list and look and feel of the source holder
			collection.ImageList = _holder.ImageList;
			collection.LookAndFeel = _holder.LookAndFeel;
			foreach (CalviNix tag in _holder.Commands)
			{
				if (IsCommandVisible(tag))
				{
					CalviNix cmd = collection.CreateCommand();
					cmd.Category = tag.Category;
					cmd.Name = tag.Name;
					cmd.Text = tag.Text;
					// Only one image source is copied, by priority: icon, then image index, then
					// image.
					if (tag.Icon != null)
					{
						cmd.Icon = tag.Icon;
					}
					else if (tag.ImageIndex != -1)
					{
						cmd.ImageIndex = tag.ImageIndex;
					}
					else if (tag.Image != null)
					{
						cmd.Image = tag.Image;
					}
					cmd.ToolTipText = tag.ToolTipText;
					cmd.UserData = tag;
					// A nameless control command borrows its control's name so the entry is not
					// blank.
					if (cmd.Text == null || cmd.Text.Length == 0)
					{
						if (tag is CalviNixControl)
						{
							if ((((CalviNixControl)tag).Control != null))
							{
								cmd.Text = ((CalviNixControl)tag).Control.Name;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Initialize and load C1ToolBar* elements for customization.
		/// </summary>
		private void LoadContent()
		{
			// get bar elements
			_toolBars.Clear();
			_holder.CollectToolBars(_toolBars);
			// keep only docked or floating bars
			for (int i = _toolBars.Count - 1; i >= 0; i--)
			{
				C1ToolBar bar = (C1ToolBar)_toolBars[i];
				// The dock container ends up as that of the lowest-index kept bar, since the loop
				// runs backward; it is never cleared, so a value from an earlier load can remain.
				if (bar.Parent is CalviNixDock) _dockContainer = bar.Parent as CalviNixDock;
				else if (bar.Parent is CaptionOverlayForm)
				{
					_dockContainer = ((CaptionOverlayForm)bar.Parent).DockHost;
				}
				else
				{
					_toolBars.Remove(bar);
				}
			}
			// and collect categories list, not considering side commands
			_categories.Clear();
			CollectCategories();
		}

		/// <summary>
		/// Indicates is commands belongs to standard list and should be visible in the customization UI.
		/// </summary>
		/// <param name="link">command for check</param>
		/// <returns>Boolean</returns>
		private bool IsCommandVisible(CalviNix link)
		{
			// MDI system menu commands and MDI window lists are built at run time and are kept out
			// of customization.
			if (link.Category == "MDISysMenu" || link is CalviNixMdiList) return false;
			else return true;
		}
		/// <summary>
		/// Collect categories list from holder commands
		/// </summary>
		private void CollectCategories()
		{
			string cat;
			// get from commands
			foreach (CalviNix tag in _holder.Commands)
			{
				// Empty categories are skipped; the list keeps first-seen order without
				// duplicates.
				if (IsCommandVisible(tag) && tag.Category.Length != 0)
				{
					cat = tag.Category;
					if (!_categories.Contains(cat)) { _categories.Add(cat); }
				}
			}
		}

		/// <summary>
		/// Toggle all toolbars in edit mode.
		/// </summary>
		/// <param name="mode">Edit mode: true = edit</param>
		public void SetCustomizeMode(bool mode)
		{
			for (int i = 0; i < this.CustomToolBarCount; i++)
			{
				C1ToolBar bar = this.GetCustomToolBar(i);
				// Fixed, non-floating bars are left out of customize mode.
				if (bar.Movable || bar.Floating)
					((IBarHost)bar).CustomizeMode = mode;
			}
		}
		
		/// <summary>
		/// Raises the holder's layout save event.
		/// </summary>
		public void RaiseCustomizationStarted()
		{
			_holder.RaiseLayoutSave(EventArgs.Empty);
		}
		/// <summary>
		/// Raises the holder's layout load event and reloads content.
		/// </summary>
		public void RaiseCustomizationEnded()
		{
			_holder.RaiseLayoutLoad(EventArgs.Empty);
			LoadContent();
		}
		/// <summary>
		/// Resets the holder's layout and reloads content.
		/// </summary>
		public void ResetLayout()
		{
			_holder.LayoutReset();
			LoadContent();
		}
		/// <summary>
		/// Shows customization form with all implemented logic on it.
		/// </summary>
		public void ShowCustomizer(CalviNixHolder holder)
		{
			Attach(holder);
			LoadContent();
			// The form type comes from a class name on the holder; if the created object is not a
			// C1CustomizerForm the cast gives null and SetContext fails.
			C1CustomizerForm custForm = CalviNixHolder.CreateInstanceFromName(_holder.CustomizerFormClassName, typeof(C1CustomizerForm), "Customizer form") as C1CustomizerForm;
			custForm.SetContext(this);
			SetCustomizeMode(true);
			custForm.Show();
		}
		/// <summary>
		/// Creates new ToolBar form.
		/// </summary>
		public C1NewToolbarForm CreateNewToolbarForm()
		{
			return CalviNixHolder.CreateInstanceFromName(_holder.NewToolbarFormClassName,typeof(C1NewToolbarForm), "New toolbar form") as C1NewToolbarForm;
		}
	}
}
