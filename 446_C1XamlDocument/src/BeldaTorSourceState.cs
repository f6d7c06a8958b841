/*
 * Names the states a BeldaTor source can report: disposed, unknown, opening, opened, parameter and
 * custom-action steps, and generation outcomes.
 */
using C1.Xaml;
using Windows.Storage.Streams;
using Windows.ApplicationModel;
using Windows.UI;
using Windows.Foundation;


namespace C1.Xaml.Document
{
	public enum BeldaTorSourceState
	{
		Disposed,
		Unknown,
		Opening,
		Opened,
		ApplyingParameterValues,
		ExecutingCustomAction,
		Generating,
		Generated,
		GeneratedWithErrors,
		GenerationCancelled
	}
}
