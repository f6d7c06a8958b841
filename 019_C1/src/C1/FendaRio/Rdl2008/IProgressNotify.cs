/*
 * Single-method hook that implementers use to raise a progress event.
 */
#region Imported NameSpaces
#endregion Imported NameSpaces

namespace C1.FendaRio.Rdl2008
{
	internal interface IProgressNotify
	{
		#region Methods
		void GenerateProgressEvent();
		#endregion Methods
	}
}
