namespace C1.Web.C1CallbackHelper
{
	using System;
	using System.Web.UI;
	using System.Collections;
	using System.IO;

	/// <summary>
	/// Wires a hosting control to client side callbacks.
	/// A callback request can be performed inside a browsing context (eg: http query) or outside a browsing context (eg: toolbar button).
	/// </summary>
	internal class CallbackManager
	{
		#region internal
		public static string SerializeStrings(string[] value)
		{
			string res = string.Empty;
			foreach (string s in value)
			{
				res = res + s.Length.ToString() + "," + s;
			}
			return res;
		}
		public static string[] DeserializeStrings(string value)
		{
			ArrayList list = new ArrayList();
			while (!string.IsNullOrEmpty(value))
			{
				int pos = value.IndexOf(',');
				int len = int.Parse(value.Substring(0, pos));
				list.Add(value.Substring(pos + 1, len));
				value = value.Substring(pos + 1 + len);
			}
			return (string[])list.ToArray(typeof(string));
		}
		#endregion
		#region private
		private const string _ownerMessage = "owner should be a System.Web.UI.Control descendant and implement IC1Callback1 interface";
		/// <summary>
		/// Hosting control
		/// </summary>
		private Control _owner;
		/// <summary>
		/// Hosting interface
		/// </summary>
		private IC1Callback1 _owner1;
		/// <summary>
		/// Hosting extended interface
		/// </summary>
		private IC1Callback2 _owner2;
		private string _name = string.Empty;
		private string _clientPostback = string.Empty;
		private bool _autoPostBack = true;
		private bool _bindScript = true;
		#endregion
		#region constructor
		/// <summary>
		/// Creates a callback manager.
		/// </summary>
		/// <param name="owner">Usually is the caller (use the this)</param>
		public CallbackManager(Control owner)
		{
			_owner = owner;

			this._owner1 = owner as IC1Callback1;
			_owner2 = owner as IC1Callback2;

			_owner.PreRender += new EventHandler(owner_PreRender);
		}
		/// <summary>
		/// Creates a callback manager.
		/// </summary>
		/// <param name="owner">Usually is the caller (use the this)</param>
		/// <param name="autoPostBack">Passed as the asynchronous flag of the callback event reference</param>
		/// <param name="ownerName">Used to set the related variable in JavaScript (to access the control from JavaScript) </param>
		public CallbackManager(Control owner, bool autoPostBack, string ownerName)
			: this(owner)
		{
			_name = ownerName;
			_autoPostBack = autoPostBack;
		}
		/// <summary>
		/// Creates a callback manager.
		/// </summary>
		/// <param name="owner">Usually is the caller (use the this)</param>
		/// <param name="autoPostBack">Passed as the asynchronous flag of the callback event reference</param>
		/// <param name="ownerName">Used to set the related variable in JavaScript (to access the control from JavaScript) </param>
		/// <param name="clientPostback">Name of the javascript function performing postback</param>
		public CallbackManager(Control owner, bool autoPostBack, string ownerName, string clientPostback)
			: this(owner, autoPostBack, ownerName)
		{
			_clientPostback = clientPostback;
		}
		/// <summary>
		/// Creates a callback manager.
		/// </summary>
		/// <param name="owner">Usually is the caller (use the this)</param>
		/// <param name="autoPostBack">Passed as the asynchronous flag of the callback event reference</param>
		/// <param name="ownerName">Used to set the related variable in JavaScript (to access the control from JavaScript) </param>
		/// <param name="clientPostback">Name of the javascript function performing postback</param>
		/// <param name="bindScript">Should the integrated callback helper startup script be bound.</param>
		public CallbackManager(Control owner, bool autoPostBack, string ownerName, string clientPostback, bool bindScript)
			: this(owner, autoPostBack, ownerName, clientPostback)
		{
			_bindScript = bindScript;
		}
		#endregion

		/// <summary>
		/// Key for callback context. Owner.ClientID + _cntxt
		/// </summary>
		private string __Context__ { get { return string.Format("{0}_cntxt", _owner.ClientID); } }

		/// <summary>
		/// Key used to POST the control state in a hidden value. (hold the external state of the control)
		/// </summary>
		public string GetStateKey() { return string.Format("{0}_cstate", _owner.ClientID); }

		/// <summary>
		/// Serializes the control state of the owner.
		/// </summary>
		public string SerializeControlState()
		{
			LosFormatter tmp = CreateStateFormatter();
			StringWriter writer = new StringWriter();
			tmp.Serialize(writer, _owner1.ControlState);
			string res = writer.ToString();
			return res;
		}

		/// <summary>
		/// Creates the formatter used for the control state, signed with the machine key.
		/// </summary>
		private LosFormatter CreateStateFormatter()
		{
			return new LosFormatter(true, GetStateKey());
		}

		/// <summary>
		/// Restores the control state (ControlState) from the posted hidden value.
		/// </summary>
		public void RestoreControlState()
		{
			if (_owner.Page != null)
			{
				string context = _owner.Page.Request.Params[GetStateKey()];
				if (!string.IsNullOrEmpty(context))
				{
					LosFormatter tmp = CreateStateFormatter();
					object state = tmp.Deserialize(context);
                    _owner1.ControlState = state;
				}
			}
		}

