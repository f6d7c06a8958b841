/*
 * Internal interface with one parameterless void method, GenerateProgressEvent.
 */
namespace C1.FendaRio.Rdl2008
{
	// INTERNAL
	internal interface IProgressNotify
	{
		void GenerateProgressEvent();
	}
}
