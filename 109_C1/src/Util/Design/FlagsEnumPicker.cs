/*
 * Hosts a flags-enum editor in a drop-down control whose style is locked to a non-editable list.
 */
namespace C1.Util.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class FlagsEnumPicker : UITypeEditorControl
	{
		public FlagsEnumPicker() : base(new C1.FenleVel.Design.FlagsEnumEditor(), true)
		{
			base.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// Shadows the base property and ignores assignments, so callers never change the style set
		/// in the constructor.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public new System.Windows.Forms.ComboBoxStyle DropDownStyle
		{
			get { return System.Windows.Forms.ComboBoxStyle.DropDownList; }
			set { }
		}
	}
}
