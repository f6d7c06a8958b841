/*
 * Offers Alignment values in a drop-down list; Value reads the selection and gives Alignment.Near
 * when nothing is selected.
 */
using System.Windows.Forms;
using System.Reflection;
using C1.Framework;


namespace C1.Win.MisaVia.Design
{
	/// <summary>
	/// A drop-down list for picking a text alignment.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class TextAlignPicker : ComboBox
	{
		public TextAlignPicker()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public Alignment Value
		{
			get
			{
				if (SelectedItem == null)
					return Alignment.Near;
				return (Alignment)SelectedItem;
			}
			set
			{
				// The list is filled on the first assignment, with Alignment values cast from
				// bytes 0 through 4.
				if (Items.Count == 0)
					for (byte align = 0; align < 5; align ++)
						Items.Add((Alignment)align);
				SelectedItem = value;
			}
		}
	}
}
