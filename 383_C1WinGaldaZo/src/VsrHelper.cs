/*
 * Sets properties on a target object by name through TypeDescriptor, including dotted paths into
 * nested objects.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	static internal class VsrHelper
	{
		public struct NameValue
		{
			public string Name;
			public object Value;
			public NameValue(string name, object value)
			{
				Name = name;
				Value = value;
			}
		}

		public static void SetVisualStyle(object target, VisualStyle value)
		{
			TypeDescriptor.GetProperties(target)["VisualStyle"].SetValue(target, value);
		}

		/// <summary>
		/// Each dotted name is walked from the original target. For names ["A","B"], i=0 finds A,
		/// and because it is not the last segment, target becomes A's value. Then i=1 finds B, the
		/// loop ends with i=2 equal to the length, and B is compared and set. If any segment is
		/// missing, the loop breaks early and that pair is skipped without error. A control's
		/// layout stays suspended across all pairs.
		/// </summary>
		public static void UpdateProperties(object target, params NameValue[] nameValues)
		{
			Control ctrl = target as Control;
			object originalTarget = target;
			if (ctrl != null)
				ctrl.SuspendLayout();

			foreach (NameValue nameValue in nameValues)
			{
				target = originalTarget;
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(target);
				string[] names = nameValue.Name.Split('.');

				int i = 0;
				for (; i < names.Length; ++i)
				{
					if (props[names[i]] == null)
						break;

					if (i < names.Length - 1)
					{
						target = props[names[i]].GetValue(target);
						props = TypeDescriptor.GetProperties(target);
					}
				}
				// Writes only when the value differs, to avoid needless change notifications. A null
				// current value is compared safely.
				if (i == names.Length && !object.Equals(props[names[i - 1]].GetValue(target), nameValue.Value))
					props[names[i - 1]].SetValue(target, nameValue.Value);
			}

			if (ctrl != null)
				ctrl.ResumeLayout();
		}

	} //VsrHelper
}
