/*
 * Design-time collection editor for Task items that also removes a task's outline descendants when
 * the task is removed. CreateCollectionForm finds the form's Remove button by control name, and
 * HookClickEvent rewires its Click handlers so one handler of this class runs before the stock
 * handlers and another runs after them. The first handler collects the list entries to drop into
 * _deletedItems, and the last handler takes them out of the list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal class TaskCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Holds the list entries collected during one Remove click. It is cleared at the start of
		/// each click, filled by RemoveTask and emptied out of the list by the last handler.
		/// </summary>
		ArrayList _deletedItems;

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
			return new Type[]{ typeof(Task) };
		}
		protected override object CreateInstanceDirect(Type itemType)
		{
			return new Task();
		}
		protected override object PrepareClone(object obj, object sourceObj)
		{
			Task c = obj as Task;
			Task s = (Task)sourceObj;
			// The clone keeps the source's ID and project, so OutlineParentID values of other
			// tasks still match it.
			c.ID = s.ID;
			c.SetProject(s.Project);
			return obj;
		}
		protected override string GetUniquePropertyName()
		{
			return "Name";
		}
		protected override string GetUniquePropertyValue(object item)
		{
			return (item as Task).Name;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string displayText = (value as Task).Name;
				if (displayText.Length == 0)
					displayText = Strings.Task.UnnamedTaskName;
				return displayText;
			}
			return base.GetDisplayText(value);
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();
			// Walks the nested layout panels by control name to reach the Remove button. If any
			// name is not found, the form is returned without any handlers hooked.
			foreach (Control c1 in cf.Controls)
			{
				TableLayoutPanel tlp1 = c1 as TableLayoutPanel;
				if ((tlp1 != null) && (tlp1.Name == "overArchingTableLayoutPanel"))
				{
					foreach (Control c2 in tlp1.Controls)
					{
						if (c2.Name == "addRemoveTableLayoutPanel")
						{
							foreach (Control c3 in (c2 as TableLayoutPanel).Controls)
							{
								if (c3.Name == "removeButton")
								{
									_removeButton = c3 as Button;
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

		private Button _removeButton;

		/// <summary>
		/// Runs before the stock remove. It unwraps the selected entry's Value by reflection,
		/// detaches an initialized task from its outline parent and collects the entries of its
		/// descendants.
		/// </summary>
		private void removeButton_Click_FirstHandler(object sender, EventArgs e)
		{
			if (_deletedItems == null)
				_deletedItems = new ArrayList();
			_deletedItems.Clear();
			object value = ListBox.SelectedItem;
			value = value.GetType().GetProperty("Value").GetValue(value, null);
			if (value != null)
			{
				Task t = value as Task;
				if (t != null && t.Initialized)
				{
					var outlineParent = t.OutlineParent;
					if (outlineParent != null)
					{
						outlineParent.RemoveChild(t);
					}
				}
				RemoveTask(value);
			}
		}
		void removeButton_Click_LastHandler(object sender, EventArgs e)
		{
			if (_deletedItems != null)
			{
				ListBox.ObjectCollection items = ListBox.Items;
				foreach (object item in _deletedItems)
				{
					items.Remove(item);
				}
			}
			// If nothing is left selected but entries remain, the first entry is selected.
			if (ListBox.SelectedIndex == -1 && ListBox.Items.Count > 0)
			{
				ListBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Recursively collects the entries whose task's OutlineParentID equals this task's ID,
		/// then does the same for each of them. For example, removing task 5 collects its child 7
		/// and then 7's children. An uninitialized task stops the walk.
		/// </summary>
		void RemoveTask(object value)
		{
			Task t = value as Task;
			if (!t.Initialized)
				return;
			int id = t.ID;
			foreach (object v in ListBox.Items)
			{
				PropertyInfo pi = v.GetType().GetProperty("Value");
				if (pi != null)
				{
					Task storedTask = pi.GetValue(v, null) as Task;
					if (storedTask != null && storedTask.OutlineParentID == id)
					{
						_deletedItems.Add(v);
						RemoveTask(storedTask);
					}
				}
			}
		}

		void HookClickEvent()
		{
			const BindingFlags NONPUBLIC_INSTANCE = BindingFlags.NonPublic | BindingFlags.Instance;

			Type t = _removeButton.GetType();

			EventHandlerList handlers = t.GetProperty("Events", NONPUBLIC_INSTANCE).GetValue(this._removeButton, null) as EventHandlerList;
			FieldInfo key = null;
			// Walks up the button's type hierarchy until a type declares the static EventClick
			// key.
			while (key == null)
			{
				key = t.GetField("EventClick", BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Static);
				if (key == null)
					t = t.BaseType;
			}
			object k = key.GetValue(this._removeButton);

			MulticastDelegate existingDelegates = handlers[k] as MulticastDelegate;

			Delegate[] invList = existingDelegates.GetInvocationList();
			Delegate combinedDelegate = existingDelegates;
			for (int i = 0; i < invList.Length; i++)
				combinedDelegate = Delegate.RemoveAll(combinedDelegate, invList[i]);

			// The new list has the first handler, then the original handlers in order, then the
			// last handler. For example, two stock handlers give a list of four.
			Delegate[] invList2 = new Delegate[invList.Length + 2];
			invList2[0] = new EventHandler(removeButton_Click_FirstHandler);
			invList2[invList2.Length - 1] = new EventHandler(removeButton_Click_LastHandler);
			Array.Copy(invList, 0, invList2, 1, invList.Length);

			combinedDelegate = Delegate.Combine(invList2);

			handlers[k] = combinedDelegate;
		}
	}
}
