// C1TargetDataBoundControlBase: stands in no part; written here from its caller (C1TileList). A data-bound control
// whose options live in view state (GetPropertyValue/SetPropertyValue); it renders its tag, then a hidden field with
// its widget options as JSON and a startup script that creates the client widget over them; on postback it restores
// the options the client saved into that field (RestoreStateFromJson).
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Interfaces;

namespace C1.Web.Wijmo.Controls.Base
{
	public abstract class C1TargetDataBoundControlBase : DataBoundControl
	{
		private JsonSerializableHelper _jsonSerializableHelper;

		/// <summary>Reads and writes the hidden field that carries the widget's state ("{ClientID}_data").</summary>
		protected JsonSerializableHelper JsonSerializableHelper
		{
			get { return _jsonSerializableHelper ?? (_jsonSerializableHelper = new JsonSerializableHelper(this)); }
		}

		/// <summary>The client widget's name: the control's type name in lower case (c1tilelist).</summary>
		protected virtual string WidgetName
		{
			get { return GetType().Name.ToLowerInvariant(); }
		}

		protected T GetPropertyValue<T>(string propertyName, T defaultValue)
		{
			object value = ViewState[propertyName];
			return value is T ? (T)value : defaultValue;
		}

		protected void SetPropertyValue<T>(string propertyName, T value)
		{
			ViewState[propertyName] = value;
		}

		/// <summary>Sets the widget options from the state posted back.</summary>
		protected virtual void RestoreStateFromJson(Hashtable table)
		{
			JsonHelper.RestoreOptions(this, table);
		}

		/// <summary>Registers the script that saves the widget's state before the form is submitted.</summary>
		protected virtual void RegisterOnSubmitStatement()
		{
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);
			if (Page == null || DesignMode)
			{
				return;
			}
			if (this is IPostBackDataHandler)
			{
				Page.RegisterRequiresPostBack(this);
			}
			RegisterOnSubmitStatement();
			Page.ClientScript.RegisterStartupScript(GetType(), ClientID + "_Widget", GetWidgetScript(), true);
		}

		/// <summary>The script that creates the client widget with the control's options.</summary>
		protected internal string GetWidgetScript()
		{
			return string.Format("$(function(){{$('#{0}').{1}({2});}});", ClientID, WidgetName, JsonHelper.WidgetToString(this, Page));
		}

		protected override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);
			if (DesignMode)
			{
				return;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, JsonSerializableHelper.DataFieldClientId);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, JsonSerializableHelper.DataFieldClientId);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, JsonHelper.WidgetToString(this, Page));
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}
	}
}
