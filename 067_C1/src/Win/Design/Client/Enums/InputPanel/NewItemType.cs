// Written for 067_C1: the client's copy of the input panel's item kinds (C1.Win.GaldaZo.Enums.NewItemType of
// 383_C1WinGaldaZo, internal to the input panel's assembly), in the namespace the client's editors name; the numbers
// are those of the panel's, as they cross the protocol.
namespace C1.Win.Design.Client.Enums.InputPanel
{
	/// <summary>
	/// The numeric values are fixed and the names are kept from renaming, because the values are
	/// stored and matched by name.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum NewItemType
	{
		InputButton = 0,
		InputCheckBox = 1,
		InputComboBox = 2,
		InputControlHost = 3,
		InputDataNavigator = 4,
		InputDatePicker = 5,
		InputGroupHeader = 6,
		InputHtmlLabel = 7,
		InputImage = 8,
		InputLabel = 9,
		InputMaskedTextBox = 10,
		InputMenu = 11,
		InputNumericBox = 12,
		InputOption = 13,
		InputProgressBar = 14,
		InputRadioButton = 15,
		InputSeparator = 16,
		InputSplitButton = 17,
		InputTextBox = 18,
		InputTimePicker = 19,
		/// <summary>
		/// New members should be appended at the end so that the existing values keep their
		/// numbers.
		/// </summary>
		InputTrackBar = 20
	}
}
