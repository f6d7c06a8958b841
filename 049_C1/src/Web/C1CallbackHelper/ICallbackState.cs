namespace C1.Web.C1CallbackHelper
{
	//
	// an interface to be implemented by a control that uses CallbackHelper
	//

	internal interface ICallbackState
	{
		object State { get; set; }
		bool CallbackEnabled { get; }
		string BuildClientContext();
	}
}
