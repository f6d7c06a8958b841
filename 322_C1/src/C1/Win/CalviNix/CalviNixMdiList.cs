/*
 * Implements a menu command that expands into one item per MDI child of the owner form each time
 * its menu pops up. Adding the link or moving it to another bar hooks the menu's Popup and Closed
 * events, and placing it in a bar that is not a menu throws. On popup, UpdateLinks first removes
 * earlier generated items and then inserts new ones. Each item stores a Pair of (child form, this
 * list) in UserData. LinkBeforeInvoke records the invoked item's pair so that ActivateChild can
 * activate that child. When there are more children than MaxItems, an extra item opens the
 * selection dialog through the shared static handler OnListDialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Creates a command object that lists the names of the open multiple document interface (MDI)
	/// child windows of a <see cref="T:C1.Win.CalviNix.CalviNixMenu"/> menu item.
	/// </summary>
	[DesignTimeVisible(false),ToolboxItem(false)]
	[C1Description("CalviNixMdiList", "Represents a command that expands to the list of available MDI child windows at runtime.")]
	public class CalviNixMdiList : CalviNix
	{
		private bool _ListHidden;
		/// <summary>
		/// Set by LinkBeforeInvoke just before a link is invoked and read by ActivateChild; all
		/// generated items share this one field.
		/// </summary>
		private Pair _invokedPair;
		private BeforeSelectWindowEventHandler _beforeSelectWindow;
		/// <summary>
		/// Counts the list command itself, which always shows the first child.
		/// </summary>
		private int _itemsCount = 10;

		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixMdiList"/> class.
		/// </summary>
		public CalviNixMdiList()
			: base()
		{
			// The new Text property hides the inherited one and only returns the localized
			// caption; this copies that caption into the base Text.
			base.Text = Text; //for serialization reason
		}

		#region Properties
		/// <exclude/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			get { return Strings.MdiListText; }
		}

		/// <exclude/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string DefaultText
		{
			get { return Text; }
		}

		/// <summary>
		/// Gets or sets the maximum number of menu items created.
		/// </summary>
		[C1Description("CalviNixMdiList.MaxItems", "Sets or returns the maximum number of menu items created.")]
		[DefaultValue(10)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public int MaxItems
		{
			get { return _itemsCount; }
			set
			{
				// With the minimum of 1, only one child is listed, followed by the "more" item
				// when other children exist.
				if (value < 1)
					throw new ArgumentOutOfRangeException();
				_itemsCount = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to list hidden windows.
		/// </summary>
		[C1Description("CalviNixMdiList.ListHidden", "Gets or sets the value indicating whether to list hidden windows.")]
		[DefaultValue(false)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public bool ListHidden
		{
			get { return _ListHidden; }
			set { _ListHidden = value; }
		}
		#endregion

        #region Events
        /// <summary>
        /// Occurs before the <see cref="CalviNixMdiList"/>
        /// select window dialog is shown.
        /// </summary>
        [C1Description("CalviNixMdiList.BeforeSelectWindow", "Occurs before the Select Window dialog is shown.")]
        public event BeforeSelectWindowEventHandler BeforeSelectWindow
        {
            add { _beforeSelectWindow += value; }
            remove { _beforeSelectWindow -= value; }
        }

        /// <summary>
        /// Raises the <see cref="CalviNixMdiList.BeforeSelectWindow"/> event.
        /// </summary>
        protected virtual void OnBeforeSelectWindow(BeforeSelectWindowEventArgs e)
        {
            if (_beforeSelectWindow != null)
                _beforeSelectWindow(this, e);
        }
        #endregion

		#region Overrides
        /// <summary>
        /// See <see cref="M:C1.Win.CalviNix.CalviNix.Dispose(Boolean)"/>.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles the <see cref="CalviNix.CommandStateQuery"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCommandStateQuery(CommandStateQueryEventArgs e)
        {
            // In design mode IsEmpty returns false, so the command stays visible in the designer.
            e.Visible = !IsEmpty();
            base.OnCommandStateQuery(e);
        }

        /// <summary>
        /// Handles the <see cref="CalviNix.CommandLinkAdded"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCommandLinkAdded(CommandLinkEventArgs e)
        {
            base.OnCommandLinkAdded(e);

            // Listening for owner changes lets LinksChanged move the Popup and Closed hooks when
            // the link is placed in another bar.
            e.CommandLink.OwnerBarChanged += new OwnerChangedEventHandler(LinksChanged);
            // An MDI list can only be placed in a CalviNixMenu; any other non-null bar throws.
            if (e.CommandLink.Bar is CalviNixMenu)
            {
                ((CalviNixMenu)e.CommandLink.Bar).Popup += new EventHandler(popupHandler);
                ((CalviNixMenu)e.CommandLink.Bar).Closed += new EventHandler(closedHandler);
                e.CommandLink.BeforeInvoke += new EventHandler(LinkBeforeInvoke);
            }
            else if(e.CommandLink.Bar != null)
                throw new CalviNixException(Strings.MdiListInSubmenusOnly);
        }

        /// <summary>
        /// Handles the <see cref="CalviNix.CommandLinkRemoved"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCommandLinkRemoved(CommandLinkEventArgs e)
        {
            e.CommandLink.OwnerBarChanged -= new OwnerChangedEventHandler(LinksChanged);
            if (e.CommandLink.Bar is CalviNixMenu)
            {
                ((CalviNixMenu)e.CommandLink.Bar).Popup -= new EventHandler(popupHandler);
                ((CalviNixMenu)e.CommandLink.Bar).Closed -= new EventHandler(closedHandler);
                e.CommandLink.BeforeInvoke -= new EventHandler(LinkBeforeInvoke);
                // Generated child items are removed so they do not stay behind in a menu the list
                // has left.
                RemoveInsertedContent((CalviNixMenu)e.CommandLink.Bar);
            }

            base.OnCommandLinkRemoved(e);
        }

        private void popupHandler(object sender, EventArgs e)
        {
            UpdateLinks(sender as CalviNixMenu);
        }

        private void closedHandler(object sender, EventArgs e)
        {
            RemoveInsertedContent(sender as CalviNixMenu);
        }

        private void LinksChanged(object sender, OwnerChangedEventArgs e)
        {
            // The old menu is unhooked and cleared of generated items before the new bar is
            // checked, so a rejected move still leaves the old menu clean.
            if (e.OldBar != null && e.OldBar is CalviNixMenu)
            {
                ((CalviNixMenu)e.OldBar).Popup -= new EventHandler(popupHandler);
                ((CalviNixMenu)e.OldBar).Closed -= new EventHandler(closedHandler);
                RemoveInsertedContent((CalviNixMenu)e.OldBar);
            }

            if (e.NewBar != null)
            {
                if (e.NewBar is CalviNixMenu)
                {
                    ((CalviNixMenu)e.NewBar).Popup += new EventHandler(popupHandler);
                    ((CalviNixMenu)e.NewBar).Closed += new EventHandler(closedHandler);
                }
                else
                    throw new CalviNixException(Strings.MdiListInSubmenusOnly);
            }
        }

        #endregion
        #region Implementation

        /// <summary>
        /// Returns a value indicating whether there are no MDI child windows to list.
        /// </summary>
        /// <returns>True if no windows can be listed; otherwise, false.</returns>
        public bool IsEmpty()
        {
            // At run time the list is empty when there is no MDI parent form or no child that
            // SortMdiChildren keeps.
            if (DesignMode)
                return false;

            Form form = GetForm();
            return form == null || SortMdiChildren(form).Length == 0;
        }

        private void RemoveInsertedContent(CalviNixMenu oldmenu)
		{
			if (DesignMode)
				return;

			// Scans backwards so that RemoveAt does not shift entries that have not been visited
			// yet. It removes and disposes items whose pair points back to this list, and links
			// with empty text whose command has the empty-command text. The list command itself is
			// kept; clearing its UserData at the end drops its pair.
			for (int i = oldmenu.CommandLinks.Count - 1; i >= 0; i--)
			{
				CalviNix com = oldmenu.CommandLinks[i].Command;
				Pair p = com.UserData as Pair;
                if ((oldmenu.CommandLinks[i].Text == "" &&
                    com.Text == Strings.EmptyCommandText) ||
                    (p != null && p.Second == this))
				{
					if (com != this)
					{
						oldmenu.CommandLinks.RemoveAt(i);
						com.Dispose();
					}
				}
			}
			UserData = null;
		}

		private void UpdateLinks(CalviNixMenu menu)
		{
			if (DesignMode)
				return;

			RemoveInsertedContent(menu);
			Form form = GetForm();

			if (form == null)
				return;

			bool activeWindowFound = false;
			int myindex = -1;
			Form[] mdiChildren;

			// Generated items are inserted right after the list's own link, so its position is
			// needed. If the list's link is not in this menu, nothing is added.
			for (int i = 0; i < menu.CommandLinks.Count; i++)
			{
				if (menu.CommandLinks[i].Command == this)
				{
					myindex = i;
                    menu.CommandLinks[i].BeforeInvoke += new EventHandler(LinkBeforeInvoke);
					break;
				}
			}

			if (myindex == -1)
				return;

			menu.CommandLinks[myindex].Text = null;


			mdiChildren = SortMdiChildren(form);

            Visible = mdiChildren.Length > 0;

			for (int i = 0; i < mdiChildren.Length; i++)
			{
				Form child = mdiChildren[i];

				// When the last slot is reached and the active child has not appeared yet, the
				// active child is pulled forward into this slot. Example: with MaxItems 3 and five
				// children where the fifth is active, the items show 1, 2, then the fifth child,
				// then "more".
				if (i >= _itemsCount - 1 && !activeWindowFound)
				{
					for (int j = i + 1; j < mdiChildren.Length; j++)
					{
						if (mdiChildren[j] == form.ActiveMdiChild)
						{
							child = mdiChildren[j];
							break;
						}
					}
				}

				CalviNix item;

				// The first child reuses this command itself; later children get new commands from
				// the owner, inserted at myindex + i.
				if (i == 0) // first
					item = this;
				else
					item = Owner.CreateCommand();

				string s = (i + 1).ToString();

				// Puts the mnemonic ampersand before the last digit: 1 becomes "&1" and 12 becomes
				// "1&2". Two spaces and the child's caption follow.
				item.Text = s.Insert(s.Length - 1, "&") + "  " + child.Text;
				item.UserData = new Pair(child, this);
				item.Image = Image;
				item.Icon = Icon;

				// Setting the flag here also stops the substitution above for the rest of the
				// list.
				if (child == form.ActiveMdiChild)
					item.Checked = activeWindowFound = true;
				else
					item.Checked = false;
				
				if (item != this)
				{
					item.Click += new ClickEventHandler(ActivateChild);
					item.Virgin = true;
					CalviNixLink link = new CalviNixLink(item);
                    link.BeforeInvoke += new EventHandler(LinkBeforeInvoke);
					menu.CommandLinks.Insert(myindex + i, link);
				}

				// Stops after the last allowed slot if more children remain, adding an item whose
				// pair holds the MDI parent form; the dialog handler reads that pair.
				if (i >= _itemsCount - 1 && i + 1 < mdiChildren.Length) //more windows
				{
					item = new CalviNix();
                    item.Text = Owner.UIStrings[UIStringsEnum.MoreMdiChildren];
					item.UserData = new Pair(form, this);
					item.Click += listDialog;
					menu.CommandLinks.Insert(myindex + i + 1, new CalviNixLink(item));
					break;
				}
			}
		}

		private Form[] SortMdiChildren(Form form)
		{
			// Does not reorder anything: it returns every child when ListHidden is set, and
			// otherwise only the visible ones, in MdiChildren order.
			if (_ListHidden)
				return form.MdiChildren;

			Form[] mdiChildren = form.MdiChildren;
			System.Collections.ArrayList list = new System.Collections.ArrayList(mdiChildren.Length);
			foreach (Form child in mdiChildren)
			{
                if (child.Visible)
					list.Add(child);
			}
			return (Form[])list.ToArray(typeof(Form));
		}

		private Form GetForm()
		{
			// The MDI parent is the owner's owner; anything that is not a Form gives null.
			if (Owner == null || !(Owner.Owner is Form))
				return null;

			return (Form)Owner.Owner;
		}

		private void LinkBeforeInvoke(object sender, EventArgs e)
		{
			// For child items the pair holds the child form; for the "more" item it holds the MDI
			// parent form.
			CalviNix command = ((CalviNixLink)sender).Command;
			if (command != null)
				_invokedPair = command.UserData as Pair;
			else
				_invokedPair = null;
		}

		private void ActivateChild(object sender, ClickEventArgs e)
		{
			// Activates whatever form the most recent BeforeInvoke recorded; nothing happens if
			// that was not a Form.
			if (_invokedPair != null && _invokedPair.First is Form)
				((Form)_invokedPair.First).Activate();
		}
		#endregion
        #region Client interface
        /// <summary>
        /// Passes control to the active <see cref="T:C1.Win.CalviNix.CalviNixMdiList"/> object.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.CalviNix.ClickEventArgs"/> that contains the event data. </param>
        public override void Invoke(ClickEventArgs e)
        {
            base.Invoke(e);
            // The first child is represented by this command, which has no ActivateChild click
            // handler, so Invoke activates it directly.
            ActivateChild(this, e);
        }

        /// <summary>
        /// Shows <see cref="T:C1.Win.CalviNix.C1SelectMdiChildForm"/> dialog at runtime.
        /// </summary>
        public void ShowSelectorWindow()
        {
            Form form = GetForm();
            if (form != null)
            {
                // Uses a temporary command carrying the same pair as the "more" item, so the
                // shared dialog handler works unchanged; nothing happens without an MDI parent.
                CalviNix command = new CalviNix();
                command.Click += listDialog;
                command.Virgin = true;
                command.UserData = new Pair(form, this);
                command.Invoke(ClickEventArgs.Empty);
            }
        }

        /// <summary>
        /// A single static delegate, so every "more" item and temporary command subscribes the same
        /// handler instance.
        /// </summary>
        static ClickEventHandler listDialog = new ClickEventHandler(OnListDialog);

		static void OnListDialog(object sender, ClickEventArgs e)
		{
			Pair p = ((CalviNix)sender).UserData as Pair;
			CalviNixMdiList list = p.Second as CalviNixMdiList;
            // The dialog class is created from the owner's SelectMdiChildFormClassName and cast to
            // C1SelectMdiChildForm. Its list uses the same filtering as the menu, and
            // BeforeSelectWindow handlers can change the dialog before it is shown.
            C1SelectMdiChildForm dlg = CalviNixHolder.CreateTypeFromName(list.Owner.SelectMdiChildFormClassName, typeof(C1SelectMdiChildForm), Strings.SelectMdiForm) as C1SelectMdiChildForm;
			Form form = p.First as Form;

			dlg.ChildForms = list.SortMdiChildren(form);

            list.OnBeforeSelectWindow(new BeforeSelectWindowEventArgs(dlg));

            // The chosen form is activated only when the dialog returns OK with a selection; the
            // MDI parent form is the dialog's owner.
            if (dlg.ShowDialog(form) == DialogResult.OK && dlg.SelectedForm != null)
				dlg.SelectedForm.Activate();
		}
		#endregion
	} // end class CalviNixMdiList
} // end namespace C1.Win.CalviNix
