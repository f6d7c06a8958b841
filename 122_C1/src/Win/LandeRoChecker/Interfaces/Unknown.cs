using System.Windows.Forms;

namespace C1.Win.LandeRoChecker.Interfaces 
{
	#region Constants

	internal enum tagOLECONTF 
	{
		/// <summary>
		/// Each value is a single bit, so values combine; EMBEDDINGS | LINKS is 3.
		/// </summary>
		OLECONTF_EMBEDDINGS	= 1,
		OLECONTF_LINKS	= 2,
		OLECONTF_OTHERS	= 4,
		OLECONTF_ONLYUSER	= 8,
		OLECONTF_ONLYIFRUNNING	= 16
	}

	internal enum tagREADYSTATE 
	{
		READYSTATE_UNINITIALIZED	= 0,
		READYSTATE_LOADING	= 1,
		READYSTATE_LOADED	= 2,
		READYSTATE_INTERACTIVE	= 3,
		READYSTATE_COMPLETE	= 4
	}

	#endregion
}
