// Written from its callers (050's baseWebChart): the callback helper of the web chart, which no part holds in this
// version (049_C1 holds an older CallbackHelper over ICallbackState, 057_C1 a later CallbackManager). It keeps the
// owner's control state in a hidden field between callbacks, registers the client callback context, and packs the
// callback result with the control state.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Web.UI;
using C1.Web.Util;

namespace C1.Web.C1CallbackHelper
{
	/// <summary>
	/// What the owner of a C1CallbackHelper exposes: its control state, whether callbacks are on, and the callback's
	/// result.
	/// </summary>
	internal interface IC1Callback1
	{
		object ControlState { get; set; }
		bool EnableCallback { get; }
		string GetCallbackResult();
	}

	/// <summary>
	/// What the owner of a C1CallbackHelper tells the client about the wait feedback of a callback.
	/// </summary>
	internal interface IC1Callback2
	{
		CallbackAction CallbackAction { get; set; }
		string WaitMessage { get; set; }
		string WaitControlID { get; set; }
	}

	/// <summary>
	/// Wires a control that implements IC1Callback1 (and optionally IC1Callback2) to client callbacks.
	/// </summary>
	internal class C1CallbackHelper
	{
		const string MSG_ERR_OWNER = "owner should be a System.Web.UI.Control descendant and implement IC1Callback1 interface";

		private Control _owner;
		private IC1Callback1 _owner1;
		private IC1Callback2 _owner2;
		private static Hashtable _resources;

		public C1CallbackHelper(Control owner)
		{
			if (owner == null || !(owner is IC1Callback1))
				throw new ArgumentException(MSG_ERR_OWNER, "owner");
			_owner = owner;
			_owner1 = (IC1Callback1)owner;
			_owner2 = owner as IC1Callback2;
			_owner.PreRender += new EventHandler(owner_PreRender);
		}

		#region ** static methods
		/// <summary>
		/// Packs strings as "length,text" pairs.
		/// </summary>
		public static string EncodeString(string[] values)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (string s in values)
			{
				string v = s ?? string.Empty;
				sb.Append(v.Length).Append(',').Append(v);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Unpacks the strings that EncodeString (or the client script) packed.
		/// </summary>
		public static string[] DecodeString(string value)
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

		/// <summary>
		/// The client variable holding the callback context of the owner.
		/// </summary>
		public string CallbackContextVariable
		{
			get { return string.Format("{0}_cntxt", _owner.ClientID); }
		}

		/// <summary>
		/// The hidden field holding the owner's control state.
		/// </summary>
		public string StateFieldName
		{
			get { return string.Format("{0}_cstate", _owner.ClientID); }
		}

		/// <summary>
		/// The full name of a web resource of this assembly from its file name (e.g. "redspinner.gif").
		/// </summary>
		public string GetClientResourceName(string name)
		{
			if (_resources == null)
			{
				Hashtable map = new Hashtable(StringComparer.OrdinalIgnoreCase);
				foreach (WebResourceAttribute attr in Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(WebResourceAttribute), false))
				{
					string resName = attr.WebResource;
					int pos = resName.LastIndexOf('.');
					if (pos > 0)
						pos = resName.Substring(0, pos).LastIndexOf('.');
					map[resName.Substring(pos + 1)] = resName;
				}
				_resources = map;
			}
			return (_resources[name] as string) ?? name;
		}

		/// <summary>
		/// Serializes the owner's control state, signed for the state field.
		/// </summary>
		public string SerializeControlState()
		{
			object state = _owner1.ControlState;
			if (state == null)
				return string.Empty;
			StringWriter writer = new StringWriter();
			new LosFormatter(true, StateFieldName).Serialize(writer, state);
			return writer.ToString();
		}

		/// <summary>
		/// Restores the owner's control state from the posted state field.
		/// </summary>
		public void RestoreControlState()
		{
			if (_owner.Page == null || _owner.Page.Request == null)
				return;
			string posted = _owner.Page.Request.Params[StateFieldName];
			if (string.IsNullOrEmpty(posted))
				return;
			_owner1.ControlState = new LosFormatter(true, StateFieldName).Deserialize(posted);
		}

		/// <summary>
		/// The reply to a callback: the owner's result and its control state.
		/// </summary>
		public string GetCallbackResult()
		{
			return EncodeString(new string[] { _owner1.GetCallbackResult(), SerializeControlState() });
		}

		/// <summary>
		/// The client script creating the callback context of the owner.
		/// </summary>
		public string GetCallbackScript()
		{
			string callback = _owner.Page.ClientScript.GetCallbackEventReference(_owner, CallbackContextVariable + ".argument",
				"c1cb_onCallback", CallbackContextVariable, "c1cb_onErrorCallback", true);
			string message = _owner2 != null ? _owner2.WaitMessage : string.Empty;
			string waitControl = _owner2 != null ? _owner2.WaitControlID : string.Empty;
			string action = (_owner2 != null ? _owner2.CallbackAction : CallbackAction.None).ToString();
			return string.Format(@"
var {0} = new c1cb_createContext(""{1}"",""{2}"",""{3}"",""{4}"",""{5}"",null,null);
{0}.callback = function()
{{
  {6};
}}
", CallbackContextVariable, _owner.ClientID, StateFieldName, message, waitControl, action, callback);
		}

		private void owner_PreRender(object sender, EventArgs e)
		{
			_owner.PreRender -= new EventHandler(owner_PreRender);
			if (_owner.Page == null || !_owner1.EnableCallback)
				return;
			string state = SerializeControlState();
			if (!string.IsNullOrEmpty(state))
				ScriptManagerHelper.RegisterHiddenField(_owner, StateFieldName, state);
			ScriptManagerHelper.RegisterClientScriptBlock(_owner, _owner.GetType(), string.Format("{0}_callbackStartup", _owner.ClientID), GetCallbackScript(), true);
		}
	}
}
