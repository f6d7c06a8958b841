/*
 * Extends the shared collection editor so that removing one task can also remove other tasks that
 * the designer session reports as deleted. When the form is built, the remove button is found by
 * control names, and its Click handlers are reordered by reflection. A first handler sends a
 * RemoveTaskRequest with the view model, the selected task and every listed task, and stores the
 * deleted items it gets back. The existing handlers run next. A last handler then drops each list
 * entry whose value is among the stored items and reselects the first entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Design.Client.Office.Ribbon;
using System.Drawing.Design;

using Microsoft.DotNet.DesignTools;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Editors.CollectionEditor;
using Microsoft.DotNet.DesignTools.Protocol.Values;
using Microsoft.DotNet.DesignTools.Client.Instances;
using Microsoft.DotNet.DesignTools.Client.Services;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Commands;

using C1.Win.Design.Protocol.Endpoints.GanttView;

namespace C1.Win.Design.Client.Editors.GanttView
{
    internal class TaskCollectionEditor : BaseCollectionEditor
    {
        /// <summary>
        /// Filled by the first click handler and read by the last one during the same click; it is
        /// cleared at the start of each click.
        /// </summary>
        private List<object> _deletedItems = new List<object>();
        private Button _removeButton;
        /// <summary>
        /// Kept from CreateCollectionForm so the removal request can name the view model.
        /// </summary>
        private ObjectProxy _viewModelProxy;

        public TaskCollectionEditor(Type collectionType)
          : base(collectionType)
        { }

        protected override string Name => "C1.Win.GanttView.Design.TaskCollectionEditor";

        protected override string GetUniquePropertyName()
        {
            return "Name";
        }

        protected override string GetUniquePropertyValue(object item)
        {
            // Gives null when the item has no Name data, through the null-conditional operator.
            return item.ToProxy().GetData("Name")?.ToString();
        }

        protected override ICollectionForm CreateCollectionForm(ObjectProxy viewModel)
        {
            var form = base.CreateCollectionForm(viewModel);
            _viewModelProxy = viewModel;

            // Each level stops at its first match through break; if a name isn't found,
            // _removeButton stays unset and no handlers are hooked.
            foreach (var control in ((Form)form).Controls)
            {
                if (control is TableLayoutPanel tableLayoutPanel && tableLayoutPanel.Name == "overArchingTableLayoutPanel")
                {
                    foreach (Control c in tableLayoutPanel.Controls)
                    {
                        if (c.Name == "addRemoveTableLayoutPanel")
                        {
                            foreach (Control c2 in ((TableLayoutPanel)c).Controls)
                            {
                                if (c2.Name == "removeButton")
                                {
                                    _removeButton = c2 as Button;
                                    HookClickEvent();
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                }
            }

            return form;
        }

        private void removeButton_Click_FirstHandler(object sender, EventArgs e)
        {
            _deletedItems.Clear();
            // With no value for the selection nothing is requested, so _deletedItems stays empty
            // and the last handler removes nothing.
            var taskToRemove = GetItemValue(ListBox.SelectedItem);
            if (taskToRemove != null)
            {
                if (Context != null)
                {
                    // Every listed value is sent, not just the selected one, so the response can
                    // name other tasks to drop as well.
                    var existingTasks = from Object item in ListBox.Items select GetItemValue(item);
                    var response = Context.GetRequiredService<DesignerSession>().SendRequest<RemoveTaskResponse>(new RemoveTaskRequest(_viewModelProxy, taskToRemove, existingTasks.ToArray()));
                    if ((object[])response.DeletedItems != null)
                    {
                        _deletedItems.AddRange(response.DeletedItems);
                    }
                }
            }
        }

        private void removeButton_Click_LastHandler(object sender, EventArgs e)
        {
            if (_deletedItems != null)
            {
                ListBox.ObjectCollection items = ListBox.Items;
                // Entries are matched by their underlying value, since _deletedItems holds values
                // rather than list entries; ToArray takes the matches first so that removing
                // entries doesn't change the sequence being read.
                var deletedItems = from Object item in items
                                   let val = GetItemValue(item)
                                   where _deletedItems.Contains(val)
                                   select item;
                foreach (object item in deletedItems.ToArray())
                {
                    items.Remove(item);
                }
            }
            // Keeps a selection after removal: if the selected entry is gone and two entries
            // remain, index 0 becomes selected.
            if (ListBox.SelectedIndex == -1 && ListBox.Items.Count > 0)
                ListBox.SelectedIndex = 0;
        }

        private void HookClickEvent()
        {
            var bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic;
            Type typeOfButton = _removeButton.GetType();
            // The button's handlers are read from the non-public Events list, which is keyed by
            // the object held in a static field.
            EventHandlerList events = (EventHandlerList)typeOfButton.GetProperty("Events", bindingFlags).GetValue(_removeButton, null);
            FieldInfo EventClick = null;
            // Walks up the base types until one of them declares the EventClick key field.
            while (EventClick == null)
            {
                EventClick = typeOfButton.GetField("EventClick", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly | BindingFlags.GetField);
                if (EventClick == null)
                    typeOfButton = typeOfButton.BaseType;
            }

            var eventKey = EventClick.GetValue(_removeButton);
            var eventDelegate = (MulticastDelegate)events[eventKey];
            
            Delegate[] currentHandlerList = eventDelegate.GetInvocationList();
            Delegate newHandlerList = eventDelegate;
            foreach (var d in currentHandlerList)
            {
                newHandlerList = Delegate.RemoveAll(newHandlerList, d);
            }
            // Lays out the handlers as first handler, then the existing ones in their order, then
            // the last handler; with two existing handlers the array has four slots: 0 first, 1
            // and 2 copied, 3 last.
            Delegate[] handlerList = new Delegate[currentHandlerList.Length + 2];
            handlerList[0] = new EventHandler(removeButton_Click_FirstHandler);
            handlerList[handlerList.Length - 1] = new EventHandler(removeButton_Click_LastHandler);
            Array.Copy(currentHandlerList, 0, handlerList, 1, currentHandlerList.Length);
            newHandlerList = Delegate.Combine(handlerList);
            // Writing under the same key replaces the Click handlers of this button only.
            events[eventKey] = newHandlerList;
        }
    }
}
