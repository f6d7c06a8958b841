using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Represents the tasks grouped by the custom fields.
	/// </summary>
	[TypeConverter(typeof(CustomFieldGroupConverter))]
	public class CustomFieldGroup : BaseGroup
	{
		private string fieldName;

		/// <summary>
		/// Gets or sets the name of the custom field that is used for grouping.
		/// </summary>
		public string FieldName
		{
			get { return this.fieldName; }
			set { this.fieldName = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomFieldGroup"/> class.
		/// </summary>
		/// <param name="fieldName">The name to assign to the <see cref="FieldName"/> property.</param>
		/// <param name="isAscending">The value to assign to the <see cref="AscendingInternal"/> property.</param>
		public CustomFieldGroup(string fieldName, bool isAscending)
			: base(isAscending)
		{
			this.fieldName = fieldName;
		}

		#region GetCompareValue method
		/// <summary>
		/// Gets the comparison value for a particular task.
		/// </summary>
		/// <param name="first">The first task.</param>
		/// <param name="second">The second task.</param>
		/// <returns>Returns 0 if tasks are equal; -1 if the first task less than the second; 1 if the first task greater than the second.</returns>
		public override int GetCompareValue(BaseTask first, BaseTask second)
		{
			// Group header rows (GroupTask2) compare by their display text, while ordinary tasks
			// compare by the custom field value, so headers and tasks sort within the same
			// ordering.
			object firstVal = first is GroupTask2 ? ((GroupTask2)first).Text : first.GetFieldValue(fieldName, null);
			object secondVal = second is GroupTask2 ? ((GroupTask2)second).Text : second.GetFieldValue(fieldName, null);

			// Null sorts before any value; two nulls are equal. Both checks must come before the
			// IComparable call, which would otherwise be reached with a null receiver.
			bool f = firstVal == null, s = secondVal == null;
			if (f && s)
				return 0;
			if (f)
				return -1;
			if (s)
				return 1;
			// CompareTo is used only when both values have the same type; unlike values fall
			// back to string comparison below.
			if (firstVal is IComparable && firstVal.GetType() == secondVal.GetType())
				return (firstVal as IComparable).CompareTo(secondVal);
			return Comparer<string>.Default.Compare(firstVal.ToString(), secondVal.ToString());
		}
		#endregion

		internal override string GetGroupName(BaseTask task)
		{
			// Tasks without a value fall under a localized "no value" label, e.g. "Cost: "
			// followed by that label.
			return fieldName + ": " + (task.GetFieldValue(fieldName, null) ?? Localization.Strings.Group.NoValue).ToString();
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			// A missing attribute leaves FieldName empty rather than null.
			FieldName = XmlAttributeHelper.GetAttributeValue(node, "fieldName", "");
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlAttributeHelper.SetAttributeValue(writer, "fieldName", FieldName, "");
		}

		internal override string GetNodeName()
		{
			return "customField";
		}

		internal override object GetGroupValue(BaseTask task)
		{
			return task.GetFieldValue(FieldName, null);
		}
	}
}
