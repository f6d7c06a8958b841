/*
 * Drop-down choice field: the Combo flag is set, Value and DefaultValue expose a single index (-1
 * when nothing matches), and Editable toggles the Edit flag.
 */
using GrapeCity.Documents.Pdf.Annotations;

namespace GrapeCity.Documents.Pdf.AcroForms
{
	internal class ComboBoxField : ChoiceField
	{
		#region ctor

		public ComboBoxField()
		{
			Flags = FieldFlags.Combo;
		}
		#endregion

		#region object model

		public int Value
		{
			get { return SelectedIndex; }
			set { SelectedIndex = value; }
		}

		public int DefaultValue
		{
			get { return DefaultSelectedIndex; }
			set { DefaultSelectedIndex = value; }
		}

		public bool Editable
		{
			get { return GetFlag(FieldFlags.Edit); }
			set { SetFlag(FieldFlags.Edit, value); }
		}
		#endregion
	}
}
