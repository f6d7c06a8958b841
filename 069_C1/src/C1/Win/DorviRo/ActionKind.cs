// Written from its callers (Interaction, ActionCollection): the kind of mouse action an Action starts; stands in no
// part under this name.
namespace C1.Win.DorviRo
{
	/// <summary>
	/// The mouse actions of the chart's interaction: Empty when no action matches an event, None when no action runs.
	/// </summary>
	internal enum ActionKind
	{
		None,
		Empty,
		Rotate,
		Scale,
		Translate,
		Zoom
	}
}
