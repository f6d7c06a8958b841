/*
 * Builds the drop-down that a toolbar shows for customization. It is an options menu holding an
 * add/remove submenu, or that submenu alone when FullMode is off. Each time a menu pops up, the
 * toolbar's holder is looked up again and its images and style are copied to a private holder. The
 * submenu is then rebuilt from the toolbar's default layout, with one checkable entry per command.
 * Checking or unchecking an entry inserts or removes the matching link on the live toolbar, and
 * the submenu ends with Reset and, unless hidden, Customize.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// This command link provides customization for the command bar.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	internal class CalviNixCustomizer : CalviNixLink
	{
		/// <summary>
		/// The customization form this opens.
		/// </summary>
		internal Form _form;
		/// <summary>
		/// Holder found for the toolbar; it can be null, and it is looked up again on every popup.
		/// </summary>
		private CalviNixHolder _holder;
		private C1ToolBar _curbar;

		CalviNixMenu _checkMenu;
		CalviNixMenu _optionMenu;
		CalviNixLink _checkLink;
		CalviNixLink _resetLink, _customizeLink;

		/// <summary>
		/// Private holder that owns the two menus and the commands built for the check menu, kept
		/// apart from the toolbar's own holder.
		/// </summary>
		CalviNixHolder _custholder = new CalviNixHolder(true);
		CustomizerAddIn _custAddIn = new CustomizerAddIn();

		bool _fullMode = true;

		/// <summary>
		/// Initialize the object.
		/// </summary>
		/// <param name="bar">The command bar to customize.</param>
		public CalviNixCustomizer(C1ToolBar bar)
		{
			_curbar = bar;
			ButtonLook = ButtonLookFlags.Text;
			Initialize();

			_checkMenu.CopyStyleDescriptor(((IC1StyledControl)bar).StyleDescriptor);
			_optionMenu.CopyStyleDescriptor(((IC1StyledControl)bar).StyleDescriptor);
			CalviNixLink cl = new CalviNixLink();
			// The check menu starts with this one link; FillCheckMenu clears it on the first
			// popup.
			_checkMenu.CommandLinks.Add(cl);
		}

		/// <summary>
		/// Prepare the menu.
		/// </summary>
		private void Initialize()
		{
			_holder = CalviNixHolder.GetHolder(_curbar);

			_checkMenu = new CalviNixMenu();
			_checkMenu.Popup += new System.EventHandler(CheckMenuPopup);
			_checkMenu.HideNonRecentLinks = false;
			_checkMenu.SeparateCheckBar = true;
			_custholder.Commands.Add(_checkMenu);

			_checkLink = new CalviNixLink(_checkMenu);
            _checkLink.ButtonLook = ButtonLookFlags.Text;

			_optionMenu = new CalviNixMenu();
			_optionMenu.HideNonRecentLinks = false;
			_optionMenu.CommandLinks.Add(_checkLink);
			_optionMenu.Popup += new System.EventHandler(OptionMenuPopup);
			_optionMenu.ServiceFlag = ServiceFlagEnum.ServiceCommand;
			_custholder.Commands.Add(_optionMenu);
			// GetHolder can return null, so the menu texts and the string-change handler are only
			// set up when a holder exists.
			if (_holder != null)
			{
				_optionMenu.Text = _holder.UIStrings[UIStringsEnum.CustomizeToolbarOptions];
				_checkMenu.Text = _holder.UIStrings[UIStringsEnum.CustomizeAddRemoveItems];
				_holder.UIStrings.CollectionChanged += new System.EventHandler(_UIStringsChanged);
				if (_custholder.Owner != null)
					_custholder.VisualStyle = _holder.VisualStyle;
			}
		}

		private void _UIStringsChanged(object sender, System.EventArgs e)
		{
			UIStrings strs = (UIStrings)sender;
			_optionMenu.Text = strs[UIStringsEnum.CustomizeToolbarOptions];
			_checkMenu.Text = strs[UIStringsEnum.CustomizeAddRemoveItems];
			if (_resetLink != null)
				_resetLink.Command.Text = strs[UIStringsEnum.CustomizeReset];
			if (_customizeLink != null)
				_customizeLink.Command.Text = strs[UIStringsEnum.CustomizeCustomize];
		}

		/// <summary>
		/// Set to <code>True</code> to show the toolbar options menu. Set to <code>False</code> to show the add/remove items menu directly.
		/// </summary>
		public bool FullMode
		{
			get
			{
				return _fullMode;
			}
			set
			{
				_fullMode = value;
				if (_fullMode)
				{
					Command = _optionMenu;
				}
				else
				{
					Command = _checkMenu;
				}
			}
		}

		/// <summary>
		/// This is the instance of C1ToolBar that we are working with.
		/// </summary>
		public C1ToolBar CurrentBar
		{
			get
			{
				return _curbar;
			}
		}

		/// <summary>
		/// Returns the first link whose command, or previous command, has this name; null entries
		/// are skipped, and null is returned when nothing matches.
		/// </summary>
		private static CalviNixLink FindLink(string name, CalviNixLinks clinks)
		{
			foreach (CalviNixLink cl in clinks)
			{
				if (cl != null)
				{
					if (cl.Command.Name == name)
						return cl;
					if ( cl.OldCommand != null && cl.OldCommand.Name == name)
						return cl;
				}
			}
			return null;
		}


		private void FillCheckMenu()
		{
			_checkMenu.CommandLinks.BeginUpdate();
			_checkMenu.CommandLinks.ClearAll();

			// Rebuilds the entries from the default layout for this bar's text and name. This
			// needs _holder to be set, which the popup handlers do first.
			_custholder.DefaultLayout = _holder.DefaultLayout;
			_custholder.CommandXML.FillBarDefault(_checkMenu, _curbar.Text, _curbar.Name);
			
			foreach (CalviNixLink cl in _checkMenu.CommandLinks)
			{
				if (cl.Command != CalviNix.Empty)
				{
					cl.Command.CheckAutoToggle = true;
					// An entry starts checked when the live toolbar already has a link with the
					// same command name.
					cl.Command.Checked = (FindLink(cl.Command.Name, _curbar.CommandLinks)!=null);
					cl.Command.CheckedChanged += new CheckedChangedEventHandler(cmdCheck_CheckedChanged);
					cl.Command.Enabled = (_curbar.CustomizeOptions & CustomizeOptionsFlags.HideCheckOption) > 0;
					cl.Command.ServiceFlag = ServiceFlagEnum.CheckMenu;
					cl.ButtonLook = ButtonLookFlags.TextAndImage;
				}
			}
			CalviNix resetCmd = _custholder.CreateCommand();
			resetCmd.Text = _holder.UIStrings[UIStringsEnum.CustomizeReset];
			resetCmd.Click += new ClickEventHandler(cmdReset_Click);
			_resetLink = new CalviNixLink(resetCmd);
			// Reset gets a separator line only when entries come before it.
			_resetLink.Delimiter = (_checkMenu.CommandLinks.Count>0);
            _resetLink.ButtonLook = ButtonLookFlags.Text;
			_checkMenu.CommandLinks.Add(_resetLink);
			// Customize is added only when the HideCustomizeOption bit is clear.
			if ((_curbar.CustomizeOptions & CustomizeOptionsFlags.HideCustomizeOption) == 0)
			{
				CalviNix custCmd = _custholder.CreateCommand();
				custCmd.Text = _holder.UIStrings[UIStringsEnum.CustomizeCustomize];
				custCmd.Click += new ClickEventHandler(cmdCustom_Click);
				_customizeLink = new CalviNixLink(custCmd);
				_customizeLink.Delimiter = true;
                _customizeLink.ButtonLook = ButtonLookFlags.Text;
				_checkMenu.CommandLinks.Add(_customizeLink);
			}
			_checkMenu.CommandLinks.EndUpdate();
		}

		private void cmdCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			// The entry's UserData points at the command it stands for, whose Name drives the
			// lookups below.
			CalviNix cmd = ((CalviNix)sender).UserData as CalviNix;
			if (e.NewValue)
			{
				CalviNixLink lnk = _holder.CommandXML.RestoreLinkDefault(_curbar.Text, _curbar.Name, cmd);
				// Counts checked entries up to and including the sender, which gives the sender's
				// index among checked entries. For example, A checked, B unchecked and C just
				// checked gives 1, so C is inserted after A. If the count stays -1, the link is
				// appended.
				int inspoint = -1;
				foreach (CalviNixLink cl in _checkMenu.CommandLinks)
				{
					if ( (cl.Command != CalviNix.Empty) && (cl.Command.Checked) )
						inspoint++;
					if (cl.Command == sender)
						break;
				}
				if (inspoint >= 0)
					_curbar.CommandLinks.Insert(inspoint, lnk);
				else
					_curbar.CommandLinks.Add(lnk);
				lnk.CommandControlSetParent();
			}
			else
			{
				CalviNixLink lnk = FindLink(cmd.Name, _curbar.CommandLinks);
				if (lnk != null)
					_curbar.CommandLinks.Remove(lnk);
			}
			// Refreshes tab positions on the open popup form, or on the parent menu's form when
			// this menu has none.
			IBarInternal bar = Command as IBarInternal;
			if (bar != null)
			{
				if (bar.MenuForm != null)
				{
					((MenuPopup)bar.MenuForm).RefreshTabPosition();
				}
				else if (bar.ParentBar is CalviNixMenu)
				{
					((MenuPopup)bar.ParentBar.MenuForm).RefreshTabPosition();
				}
			}
		}

		private void cmdReset_Click(object sender, ClickEventArgs e)
		{
			_holder.ResetToolbar(_curbar.Text);
		}

		private void cmdCustom_Click(object sender, ClickEventArgs e)
		{
			// This customizer is stored in the static field before the form is shown.
			ToolBarAddIn.s_activeCust = this;
			_custAddIn.ShowCustForm(_holder);
		}

		private void CheckMenuPopup(object sender, System.EventArgs e)
		{
			// The holder is refreshed before filling, because FillCheckMenu reads _holder.
			OptionMenuPopup(sender, e);
			FillCustomizeMenu();
		}

		private void FillCustomizeMenu()
		{
			_custAddIn.Initialize(_holder);
			// Fills the private holder through the add-in, which was initialized with the
			// toolbar's holder, before the entries are built from it.
			_custAddIn.FillCopyHolder(_custholder);
			FillCheckMenu();
		}

		private void OptionMenuPopup(object sender, System.EventArgs e)
		{
			CalviNixHolder oldholder = _holder;
			_holder = CalviNixHolder.GetHolder(_curbar);
			// Drops the string-change handler from a holder the bar no longer belongs to.
			if (oldholder != null && oldholder != _holder)
				oldholder.UIStrings.CollectionChanged -= new System.EventHandler(_UIStringsChanged);
			if (_holder != null)
			{
				_custholder.ImageList = _holder.ImageList;
				_custholder.VisualStyle = _holder.VisualStyle;
				_holder.UIStrings.CollectionChanged += new System.EventHandler(_UIStringsChanged);
			}
			if (_curbar != null)
			{
				_checkMenu.ThemeChanged(_curbar.Theme);		
			}
		}
	}
}
