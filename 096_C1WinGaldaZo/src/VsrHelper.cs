using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;

namespace C1.Win.GaldaZo
{
	internal static class VsrHelper
	{
		#region NameValue struct

		public struct NameValue
		{
			public string Name;
			public object Value;

			public NameValue(string name, object value)
			{
				this.Name = name;
				this.Value = value;
			}
		}

		#endregion

		#region public methods

		#region SetVisualStyle

		/// <summary>
		/// The target must expose a property named "VisualStyle". If it does not, the collection
		/// lookup yields null and the call throws.
		/// </summary>
		public static void SetVisualStyle(object target, VisualStyle value)
		{
			TypeDescriptor.GetProperties(target)["VisualStyle"].SetValue(target, value);
		}

		#endregion

		#region UpdateProperties

		/// <summary>
		/// Updates all the properties specified in the given name-value pair collection
		/// while the layout of the target is suspended if the target is a control,
		/// then invokes ResumeLayout method.
		/// This method can reduce the visibilty between the the visual style provider
		/// and the owner control. If the helper methods can't meet the needs of 
		/// visual style development, then use reflection instead.
		/// I.E. the target.GetType().GetProperty("Back ... ").SetValue(target,...,null).
		/// </summary>
		/// <param name="target">
		/// Any object, it can also be a control.
		/// </param>
		/// <param name="nameValues">
		/// Name-value pairs for the properties to update.
		/// The names are the fully qualified names of the properties which are in
		/// the supported structure format.
		/// </param>
		public static void UpdateProperties(object target, params NameValue[] nameValues)
		{
			Control ctrl = target as Control;
			object first = target;

			// Layout is suspended once around all updates and resumed once, even when no pairs are
			// given.
			if (ctrl != null)
				ctrl.SuspendLayout();

			for (int i = 0; i < nameValues.Length; i += 1)
			{
				// Every dotted path is resolved from the original target, not from the object
				// reached by the previous pair.
				target = first;

				PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(target);
				// "Border.Color" reads Border from the target, then sets Color on the object it
				// returned.
				string[] names = nameValues[i].Name.Split(new char[]{'.'});
				int j = 0;

				for (; j < names.Length; j += 1)
				{
					// An unknown segment stops the walk with j short of the path length, so that
					// pair is skipped without error.
					if (pdc[names[j]] == null)
						break;

					if (j < names.Length - 1)
					{
						target = pdc[names[j]].GetValue(target);
						pdc = TypeDescriptor.GetProperties(target);
					}
				}

				// A write happens only when the current value differs according to object.Equals.
				if (j == names.Length && !object.Equals(pdc[names[j - 1]].GetValue(target), nameValues[i].Value))
					pdc[names[j - 1]].SetValue(target, nameValues[i].Value);
			}

			if (ctrl != null)
				ctrl.ResumeLayout();
		}

		#endregion

		#endregion
	}
}
