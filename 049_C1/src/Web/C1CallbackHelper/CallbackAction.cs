namespace C1.Web.C1CallbackHelper
{
	/// <summary>
	/// Actions might be taken while throwing a callback to the server.
	/// </summary>
	internal enum CallbackAction
	{
		None = 0,
		Disable = 1
	}
}