		/// <summary>
		/// Registers the control state hidden field, the callback script resource
		/// and, when requested, the callback startup script.
		/// </summary>
		protected void RegisterCallbackScript()
		{
			if (_owner.Page != null)
			{
				string state = SerializeControlState();
				if (!string.IsNullOrEmpty(state))
				{
					C1.Web.Util.ScriptManagerProxy.RegisterHiddenField(_owner, GetStateKey(), state);
				}
				
				C1.Web.Util.WebResourceHelper.RegisterClientScriptResource(_owner.GetType(), _owner.Page.ClientScript, "c1cb_script.js");

				if (this._bindScript)
				{
					C1.Web.Util.ScriptManagerProxy.RegisterClientScriptBlock(_owner, _owner.GetType(), string.Format("{0}_callbackStartup", _owner.ClientID), GetCallbackScript(), true);
				}
			}
		}

		/// <summary>
		/// Return the context object properties as a JavaScript.
		/// </summary>
		public string GetCallbackScript()
		{
			string callback = _owner.Page.ClientScript.GetCallbackEventReference(_owner, __Context__ + ".argument", "c1cb_onCallback", __Context__, "c1cb_onErrorCallback", this._autoPostBack);

			string cp = String.IsNullOrEmpty(_clientPostback) ? "null" : string.Format("\"{0}\"", _clientPostback);

			string fm = _owner2 != null ? _owner2.WaitMessage : String.Empty;
			string fl = _owner2 != null ? _owner2.WaitControlID : String.Empty;
			string onf = _owner2 != null ? _owner2.CallbackAction.ToString() : CallbackMode.WaitCursor.ToString();
			string onn = String.IsNullOrEmpty(_name) ? "null" : string.Format("\"{0}\"", _name);


			string context = string.Format(@"
var {0} = new c1cb_createContext(""{1}"",""{2}"",""{3}"",""{4}"",""{5}"",{6},{7});
{0}.callback = function()
{{
  {8};
}}
", __Context__, _owner.ClientID, GetStateKey(), fm, fl, onf, onn, cp, /* GetCallbackEventReference */callback);
			return context;
		}

		/// <summary>
		/// Returns a callback HRef (href attribute content)
		/// </summary>
		/// <param name="argument">Value sent to the server side</param>
		/// <returns>Callback HRef (use it as @href value).</returns>
		public string GetEventScript(string argument)
		{
			return BuildEventScript(argument, string.Empty, string.Empty);
		}

		/// <summary>
		/// Returns a callback HRef (href attribute content)
		/// </summary>
		/// <param name="argument">Value sent to the server side</param>
		/// <param name="cbFunc">Name of the client side JavaScript callback</param>
		/// <param name="errorCbFunc">Name of the client side JavaScript callback used in case the server breaks</param>
		/// <returns>Callback HRef (use it as @href value).</returns>
		public string BuildEventScript(string argument, string cbFunc, string errorCbFunc)
		{
			return BuildCallbackScript(true, "event", argument, cbFunc, errorCbFunc);
		}

		/// <summary>
		/// Returns a callback JavaScript (without the javascript: prefix)
		/// </summary>
		/// <param name="argument">Value sent to the server side</param>
		/// <returns>Callback JavaScript (use it as the value of onxxx attributes).</returns>
		public string GetCallScript(string argument)
		{
			return BuildCallScript(argument, string.Empty, string.Empty);
		}
		
		/// <summary>
		/// Returns a callback JavaScript (without the javascript: prefix)
		/// </summary>
		/// <param name="argument">Value sent to the server side</param>
		/// <param name="cbFunc">Name of the client side JavaScript callback</param>
		/// <param name="errorCbFunc">Name of the client side JavaScript callback used in case the server breaks</param>
		/// <returns>Callback JavaScript (use it as the value of onxxx attributes).</returns>
		public string BuildCallScript(string argument, string cbFunc, string errorCbFunc)
		{
			return BuildCallbackScript(false, "null", argument, cbFunc, errorCbFunc);
		}
		
		/// <summary>
		/// Returns a callback JavaScript calling c1cb_doCallback.
		/// </summary>
		/// <param name="withPrefix">Prefixes the script with javascript:</param>
		/// <param name="evt">Explicit event</param>
		/// <param name="argument">Value sent to the server side</param>
		/// <param name="cbFunc">Name of the client side JavaScript callback</param>
		/// <param name="errorCbFunc">Name of the client side JavaScript callback used in case the server breaks</param>
		/// <returns>Callback JavaScript (use it as the value of onxxx attributes).</returns>
		public string BuildCallbackScript(
			bool withPrefix, 
			string evt, 
			string argument, 
			string cbFunc, 
			string errorCbFunc)
		{
			string cb = string.IsNullOrEmpty(cbFunc) ? "null" : cbFunc;
			string eb = string.IsNullOrEmpty(errorCbFunc) ? "null" : errorCbFunc;
			string prefix = withPrefix ? "javascript:" : string.Empty;

			return string.Format("{0}c1cb_doCallback({1},{2},{3},{4},{5});", prefix, evt, __Context__, argument, cb, eb);
		}

		/// <summary>
		/// Insert callback/postback related client side code.
		/// </summary>
		private void owner_PreRender(object sender, EventArgs e)
		{
			if (_owner != null && _owner.Page != null && _owner1.EnableCallback)
				RegisterCallbackScript();
			_owner.PreRender -= new EventHandler(owner_PreRender);
		}

		/// <summary>
		/// Returns the callback result of the owner combined with its serialized control state.
		/// </summary>
		public string GetCallbackState()
		{
			string[] values = new string[]{ _owner1.GetCallbackResult(), SerializeControlState()};
			return SerializeStrings(values);
		}
	}
}
