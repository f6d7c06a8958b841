/*
 * Appearance variants a field can be drawn in, such as the pushed states.
 */
namespace C1.TorveRex
{
	internal enum FieldViewType
	{
		Default,
		PushUp,
		PushRoll,
		PushDown,
		Checked,
		Empty
	}
}
