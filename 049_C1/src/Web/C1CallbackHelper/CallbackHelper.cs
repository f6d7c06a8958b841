/*
 * Wires an ASP.NET control to client-side callbacks. The constructor hooks the owner's PreRender.
 * If the owner reports callbacks enabled, that handler writes the owner's State into a hidden
 * field with LosFormatter, registers the c1cb_script.js resource and, unless turned off, a startup
 * block that creates a JavaScript context object. On a later request, LoadState reads that hidden
 * field back into State. Render-time helpers build c1cb_doCallback calls against the context
 * variable, and a length-prefixed format packs several strings into one callback payload.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Web.UI;
using C1.Web.Util;
using System.Reflection;

namespace C1.Web.C1CallbackHelper
{
	internal class CallbackHelper
	{
		const string MSG_ERR_OWNER = "owner should be a System.Web.UI.Control descendant and implement IC1Callback1 interface";

		Control m_owner;
		ICallbackState m_cbCtrl;
		/// <summary>
		/// Optional: it is null when the owner does not implement ICallbackContext, and
		/// BuildCallbackScript then emits an empty name and mode and the action None.
		/// </summary>
		ICallbackContext m_cbCtrl2;
		/// <summary>
		/// Lazy cache from short resource names to full names, filled on the first GetResourceUrl
		/// call.
		/// </summary>
		Hashtable m_map;
		string m_cbFunc = string.Empty;
		string m_cbError = string.Empty;
		/// <summary>
		/// Passed as the async flag of GetCallbackEventReference.
		/// </summary>
		bool m_autoCB = true;
		bool m_autoScript = true;

		#region ** ctor

		public CallbackHelper(Control owner)
		{
			Trace.Assert(owner != null && owner is ICallbackState && owner is ICallbackEventHandler,
				MSG_ERR_OWNER);

			m_owner = owner;
			m_cbCtrl = owner as ICallbackState;
			m_cbCtrl2 = owner as ICallbackContext;
			// The handler removes itself after its first run, so scripts are registered only once
			// per helper.
			m_owner.PreRender += new EventHandler(owner_PreRender);
		}

		public CallbackHelper(Control owner, bool clientCB, string cbFunc)
			: this(owner)
		{
			m_cbFunc = cbFunc;
			m_autoCB = clientCB;
		}

		public CallbackHelper(Control owner, bool clientCB, string cbFunc, string cbError)
			: this(owner, clientCB, cbFunc)
		{
			m_cbError = cbError;
		}

		public CallbackHelper(Control owner, bool clientCB, string cbFunc, string cbError, bool autoScript)
			: this(owner, clientCB, cbFunc, cbError)
		{
			m_autoScript = autoScript;
		}
		#endregion

		#region ** static methods
		/// <summary>
		/// Writes each string as its length, a comma, then its text, so commas inside values
		/// survive; e.g. {"ab","c,d"} gives "2,ab3,c,d".
		/// </summary>
		public static string SerializeStrings(string[] args)
		{
			string str = string.Empty;
			foreach (string s in args)
				str += s.Length + "," + s;
			return str;
		}

		public static string[] DeserializeStrings(string str)
		{
			ArrayList list = new ArrayList();
			while (!string.IsNullOrEmpty(str))
			{
				int iComma = str.IndexOf(',');
				// The digits before the first comma give the length of the next value; e.g.
				// "2,ab3,c,d" yields "ab", then "c,d".
				int nStrLen = int.Parse(str.Substring(0, iComma));
				list.Add(str.Substring(iComma + 1, nStrLen));
				str = str.Substring(iComma + 1 + nStrLen);
			}
			return (string[])list.ToArray(typeof(string));
		}

		#endregion

		#region ** properties
		public string ContextFieldName
		{
			get
			{
				// E.g. ClientID "Chart1" gives "Chart1_cntxt", the name of the client context
				// variable.
				return string.Format("{0}_cntxt", m_owner.ClientID);
			}
		}

		public string StateFieldName
		{
			get
			{
				return string.Format("{0}_cstate", m_owner.ClientID);
			}
		}
		#endregion

		#region ** initialization methds
		public string SerializeState()
		{
			// The field name is passed as the MAC key modifier, so LoadState must use the same
			// name to read the state back.
			LosFormatter fmtr = new LosFormatter(true, StateFieldName);
			StringWriter writer = new StringWriter();
			fmtr.Serialize(writer, m_cbCtrl.State);
			return writer.ToString();
		}

		public void LoadState()
		{
			// State is left unchanged when there is no page or the hidden field is missing or
			// empty.
			if (m_owner.Page == null)
				return;

			string cbStateStr = m_owner.Page.Request.Params[StateFieldName];
			if (string.IsNullOrEmpty(cbStateStr))
				return;

			LosFormatter fmtr = new LosFormatter(true, StateFieldName);
			object cbState = fmtr.Deserialize(cbStateStr);

			m_cbCtrl.State = cbState;
		}

		protected void RegisterScripts()
		{
			if (m_owner.Page == null)
				return;

			// Saves the current State so that LoadState on the next request can restore it.
			string cbStateStr = SerializeState();
			if (!string.IsNullOrEmpty(cbStateStr))
				C1.Web.Util.ScriptManagerProxy.RegisterHiddenField(m_owner, StateFieldName, cbStateStr); // save back

			C1.Web.Util.WebResourceRegistrar.RegisterResource(m_owner.GetType(), m_owner.Page.ClientScript, "c1cb_script.js");

			if (m_autoScript)
				C1.Web.Util.ScriptManagerProxy.RegisterClientScriptBlock(m_owner, m_owner.GetType(),
					string.Format("{0}_callbackStartup", m_owner.ClientID),
					BuildCallbackScript(), true);
		}

		public string BuildCallbackScript()
		{
			string callbackEvent = 
				m_owner.Page.ClientScript.GetCallbackEventReference(m_owner,
				ContextFieldName + ".argument",
				"c1cb_onCallback",
				ContextFieldName,
				"c1cb_onErrorCallback",
				m_autoCB);
			// Optional values are emitted as quoted JavaScript strings, or as the literal null
			// when empty.
			string cbFunc = string.IsNullOrEmpty(m_cbFunc) ? "null" : string.Format("\"{0}\"", m_cbFunc);
			string cntrlType = m_cbCtrl2 != null ? m_cbCtrl2.Name : string.Empty;
			string cntrlSig = m_cbCtrl2 != null ? m_cbCtrl2.Mode : string.Empty;
			string action = m_cbCtrl2 != null ? m_cbCtrl2.Action.ToString() : CallbackAction.None.ToString();
			string onError = string.IsNullOrEmpty(m_cbError) ? "null" : string.Format("\"{0}\"", m_cbError);

			// For ClientID Chart1 and no context interface this yields var Chart1_cntxt = new
			// c1cb_createContext("Chart1","Chart1_cstate","","","None",null,null); the doubled
			// braces become the literal braces of the callback function.
			return string.Format(@"
var {0} = new c1cb_createContext(""{1}"",""{2}"",""{3}"",""{4}"",""{5}"",{6},{7});
{0}.callback = function()
{{
  {8};
}}
",
 ContextFieldName,
 m_owner.ClientID,
 StateFieldName,
 cntrlType,
 cntrlSig,
 action,
 cbFunc,
 onError,
 callbackEvent);
		}
		#endregion

		#region ** method of opening callback from client (Render)
		public string GetDefaultJavaScriptCallback(string args)
		{
			return GetJavaScriptCallback(args
				, string.Empty, string.Empty);
		}

		public string GetJavaScriptCallback(string args, string onSuccess, string onError)
		{
			return FormatCallbackScript(true, "event", args, onSuccess, onError);
		}

		public string GetCallbackReference(string args)
		{
			return FormatCallbackReference(args
				, string.Empty, string.Empty);
		}
		
		public string FormatCallbackReference(string args, string onSuccess, string onError)
		{
			return FormatCallbackScript(false, "null", args, onSuccess, onError);
		}

		/// <summary>
		/// args is inserted verbatim as a JavaScript expression; e.g. isJs true and args 'x' give
		/// javascript:c1cb_doCallback(event,Chart1_cntxt,'x',null,null);
		/// </summary>
		public string FormatCallbackScript(bool isJs, string evtArg, string args, string onSuccess, string onError)
		{
			string success = string.IsNullOrEmpty(onSuccess) ? "null" : onSuccess;
			string error = string.IsNullOrEmpty(onError) ? "null" : onError;

			string isJsStr = isJs ? "javascript:" : string.Empty;

			return string.Format("{0}c1cb_doCallback({1},{2},{3},{4},{5});",
				isJsStr,
				evtArg,
				ContextFieldName,
				args,
				success, error);
		}

		/// <summary>
		/// Returns the full web resource name matching a short name from the executing assembly's
		/// WebResource attributes, or null if none matches.
		/// </summary>
		public string GetResourceUrl(string modelName)
		{
			if (m_map == null)
			{
				m_map = new Hashtable();
				object[] attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(
					typeof(System.Web.UI.WebResourceAttribute), false);
				if (attrs != null && attrs.Length > 0)
				{
					foreach (object tAttr in attrs)
					{
						string resName = ((System.Web.UI.WebResourceAttribute)tAttr).WebResource;
						int iPos = resName.LastIndexOf('.');
						// Keeps the last two dot-separated parts, so "A.B.c1cb_script.js" is
						// stored under "c1cb_script.js"; a name with one dot or none is kept
						// whole. Short names must be distinct because Hashtable.Add throws on a
						// duplicate key.
						if (iPos > 0)
							iPos = resName.Substring(0, iPos).LastIndexOf('.');
						string simpName = resName.Substring(iPos + 1);
						m_map.Add(simpName, resName);
					}
				}
			}
			return m_map[modelName] as string;
		}
		#endregion

		#region ** Event Hander
		void owner_PreRender(object sender, EventArgs e)
		{
			if (m_owner != null
				&& m_owner.Page != null
				&& m_cbCtrl.CallbackEnabled)
			{
				this.RegisterScripts();
			}
			m_owner.PreRender -= new EventHandler(owner_PreRender);
		}
		#endregion

		/// <summary>
		/// Packs the client context and the serialized state into one length-prefixed string that
		/// DeserializeStrings splits back into two parts.
		/// </summary>
		public string SerializeClientState()
		{
			string objData = m_cbCtrl.BuildClientContext();
			string objState = this.SerializeState();

			return SerializeStrings(new string[] { objData, objState });
		}
	}
}
