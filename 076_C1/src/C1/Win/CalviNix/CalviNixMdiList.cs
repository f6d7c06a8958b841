using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.CalviNix.Design;
using App.Util;
using App.Util.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The CalviNixMdiList command specifies how the list the active MDI child.
	/// This list is presented only for MDI parent form.
	/// </summary>
	[ToolboxItem(false),DesignTimeVisible(false),
	 LCDescription("CalviNixMdiList", "Command which at run time expands to the list of available MDI child windows.")]
	public class CalviNixMdiList : CalviNix
	{
		private BeforeSelectWindowEventHandler beforeSelectWindow = null;
		/// <summary>
		/// Must stay at least 1, as enforced by MaxItems.
		/// </summary>
		private int maxItems = 10;
		private bool listHidden = false;

		/// <summary>
		/// CalviNixMdiList Constructor
		/// </summary>
		public CalviNixMdiList()
		{
			// The base text is given the fixed localized label, so the command reads as the
			// window-list label.
			base.Text = this.Text;
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Occurs before users see the Select Window dialog.
		/// </summary>
		[ LCDescription("CalviNixMdiList.BeforeSelectWindow", "Occurs before the Select Window dialog is shown.")]
		public event BeforeSelectWindowEventHandler BeforeSelectWindow
		{
			add { beforeSelectWindow += value; }
			remove { beforeSelectWindow -= value; }
		}

		/// <summary>
		/// Called before users see the Select Window dialog.
		/// </summary>
		/// <param name="e"><see cref="BeforeSelectWindowEventArgs"/> instance containing the event data.</param>
		protected virtual void OnBeforeSelectWindow(BeforeSelectWindowEventArgs e)
		{
			if (beforeSelectWindow != null)
				beforeSelectWindow(this, e);
		}

		/// <summary>
		/// Called when the command state is queried.
		/// </summary>
		/// <param name="e">CommandStateQueryEventArgs.</param>
		protected override void OnCommandStateQuery(CommandStateQueryEventArgs e)
		{
			//if active window == null then windows list is empty and we need to set Visible to false
			//otherwise we sets it to true.
			e.Visible = !IsEmpty();
			base.OnCommandStateQuery(e);
		}
		/// <summary>
		/// </summary>
		/// <param name="e"></param>
		protected override void OnCommandLinkAdded(CommandLinkEventArgs e)
		{
			base.OnCommandLinkAdded (e);
			// Follows owner changes so that the Popup and Closed handlers move with the link to a
			// new menu.
			e.CommandLink.OwnerChanged += new InternalLinkEventHandler(this.OnCommandParentChanged);
			if (e.CommandLink.OwnerBar is CalviNixMenu)
			{
				((CalviNixMenu)e.CommandLink.OwnerBar).Popup += new EventHandler(this.OnMenuPopup);
				((CalviNixMenu)e.CommandLink.OwnerBar).Closed += new EventHandler(this.OnMenuClosed);
				e.CommandLink.LinkInvoked += new EventHandler(this.OnClickLink);
			}
			else if (e.CommandLink.OwnerBar != null)
				throw new CalviNixException(UiStrings.MdiListPlacementError);
		}

		/// <summary>
		/// Called when a CalviNixLink object is removed from the CalviNixLinks collection.
		/// </summary>
		/// <param name="e"><see cref="CommandLinkEventArgs"/> instance containing the event data.</param>
		protected override void OnCommandLinkRemoved(CommandLinkEventArgs e)
		{
			e.CommandLink.OwnerChanged -= new InternalLinkEventHandler(this.OnCommandParentChanged);
			if (e.CommandLink.OwnerBar is CalviNixMenu)
			{
				((CalviNixMenu)e.CommandLink.OwnerBar).Popup -= new EventHandler(this.OnMenuPopup);
				((CalviNixMenu)e.CommandLink.OwnerBar).Closed -= new EventHandler(this.OnMenuClosed);
				e.CommandLink.LinkInvoked -= new EventHandler(this.OnClickLink);
				// Removes the generated window items so that they do not stay behind in the menu
				// after the link is gone.
				ClearMenu((CalviNixMenu)e.CommandLink.OwnerBar);
			}
			base.OnCommandLinkRemoved(e);
		}
		/// <summary>
		/// Returns the Text value.  Used for default image.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			get{return UiStrings.MdiWindowsListLabel;}
		}
		/// <summary>
		/// Returns the Text value. Used for default image.
		/// </summary>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DefaultText
		{
			get{return Text;}
		}
		
		/// <summary>
		/// Returns or sets the maximum number of menu items created.
		/// </summary>
		[
		 EditorBrowsable(EditorBrowsableState.Always),
		 DefaultValue(10),
		 LCDescription("CalviNixMdiList.MaxItems", "Sets or returns the maximum number of menu items created.")]
		public int MaxItems
		{
			get { return maxItems; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException();
				maxItems = value;
			}
		}

		/// <summary>
		/// Sets or returns value indicating whether hidden windows will be listed.
		/// </summary>
		[
		 DefaultValue(false),
		 EditorBrowsable(EditorBrowsableState.Always),
		 LCDescription("CalviNixMdiList.ListHidden", "Gets or sets the value indicating whether to list hidden windows.")]
		public bool ListHidden
		{
			get { return listHidden; }
			set { listHidden = value; }
		}

		/// <summary>
		/// Invoke command.
		/// </summary>
		/// <param name="e">ClickEventArg that defines the settings of the command event.</param>
		public override void Invoke(ClickEventArgs e)
		{
			base.Invoke (e);
			this.OnClick(this, e);
		}
		
		/// <summary>
		/// The method operates only if FormOwner add-in is owned by a form, and the form is a MDI parent.
		/// </summary>
		public void ShowSelectorWindow()
		{
			Form form = FormOwnerExists();
			if (form == null)
			{
				return;
			}
			//to show "Windows..." dialog (C1SelectMdiChildForm.ShowDialog) we need to set UserData and Click event 
			//for new instance of CalviNix (that was created by theame reason as for menu items too,
			//to keep unchanged UserData and Click properties of CalviNixMdiList)
			CalviNix cmd = new CalviNix();
			// the second item in the Pair class is the instance of CalviNixMdiList
			cmd.UserData = new Pair (form, this);
			cmd.Click += mdiListDialogClickHandler;
			cmd.IsCustomized = true;
			cmd.Invoke(ClickEventArgs.Empty);
		}

		/// <summary>
		/// Returns value indicates that there is no menu items (child windows).
		/// </summary>
		/// <returns></returns>
		public bool IsEmpty()
		{
			if (DesignMode)
				return false;
			Form form = FormOwnerExists();
			return form == null || GetVisibleMDIChildForms(form).Length == 0;
		}
		/// <summary>
		/// OnMenuPopup event handler.  This will be called when users call Popup on CalviNixMenu.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnMenuPopup(object sender, EventArgs e)
		{
			FillMenu(sender as CalviNixMenu);
		}

		/// <summary>
		/// OnMenuClosed event handler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnMenuClosed(object sender, EventArgs e)
		{
			ClearMenu(sender as CalviNixMenu);
		}
		// changing of the owner bar caused that we replace event handler from old CalviNixMenu to new
		// and clear the old CalviNixMenu also
		/// <summary>
		/// OnCommandParentChanged event handler.  This will be called when users changed the parent CalviNixMenu.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="BarChangedEventArgs"/> instance containing the event data.</param>
		private void OnCommandParentChanged(object sender, BarChangedEventArgs e)
		{
			if (e.OldBar != null && e.OldBar is CalviNixMenu)
			{
				((CalviNixMenu)e.OldBar).Popup -= new EventHandler(this.OnMenuPopup);
				((CalviNixMenu)e.OldBar).Closed -= new EventHandler(this.OnMenuClosed);
				ClearMenu((CalviNixMenu)e.OldBar);
			}
			if (e.NewBar  != null)
			{
				if (e.NewBar is CalviNixMenu)
				{
					((CalviNixMenu)e.NewBar).Popup += new EventHandler(this.OnMenuPopup);
					((CalviNixMenu)e.NewBar).Closed += new EventHandler(this.OnMenuClosed);
				}
				else
					throw new CalviNixException(UiStrings.MdiListPlacementError);
			}
		}
		
		/// <summary>
		/// FormOwnerExists.
		/// </summary>
		/// <returns></returns>
		private Form FormOwnerExists()
		{
			if (Owner == null || !(Owner.Owner is Form))
				return null;
			return (Form)Owner.Owner;
		}
		
		/// <summary>
		/// FillMenu.
		/// </summary>
		/// <param name="menu"></param>
		private void FillMenu(CalviNixMenu menu)
		{
			if (DesignMode)
				return;
			// Clears what the previous popup generated before rebuilding, so items are never
			// doubled.
			ClearMenu (menu);

			Form form = FormOwnerExists();
			if (form == null)
				return;

			bool isInMainWindow = false;
			int index = -1;
			for (int i = 0; i < menu.CommandLinks.Count; i ++)
				if (menu.CommandLinks[i].Command == this)
				{
					index = i;
					break;
				}
			if (index == -1)
				return;
			// Clearing the link text lets the per-window text set on this command be shown.
			menu.CommandLinks[index].Text = null;

			Form[] mdiForms = GetVisibleMDIChildForms(form);
			Visible = mdiForms.Length > 0;
			for (int i = 0; i < mdiForms.Length; i ++)
			{
				Form f = mdiForms[i];
				//*************maxItems************************
				//this part sets the current window from the end of the list
				//to be visible. It means, that if user wants to see the
				//maxItems=3 of 5 windows. In spite of it, the active windows
				//will be forth in the list of windows.
 
				if (i >= maxItems - 1 && !isInMainWindow)
				{
					for (int j = i + 1; j < mdiForms.Length; j ++)
						if (mdiForms[j] == form.ActiveMdiChild)
						{
							f = mdiForms[j];
							break;
						}
				}
				//*********************************************

				CalviNix cmd;
				// The first window reuses this command itself, and every later window gets a newly
				// created command.
				if (i == 0)
					cmd = this;
				else
					cmd = Owner.CreateCommand();
				// add one '&' char to set a shortcut key for command
				string s = (i + 1).ToString();
				cmd.Text = s.Insert(s.Length-1,"&") + "  " + f.Text;
				// Tagging the command with this list lets ClearMenu find and dispose exactly the
				// generated items.
				cmd.UserData = new Pair(f, this);
				cmd.Image = Image;
				cmd.Icon = Icon;
				if (f == form.ActiveMdiChild)
					cmd.Checked = isInMainWindow = true;
				else
					cmd.Checked = false;
				if (cmd != this)
				{
					cmd.Click += new ClickEventHandler(this.OnClick);
					cmd.IsCustomized = true;
					CalviNixLink cl = new CalviNixLink(cmd);
					cl.LinkInvoked += new EventHandler(OnClickLink);
					menu.CommandLinks.Insert(index + i, cl);
				}

                // After the last allowed item, if any windows remain, a "more" entry opening the
                // selection dialog is added and the loop stops.
                if (i >= maxItems - 1 && i + 1 < mdiForms.Length)
				{
					cmd = new CalviNix();
					cmd.Text = Owner.UIStrings[UIStringsEnum.MoreMdiChildren];
					cmd.UserData = new Pair(form, this);
					cmd.Click += mdiListDialogClickHandler;
					menu.CommandLinks.Insert(index + i + 1, new CalviNixLink(cmd));
					break;
				}
			}
		}
		
		/// <summary>
		/// GetVisibleMDIChildForms.
		/// </summary>
		/// <param name="form"></param>
		/// <returns></returns>
		private Form[] GetVisibleMDIChildForms(Form form)
		{
			// When hidden windows are listed, every MDI child is returned, invisible ones
			// included.
			if (listHidden)
				return form.MdiChildren;
			else
			{
				Form[] forms = form.MdiChildren;
				ArrayList list = new ArrayList(forms.Length);
				foreach (Form f in forms)
					if (f.Visible)
						list.Add(f);
				return (Form[])list.ToArray(typeof(Form));
			}
		}
		
		/// <summary>
		/// ClearMenu.
		/// </summary>
		/// <param name="menu"></param>
		private void ClearMenu(CalviNixMenu menu)
		{
			if (DesignMode)
				return;
			// Walks backward so that removing items does not shift the indexes still to be
			// visited.
			for (int i = menu.CommandLinks.Count - 1; i >= 0 ; i --)
			{
				CalviNix cmd = menu.CommandLinks[i].Command;
				Pair pair = cmd.UserData as Pair;
				// This command itself is never removed or disposed, only the commands generated
				// for it.
				if (pair != null && pair.Second == this && cmd != this)
				{
					menu.CommandLinks.RemoveAt(i);
					cmd.Dispose();
				}
			}
			UserData = null;
		}

		/// <summary>
		/// The window data of the last invoked link.
		/// </summary>
		private Pair clickedPair = null;
		
		/// <summary>
		/// Stores the window data of the invoked link.
		/// </summary>
		/// <param name="sender"></param><param name="e"></param>
		private void OnClickLink(object sender, EventArgs e)
		{
			CalviNix c = ((CalviNixLink)sender).Command;
			if (c != null)
				clickedPair = c.UserData as Pair;
			else
				clickedPair = null;
		}

		/// <summary>
		///	Activates the window of the last invoked link.
		/// </summary>
		/// <param name="sender"></param><param name="e"></param>
		private void OnClick(object sender, ClickEventArgs e)
		{
			// Activates the window recorded by the last OnClickLink, so the link event has to fire
			// before the click.
			if (clickedPair != null && clickedPair.First is Form)
				((Form)clickedPair.First).Activate();
		}
		
		/// <summary>
		/// Show dialog when user want to see full list of the mdi childs.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="ClickEventArgs"/> instance containing the event data.</param>
		private static void OnMDIListDialogClick(object sender, ClickEventArgs e)
		{
			CalviNix cmd = (CalviNix)sender;
			Pair pair = cmd.UserData as Pair;

			// Relies on UserData being a Pair with a form first and this list second, as set in
			// FillMenu and ShowSelectorWindow.
			CalviNixMdiList mdiList = pair.Second as CalviNixMdiList;
			C1SelectMdiChildForm selectForm = CalviNixHolder.CreateInstanceFromName 
				(mdiList.Owner.SelectMdiChildFormClassName, 
				typeof(C1SelectMdiChildForm), 
				UiStrings.SelectMdiChildFormText) as C1SelectMdiChildForm;
			Form form = pair.First as Form;
			selectForm.ChildForms =  mdiList.GetVisibleMDIChildForms(form);
			// Subscribers can adjust the dialog before it is shown.
			mdiList.OnBeforeSelectWindow(new BeforeSelectWindowEventArgs(selectForm));

			if (selectForm.ShowDialog(form) == DialogResult.OK)
				if (selectForm.SelectedForm != null)
					selectForm.SelectedForm.Activate();
		}

		/// <summary>
		/// One static delegate is shared by all instances, so adding and removing it always refer
		/// to the same handler.
		/// </summary>
		private static ClickEventHandler mdiListDialogClickHandler = new ClickEventHandler(OnMDIListDialogClick);
	}
}
