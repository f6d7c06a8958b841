// The base of the task groupings (by mode, completion, duration, resource, status, custom field...),
// written from its callers (no part declares it): each grouping gives a group's value, name and order for a
// task; the base orders two rows ascending or descending and saves/loads the direction under the grouping's
// node name (GroupDefinition reads them back by that name).
using System;
using System.Xml;

namespace C1.Win.RenvaLin
{
	public abstract class BaseGroup
	{
		bool _isAscending;

		protected BaseGroup(bool isAscending)
		{
			_isAscending = isAscending;
		}

		public bool IsAscending
		{
			get { return _isAscending; }
			set { _isAscending = value; }
		}

		public abstract int GetCompareValue(BaseTask first, BaseTask second);
		internal abstract string GetGroupName(BaseTask task);
		internal abstract string GetNodeName();
		internal abstract object GetGroupValue(BaseTask task);

		// The order of two rows under this grouping, reversed when the groups sort descending.
		internal int Compare(BaseTask x, BaseTask y)
		{
			int result = GetCompareValue(x, y);
			return _isAscending ? result : -result;
		}

		internal virtual void SaveAttributes(XmlWriter writer)
		{
			writer.WriteAttribute("isAscending", _isAscending, true);
		}

		internal virtual void LoadAttributes(XmlNode node)
		{
			_isAscending = node.ReadAttribute("isAscending", true);
		}

		internal void Save(XmlWriter writer, string nodeName)
		{
			writer.WriteStartElement(nodeName);
			SaveAttributes(writer);
			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			LoadAttributes(node);
		}
	}
}
