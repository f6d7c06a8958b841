using C1.Util.Localization;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1DynamicHelp
{
	/// <summary>
	/// A class that provides support for user interface elements:
	/// their searching by name and determination of user activity on them.
	/// </summary>
	public class UIElementResolver
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the UIElementResolver class.
		/// </summary>
		protected internal UIElementResolver()
		{
			// The same delegate instances are reused for every subscription so that each control's
			// Enter and Leave can later be removed with the same handler.
			_enter = new EventHandler(Control_Enter);
			_leave = new EventHandler(Control_Leave);
			_timer = new Timer();
			// Forms are reported through this timer half a second after activation, so the form
			// load event fires once the form has had time to show.
			_timer.Interval = 500;
			_timer.Tick += new EventHandler(_timer_Tick);
		}

		#endregion

		#region Control Searching, User Activity On Control and Control Information

		/// <summary>
		/// When overridden in a derived class finds the naming user interface element in the user interface element
		/// by its name.
		/// </summary>
		/// <param name="parent">
		/// The element from which the search of the necessary child is begun.
		/// </param>
		/// <param name="name">
		/// Naming by elemens of the desirable user interface element.
		/// </param>
		/// <returns>
		/// A value which is the necessary user interface element.
		/// If the desirable user interface element is not found then null is returned
		/// </returns>
		protected virtual object FindUIElement(object parent, string name)
		{
			object result = null;

			int index;
			// A name that parses as an integer is treated as a child index; any other name is
			// looked up by key. A control actually named "3" is therefore always resolved by
			// position.
			if(!int.TryParse(name, out index))
				index = -1;
					
			if(parent is ToolStrip)
			{
				ToolStrip ts = (ToolStrip)parent;
				// The index is never negative here: int.TryParse accepts "-1", which is then read
				// as "not an index", and other negative values fail the range check against Count
				// only on the upper side.
				if(index != -1 && index < ts.Items.Count)
					result = ts.Items[index];
				else if (index == -1 &&  ts.Items.ContainsKey(name))
					result = ts.Items[name];
			}
			else if(parent is ListView)
			{
				ListView lv = (ListView)parent;
				if (index != -1 && index < lv.Items.Count)
					result = lv.Items[index];
				else if (index == -1 &&  lv.Items.ContainsKey(name))
					result = lv.Items[name];
			}
			else if(parent is ListBox)
			{
				// ListBox items have no keys, so only numeric path segments resolve here.
				ListBox cb = (ListBox)parent;
				if(index != -1 && index < cb.Items.Count)
					result = cb.Items[index];
			}
			else if(parent is TreeView)
			{
				TreeView tv = (TreeView)parent;
				if(index != -1 && index < tv.Nodes.Count)
					result = tv.Nodes[index];
				else if (index == -1 &&  tv.Nodes.ContainsKey(name))
					result = tv.Nodes[name];
			}
			else if(parent is TreeNode)
			{
				TreeNode tn = (TreeNode)parent;
				if(index != -1 && index < tn.Nodes.Count)
					result = tn.Nodes[index];
				else if (index == -1 &&  tn.Nodes.ContainsKey(name))
					result = tn.Nodes[name];
			}
			else if(parent is Control)
			{
				Control ctrl = (Control)parent;
				if(index != -1 && index < ctrl.Controls.Count)
					result = ctrl.Controls[index];
				else if (index == -1 && ctrl.Controls.ContainsKey(name))
					result = ((Control)parent).Controls[name];
			}
		
			return result;
		}

		/// <summary>
		/// When overridden in a derived class gets the user interface elemen by coordinates of a point.
		/// </summary>
		/// <param name="parent">
		/// The element, which may contain at the specified point a necessary user interface element.
		/// </param>
		/// <param name="pt">
		/// A point for which the corresponding user interface element will be received.
		/// </param>
		/// <returns>
		/// A value which is the corresponding user interface element.
		/// If at the specified point there is no necessary user interface element the null value is returned.
		/// </returns>
		protected virtual object GetUIElementAtPoint(object parent, Point pt)
		{
			object result = null;

			if(parent is Control)
			{
				// The point is expected in screen coordinates and is converted to the parent's
				// client coordinates before hit testing.
				Point npt = ((Control)parent).PointToClient(pt);
				if(parent is ToolStrip)
					result = ((ToolStrip)parent).GetItemAt(npt);
				else if(parent is ListView)
					result = ((ListView)parent).GetItemAt(npt.X, npt.Y);
				else if(parent is TreeView)
					result = ((TreeView)parent).GetNodeAt(npt);
				else
					result = ((Control)parent).GetChildAtPoint(npt, GetChildAtPointSkip.Invisible);

			}

			return result;
		}

		/// <summary>
		/// Gets the information about the user interface element with creation the object containg information,
		/// that adapted to module C1DynamicHelp.
		/// </summary>
		/// <param name="uiElement">
		/// The user interface element for which you want to go away the information of  applying module C1DynamicHelp.
		/// </param>
		/// <returns>
		/// A value of the object including the information about the user interface element.
		/// </returns>
		protected internal virtual UIElementInfo GetUIElementInfo(object uiElement)
		{
			UIElementInfo info = new UIElementInfo(uiElement);
			info.Parent = GetStandardParent(uiElement);
			info.Name = GetStandardName(uiElement);
			// Unnamed elements fall back to their position in the parent, so a path segment such
			// as "2" stands for the third child. When the position is also unknown the name stays
			// empty.
			if(info.Name == "")
			{
				int index = GetIndex(info.Parent, uiElement);
				if (index != -1)
					info.Name = index.ToString();
			}
			return info;
		}

		/// <summary>
		/// When overridden in a derived class subscribes  to event of the user interface element
		/// in order to be an informed of the user activity on it.
		/// </summary>
		/// <param name="uiElement">
		/// The desirable user interface element.
		/// </param>
		/// <returns>
		/// A value consisting in of being the state of event subscription if the user interface element is supported by them,
		/// else the false value is returned.
		/// </returns>
		protected internal virtual bool ActivateUIElement(object uiElement)
		{
			return SetHandler(uiElement);
		}

		#endregion

		#region The User Activity Handling

		internal void HandleUIElementEventInt(object sender, UIElementAllEvents uiElementEvent)
		{	
			UIElementEventArgs args = new UIElementEventArgs();
			args.UIelement = sender;
			args.Event = uiElementEvent;
			OnUIElementEventOccured(args);
		}

		/// <summary>
		/// When override in a derived class handles activity on the user interface element.
		/// </summary>
		/// <param name="sender">
		/// The desirable user interface element.
		/// </param>
		/// <param name="uiElementEvent">
		/// The user activity event.
		/// </param>
		public void HandleUIElementEvent(object sender, UIElementEvents uiElementEvent)
		{
			if(sender == null)
				throw new ArgumentNullException("sender");
			HandleUIElementEventInt(sender, (UIElementAllEvents)uiElementEvent);
		}

		internal event UIElementEventHandler UIElementEventOccured;

		private void OnUIElementEventOccured(UIElementEventArgs e)
		{
			if (this.UIElementEventOccured != null)
				this.UIElementEventOccured(this, e);
		}

		#endregion
		
		#region Implementation helpers

		internal object GetTopUIElementAtPoint(object parent, Point pt)
		{
			// Descends one level at a time until no deeper element is found or an element returns
			// itself, which stops the loop.
			object childAtpoint = parent;
			while(childAtpoint != null)
			{
				parent = childAtpoint;
				childAtpoint = GetUIElementAtPoint(parent, pt);
				if(childAtpoint == parent)
					childAtpoint = null;
			}
			return parent;
		}
		
		internal string GetTopLevelParentName(object control)
		{
			object topLevelParent = GetTopLevelParent(control);
			if(topLevelParent != null)
				return GetUIElementInfo(topLevelParent).Name;
			return "";
		}

		internal object GetTopLevelParent(object control)
		{
			if(control == null)
				return null;
			
			object parent = GetParent(control);
			while(parent != null)
			{
				control = parent;
				parent = GetParent(control);
			}
			return control;
		}

		/// <summary>
		/// Builds a backslash-separated path from the top-level element down, for example
		/// "MainForm\\splitContainer1\\0\\treeView1\\2". FindControlByPath reads the same format.
		/// </summary>
		internal string GetUIElementPath(object control)
		{
			UIElementInfo info = GetUIElementInfo(control);
			string path = info.Name;
			object parent = info.Parent;
			while(parent != null)
			{
				UIElementInfo pi = GetUIElementInfo(parent);
				path = pi.Name + "\\" + path;
				parent = pi.Parent;
			}
			return path;
		}

		internal object FindUIElementByPath(string path)
		{
			object result = null;
			// Only open forms are searched, and the first form whose path resolves wins.
			for(int i = 0; (i < Application.OpenForms.Count) && (result == null); i++)
				result = FindControlByPath(Application.OpenForms[i], path);
			return result;
		}
		
		/// <summary>
		/// Gets a name for the passing interface's element with using of standard properties.
		/// </summary>
		/// <param name="control">
		/// User interface's element.
		/// </param>
		/// <returns>
		/// A string, that contains a name.
		/// </returns>
		private string GetStandardName(object control)
		{
			// Split panels are named "0" or "1" by their side, so the path stays stable whatever
			// the designer named them.
			if(control is SplitterPanel)
			{
				SplitContainer spl = ((SplitterPanel)control).Parent as SplitContainer;
				if(spl != null)
				{
					if(spl.Panel1 == control)
						return "0";
					else if(spl.Panel2 == control)
						return "1";
				}
			}

			if(control is Control)
				return ((Control)control).Name;
			else if(control is ToolStripItem)
				return ((ToolStripItem)control).Name;
			else if(control is ToolStripButton)
				return ((ToolStripButton)control).Name;
			else if(control is ToolStripDropDown)
				return ((ToolStripDropDown)control).Name;
			else if(control is ToolStripDropDownMenu)
				return ((ToolStripDropDownMenu)control).Name;
			else if(control is MenuStrip)
				return ((MenuStrip)control).Name;
			else if(control is TreeNode)
				return ((TreeNode)control).Name;
			else if(control is ListViewItem)
				return ((ListViewItem)control).Name;
			else
				return "";
		}

		private int GetIndex(object parent, object control)
		{
			if(parent == null)
				return -1;
			// Mirrors GetStandardName's panel numbering so that index and name agree.
			if(parent is SplitContainer)
			{
				SplitContainer spl = ((SplitContainer)parent);
				if(spl.Panel1 == control)
						return 0;
				else if(spl.Panel2 == control)
					return 1;

			}
			if(parent is ToolStrip)
				return ((ToolStrip)parent).Items.IndexOf(control as ToolStripItem);
			else if(parent is ListBox)
				return ((ListBox)parent).Items.IndexOf(control);
			else if(parent is ListView)
				return ((ListView)parent).Items.IndexOf(control as ListViewItem);
			else if(parent is TreeView)
				return ((TreeView)parent).Nodes.IndexOf(control as TreeNode);
			else if(parent is TreeNode)
				return ((TreeNode)parent).Nodes.IndexOf(control as TreeNode);
			else if(control is Control)
				return ((Control)parent).Controls.IndexOf(control as Control);
			return -1;
		}

		private object GetStandardParent(object control)
		{
			if(control is TreeNode)
			{
				TreeNode n = (TreeNode)control;
				if(n.Parent != null)
					return n.Parent;
				else 
					return n.TreeView;
			}
			if(control is Control && !(control is ContextMenuStrip))
				return ((Control)control).Parent;
			if(control is ToolStripItem)
				return ((ToolStripItem)control).Owner;
			if(control is ToolBarButton)
				return ((ToolBarButton)control).Parent;
			if(control is MenuStrip)
				return ((MenuStrip)control).Parent;
			if(control is ToolStripItem)
				return ((ToolStripItem)control).Owner;
			if(control is ContextMenuStrip)
				return ((ContextMenuStrip)control).SourceControl;
			if(control is ListViewItem)
				return ((ListViewItem)control).ListView;
			return null;
		}
		
		private object GetParent(object control)
		{
			UIElementInfo info = GetUIElementInfo(control);
			if(info != null)
				return info.Parent;
			return null;
		}

		private object FindControlByPath(Control form, string path)
		{
			// The first segment must match the form name; each later segment is resolved against
			// the element found so far.
			string[] controls = path.Split('\\');
			if(form.Name != controls[0])
				return null;
			object co = form;
			for(int i = 1; i < controls.Length; i++)
				co = FindUIElement(co, controls[i]);
			return co;
		}


		#endregion

		#region Event Handlers

		private EventHandler _enter;
		private EventHandler _leave;

		private void Control_Enter(object sender, EventArgs e)
		{

			HandleUIElementEvent(sender, UIElementEvents.Enter);
		}

		private void Control_Leave(object sender, EventArgs e)
		{

			HandleUIElementEvent(sender, UIElementEvents.Leave);
		}

		private void lb_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListBox lb = sender as ListBox;
			if (lb != null)
				if (lb.SelectedItem != null)
				_enter(lb.SelectedItem, e);
		}

		private void lv_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if(e.IsSelected == true)
				_enter(e.Item, null);
			else
				_leave(e.Item, null);
		}

		/// <summary>
		/// Raised before the selection moves, so Leave is reported for the node that is losing
		/// selection.
		/// </summary>
		private void tv_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			TreeView lb = sender as TreeView;
			if (lb != null)
				if (lb.SelectedNode != null)
					_leave((sender as TreeView).SelectedNode, null);
		}

		private void tv_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeView lb = sender as TreeView;
			if (lb != null)
				if (lb.SelectedNode != null)
					_enter(e.Node, null);
		}

		#endregion

		/// <summary>
		///  We trying to subscribe to the register state control change, else to subscribe to 
		/// 	click if it's Toolstrip element or to enter/leave if it is just a control
		/// <param name="control"></param>
		/// </summary>
		/// <returns></returns>
		private bool SetHandler(object control)
		{
			bool result = true;
			// Selectable items report through their container's selection events, because items
			// have no focus events of their own.
			if(control is TreeNode)
			{
				TreeView tv = ((TreeNode)control).TreeView;
				tv.AfterSelect -= new TreeViewEventHandler(tv_AfterSelect);
				tv.AfterSelect += new TreeViewEventHandler(tv_AfterSelect);
				tv.BeforeSelect -= new TreeViewCancelEventHandler(tv_BeforeSelect);
				tv.BeforeSelect += new TreeViewCancelEventHandler(tv_BeforeSelect);
			}
			else if(control is ListViewItem)
			{
				((ListViewItem)control).ListView.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(lv_ItemSelectionChanged);
				((ListViewItem)control).ListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(lv_ItemSelectionChanged);
				result = true;
			}
			else if(GetUIElementInfo(control).Parent is ListBox)
			{
				ListBox lbx = GetUIElementInfo(control).Parent as ListBox;
				lbx.SelectedIndexChanged -= new EventHandler(lb_SelectedIndexChanged);
				lbx.SelectedIndexChanged += new EventHandler(lb_SelectedIndexChanged);
			}
			else if(control is Control)
			{
			    Control co = (Control)control;
			    // Forms are not hooked with Enter and Leave. Only one form can wait on the timer
			    // at a time; a later form replaces the Tag before it fires.
			    if (co is Form)
			    {
			        _timer.Tag = co;
                    _timer.Start();
			    }
			    else
			    {
                    ((Control)control).Enter += _enter;
                    ((Control)control).Leave += _leave;
			    }
			}
			else if(control is ToolStripItem)
				((ToolStripItem)control).Click += _enter;
			else
				result = false;
			return result;
		}

        /// <summary>
        /// Raises the form load event for the form queued in the timer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _timer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();
            // Tag is cleared after raising, so a stray tick does not report the same form twice.
            if (_timer.Tag != null)
            {
                HandleUIElementEventInt(_timer.Tag, UIElementAllEvents.FormLoad);
                _timer.Tag = null;
            }
        }

        private Timer _timer;
	}
}
