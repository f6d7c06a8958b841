/*
 * Border drawing styles for form fields, with Solid first as the zero default.
 */
namespace C1.TorveRex
{
	internal enum FieldBorderStyle
	{
		Solid,
		Dashed,
		Beveled,
		Inset,
		Underline
	}
}
