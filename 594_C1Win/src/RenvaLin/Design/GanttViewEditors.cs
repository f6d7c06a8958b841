/*
 * Design-time collection editors for the gantt view's collections: columns, calendars,
 * predecessors, resources, resource references, tasks, field styles and work weeks, plus a
 * drop-down editor for flag enums. Each collection editor subclasses BaseCollectionEditor and
 * overrides a fixed set of hooks: the collection's item type, the types that can be added, direct
 * construction, default naming of new items, clone preparation, the property treated as unique,
 * and list display text. TaskCollectionEditor also finds the standard form's remove button by
 * control name and rewires its click handlers. Its own handlers run before and after the existing
 * ones, so that outline children of a removed task leave the list too. FlagsEditor shows the
 * single-bit values of the edited enum in a checked list box and turns the checked names back into
 * a value through the property's converter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using System.Security.Permissions;
using C1.Win.MisaVia;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
	#region ColumnCollectionEditor

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ColumnCollectionEditor : BaseCollectionEditor
	{
		public ColumnCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// The collection is typed as BaseColumn, while the two concrete column types below are the
		/// ones offered for adding.
		/// </summary>
		protected override Type CreateCollectionItemType()
		{
			return typeof(BaseColumn);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(TaskPropertyColumn), typeof(CustomFieldColumn) };
		}

		/// <summary>
		/// Only the two listed column types are built; any other type yields null.
		/// </summary>
		protected override object CreateInstanceDirect(Type itemType)
		{
			BaseColumn column = null;
			if (itemType == typeof(TaskPropertyColumn))
			{
				column = new TaskPropertyColumn();
			}
			else if (itemType == typeof(CustomFieldColumn))
			{
				column = new CustomFieldColumn();
			}

			return column;
		}

		/// <summary>
		/// A new custom field column gets a name from Util.GetUniqueCustomFieldName over the edited
		/// RenvaLin's Columns, and its caption copies that name. Task property columns, and edits
		/// whose instance is not a RenvaLin, keep what the base returned.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			object obj = base.CreateInstance(itemType);
			CustomFieldColumn customFieldColumn = obj as CustomFieldColumn;
			if (customFieldColumn != null && this.Context != null)
			{
				RenvaLin gantView = this.Context.Instance as RenvaLin;
				if (gantView != null)
				{
					customFieldColumn.Name = Util.GetUniqueCustomFieldName(gantView.Columns);
					customFieldColumn.Caption = customFieldColumn.Name;
				}
			}

			return obj;
		}

		/// <summary>
		/// The copy takes the source's ID and owning view, so it refers to the same column identity
		/// and view as sourceObj.
		/// </summary>
		protected override object PrepareClone(object obj, object sourceObj)
		{
			BaseColumn col = (BaseColumn)obj;
			BaseColumn srcCol = (BaseColumn)sourceObj;
			col.ID = srcCol.ID;
			col.SetView(srcCol.View);
			return obj;
		}

		/// <summary>
		/// Caption is reported as the unique property, and the next override reads that value from
		/// an item.
		/// </summary>
		protected override string GetUniquePropertyName()
		{
			return "Caption";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((BaseColumn)item).Caption;
		}

		/// <summary>
		/// A null value falls back to the base text; otherwise the caption is shown.
		/// </summary>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				return ((BaseColumn)value).Caption;
			}
			return base.GetDisplayText(value);
		}
	}
	#endregion


	#region CustomCalendarCollectionEditor

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class CustomCalendarCollectionEditor : BaseCollectionEditor
	{
		public CustomCalendarCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(CustomCalendar);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(CustomCalendar) };
		}

		protected override object CreateInstanceDirect(Type itemType)
		{
			return new CustomCalendar();
		}

		/// <summary>
		/// A new calendar is named from a localized format filled with the list's item count plus
		/// one. For example, with 2 entries listed, the placeholder receives 3. Without a ListBox
		/// the name is left as constructed.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			CustomCalendar cal = (CustomCalendar)base.CreateInstance(itemType);
			if (cal != null && this.ListBox != null)
			{
				cal.Name = String.Format(CultureInfo.CurrentCulture, Strings.NewCalendar.CalendarDefaultName, this.ListBox.Items.Count + 1);
			}

			return cal;
		}

		/// <summary>
		/// The copy keeps the source's ID and schedule link.
		/// </summary>
		protected override object PrepareClone(object obj, object sourceObj)
		{
			CustomCalendar calendar = (CustomCalendar)obj;
			CustomCalendar sourceCalendar = (CustomCalendar)sourceObj;
			calendar.ID = sourceCalendar.ID;
			calendar.SetSchedule(sourceCalendar.Schedule);
			return obj;
		}


		protected override string GetUniquePropertyName()
		{
			return "Name";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((CustomCalendar)item).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				return ((CustomCalendar)value).Name;
			}
			return base.GetDisplayText(value);
		}
	}
	#endregion


	#region PredecessorCollectionEditor

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class PredecessorCollectionEditor : BaseCollectionEditor
	{
		public PredecessorCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(Predecessor);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(Predecessor) };
		}

		protected override object CreateInstanceDirect(Type itemType)
		{
			return new Predecessor();
		}

		/// <summary>
		/// Only the owner task is carried over to the copy; no ID is copied for predecessors.
		/// </summary>
		protected override object PrepareClone(object obj, object sourceObj)
		{
			Predecessor pre = (Predecessor)obj;
			Predecessor srcPre = (Predecessor)sourceObj;
			pre.SetOwnerTask(srcPre.OwnerTask);
			return obj;
		}

		/// <summary>
		/// Shows the predecessor task's name when one is set. Otherwise it shows the type's short
		/// name by cutting everything up to the last dot, so "A.B.Predecessor" becomes
		/// "Predecessor".
		/// </summary>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				Task t = ((Predecessor)value).PredecessorTask;
				if (t != null)
				{
					return t.Name;
				}
			}

			string str = value.GetType().ToString();
			return str.Substring(str.LastIndexOf('.') + 1);
		}
	}
	#endregion


	#region ResourceCollectionEditor

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ResourceCollectionEditor : BaseCollectionEditor
	{
		public ResourceCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(Resource);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(Resource) };
		}

		protected override object CreateInstanceDirect(Type itemType)
		{
			return new Resource();
		}

		/// <summary>
		/// Default resource names follow the same count-plus-one pattern as calendars, using the
		/// localized resource name format.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			Resource res = (Resource)base.CreateInstance(itemType);
			if (res != null && this.ListBox != null)
			{
				res.Name = string.Format(CultureInfo.CurrentCulture, Strings.Resources.ResourceDefaultName, this.ListBox.Items.Count + 1);
			}

			return res;
		}

		/// <summary>
		/// The copy keeps the source's ID and project link.
		/// </summary>
		protected override object PrepareClone(object obj, object sourceObj)
		{
			Resource res = (Resource)obj;
			Resource srcRes = (Resource)sourceObj;
			res.ID = srcRes.ID;
			((Resource)res).SetProject(srcRes.Project);
			return obj;
		}

		protected override string GetUniquePropertyName()
		{
			return "Name";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((Resource)item).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				return ((Resource)value).Name;
			}
			return base.GetDisplayText(value);
		}
	}
	#endregion


	#region ResourceRefCollectionEditor

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ResourceRefCollectionEditor : BaseCollectionEditor
	{
		public ResourceRefCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(ResourceRef);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(ResourceRef) };
		}

		protected override object CreateInstanceDirect(Type itemType)
		{
			return new ResourceRef();
		}

		/// <summary>
		/// As with predecessors, only the owner task is copied.
		/// </summary>
		protected override object PrepareClone(object obj, object sourceObj)
		{
			ResourceRef rr = (ResourceRef)obj;
			ResourceRef srcRr = (ResourceRef)sourceObj;
			rr.SetOwnerTask(srcRr.OwnerTask);
			return obj;
		}

		/// <summary>
		/// Shows the referenced resource's name, or the short type name when no resource is
		/// attached.
		/// </summary>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				Resource r = ((ResourceRef)value).Resource;
				if (r != null)
				{
					return r.Name;
				}
			}
			string str = value.GetType().ToString();
			return str.Substring(str.LastIndexOf('.') + 1);
		}
	}
	#endregion


	#region TaskCollectionEditor

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class TaskCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// List-box entries for descendant tasks are collected here by the first remove handler and
		/// removed from the list by the last one. The field is cleared at the start of each
		/// removal.
		/// </summary>
		private ArrayList _deletedItems = null;
		/// <summary>
		/// The form's own remove button, found by name in CreateCollectionForm; HookClickEvent
		/// works on it.
		/// </summary>
		private Button _removeButton = null;

		public TaskCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(Task);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(Task) };
		}

		protected override object CreateInstanceDirect(Type itemType)
		{
			return new Task();
		}

		protected override object PrepareClone(object obj, object sourceObj)
		{
			Task task = (Task)obj;
			Task srcTask = (Task)sourceObj;
			task.ID = srcTask.ID;
			task.SetProject(srcTask.Project);
			return obj;
		}

		protected override string GetUniquePropertyName()
		{
			return "Name";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((Task)item).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string s = ((Task)value).Name;
				// An empty task name is shown as the localized unnamed-task text, so the list
				// never shows a blank line.
				if (s.Length == 0)
				{
					s = Strings.Task.UnnamedTaskName;
				}
				return s;
			}
			return base.GetDisplayText(value);
		}

		/// <summary>
		/// Walks the form's controls by their names: "overArchingTableLayoutPanel", then
		/// "addRemoveTableLayoutPanel", then "removeButton". If any of these is not found, the form
		/// is returned unchanged and no handlers are hooked.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();
			foreach (object childControl in cf.Controls)
			{
				TableLayoutPanel tlp = childControl as Control as TableLayoutPanel;
				if (tlp != null && tlp.Name == "overArchingTableLayoutPanel")
				{
					foreach (Control control in tlp.Controls)
					{
						if (control.Name == "addRemoveTableLayoutPanel")
						{
							foreach (Control cRemove in ((TableLayoutPanel)control).Controls)
							{
								if (cRemove.Name == "removeButton")
								{
									_removeButton = cRemove as Button;
									HookClickEvent();
									return cf;
								}
							}
							return cf;
						}
					}
					break;
				}
			}

			return cf;
		}


		/// <summary>
		/// Runs before the form's own remove logic. It reads the selected entry's Value property by
		/// reflection and detaches an initialized task from its outline parent. It then collects
		/// the entries of all its descendants while the task is still listed.
		/// </summary>
		private void removeButton_Click_FirstHandler(object sender, EventArgs e)
		{
			if (_deletedItems == null)
			{
				_deletedItems = new ArrayList();
			}
			else
			{
				_deletedItems.Clear();
			}
			// The selected item is a list wrapper, not the task itself, so the task is reached
			// through its Value property.
			object selItem = this.ListBox.SelectedItem;
			object val = selItem.GetType().GetProperty("Value").GetValue(selItem, null);
			if (val != null)
			{
				Task task = val as Task;
				if (task != null && task.Initialized)
				{
					if (task.OutlineParent != null)
					{
						task.OutlineParent.RemoveChild(task);
					}
				}
				RemoveTask(val);
			}
		}

		/// <summary>
		/// Runs after the form's own handlers have removed the selected entry. It then drops the
		/// collected descendant entries from the list. If nothing is left selected and entries
		/// remain, it selects the first one.
		/// </summary>
		private void removeButton_Click_LastHandler(object sender, EventArgs e)
		{
			if (_deletedItems != null)
			{
				System.Windows.Forms.ListBox.ObjectCollection items = this.ListBox.Items;
				foreach (object obj in _deletedItems)
				{
					items.Remove(obj);
				}
			}
			if (this.ListBox.SelectedIndex == -1 && this.ListBox.Items.Count > 0)
			{
				this.ListBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Recursive step over the whole list. Each entry whose task has an OutlineParentID equal
		/// to this task's ID is collected and then searched in turn. For example, removing task 1
		/// whose child 2 has child 3 collects the entries for 2 and 3. A task that is not
		/// initialized stops the recursion, so its children are not collected.
		/// </summary>
		private void RemoveTask(object value)
		{
			Task task = value as Task;
			if (!task.Initialized)
			{
				return;
			}
			int taskId = task.ID;
			foreach (object item in this.ListBox.Items)
			{
				PropertyInfo p = item.GetType().GetProperty("Value");
				if (p != null)
				{
					Task t = p.GetValue(item, null) as Task;
					if (t != null && t.OutlineParentID == taskId)
					{
						_deletedItems.Add(item);
						RemoveTask(t);
					}
				}
			}
		}


		/// <summary>
		/// Reaches the button's non-public Events list by reflection. It climbs base types until
		/// one declares the static EventClick key, then reads the click delegate stored under that
		/// key. It then stores a new delegate whose invocation order is the first handler, the
		/// existing handlers in their order, and finally the last handler.
		/// </summary>
		private void HookClickEvent()
		{
			var flags = BindingFlags.Instance | BindingFlags.NonPublic;
			var puType = _removeButton.GetType();
			var events = (EventHandlerList)puType.GetProperty("Events", flags).GetValue(_removeButton, null);
			FieldInfo fieldInfo = null;
			do
			{
				fieldInfo = puType.GetField("EventClick", BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField);
				if (fieldInfo == null)
				{
					puType = puType.BaseType;
				}
			} while (fieldInfo == null);
			
			var key = fieldInfo.GetValue(_removeButton);
			var targetDel = (MulticastDelegate)events[key];
			var dels = targetDel.GetInvocationList();
			Delegate del = targetDel;
			for (int i = 0; i < dels.Length; ++i )
			{
				del = Delegate.RemoveAll(del, dels[i]);
			}

			// The array is two slots longer than the existing list; for example, one existing
			// handler gives three entries, with the originals copied into the middle from index 1.
			Delegate[] newDels = new Delegate[dels.Length + 2];
			newDels[0] = new EventHandler(removeButton_Click_FirstHandler);
			newDels[newDels.Length - 1] = new EventHandler(removeButton_Click_LastHandler);
			Array.Copy(dels, 0, newDels, 1, dels.Length);

			del = Delegate.Combine(newDels);
			events[key] = del;
		}

	}
	#endregion


	#region FieldStyleCollectionEditor

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class FieldStyleCollectionEditor : BaseCollectionEditor
	{
		public FieldStyleCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(FieldStyle);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(FieldStyle) };
		}

		protected override object CreateInstanceDirect(Type itemType)
		{
			return new FieldStyle();
		}

		/// <summary>
		/// Custom fields are shown by their FieldName, and every other field by the enum member's
		/// name.
		/// </summary>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				FieldStyle item = (FieldStyle)value;
				if (item.Field == StyleField.Custom)
				{
					return item.FieldName;
				}
				return item.Field.ToString();
			}
			return base.GetDisplayText(value);
		}
	}
	#endregion


	#region WorkWeekCollectionEditor

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class WorkWeekCollectionEditor : BaseCollectionEditor
	{
		public WorkWeekCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(WorkWeek);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(WorkWeek) };
		}

		protected override object CreateInstanceDirect(Type itemType)
		{
			return new WorkWeek();
		}

		/// <summary>
		/// A new work week is named from the count of the edited calendar's WorkWeeks plus one.
		/// This only happens when the edited instance is a CustomCalendar; otherwise the name stays
		/// as constructed.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			WorkWeek ww = (WorkWeek)base.CreateInstance(itemType);
			if (ww != null && this.Context != null)
			{
				WorkWeekCollection wws = null;
				if (this.Context.Instance is CustomCalendar)
				{
					wws = ((CustomCalendar)this.Context.Instance).WorkWeeks;
				}
				if (wws != null)
				{
					ww.Name = String.Format(CultureInfo.CurrentCulture, Strings.WorkTime.WorkWeekDefaultName, wws.Count + 1);
				}
			}

			return ww;
		}

		/// <summary>
		/// Only the schedule link is copied to the new work week.
		/// </summary>
		protected override object PrepareClone(object obj, object sourceObj)
		{
			WorkWeek wweek = (WorkWeek)obj;
			WorkWeek srcWweek = (WorkWeek)sourceObj;
			wweek.SetSchedule(srcWweek.Schedule);
			return obj;
		}

		protected override string GetUniquePropertyName()
		{
			return "Name";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			return ((WorkWeek)item).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				return ((WorkWeek)value).Name;
			}
			return base.GetDisplayText(value);
		}
	}
	#endregion


	#region FlagsEditor

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class FlagsEditor : UITypeEditor
	{
		/// <summary>
		/// The list box is kept and reused across EditValue calls. It is disposed only when editing
		/// through a DesignerActionList.
		/// </summary>
		private CancellableCheckedListBox _listBox;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Returns the value unchanged when no editor service is available. Otherwise it fills the
		/// list, shows it as a drop-down, and waits until the drop-down closes before converting
		/// the result.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)
				provider.GetService(typeof(IWindowsFormsEditorService));

			if (service == null)
			{
				return value;
			}

			if (_listBox != null)
			{
				_listBox.Items.Clear();
			}
			else
			{
				_listBox = new CancellableCheckedListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.CheckOnClick = true;
				_listBox.IntegralHeight = true;
				_listBox.ThreeDCheckBoxes = false;
			}

			// Each enum value is checked when all its bits are set in value. The unboxing casts
			// require an int-based enum.
			foreach (object item in Enum.GetValues(ctx.PropertyDescriptor.PropertyType))
			{
				int val = (int)item;
				CheckState state = ((int)value & val) == val ? CheckState.Checked : CheckState.Unchecked;

				// Counts set bits so that only single-bit values are listed. For example, 4 (100)
				// has one bit and is listed, while 6 (110) has two and is skipped. Zero and
				// negative values leave the count at 0 and are skipped too.
				int checkBit = 0;
				for(; val > 0; val >>= 1)
				{
					checkBit += val & 1;
				}

				if(checkBit == 1)
					_listBox.Items.Add(item, state);
			}

			_listBox.Width = 60;
			// Each item gets 18 pixels of height.
			_listBox.Height = _listBox.Items.Count * 18;
			_listBox.Cancel = false;
			_listBox.EditorService = service;
			service.DropDownControl(_listBox);

			// Unless Escape cancelled, the checked names are joined with ", ", for example "A, C",
			// and parsed by the property's converter. With nothing checked, "0" is parsed instead.
			if (!_listBox.Cancel)
			{
				StringBuilder sb = new StringBuilder();
				foreach (object item in _listBox.CheckedItems)
				{
					if (sb.Length > 0) sb.Append(", ");
					sb.Append(item.ToString());
				}
				string strval = sb.Length > 0 ? sb.ToString() : "0";
				value = ctx.PropertyDescriptor.Converter.ConvertFrom(strval);
			}

			// The service reference and items are cleared so the reused list holds nothing from
			// this edit.
			_listBox.EditorService = null;
			_listBox.Items.Clear();

			// cleanup on leaving actionlist designer region
			DesignerActionList actionList = ctx.Instance as DesignerActionList;
			if (actionList != null)
			{
				_listBox.Dispose();
				_listBox = null;
			}

			return value;
		}


		/// <summary>
		/// Lets the drop-down report how it was closed. Escape sets Cancel before closing, so
		/// EditValue keeps the old value. Enter or Ctrl+Enter closes it without cancelling, so the
		/// checked items are applied.
		/// </summary>
		private class CancellableCheckedListBox : CheckedListBox
		{
			private IWindowsFormsEditorService _editorService;
			private bool _cancel;


			internal bool Cancel
			{
				get { return _cancel; }
				set { _cancel = value; }
			}
			internal IWindowsFormsEditorService EditorService
			{
				get { return _editorService; }
				set { _editorService = value; }
			}
			protected override bool ProcessDialogKey(Keys keyData)
			{
				if (keyData == Keys.Escape)
				{
					_cancel = true;
					_editorService.CloseDropDown();
					return true;
				}
				return base.ProcessDialogKey(keyData);
			}
			protected override void OnKeyDown(KeyEventArgs e)
			{
				// Setting Handled stops the key from being processed further once the drop-down is
				// closed.
				if (e.KeyData == Keys.Return || e.KeyData == (Keys.Return | Keys.Control))
				{
					_editorService.CloseDropDown();
					e.Handled = true;
				}
				base.OnKeyDown(e);
			}
		}
	}
	#endregion
}
