using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// Provides an interface for creating the provider to identify UI elements in a forms hierarchy.
    /// </summary>
    /// <remarks>
    /// <para>This class contains properties, methods and events for
    /// resolving the UI elements on the form. Its protected virtual members can be 
    /// overridden to support further kinds of UI elements.</para>
    /// <para>Built-in support covers forms, controls, tool strip items, list view items, 
    /// tree nodes and list box items.</para>
    /// </remarks>
    public class UIElementResolver
    {
        /// <summary>
        /// Underlying enter event
        /// </summary>
        private EventHandler _entered;
        /// <summary>
        /// Underlying leave event
        /// </summary>
        private EventHandler _left;
        /// <summary>
        /// Used to postpone the form active event
        /// </summary>
        private Timer _activeTimer;

        /// <summary>
        /// Triggered when the uiElement has to be resolved by the resolver
        /// </summary>
        internal event ElementEventCallback UIElementEventOccured;

        #region Internal

        /// <summary>
        /// Constructs a new instance of the resolver
        /// </summary>
        protected internal UIElementResolver()
        {
            // One handler pair is kept in fields so that every element subscribes the same
            // delegate instances, and the list box, list view and tree view selection handlers can
            // call them directly.
            _entered = new EventHandler(lvi_Enter);
            _left = new EventHandler(lvi_Leave);
            // This is a Windows Forms timer, so its Tick runs on the UI thread; the 500 ms delay
            // lets a form's activation be reported after any focus change on its first control.
            _activeTimer = new Timer();
            _activeTimer.Interval = 500;
            _activeTimer.Tick += new EventHandler(_activeTimer_Tick);
        }

        /// <summary>
        /// Raises the <see cref="E:UIElementEventOccured"/> event
        /// </summary>
        /// <param name="e">Arguments for the event</param>
        private void OnUIElementEventOccured(UIElementEventArgs e)
        {
            if (UIElementEventOccured != null) UIElementEventOccured(this, e);
        }

        /// <summary>
        /// Gets the innermost ui element located at the given screen point
        /// </summary>
        /// <param name="parent">ui element to start the search from</param>
        /// <param name="pt">screen location</param>
        /// <returns>innermost ui element at the point</returns>
        internal object GetTopmostUIElementAt(object parent, Point pt)
        {
            // Walks down from the parent, one hit test per level, until no deeper element is
            // found. The result is the parent itself when nothing lies under the point.
            object parentTemp = parent;
            while (parentTemp != null)
            {
                parent = parentTemp;
                parentTemp = GetUIElementAtPoint(parent, pt);
                // Without this check the loop never ends, because some hit tests return the
                // control they were asked about.
                if (parentTemp == parent) parentTemp = null; // control is parent of itself when p points to itself
            }
            return parent;
        }

        #endregion

        #region Protected

        /// <summary>
        /// Gets the ui element on a particular UIElement at specified point
        /// </summary>
        /// <param name="parent">ui element parent</param>
        /// <param name="pt">Relative location of the ui element</param>
        /// <returns>resolved UI element</returns>
        protected virtual object GetUIElementAtPoint(object parent, Point pt)
        {
            // A parent that is not a Control (a ToolStripItem, TreeNode or ListViewItem) has no
            // children that can be hit tested, so the search stops there and null is returned.
            object ui = null;
            if (parent is Control)
            {
                // The point arrives in screen coordinates and is converted to the parent's client
                // coordinates, because every hit test below expects client coordinates.
                Point absPoint = ((Control)parent).PointToClient(pt);
                if (parent is ToolStrip)
                    ui = ((ToolStrip)parent).GetItemAt(absPoint);
                else if (parent is ListView)
                    ui = ((ListView)parent).GetItemAt(absPoint.X, absPoint.Y);
                else if (parent is TreeView)
                    ui = ((TreeView)parent).GetNodeAt(absPoint);
                else
                    ui = ((Control)parent).GetChildAtPoint(absPoint, GetChildAtPointSkip.Invisible);

            }
            return ui;
        }

        /// <summary>
        /// Finds the given ui element by name in the parent ui element
        /// </summary>
        /// <param name="parent">parent of the unknown ui element</param>
        /// <param name="name">name/index of the ui element to find</param>
        /// <returns>Located ui element</returns>
        protected virtual object FindUIElement(object parent, string name)
        {
            object ui = null;
            int index;

            // A path segment that parses as an integer is treated as a position index, and
            // anything else as a key. A negative number other than -1 matches neither branch, so
            // null is returned.
            if (!int.TryParse(name, out index)) index = -1;

            if (parent is ToolStrip)
            {
                ToolStrip ctrl = (ToolStrip)parent;
                // For example, the segment "2" selects Items[2] when there are at least three
                // items. An index past the end yields null instead of throwing.
                if (index != -1 && index < ctrl.Items.Count) ui = ctrl.Items[index];
                else if (index == -1 && ctrl.Items.ContainsKey(name)) ui = ctrl.Items[name];
            }
            else if (parent is ListView)
            {
                ListView ctrl = (ListView)parent;
                if (index != -1 && index < ctrl.Items.Count) ui = ctrl.Items[index];
                else if (index == -1 && ctrl.Items.ContainsKey(name)) ui = ctrl.Items[name];
            }
            else if (parent is ListBox)
            {
                ListBox ctrl = (ListBox)parent;
                // List box items carry no key, so they can only be found by position.
                if (index != -1 && index < ctrl.Items.Count) ui = ctrl.Items[index];
            }
            else if (parent is TreeView)
            {
                TreeView ctrl = (TreeView)parent;
                if (index != -1 && index < ctrl.Nodes.Count) ui = ctrl.Nodes[index];
                else if (index == -1 && ctrl.Nodes.ContainsKey(name)) ui = ctrl.Nodes[name];
            }
            else if (parent is TreeNode)
            {
                TreeNode ctrl = (TreeNode)parent;
                if (index != -1 && index < ctrl.Nodes.Count) ui = ctrl.Nodes[index];
                else if (index == -1 && ctrl.Nodes.ContainsKey(name)) ui = ctrl.Nodes[name];
            }
            else if (parent is Control)
            {
                // The Control case must stay last, because ToolStrip, ListView, ListBox and
                // TreeView are Controls too and need the branches above.
                Control ctrl = (Control)parent;
                if (index != -1 && index < ctrl.Controls.Count) ui = ctrl.Controls[index];
                else if (index == -1 && ctrl.Controls.ContainsKey(name)) ui = ((Control)parent).Controls[name];
            }

            return ui;
        }

        /// <summary>
        /// Gets the information of a UI element
        /// </summary>
        /// <param name="uiElement">located ui element</param>
        /// <returns>info of the ui element</returns>
        protected internal virtual UIElementInfo GetUIElementInfo(object uiElement)
        {
            // Elements without a name are given their position in the parent as the name. This
            // keeps unnamed items addressable, and it matches how FindUIElement reads numeric
            // segments.
            UIElementInfo info = new UIElementInfo(uiElement);
            info.Parent = GetParent(uiElement);
            info.Name = GetName(uiElement);

            // When the name is still empty afterwards, the element's path has an empty segment.
            if (info.Name == "")
            {
                int index = GetIndex(info.Parent, uiElement);
                if (index != -1) info.Name = index.ToString();
            }
            return info;
        }

        /// <summary>
        /// Sets required events for the ui element
        /// </summary>
        /// <param name="uiElement">requested ui element</param>
        /// <returns>True if required events are successfully set</returns>
        protected internal virtual bool ActivateUIElement(object uiElement)
        {
            return AddEventsForUIElement(uiElement);
        }

        #endregion protected

        /// <summary>
        /// Handles the specified ui element event
        /// </summary>
        /// <param name="sender">ui element in which the event occured</param>
        /// <param name="uiElementEvent">UI event</param>
        public void HandleUIElementEvent(object sender, UIElementEvents uiElementEvent)
        {
            // A null sender is rejected here because the element is used as a dictionary key
            // further down the chain.
            if (sender == null) throw new ArgumentNullException("sender");
            // The cast relies on UIElementEvents sharing its values with HelpStatus.
            RaiseUIElementEvent(sender, (HelpStatus)uiElementEvent);
        }

        #region Resolver helpers

        #region Internal

        /// <summary>
        /// Raises the specified ui element event
        /// </summary>
        /// <param name="sender">ui element in which the event occured</param>
        /// <param name="uiElementEvent">UI event</param>
        internal void RaiseUIElementEvent(object sender, HelpStatus uiElementEvent)
        {
            UIElementEventArgs e = new UIElementEventArgs();
            e.SetUIElement(sender);
            e.SetEventKind(uiElementEvent);
            OnUIElementEventOccured(e);

        }

        /// <summary>
        /// Gets the name of the top level ui element of the given element
        /// </summary>
        /// <param name="uiElement">ui element in hand</param>
        /// <returns>Name of the top level ui element, or an empty string</returns>
        /// <seealso cref="UIElementResolver.GetUIElementInfo"/>
        internal string GetRootElementName(object uiElement)
        {
            object ui = GetRootElement(uiElement);
            if (ui != null) return GetUIElementInfo(ui).Name;
            else return "";
        }

        /// <summary>
        /// Gets the top level ui element
        /// </summary>
        /// <param name="uiElement">current ui element</param>
        /// <returns>top level ui element</returns>
        /// <seealso cref="UIElementResolver.GetUIElementInfo"/>
        internal object GetRootElement(object uiElement)
        {
            // Climbs through GetParent2 until an element has no parent. For a ContextMenuStrip the
            // climb goes through its source control.
            if (uiElement == null) return null;
            object parent = GetParent2(uiElement);
            while (parent != null)
            {
                uiElement = parent;
                parent = GetParent2(uiElement);
            }
            return uiElement;
        }

        /// <summary>
        /// Gets the path of the uiElement by backtracking the parentage of the element.
        /// </summary>
        /// <param name="uiElement">ui element in hand</param>
        /// <returns>Path of the uiElement in the uielement hierarchy</returns>
        /// <remarks>
        /// Path is a string formed by parsing the current uiElement till its top most
        /// element as parent in the parentage of the element using "\\" as a delimiter.
        /// For e.g. given the WinForms:
        /// TPF.tabControl1.tabPage1.panel1.button1
        /// If you pass button1 as the uiElement then the path generated will be
        /// TPF\tabControl1\tabPage1\panel1\button1
        /// </remarks>
        /// <seealso cref="UIElementResolver.GetUIElementInfo"/>
        internal string GetUIElementPath(object uiElement)
        {
            UIElementInfo info = GetUIElementInfo(uiElement);
            string path = info.Name;
            object parent = info.Parent;

            // Builds the path from the leaf up, adding each parent's name in front. For example,
            // button1 in panel1 on form F gives "F\panel1\button1".
            while (parent != null)
            {
                UIElementInfo parentInfo = GetUIElementInfo(parent);
                path = parentInfo.Name + '\\' + path;
                parent = parentInfo.Parent;
            }

            return path;
        }

        /// <summary>
        /// Gets the Uielement corresponding to the string path provided.
        /// </summary>
        /// <param name="path">string path</param>
        /// <returns>Element in the given path</returns>
        internal object FindInOpenForms(string path)
        {
            object ch = null;
            // The first open form whose name matches the first path segment and resolves the whole
            // path wins. Forms that share a name are tried in OpenForms order.
            for (int i = 0; i < Application.OpenForms.Count && ch == null; i++)
            {
                // The cast assumes every entry in OpenForms is a Form, which Application.OpenForms
                // guarantees.
                ch = GetTopOrDefault((Control)Application.OpenForms[i], path);
            }
            return ch;
        }

        #endregion Internal

        #region Private

        /// <summary>
        /// Gets the name of the ui element
        /// </summary>
        /// <param name="uiElement">ui element to get the name for</param>
        /// <returns>name of the element</returns>
        private string GetName(object uiElement)
        {
            // The panels of a SplitContainer are named by their position, "0" or "1", so that
            // paths to them stay stable whatever Name they carry.
            if (uiElement is SplitterPanel)
            {
                SplitContainer cont = ((Control)uiElement).Parent as SplitContainer;
                if (cont != null)
                {
                    if (cont.Panel1 == uiElement) return "0";
                    else if (cont.Panel2 == uiElement) return "1";
                }
            }
            // Control is tested before the ToolStrip types, so a MenuStrip or a ToolStripDropDown
            // takes this branch.
            if (uiElement is Control) return ((Control)uiElement).Name;
            else if (uiElement is ToolStripItem) return ((ToolStripItem)uiElement).Name;
            else if (uiElement is ToolStripButton) return ((ToolStripButton)uiElement).Name;
            else if (uiElement is ToolStripDropDown) return ((ToolStripDropDown)uiElement).Name;
            else if (uiElement is ToolStripDropDownMenu) return ((ToolStripDropDownMenu)uiElement).Name;
            else if (uiElement is MenuStrip) return ((MenuStrip)uiElement).Name;
            else if (uiElement is TreeNode) return ((TreeNode)uiElement).Name;
            else if (uiElement is ListViewItem) return ((ListViewItem)uiElement).Name;

            return "";
        }

        /// <summary>
        /// Gets the index of the ui element within its parent
        /// </summary>
        /// <param name="parent">Parent ui element</param>
        /// <param name="uiElement">ui element in hand</param>
        /// <returns>Zero based index of the ui element</returns>
        private int GetIndex(object parent, object uiElement)
        {
            // A root element has no parent, and -1 here means it keeps its empty name.
            if (parent == null) return -1;
            if (parent is SplitContainer)
            {
                SplitContainer cont = (SplitContainer)parent;
                if (cont.Panel1 == uiElement) return 0;
                else if (cont.Panel2 == uiElement) return 1;
            }
            if (parent is ToolStrip) return ((ToolStrip)parent).Items.IndexOf(uiElement as ToolStripItem);
            else if (parent is ListBox) return ((ListBox)parent).Items.IndexOf(uiElement);
            else if (parent is ListView) return ((ListView)parent).Items.IndexOf(uiElement as ListViewItem);
            else if (parent is TreeView) return ((TreeView)parent).Nodes.IndexOf(uiElement as TreeNode);
            else if (parent is TreeNode) return ((TreeNode)parent).Nodes.IndexOf(uiElement as TreeNode);
            else if (uiElement is Control) return ((Control)parent).Controls.IndexOf(uiElement as Control);
            return -1;
        }

        /// <summary>
        /// Gets the immediate parent of the ui element
        /// </summary>
        /// <param name="uiElement">ui element in hand</param>
        /// <returns>parent of the ui element</returns>
        private object GetParent(object uiElement)
        {
            // A root tree node reports its TreeView as parent, so that paths continue up into the
            // control tree.
            if (uiElement is TreeNode)
            {
                TreeNode node = (TreeNode)uiElement;
                if (node.Parent != null) return node.Parent;
                else return node.TreeView;
            }
            else if (uiElement is Control && !(uiElement is ContextMenuStrip)) return ((Control)uiElement).Parent;
            else if (uiElement is ToolStripItem) return ((ToolStripItem)uiElement).Owner;
            else if (uiElement is ToolStripButton) return ((ToolStripButton)uiElement).Owner;
            else if (uiElement is MenuStrip) return ((MenuStrip)uiElement).Parent;
            else if (uiElement is ToolStripItem) return ((ToolStripItem)uiElement).Owner;
            else if (uiElement is ContextMenuStrip) return ((ContextMenuStrip)uiElement).SourceControl;
            else if (uiElement is ListViewItem) return ((ListViewItem)uiElement).ListView;

            return null;
        }

        /// <summary>
        /// Gets the immediate parent of the ui element as reported by GetUIElementInfo
        /// </summary>
        /// <param name="uiElement">ui element in hand</param>
        /// <returns>parent of the ui element</returns>
        private object GetParent2(object uiElement)
        {
            // GetUIElementInfo is virtual, so overrides in derived resolvers also take part in
            // climbing to the root.
            UIElementInfo info = GetUIElementInfo(uiElement);
            return info != null ? info.Parent : null;
        }

        /// <summary>
        /// Gets the child given child of the ui element using the stringpath
        /// </summary>
        /// <param name="ctrl">parent control</param>
        /// <param name="path">string path</param>
        /// <returns>child ui element</returns>
        private object GetTopOrDefault(Control ctrl, string path)
        {
            // Segment 0 must equal the name of the form itself, and each later segment is resolved
            // inside the element found before it.
            string[] arrUI = path.Split('\\');
            //Return null if there is no match at root level
            if (ctrl.Name != arrUI[0]) return null;

            object ch = ctrl;
            for (int k = 1; k < arrUI.Length; k++)
            {
                // If one segment fails, ch turns null and every later FindUIElement call returns
                // null, so the whole path resolves to null.
                ch = FindUIElement(ch, arrUI[k]);
            }

            return ch;
        }

        #endregion private

        #region Event handling

        /// <summary>
        /// Raises the ui element enter/selection changed event
        /// </summary>
        /// <param name="sender">ui element which raised the event</param>
        /// <param name="e">event arguments</param>
        private void lvi_Enter(object sender, EventArgs e)
        {
            HandleUIElementEvent(sender, UIElementEvents.Enter);
        }

        /// <summary>
        /// Raises the ui element leave/deselected event
        /// </summary>
        /// <param name="sender">ui element which raised the event</param>
        /// <param name="e">event arguments</param>
        private void lvi_Leave(object sender, EventArgs e)
        {
            HandleUIElementEvent(sender, UIElementEvents.Leave);
        }

        /// <summary>
        /// Raises the selection changed event of a listbox item
        /// </summary>
        /// <param name="sender">listbox which raised the event</param>
        /// <param name="e">event arguments</param>
        private void lvi_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the currently selected item is reported on entry. A deselected item raises no
            // Leave event.
            ListBox lstBox = sender as ListBox;
            if (lstBox != null)
            {
                if (lstBox.SelectedItem != null) 
                    _entered(lstBox.SelectedItem, e);
            }
        }

        /// <summary>
        /// Raises the selection changed event of a listview item
        /// </summary>
        /// <param name="sender">used to signify the event</param>
        /// <param name="e">event arguments</param>
        private void lvi_SelectedIndexChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Both selection and deselection are reported, and the item itself, not the ListView,
            // is passed as the sender.
            if (e.IsSelected) _entered((object)e.Item, null);
            else _left((object)e.Item, null);
        }

        /// <summary>
        /// Raises the selection changed event of a tree view node
        /// </summary>
        /// <param name="sender">used to signify the event</param>
        /// <param name="e">event arguments</param>
        private void lvi_SelectedIndexChanged(object sender, TreeViewEventArgs e)
        {
            TreeView treView = sender as TreeView;
            if (treView != null)
            {
                // AfterSelect reports e.Node as entered. SelectedNode is only checked for null
                // here.
                if (treView.SelectedNode != null)
                {
                    _entered(e.Node, null);
                }
            }
        }

        /// <summary>
        /// Binds the events needed to notify help triggers to the ui element. This function is used 
        /// to identify ui elements which can be only derived at runtime. 
        /// It binds events for the elements like ListViewItem, TreeNode, ListBoxItem and other ui elements which uses 
        /// SelectedIndexChanged event to notify changes present in them.
        /// </summary>
        /// <param name="uiElement">Element to find and bind event for</param>
        /// <returns>True if the required events are bound to the uiElement, false if the element is not supported.</returns>
        private bool AddEventsForUIElement(object uiElement)
        {
            // Each call adds one more handler to a control, so activating the same control twice
            // would raise its events twice; callers guard this through MapItem.Assigned. An item's
            // container handler is added once, however many of its items are activated.
            bool handled = true;
            if (uiElement is TreeNode)
            {
                ((TreeNode)uiElement).TreeView.AfterSelect -= new TreeViewEventHandler(lvi_SelectedIndexChanged);
                ((TreeNode)uiElement).TreeView.AfterSelect += new TreeViewEventHandler(lvi_SelectedIndexChanged);
            }
            else if (uiElement is ListViewItem)
            {
                ((ListViewItem)uiElement).ListView.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(lvi_SelectedIndexChanged);
                ((ListViewItem)uiElement).ListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(lvi_SelectedIndexChanged);
                handled = true;
            }
            else if (GetUIElementInfo(uiElement).Parent is ListBox listBox)
            {
                listBox.SelectedIndexChanged -= new EventHandler(lvi_SelectedIndexChanged);
                listBox.SelectedIndexChanged += new EventHandler(lvi_SelectedIndexChanged);
            }
            else if (uiElement is Control)
            {
                Control ctrl = (Control)uiElement;
                // A form is not subscribed to Enter and Leave. Its activation is reported once,
                // after the timer delay.
                if (ctrl is Form)
                {
                    // Only one form can be pending at a time. A later form replaces the earlier
                    // one in Tag, and Start restarts the interval.
                    _activeTimer.Tag = ctrl;
                    _activeTimer.Start();
                }
                else
                {
                    ctrl.Enter += _entered;
                    ctrl.Leave += _left;
                }
            }
            else if (uiElement is ToolStripItem)
            {
                ((ToolStripItem)uiElement).Click += _entered;
            }
            else
            {
                handled = false;
            }
            return handled;
        }

        //Few forms raise inconsistent behavior where the first control on the form is notified as focused
        //before the form gets activated.
        //The timer logic will wait for certain miliseconds and then raise the form's active event.
        private void _activeTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so each Start raises at most one Activated event.
            _activeTimer.Stop();
            if (_activeTimer.Tag != null)
            {
                RaiseUIElementEvent(_activeTimer.Tag, HelpStatus.Activated);
                // Tag is cleared so that a stray Tick cannot report the same form twice.
                _activeTimer.Tag = null;
            }
        }

        #endregion event handling

        #endregion Resolver helpers
    }
}
