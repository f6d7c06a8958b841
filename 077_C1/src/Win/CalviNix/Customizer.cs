/*
 * Provides a toolbar's customize entry and the helper behind the customizer dialog.
 * CustomizeToolBarLink points its Command at one of two menus depending on a customizing flag.
 * Each time the neutral menu pops up, it resolves the holder for its toolbar again, keeps one
 * subscription to that holder's UI string changes, copies the customizable commands into a private
 * holder and rebuilds the menu. Checking an entry in the final menu inserts a matching link into
 * the toolbar, and unchecking removes it. ToolbarCustomizer must get a holder through AttachHolder
 * before use; it then collects dock-hosted toolbars and command categories, which the dialog edits
 * through it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.CalviNix
{
    #region CustomizeToolBarLink class

    [ ToolboxItem( false ), DesignTimeVisible( false ) ]
    internal partial class CustomizeToolBarLink : CalviNixLink
    {
        #region Private fields

        internal Form OwnerForm;
        /// <summary>
        /// Scratch holder that only receives copies of the customizable commands, plus the image
        /// list and visual style of the neutral holder, each time the neutral menu opens.
        /// </summary>
        private CalviNixHolder findHolderField = new CalviNixHolder(true);
        /// <summary>
        /// Resolved from the toolbar on every neutral menu popup; it stays null until the first
        /// popup.
        /// </summary>
        private CalviNixHolder neutralHolderField;
        private C1ToolBar tbField;
        private CalviNixMenu finalMenuField;
        private CalviNixMenu neutralMenuField; 
        private CalviNixLink commandsLinkField;
        private CalviNixLink toolbarsLinkField;
        private CalviNixLink uiLinkField;
        private ToolbarCustomizer customizerField = new ToolbarCustomizer();

        /// <summary>
        /// Starts true, so IsCustomizing reports true until SetCustomizing(false) is called.
        /// </summary>
        private bool loadingEntryFlag = true;

        #endregion Private fields

        #region Constructors

        public CustomizeToolBarLink(C1ToolBar tb)
        {
            this.tbField = tb;

            ButtonLook = ButtonLookFlags.Text;
            InitializeToolBarItem();

            // Both menus are used right after InitializeToolBarItem, so that call has to leave
            // them assigned.
            this.finalMenuField.a(((IStyledControl)tb).l());
            this.neutralMenuField.a(((IStyledControl)tb).l());

            // A new, empty link is appended after whatever InitializeToolBarItem placed in the
            // final menu.
            CalviNixLink addButtonLink = new CalviNixLink();
            this.finalMenuField.CommandLinks.Add(addButtonLink);
        }

        #endregion

        #region Public methods

        public bool IsCustomizing()
        {
            return this.loadingEntryFlag;
        }

        public void SetCustomizing(bool on)
        {
            this.loadingEntryFlag = on;
            // Customizing shows the neutral menu; otherwise the final menu becomes the command.
            if (this.loadingEntryFlag)
                Command = this.neutralMenuField;
            else
                Command = this.finalMenuField;
        }

        public C1ToolBar GetToolBar()
        {
            return this.tbField;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Linear search in collection order, so the first link whose current or previous command
        /// name matches wins; it returns null when nothing matches. Null entries are skipped, but
        /// each non-null link's Command is read without a check.
        /// </summary>
        private static CalviNixLink GetCommandLink(string commandName, CalviNixLinks commandLinks)
        {
            // find button in toolbar with given command name
            foreach (CalviNixLink cl in commandLinks) 
            {
                if (cl != null)
                {
                    // check for matching command name
                    if (cl.Command.Name == commandName)
                        return cl;								// return found button

                    // check for matching OLD command name
                    if (cl.OldCommand != null && cl.OldCommand.Name == commandName)
                        return cl;                              // return found button
                }
            }
            return null;                                    // return null if not found
        }

        private void NeutralMenuCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The entry's UserData is expected to be the original holder command, which is what
            // CopyCommands stores; the as cast gives null for anything else.
            CalviNix holderCommand = ((CalviNix)sender).UserData as CalviNix;

            if (e.NewValue)
            {
                CalviNixLink cl = this.neutralHolderField.CommandXML.a(this.tbField.Text, 
                    this.tbField.Name, holderCommand);
                int index = -1;
                // Counts the checked entries that come before the toggled one in the final menu,
                // skipping separators (CalviNix.Empty), so the new button lands in the matching
                // toolbar position. For example, if two checked entries precede the sender, index
                // ends at 1 or 2, depending on whether the sender itself is already checked.
                foreach (CalviNixLink l in this.finalMenuField.CommandLinks)
                {
                    if (l.Command != CalviNix.Empty && l.Command.Checked)
                        index++;
                    if (l.Command == sender)
                        break;
                }
                // An index of -1 means no checked, non-separator entry was counted up to the
                // sender, so the link goes at the end of the toolbar.
                if (index >= 0)
                    this.tbField.CommandLinks.Insert(index, cl);
                else 
                    this.tbField.CommandLinks.Add(cl);
                cl.m();
            }
            else
            { 
                // Unchecking removes only the first toolbar link whose current or old command name
                // matches; if none matches, the toolbar is left as it is.
                CalviNixLink cl = CustomizeToolBarLink.GetCommandLink(
                    holderCommand.Name, this.tbField.CommandLinks);
                if (cl != null)
                    this.tbField.CommandLinks.Remove(cl);
            }

            // Refresh the tab position to reflect all the change..
            ICommandBarHost host = Command as ICommandBarHost;
            if (host != null)
            {
                // Only one popup is refreshed: the directly hosted one if present, otherwise the
                // one reached through the parent menu.
                if (host.ab() != null)
                {
                    ((MenuPopup)host.ab()).RefreshTabPosition();
                    return;
                }
                if (host.ae() is CalviNixMenu)
                    ((MenuPopup)host.ae().ab()).RefreshTabPosition();
            }
        }

        private void ResetToolBarItemClick(object sender, C1.Win.CalviNix.ClickEventArgs e)
        {
            // The toolbar is identified to the holder by its Text, not its Name.
            this.neutralHolderField.ResetToolbar(this.tbField.Text);
        }

        private void ListRestorableClick(object sender, C1.Win.CalviNix.ClickEventArgs e)
        {
            // The link is stored in HostContext before the customizer dialog opens for the current
            // neutral holder.
            HostContext.azo = this;
            customizerField.OpenCustomizer(this.neutralHolderField);
        }

        private void NeutralMenuPopup(object sender, System.EventArgs e)
        {
            // The order matters: the static step resolves neutralHolderField, and NeutralMenuOpen
            // then attaches and copies from that holder.
            NeutralMenuOpenStatic(sender, e);
            NeutralMenuOpen();
        }

        private void NeutralMenuOpen() 
        {
            // The holder is attached first so CopyCommands reads from the neutral holder and fills
            // findHolderField before the menu is built from it.
            customizerField.AttachHolder(this.neutralHolderField);
            customizerField.CopyCommands(findHolderField);
            InitializeMenu();
        }

        private void NeutralMenuOpenStatic(object sender, System.EventArgs e)
        {
            CalviNixHolder aHolder = this.neutralHolderField;
            this.neutralHolderField = CalviNixHolder.a((ICommandBarHost)this.tbField);	
            // When the resolved holder changes, the handler is detached from the old one so it no
            // longer reacts to that holder's string changes.
            if (aHolder != null && aHolder != this.neutralHolderField)
            {
                aHolder.UIStrings.CollectionChanged -= 
                    new System.EventHandler(UIStringsCollectionChanged);
            }
            if (this.neutralHolderField != null)
            {
                findHolderField.ImageList = this.neutralHolderField.ImageList;
                findHolderField.VisualStyle = this.neutralHolderField.VisualStyle;
                // Removing before adding keeps a single subscription when repeated popups resolve
                // the same holder.
                this.neutralHolderField.UIStrings.CollectionChanged -= new System.EventHandler(UIStringsCollectionChanged);
                this.neutralHolderField.UIStrings.CollectionChanged += new System.EventHandler(UIStringsCollectionChanged);
            }
            if (this.tbField != null)
                this.finalMenuField.ThemeChanged(this.tbField.Theme);
        }


        #endregion Private methods
    }

    #endregion CustomizeToolBarLink class

    #region ToolbarCustomizer class

    /// <summary>
    /// Works on one attached holder. It keeps the list of customizable toolbars and categories for
    /// the customizer form, creates, hides, renames and removes toolbars, and relays layout reload
    /// and reset requests to the holder.
    /// </summary>
    internal class ToolbarCustomizer
    {
        #region Private fields

        /// <summary>
        /// The root control of the holder's owner, or null when that root is not a Form.
        /// </summary>
        private Form ownerField;
        private CalviNixHolder holderField;
        /// <summary>
        /// Set in RefreshToolBars and never cleared there, so it keeps an earlier value when no
        /// toolbar is docked or floating.
        /// </summary>
        private CalviNixDock docksField;
        /// <summary>
        /// After a refresh, it holds only toolbars parented by a CalviNixDock or a FloatingForm;
        /// AddToolBar appends new ones.
        /// </summary>
        private ArrayList toolBarsTop = new ArrayList();
        /// <summary>
        /// Distinct, non-empty categories of customizable commands, in the order the holder lists
        /// them.
        /// </summary>
        private ArrayList defaultCategory = new ArrayList();

        #endregion

        #region Constructors

        public ToolbarCustomizer()
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// This must run before any member that reads holderField or ownerField.
        /// </summary>
        public void AttachHolder(CalviNixHolder holder)
        {
            holderField = holder;
            ownerField = ControlHelper.GetRootControl(holderField.Owner) as Form;
        }

        #endregion

        #region Public properties
        [ System.Runtime.CompilerServices.SpecialName ] 
        public Form GetOwnerForm() 
        {
            return ownerField;
        }

        [ System.Runtime.CompilerServices.SpecialName ] 
        public CalviNixHolder GetHolder() 
        {
            return holderField;
        }

        [ System.Runtime.CompilerServices.SpecialName ] 
        public int GetToolBarCount()
        {
            return toolBarsTop.Count;
        }

        public C1ToolBar GetToolBarAt(int index)
        {
            // An out-of-range index returns null instead of throwing.
            if (index >= 0 && index < toolBarsTop.Count)
                return (C1ToolBar)toolBarsTop[index];
            return null;
        }

        [ System.Runtime.CompilerServices.SpecialName ] 
        public int GetCategoryCount()
        {
            return defaultCategory.Count;
        }

        public string GetCategoryAt(int index)
        {
            // An out-of-range index returns an empty string.
            if (index >= 0 && index < defaultCategory.Count)
                return defaultCategory[index].ToString();
            return string.Empty;
        }

        [ System.Runtime.CompilerServices.SpecialName ] 
        public bool HasLayoutKey()
        {
            return holderField.LayoutKeyName.Length > 0;
        }

        [ System.Runtime.CompilerServices.SpecialName ] 
        public bool HasDock()
        {
            return docksField != null;
        }

        public bool SetToolBarVisible(int index, bool aShow)
        {
            C1ToolBar tb = (C1ToolBar)toolBarsTop[index];
            // Toolbars without the AllowHide option are left unchanged, and the method returns
            // false. An index outside the list makes the ArrayList indexer throw, unlike
            // GetToolBarAt.
            bool result = (tb.CustomizeOptions & CustomizeOptions.AllowHide) > 0;

            if (result)
            {
                tb.Visible = aShow;
                if (aShow)
                    holderField.OnCustomizeToolBarAdded(new CustomizeToolBarEventArgs(tb));
                else
                    holderField.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(tb));
            }
            return result;
        }

        public void AddToolBar(string text, Color backColor, Color foreColor, Font font)
        {
            C1ToolBar tb = new C1ToolBar(true);

            // The generated name starts from the current toolbar count and skips any name already
            // in use.
            int n = toolBarsTop.Count;
            while (IsToolBarNameUsed("_cust_" + n.ToString())) n++;
            // Example: with three toolbars listed and "_cust_3" already taken, the loop stops at 4
            // and the name is "_cust_4".
            tb.Name = "_cust_" + n.ToString();
            tb.Text = text;
            // Empty colors and a null font leave the toolbar's defaults in place.
            if (!backColor.IsEmpty) tb.BackColor = backColor;
            if (!foreColor.IsEmpty) tb.ForeColor = foreColor;
            if (font != null) tb.Font = font;

            ((ICommandBarHost)tb).a(holderField, ownerField);
            // The new toolbar goes into the dock found by the last refresh, or straight onto the
            // owner form when none was found.
            if (docksField != null)
                docksField.Controls.Add(tb);
            else
                ownerField.Controls.Add(tb); // toolbar.Parent <- top dock

            ((ICommandBarHost)tb).c(true);
            // Appending makes the new toolbar the last index seen by GetToolBarAt.
            toolBarsTop.Add(tb);
        }

        private bool IsToolBarNameUsed(string name)
        {
            // Only toolbars in this list are checked, not other controls on the form.
            foreach (C1ToolBar b in toolBarsTop)
                if (b.Name == name) return true;
            return false;
        }

        public void RenameToolBar(int index, string name)
        {
            ((C1ToolBar)toolBarsTop[index]).Text = name;
        }

        public void RemoveToolBar(int index)
        {
            C1ToolBar tb = (C1ToolBar)toolBarsTop[index];
            // The removal event is raised while the toolbar is still alive, so handlers can still
            // read it.
            holderField.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(tb));

            // The parent is captured before Dispose, so a floating host form can still be closed
            // afterwards.
            FloatingForm f = tb.Parent as FloatingForm;
            toolBarsTop.RemoveAt(index);
            tb.VisibleLinks.f();
            tb.Dispose();
            if (f != null)
                f.Close();
        }

        [ System.Runtime.CompilerServices.SpecialName ] 
        public UIStrings GetUIStrings()
        {
            return holderField.UIStrings;
        }

        public void CopyCommands(CalviNixHolder tempHolder)
        {
            // The target holder is emptied first, so repeated calls do not pile up duplicate
            // commands.
            tempHolder.Commands.Clear();
            tempHolder.ImageList = holderField.ImageList;
            tempHolder.VisualStyle = holderField.VisualStyle;
            foreach (CalviNix cmd in holderField.Commands)
            {
                if (IsCustomizable(cmd))
                {
                    CalviNix destcmd = tempHolder.CreateCommand();
                    destcmd.Category = cmd.Category;
                    destcmd.Name = cmd.Name;
                    destcmd.Text = cmd.Text;
                    // Images are copied by precedence: Icon first, then ImageIndex when it is not
                    // -1, then Image.
                    if (cmd.Icon != null)
                        destcmd.Icon = cmd.Icon;
                    else if (cmd.ImageIndex != -1)
                        destcmd.ImageIndex = cmd.ImageIndex;
                    else if (cmd.Image != null)
                        destcmd.Image = cmd.Image;
                    destcmd.ToolTipText = cmd.ToolTipText;
                    // Each copy points back to its source command, which NeutralMenuCheckedChanged
                    // uses to find the real command.
                    destcmd.UserData = cmd;
                    // A control command with empty text falls back to the name of its hosted
                    // control, so the entry still has a label.
                    if (destcmd.Text == null || destcmd.Text.Length == 0)
                    {
                        if (cmd is CalviNixControl &&
                            ((CalviNixControl)cmd).Control != null)
                            destcmd.Text = ((CalviNixControl)cmd).Control.Name;
                    }
                    destcmd.Visible = cmd.Visible;
                }
            }
        }

        #endregion

        #region Private methods

        private void RefreshToolBars()
        {
            toolBarsTop.Clear();
            holderField.a(toolBarsTop);

            // The loop runs backwards because items are removed along the way. The surviving
            // toolbar with the lowest index is visited last, so its dock ends up in docksField;
            // for example, [A in dock D1, B floating over D2] leaves D1.
            for (int i = toolBarsTop.Count - 1; i >= 0; i--)
            {
                C1ToolBar tb = (C1ToolBar)toolBarsTop[i];
                if (tb.Parent is CalviNixDock)
                    docksField = tb.Parent as CalviNixDock;
                else if (tb.Parent is FloatingForm)
                    docksField = ((FloatingForm)tb.Parent).MasterDock;
                else
                    // External toolbars are not supported by Customization
                    toolBarsTop.Remove(tb);
            }

            // Categories are rebuilt from scratch each time, so ones that disappeared from the
            // holder are dropped.
            defaultCategory.Clear();
            CollectCategories();
        }

        private bool IsCustomizable(CalviNix cmd)
        {
            // MDI system menu commands and MDI window lists are left out of customization.
            if (cmd.Category == "MDISysMenu" ||
                cmd is CalviNixMdiList)
                return false;
            return true;
        }

        private void CollectCategories()
        {
            foreach (CalviNix cmd in holderField.Commands)
            {
                if (IsCustomizable(cmd) && cmd.Category.Length != 0)
                {
                    string cat = cmd.Category;
                    if (!defaultCategory.Contains(cat))
                        defaultCategory.Add(cat);
                }
            }
        }

        public void SetToolBarsLocked(bool on)
        {
            for (int i = 0; i < this.GetToolBarCount(); i++)
            {
                C1ToolBar tb = this.GetToolBarAt(i);
                // Only movable or floating toolbars are locked or unlocked; fixed ones are never
                // touched.
                if (tb.Movable || tb.Floating)
                    ((ICommandBarHost)tb).c(on);
            }
        }

        public void RaiseLayoutChanged()
        {
            holderField.a(EventArgs.Empty);
        }

        public void ReloadCustomization()
        {
            holderField.b(EventArgs.Empty);
            // The toolbar and category lists are rebuilt after the reload, so the dialog sees the
            // reloaded toolbars.
            RefreshToolBars();
        }

        public void ResetLayout()
        {
            holderField.LayoutReset();
            // After a layout reset, the lists are rebuilt in the same way.
            RefreshToolBars();
        }

        /// <summary>
        /// The steps run in order: attach, refresh the lists, create the form named by the holder
        /// with C1CustomizerForm as the base type, give it this helper, lock the toolbars, then
        /// show it modelessly.
        /// </summary>
        public void OpenCustomizer(CalviNixHolder holder)
        {
            AttachHolder(holder);
            RefreshToolBars();
            C1CustomizerForm form = CalviNixHolder.a(holderField.CustomizerFormClassName,
                typeof(C1CustomizerForm), "Customizer form")
                as C1CustomizerForm;
            form.a(this);
            this.SetToolBarsLocked(true);
            form.Show();
        }

        public C1NewToolbarForm CreateNewToolbarForm()
        {
            // Uses the same factory as OpenCustomizer, with the holder's class name for the
            // new-toolbar form.
            return CalviNixHolder.a(holderField.NewToolbarFormClassName, 
               typeof(C1NewToolbarForm), "New toolbar form") 
               as C1NewToolbarForm;
        }

        #endregion
    }
    #endregion ToolbarCustomizer class
}
