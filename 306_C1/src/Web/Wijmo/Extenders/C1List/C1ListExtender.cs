// The list options and selection mode that the combo box extender names (C1ComboBoxExtender: its ListOptions, whose
// ListItems it counts and documents as ListOptions.ListItems.Add(new ListItem("item1", "value1")), and its
// SelectionMode option); stand in no part, written here from that caller. The combo box writes its list options into
// its widget script as the wijlist options object: {"listItems":[{"label":...,"value":...}]}.
using System;
using System.Text;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;

namespace C1.Web.Wijmo.Extenders.C1List
{
	/// <summary>How many items of the list can be selected.</summary>
	public enum SelectionMode
	{
		Single,
		Multiple
	}

	/// <summary>The drop-down list of a combo box: its items, written as the wijlist's options.</summary>
	[Serializable]
	public class C1ListExtender : ICustomOptionType
	{
		[NonSerialized]
		private ListItemCollection _listItems;

		/// <summary>The list's items (text and value).</summary>
		public ListItemCollection ListItems
		{
			get { return _listItems ?? (_listItems = new ListItemCollection()); }
		}

		string ICustomOptionType.SerializeValue()
		{
			var json = new JavaScriptSerializer();
			var sb = new StringBuilder("{\"listItems\":[");
			for (int i = 0; i < ListItems.Count; i++)
			{
				ListItem item = ListItems[i];
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append("{\"label\":").Append(json.Serialize(item.Text)).Append(",\"value\":").Append(json.Serialize(item.Value));
				if (item.Selected)
				{
					sb.Append(",\"selected\":true");
				}
				sb.Append('}');
			}
			return sb.Append("]}").ToString();
		}

		bool ICustomOptionType.IncludeQuotes
		{
			get { return false; }
		}
	}
}
