/*
 * Runs toolbar customization for a holder. ShowCustForm binds the holder and its top-level form,
 * then collects the holder's toolbars that sit in a dock or a floating form, along with the
 * distinct command categories. It then creates the configured customizer form, puts movable or
 * floating bars into customize mode and shows the form. Callers use the index-based members to
 * show, hide, add, rename and delete bars, which keeps _toolbars in step with the real controls.
 * Restore and Reset re-collect bars and categories after the holder's layout changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Util;

namespace C1.Win.CalviNix
{
	internal class CustomizerAddIn
	{
		public CustomizerAddIn()
		{
		}

		public void Initialize(CalviNixHolder holder)
		{
			_holder = holder;
			_owner = MiscHelper.MasterParent( _holder.Owner) as Form;
		}

		public Form OwnerForm
		{
			get { return _owner; }
		}

		public CalviNixHolder OwnerHolder
		{
			get { return _holder; }
		}

		public int ToolbarCount
		{
			get { return _toolbars.Count; }
		}

		public C1ToolBar ToolbarItem(int index)
		{
			// An out-of-range index yields null instead of throwing.
			if (index >= 0 && index < _toolbars.Count)
				return (C1ToolBar)_toolbars[index];

			return null;
		}

		public int CategoryCount
		{
			get { return _catnames.Count; }
		}

		public string CategoryName(int index)
		{
			if (index >= 0 && index < _catnames.Count)
				return _catnames[index].ToString();

			return string.Empty;
		}

		public bool CanSaveRestore
		{
			// Saving and restoring are offered only when the holder has a non-empty layout key
			// name.
			get { return _holder.LayoutKeyName.Length > 0; }
		}

		public bool CanAddNew
		{
			get { return _curdock != null; }
		}

		public bool ToolbarVisibleChanged(int index, bool visible)
		{
			C1ToolBar tbar = (C1ToolBar)_toolbars[index];
			// The change is applied, and the added or removed event raised, only if the bar allows
			// show/hide. The return value tells the caller whether the request was accepted.
			bool custvis = (tbar.CustomizeOptions & ToolBarCustomizeOptions.AllowShowHide) > 0;

			if (custvis)
			{
				tbar.Visible = visible;

				if (visible)
					_holder.OnCustomizeToolBarAdded(new CustomizeToolBarEventArgs(tbar));
				else
					_holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(tbar));
			}

			return custvis;
		}

		public void AddNewToolbar(string name, Color back, Color fore, Font font)
		{
			C1ToolBar tbar = new C1ToolBar(true);
			tbar.Name = GetUniqueToolbarName();
			tbar.Text = name;

			if (!back.IsEmpty)
				tbar.BackColor = back;
			if (!fore.IsEmpty)
				tbar.ForeColor = fore;

			if (font != null)
				tbar.Font = font;

			((IBarInternal)tbar).SetHolderAndMasterForm(_holder, _owner);

			// The new bar goes into the dock chosen by FillCustomizer, or straight onto the owner
			// form when no dock was found.
			if (_curdock != null)
				_curdock.Controls.Add(tbar);
			else
				_owner.Controls.Add(tbar);

			((IBarInternal)tbar).CustomizeMode = true;
			_toolbars.Add(tbar);
		}

		public void RenameToolbar(int index, string name)
		{
			((C1ToolBar)_toolbars[index]).Text = name;
		}

		public void DeleteToolbar(int index)
		{
			C1ToolBar tbar = (C1ToolBar)_toolbars[index];
			// The removed event fires before disposal, so handlers still see a live toolbar.
			_holder.OnCustomizeToolBarRemoved(new CustomizeToolBarEventArgs(tbar));

			// The parent is captured before disposal so that a floating window that held the bar
			// can be closed afterwards.
			FloatingForm ff = tbar.Parent as FloatingForm;

			_toolbars.RemoveAt(index);

			// The command controls are detached before Dispose, and the change is closed by
			// EndChangingParent afterwards.
			tbar.VisibleLinks.CommandControlsClearParent(false);
			tbar.Dispose();
			tbar.VisibleLinks.EndChangingParent();

			if (ff != null)
				ff.Close();
		}

		public UIStrings UIStrings
		{
			get { return _holder.UIStrings; }
		}

		public void FillCopyHolder(CalviNixHolder copyholder)
		{
			copyholder.Commands.Clear();
			copyholder.ImageList = _holder.ImageList;
			copyholder.VisualStyle = _holder.VisualStyle;

			foreach (CalviNix cmd in _holder.Commands)
			{
				if (ShouldCustomizeCommand(cmd))
				{
					CalviNix new_cmd = copyholder.CreateCommand() as CalviNix;
					new_cmd.Category = cmd.Category;
					new_cmd.Name = cmd.Name;
					new_cmd.Text = cmd.Text;
					
					// Only one image source is copied, in this order of preference: Icon, then
					// ImageIndex (-1 means none), then Image.
					if (cmd.Icon != null) new_cmd.Icon = cmd.Icon;
					else if (cmd.ImageIndex != -1) new_cmd.ImageIndex = cmd.ImageIndex;
					else if (cmd.Image != null) new_cmd.Image = cmd.Image;

					new_cmd.ToolTipText = cmd.ToolTipText;
					new_cmd.UserData = cmd;

					// A command with no text that hosts a control takes the control's Name, so the
					// copy still has a label.
					if (new_cmd.Text == null || new_cmd.Text.Length == 0)
					{
						if (cmd is CalviNixControl && ((CalviNixControl)cmd).Control != null)
							new_cmd.Text = ((CalviNixControl)cmd).Control.Name;
					}

					new_cmd.Visible = cmd.Visible;
				}
			}
		}

		private string GetUniqueToolbarName()
		{
			// The search starts at the current bar count. For example, with 3 bars and an existing
			// "_cust_3", it tries "_cust_4" and continues until no bar in the holder has that
			// name.
			int num = _toolbars.Count;
			ArrayList allbars = new ArrayList();
			_holder.FindAllBars(allbars);

			List<C1ToolBar> list = allbars.ToArray().Cast<C1ToolBar>().ToList();

			string name = string.Format("_cust_{0}", num);
			while (list.Count<C1ToolBar>(x => x.Name == name) > 0)
			{
				++num;
				name = string.Format("_cust_{0}", num);
			}

			return name;
		}

		private void FillCustomizer()
		{
			_toolbars.Clear();
			_holder.FindAllBars(_toolbars);

			if (_toolbars.Count == 0)
			{
				// With no bars, the dock popped from the stack of docks under the owner becomes
				// the target for new toolbars. If there are no docks, _curdock keeps its previous
				// value.
				C1Stack cstack = CalviNixDock.FindAllChildren(_holder.Owner, typeof(CalviNixDock), null);

				if (cstack.Count > 0)
					_curdock = (CalviNixDock)cstack.Pop();
			}

			else for (int i = _toolbars.Count - 1; i >= 0; --i)
			{
				// Walking backwards lets bars be removed without skipping any. Bars that are
				// neither docked nor floating are dropped, and _curdock ends as the dock of the
				// lowest-index remaining bar.
				C1ToolBar tbar = (C1ToolBar)_toolbars[i];

				if (tbar.Parent is CalviNixDock)
					_curdock = tbar.Parent as CalviNixDock;
				else if (tbar.Parent is FloatingForm)
					_curdock = ((FloatingForm)tbar.Parent).MasterDock;
				else
					_toolbars.Remove(tbar);
			}

			// Categories are rebuilt from scratch in command order, with no duplicates and no
			// empty names.
			_catnames.Clear();
			FillCategoryList();
		}

		private bool ShouldCustomizeCommand(CalviNix cmd)
		{
			// MDI system-menu and MDI-list commands are excluded from both copying and categories.
			if (cmd.Category == "MDISysMenu" || cmd is CalviNixMdiList)
				return false;

			return true;
		}

		private void FillCategoryList()
		{
			foreach (CalviNix cmd in _holder.Commands)
			{
				if (ShouldCustomizeCommand(cmd) && cmd.Category.Length != 0)
				{
					string cat = cmd.Category;
					if (!_catnames.Contains(cat))
						_catnames.Add(cat);
				}
			}
		}

		public void BarCustMode(bool mode)
		{
			for (int i = 0; i < ToolbarCount; ++i)
			{
				C1ToolBar tb = ToolbarItem(i);

				if (tb.Movable || tb.Floating)
					((IBarInternal)tb).CustomizeMode = mode;
			}
		}

		public void Save()
		{
			_holder.OnLayoutSave(EventArgs.Empty);
		}

		public void Restore()
		{
			_holder.OnLayoutLoad(EventArgs.Empty);
			// Bars and categories are re-read after the load so that the indexes match the new
			// layout.
			FillCustomizer();
		}

		public void Reset()
		{
			_holder.LayoutReset();

			FillCustomizer();
		}

		public void ShowCustForm(CalviNixHolder holder)
		{
			Initialize(holder);
			FillCustomizer();

			C1CustomizerForm cf = CalviNixHolder.CreateClassInstance(
				_holder.CustomizerFormClassName, typeof(C1CustomizerForm),
				"Customizer form") as C1CustomizerForm;

			// The form receives this add-in before customize mode is switched on and the form is
			// shown.
			cf.CompleteInit(this);
			BarCustMode(true);
			cf.Show();
		}

		public C1NewToolbarForm NewToolbarForm()
		{
			return CalviNixHolder.CreateClassInstance(
				_holder.NewToolbarFormClassName, typeof(C1NewToolbarForm),
				"New toolbar form") as C1NewToolbarForm;
		}

		private Form		_owner;
		private CalviNixHolder	_holder;
		private CalviNixDock	_curdock;
		/// <summary>
		/// _toolbars holds C1ToolBar items and _catnames holds category strings.
		/// </summary>
		private ArrayList	_toolbars = new ArrayList();
		private ArrayList	_catnames = new ArrayList();
	}
}
