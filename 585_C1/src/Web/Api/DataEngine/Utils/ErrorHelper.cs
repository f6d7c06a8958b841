using System;
using C1.Web.Api.DataEngine.Localization;
using C1.Web.Api.DataEngine.Models;

namespace C1.Web.Api.DataEngine.Utils
{
	internal static class ErrorHelper
	{
		internal static NotSupportedException GetCommandNotSupportedException(EngineCommand cmd)
		{
			// The command name fills the placeholder in the localized message.
			return new NotSupportedException(string.Format(Resources.CommandNotSupported,cmd.ToString()));
		}

		// the message of the innermost exception (an aggregation's task wraps what it threw)
		internal static string GetInnerExceptionInfor(Exception e)
		{
			while (e != null && e.InnerException != null)
				e = e.InnerException;
			return e == null ? null : e.Message;
		}
	}
}
