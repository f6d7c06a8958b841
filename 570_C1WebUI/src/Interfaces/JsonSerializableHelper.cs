// JsonSerializableHelper: stands in no part; written here from its callers (the controls of 318_C1WebUIControls).
// A control keeps its client state in one hidden field: rendered as the JSON of the control's [Json] properties,
// read back from the posted form as a Hashtable.
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;
using C1.Web.UI.Utils.Json;

namespace C1.Web.UI.Interfaces
{
	/// <summary>
	/// Writes a control's JSON state to its hidden data field and reads the posted state back.
	/// </summary>
	public class JsonSerializableHelper : IJsonSerializable
	{
		private readonly Control _owner;
		private readonly IUrlResolutionService _urlResolutionService;

		public JsonSerializableHelper(Control owner) : this(owner, owner)
		{
		}

		public JsonSerializableHelper(Control owner, IUrlResolutionService urlResolutionService)
		{
			_owner = owner;
			_urlResolutionService = urlResolutionService;
		}

		/// <summary>The id and name of the hidden field.</summary>
		public string DataFieldClientId
		{
			get { return _owner.ClientID + "_data"; }
		}

		/// <summary>Renders the hidden field holding the control's JSON state.</summary>
		public void RenderJsonDataField(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, DataFieldClientId);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, DataFieldClientId);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, JsonHelper.ObjectToString(_owner, _urlResolutionService));
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}

		/// <summary>The posted JSON state, or null when the form holds none.</summary>
		public Hashtable GetJsonData(NameValueCollection postCollection)
		{
			return postCollection == null ? null : JsonHelper.StringToObject(postCollection[DataFieldClientId]);
		}
	}
}
