using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
    /// <summary>
    /// Task collection editor; removing a task also removes every task whose OutlineParentID chains
    /// back to it.
    /// </summary>
    internal class TaskCollectionEditor : BaseCollectionEditor
    {
        /// <summary>
        /// Child list items found by the first Remove handler and taken out of the list by the last
        /// one.
        /// </summary>
        private ArrayList _deletedItems;
        private Button _removeButton;

        public TaskCollectionEditor(Type type) : base(type) { }

        #region overrides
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
			Task sourceTask = (Task)sourceObj;

			task.ID = sourceTask.ID;
			task.SetProject(sourceTask.Project);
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
				string name = ((Task)value).Name;
				// An empty name is shown as the localized unnamed-task text so the list never
				// shows a blank entry.
				if (name.Length == 0)
					name = Strings.Task.UnnamedTaskName;

				return name;
			}

			return base.GetDisplayText (value);
		}

		/// <summary>
		/// Finds the form's Remove button by its control names so its Click handlers can be
		/// wrapped.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm collectionForm = base.CreateCollectionForm();

			// looking for remove button on the collection editor
			foreach(Control overArchingTableLayoutPanelCtrl in collectionForm.Controls)
			{
				TableLayoutPanel overArchingTableLayoutPanel = overArchingTableLayoutPanelCtrl as TableLayoutPanel;
				if(overArchingTableLayoutPanel != null && overArchingTableLayoutPanel.Name == "overArchingTableLayoutPanel")
				{
					foreach(Control ctrl in overArchingTableLayoutPanel.Controls)
					{
						if (ctrl.Name == "addRemoveTableLayoutPanel")
						{
							foreach(Control ctrlChild in ((TableLayoutPanel)ctrl).Controls)
							{
								if (ctrlChild.Name == "removeButton")
								{
									_removeButton = ctrlChild as Button;
									HookClickEvent(); // add event firstly and remove all handlers
									break;
								}
							}
							break;
						}
					}
					break;
				}
			}
			
			return collectionForm;
		}
		
		#endregion

		/// <summary>
		/// Runs before the form's own Remove handlers, while the selected task is still in the
		/// list, and collects its children.
		/// </summary>
		private void removeButton_Click_FirstHandler(object sender, EventArgs e)
		{
			if (_deletedItems == null)
				_deletedItems = new ArrayList();
			else
				_deletedItems.Clear();

			object item = ListBox.SelectedItem;
			// List entries wrap the task, so the task is read through their Value property.
			object value = item.GetType().GetProperty("Value").GetValue(item, null);
			// when we select a several items and delete the item in the collection editor form exception occurred here,
			// so check null value 
			if (value != null)
				RemoveTask(value);
		}

		/// <summary>
		/// Runs after the form's own Remove handlers and takes the collected children out of the
		/// list.
		/// </summary>
		private void removeButton_Click_LastHandler(object sender, EventArgs e)
		{
			// delete collected child items from the collection editor form
			if (_deletedItems != null)
			{
				ListBox.ObjectCollection items = ListBox.Items;
				foreach(object item in _deletedItems)
				{
					items.Remove(item);
				}
			}

			// select the first item if nothing is selected after removal
			if (ListBox.SelectedIndex == -1 && ListBox.Items.Count > 0)
				ListBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Recurses so grandchildren and deeper descendants are collected too; tasks not yet
		/// initialized are skipped.
		/// </summary>
		private void RemoveTask(object value)
		{
			Task task = value as Task;
			if(!task.Initialized)
				return;

			// IMP: delete all children if parent is removed
			int parentTaskID = task.ID;
			foreach(object item in ListBox.Items)
			{
				PropertyInfo prop = item.GetType().GetProperty("Value");
				if (prop != null)
				{
					Task taskItem = prop.GetValue(item, null) as Task;
					if (taskItem != null)
						if(taskItem.OutlineParentID == parentTaskID)
						{
							_deletedItems.Add(item);
							RemoveTask(taskItem);
						}
				}
			}
		}

		/// <summary>
		/// Hook Click event.
		/// 
		/// Foreach not work on on an a fly enumeration invocation list that is changed while 
		/// enumerated, so a new array should be used.
		/// </summary>
		private void HookClickEvent()
		{
			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic;

			Type accessorType = _removeButton.GetType();
			EventHandlerList events = (EventHandlerList)accessorType.GetProperty("Events", bindingFlags).GetValue(_removeButton, null);

			// climb the inheritance hierarchy to find the static event field
			FieldInfo eventField = null;
			// The static event key is declared on a base class of Button, so the hierarchy is
			// walked until it is found.
			while (eventField == null)
			{
				eventField = accessorType.GetField("EventClick", BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField);
				if (eventField == null)
					accessorType = accessorType.BaseType;
			}

			object eventKey = eventField.GetValue(_removeButton);
			MulticastDelegate originalDelegates = (MulticastDelegate)events[eventKey];
			Delegate[] invokationList = originalDelegates.GetInvocationList();
			Delegate removeDelegates = originalDelegates;

			// delete handlers
			for (int i = 0; i < invokationList.Length; i++)
				removeDelegates = Delegate.RemoveAll(removeDelegates, invokationList[i]);

			// Two extra slots hold the first and last handlers around the existing ones, e.g. 1
			// existing handler gives 3.
			Delegate[] dlgats = new Delegate[invokationList.Length + 2];

			// add event handler at the begin of the invocation list
			dlgats[0] = new EventHandler(removeButton_Click_FirstHandler);
			// add event handler at the end of the invocation list
			dlgats[dlgats.Length-1] = new EventHandler(removeButton_Click_LastHandler);

			Array.Copy(invokationList, 0, dlgats, 1, invokationList.Length);
			removeDelegates = Delegate.Combine(dlgats);

			// Replaces the stored delegate so the order becomes first handler, original handlers,
			// last handler.
			events[eventKey] = removeDelegates;

		}
    }
}
