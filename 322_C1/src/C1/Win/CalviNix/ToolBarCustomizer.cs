/*
 * Runs a toolbar customization session for a CalviNixHolder. ShowCustomizer attaches to the
 * holder, finds its master form, collects the holder's toolbars and command categories, creates
 * the customizer form by class name, hands itself to it through CompleteInit and switches movable
 * or floating toolbars into customize mode. The public members expose toolbars and categories by
 * index and let callers show, hide, add, rename or remove toolbars, copy commands into another
 * holder, and raise layout save, load or reset. The toolbar list, category list and dock are
 * shared state rebuilt by LoadToolbarsAndCategories, and most members need Attach to have run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	internal class ToolBarCustomizer
	{
		Form _parentForm;
		CalviNixHolder _holder;

		/// <summary>
		/// Dock that new toolbars are added to; while it is null, AddToolBar puts them straight
		/// onto the master form.
		/// </summary>
		CalviNixDock _dock;
		ArrayList _toolbars = new ArrayList();
		ArrayList _categories = new ArrayList();
		public ToolBarCustomizer()
		{
		}

		public void Attach(CalviNixHolder holder)
		{
			this._holder = holder;
			// The as cast leaves _parentForm null when the master parent is not a Form.
			_parentForm = MiscHelper.MasterParent(_holder.Owner) as Form;
		}

		public Form MasterForm
		{
			get { return _parentForm; }
		}

		public CalviNixHolder Holder
		{
			get { return _holder; }
		}

		public int ToolBarCount
		{
			get { return _toolbars.Count; }
		}

		public C1ToolBar GetToolBar(int Index)
		{
			// An out-of-range index yields null instead of throwing; GetCategory returns an empty
			// string in the same case.
			if ((Index >= 0) && (Index < _toolbars.Count))
			{
				return _toolbars[Index] as C1ToolBar;
			}
			return null;
		}

		public int CategoryCount
		{
			get { return _categories.Count; }
		}

		public string GetCategory(int Index)
		{
			if ((Index >= 0) && (Index < _categories.Count))
			{
				return _categories[Index].ToString();
			}
			return string.Empty;
		}

		public bool HasLayoutKeyName
		{
			get { return _holder.LayoutKeyName.Length > 0; }
		}

		public bool HasDock
		{
			get { return _dock != null; }
		}

		public bool SetToolBarVisible(int Index, bool value)
		{
			C1ToolBar toolbar = _toolbars[Index] as C1ToolBar;
			// Showing or hiding is allowed only when AllowDelete is set; otherwise nothing changes
			// and false is returned. Unlike GetToolBar, the index is not range-checked.
			bool result = ((toolbar.CustomizeOptions & CustomizeOptionsFlags.AllowDelete) > 0);
			if (result)
			{
				toolbar.Visible = value;
				if (value)
					_holder.OnCustomizeToolBarAdded(new CustomizeToolBarEventArgs(toolbar));
				else
					_holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(toolbar));
			}
			return result;
		}

		public void AddToolBar(string text, Color backColor, Color foreColor, Font font)
		{
			C1ToolBar toolbar = new C1ToolBar(true);
			toolbar.Name = GetNewToolBarName();
			toolbar.Text = text;
			if (!backColor.IsEmpty)
			{
				toolbar.BackColor = backColor;
			}
			if (!foreColor.IsEmpty)
			{
				toolbar.ForeColor = foreColor;
			}
			if (font != null)
			{
				toolbar.Font = font;
			}
			((IBarInternal)toolbar).SetHolderAndMasterForm(_holder, _parentForm);
			if (_dock != null)
			{
				// The dock proposes bounds for the measured size; empty bounds keep the toolbar's
				// default placement.
				Rectangle bounds = _dock.GetLayoutBounds(toolbar.MeasureSize(_dock.Bounds));
				if (!bounds.IsEmpty)
				{
					toolbar.Bounds = bounds;
				}
				_dock.Controls.Add(toolbar);
				_dock.RefreshLayout2();
			}
			else
			{
				_parentForm.Controls.Add(toolbar);
			}
			((IBarInternal)toolbar).CustomizeMode = true;
			_toolbars.Add(toolbar);
		}

		public void SetToolBarText(int index, string value)
		{
			(_toolbars[index] as C1ToolBar).Text = value;
		}

		public void RemoveToolBar(int index)
		{
			C1ToolBar toolbar = _toolbars[index] as C1ToolBar;
			// The removed event fires while the toolbar is still listed and parented.
			_holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(toolbar));
			// The parent is read before disposal; if it is a DockHost popup, it is closed at the
			// end.
			DockHost popup = (toolbar.Parent as DockHost);

			_toolbars.RemoveAt(index);

			toolbar.VisibleLinksInternal.UnmergeLinks(false);
			toolbar.Dispose();			
			toolbar.VisibleLinksInternal.MergeLinks();

			if (popup != null)
			{
				popup.Close();
			}
		}

		public UIStrings Strings
		{
			get { return _holder.UIStrings; }
		}

		/// <summary>
		/// Clears target and gives it this holder's image list and style. Commands come from this
		/// holder, or from source only when this holder has none. Image priority is Icon, then
		/// ImageIndex, then Image. UserData keeps the original command. Empty text falls back to
		/// the hosted control's Name.
		/// </summary>
		public void CopyCommands(CalviNixHolder target, CalviNixHolder source = null)
		{
			target.Commands.Clear();
			target.ImageList = _holder.ImageList;
			target.VisualStyle = _holder.VisualStyle;
			CalviNixHolder sourceHolder = _holder;
			if (_holder.Commands.Count == 0 && source != null)
			{
				sourceHolder = source;
			}

			foreach (CalviNix com in sourceHolder.Commands)
			{
				if (IsVisibleInCustomizer(com))
				{
					CalviNix command = target.CreateCommand();
					command.Category = com.Category;
					command.Name = com.Name;
					command.Text = com.Text;
					if (com.Icon != null)
					{
						command.Icon = com.Icon;
					}
					else if (com.ImageIndex != -1)
					{
						command.ImageIndex = com.ImageIndex;
					}
					else if (com.Image != null)
					{
						command.Image = com.Image;
					}
					command.ToolTipText = com.ToolTipText;
					command.UserData = com;
					if ((command.Text == null) || (command.Text.Length == 0))
					{
						if ((com is C1.Win.CalviNix.CalviNixControl) && ((C1.Win.CalviNix.CalviNixControl)com).Control != null)
						{
							command.Text = ((C1.Win.CalviNix.CalviNixControl)com).Control.Name;
						}
					}
					command.Visible = com.Visible;
				}
			}
		}

		/// <summary>
		/// Starts at the current list count and skips names already used by the holder's toolbars:
		/// with two listed and "_cust_2" taken, it returns "_cust_3".
		/// </summary>
		string GetNewToolBarName()
		{
			int i = _toolbars.Count;
			ArrayList tl = new ArrayList();
			_holder.CollectToolBars(tl);
			List<C1ToolBar> tlist = new List<C1ToolBar>(tl.ToArray().Cast<C1ToolBar>());
			string name = string.Format("_cust_{0}", i);
			while (tlist.Where(x => x.Name == name).Count() > 0)
			{
				i++;
				name = string.Format("_cust_{0}", i);
			}
			return name;
		}

		/// <summary>
		/// With no toolbars, the dock is the one popped from CollectDocks. Otherwise the backward
		/// loop makes the lowest-index docked toolbar decide _dock, and it removes toolbars whose
		/// parent is neither a CalviNixDock nor a DockHost without skipping any.
		/// </summary>
		void LoadToolbarsAndCategories()
		{
			_toolbars.Clear();
			_holder.CollectToolBars(_toolbars);
			if (_toolbars.Count == 0)
			{
				C1Stack docks = CalviNixDock.CollectDocks(_holder.Owner, typeof(CalviNixDock), null);
				if (docks.Count > 0)
				{
					_dock = docks.Pop() as CalviNixDock;
				}
			}
			else
			{
				for (int i = _toolbars.Count - 1; i >= 0; i--)
				{
					C1ToolBar toolbar = _toolbars[i] as C1ToolBar;
					if (toolbar.Parent is CalviNixDock)
					{
						_dock = toolbar.Parent as CalviNixDock;
					}
					else if (toolbar.Parent is DockHost)
					{
						_dock = (toolbar.Parent as DockHost).CommandDock;
					}
					else
					{
						_toolbars.Remove(toolbar);
					}
				}
			}

			// Categories are rebuilt distinct, in command order, skipping empty ones and hidden
			// commands.
			_categories.Clear();
			LoadCategories();
		}

		bool IsVisibleInCustomizer(CalviNix command)
		{
			// Commands in the "MDISysMenu" category and MDI list commands are hidden from the
			// customizer.
			if (command.Category == "MDISysMenu" || command is CalviNixMdiList)
			{
				return false;
			}
			return true;
		}

		void LoadCategories()
		{
			foreach (CalviNix command in _holder.Commands)
			{
				if (IsVisibleInCustomizer(command) && command.Category.Length != 0)
				{
					string category = command.Category;
					if (!_categories.Contains(category))
					{
						_categories.Add(category);
					}
				}
			}
		}

		public void SetCustomizeMode(bool value)
		{
			for (int i = 0; i < ToolBarCount; i++)
			{
				C1ToolBar t = GetToolBar(i);
				// Only movable or floating toolbars are toggled; fixed ones keep their mode.
				if (t.Movable || t.Floating)
				{
					((IBarInternal)t).CustomizeMode = value;
				}
			}
		}

		public void NotifyChanged()
		{
			_holder.RaiseLayoutSave(EventArgs.Empty);
		}

		public void ApplyLayout()
		{
			_holder.RaiseLayoutLoad(EventArgs.Empty);
			// Lists are reloaded after the layout event because loading can change the set of
			// toolbars.
			LoadToolbarsAndCategories();
		}

		public void ResetLayout()
		{
			_holder.LayoutReset();
			LoadToolbarsAndCategories();
		}

		public void ShowCustomizer(CalviNixHolder holder)
		{
			Attach(holder);
			LoadToolbarsAndCategories();

			// The form type comes from the holder's configured class name; the as cast gives null
			// if the created object is not a C1CustomizerForm.
			C1CustomizerForm _customizer = CalviNixHolder.CreateTypeFromName(_holder.CustomizerFormClassName, typeof(C1CustomizerForm), "Customizer form") as C1CustomizerForm;
			_customizer.CompleteInit(this);
			SetCustomizeMode(true);
			_customizer.Show();
		}

		public C1NewToolbarForm CreateNewToolBarForm()
		{
			C1NewToolbarForm form = CalviNixHolder.CreateTypeFromName(_holder.NewToolbarFormClassName, typeof(C1NewToolbarForm), "New toolbar form") as C1NewToolbarForm;
			return form;
		}
	}
}
