/*
 * Edits one of the storage's master lists (contacts, resources or categories) and returns the
 * updated list as JSON text. The constructor takes the list name, arrays of added and removed
 * items and a reset flag from the JSON argument. Execute adds each new item under a fresh Guid
 * with its text as caption and removes items by Guid. It then saves the schedule to the local file
 * and serializes the list.
 */
using System;

using C1.Web.UI.Controls.MisaVia;
using C1.Util;
using C1.MisaVia;
using C1.Web.UI.Utils.Json;
using System.Collections;


namespace C1.Web.UI.Controls.MisaVia.Commands
{
	internal class UpdateMasterListCommand : CommandBase
	{
		#region [CommandArgument]
		private string _masterList;
		private ArrayList _addedItems;
		private ArrayList _removedItems;
		/// <summary>
		/// Reset is used only for Categories, where it replaces the list with its defaults and
		/// ignores the added and removed items.
		/// </summary>
		private bool _reset;

		#endregion

		public UpdateMasterListCommand(object arguments, MisaVia control)
			: base(control)
		{
			Hashtable deserializedArgument = JsonHelper.StringToObject(arguments.ToString());
			_masterList = (string)deserializedArgument["MasterList"];
			_addedItems = (ArrayList)deserializedArgument["AddedItems"];
			_removedItems = (ArrayList)deserializedArgument["RemovedItems"];
			_reset = (bool)deserializedArgument["Reset"]; 
		}

		public override string Execute()
		{
			string responseJavascript = null;
			Hashtable addedHt = new Hashtable();
			addedHt["ListType"] = _masterList;

			// An unknown list name changes nothing, skips the save and returns null.
			switch (_masterList)
			{
				case "Contacts":
					// Additions run before removals. Each added entry must be a hashtable with
					// Text, used for both Text and MenuCaption; each removed entry must be a
					// hashtable whose Id parses as a Guid.
					foreach (object addItem in _addedItems)
					{
						Hashtable item = addItem as Hashtable;
						string _newText = item["Text"].ToString();
						Contact c = new Contact();
						c.Id = Guid.NewGuid();
						c.Text = _newText;
						c.MenuCaption = _newText;
						this.Control.DataStorage.ContactStorage.Contacts.Add(c);
					}
					foreach (object removeItem in _removedItems)
					{
						Hashtable item = removeItem as Hashtable;
						string _removedId = item["Id"].ToString();
						this.Control.DataStorage.ContactStorage.Contacts.Remove(new Guid(_removedId));
					}
					Control.SaveScheduleDataToLocalFile();
					// The reply wraps the serialized list in an object keyed by the list name,
					// such as {"Contacts": ...}.
					responseJavascript = "{\"Contacts\":" + Control.DataStorage.convertContactsToJSONString(Control.DataStorage.ContactStorage.Contacts) + "}";
					break;
				case "Resources":
					foreach (object addItem in _addedItems)
					{
						Hashtable item = addItem as Hashtable;
						string _newText = item["Text"].ToString();
						Resource c = new Resource();
						c.Id = Guid.NewGuid();
						c.Text = _newText;
						c.MenuCaption = _newText;
						this.Control.DataStorage.ResourceStorage.Resources.Add(c);
					}
					foreach (object removeItem in _removedItems)
					{
						Hashtable item = removeItem as Hashtable;
						string _removedId = item["Id"].ToString();
						this.Control.DataStorage.ResourceStorage.Resources.Remove(new Guid(_removedId));
					}
					Control.SaveScheduleDataToLocalFile();
					responseJavascript = "{\"Resources\":" + Control.DataStorage.convertResourcesToJSONString(Control.DataStorage.ResourceStorage.Resources) + "}";
					break;
				case "Categories":
					if (_reset)
					{
						Control.DataStorage.CategoryStorage.Categories.Clear();
						Control.DataStorage.CategoryStorage.Categories.LoadDefaults();
					}
					else
					{
						foreach (object addItem in _addedItems)
						{
							Hashtable item = addItem as Hashtable;
							string _newText = item["Text"].ToString();
							Category c = new Category();
							c.Id = Guid.NewGuid();
							c.Text = _newText;
							c.MenuCaption = _newText;
							Control.DataStorage.CategoryStorage.Categories.Add(c);
						}
						foreach (object removeItem in _removedItems)
						{
							Hashtable item = removeItem as Hashtable;
							string _removedId = item["Id"].ToString();
							this.Control.DataStorage.CategoryStorage.Categories.Remove(new Guid(_removedId));
						}
					}
					Control.SaveScheduleDataToLocalFile();
					responseJavascript = "{\"Categories\":" + Control.DataStorage.convertCategoriesToJSONString(Control.DataStorage.CategoryStorage.Categories) + "}";
					break;
			}

			return responseJavascript;
		}

	}
}
