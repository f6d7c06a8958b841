/*
 * Context values a control may expose to CallbackHelper's client script.
 */
using System;

namespace C1.Web.C1CallbackHelper
{
	internal interface ICallbackContext
	{
		CallbackAction Action { get; set; }
		string Name { get; set; }
		string Mode { get; set; }
	}
}
