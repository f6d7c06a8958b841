// WidgetExtenderControlBase: stands in no part; written here from its callers (the extenders of this part). An
// ASP.NET AJAX extender that turns its target control into a Wijmo widget: its options live in view state
// (GetPropertyValue/SetPropertyValue) and are written, as JSON, into the script that the page's ScriptManager runs
// ($('#target').wijpager({...})).
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;

namespace C1.Web.Wijmo.Extenders
{
	public abstract class WidgetExtenderControlBase : ExtenderControl, IWijmoWidgetSupport
	{
		protected WidgetExtenderControlBase()
		{
			InitProperties();
		}

		/// <summary>Sets the options' initial values.</summary>
		protected virtual void InitProperties()
		{
		}

		/// <summary>Whether the widget is one of the mobile widgets.</summary>
		internal virtual bool IsWijMobileExtender
		{
			get { return false; }
		}

		/// <summary>The client widget's name: the first dependency type's name in lower case (WijPager: wijpager).</summary>
		public virtual string WidgetName
		{
			get
			{
				foreach (WidgetDependenciesAttribute a in GetType().GetCustomAttributes(typeof(WidgetDependenciesAttribute), true))
				{
					foreach (object d in a.Dependencies)
					{
						if (d is Type)
						{
							return ((Type)d).Name.ToLowerInvariant();
						}
					}
				}
				return GetType().Name.Replace("Extender", "").ToLowerInvariant();
			}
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

		/// <summary>The widget's options as JSON.</summary>
		public string GetWidgetOptions()
		{
			var sb = new StringBuilder();
			WidgetJson.WriteObject(sb, this);
			return sb.ToString();
		}

		/// <summary>The script that makes the target control a widget, for the target's client id.</summary>
		public string GetWidgetScript(string targetClientId)
		{
			return string.Format("jQuery(document).ready(function(){{jQuery('#{0}').{1}({2});}});", targetClientId, WidgetName, GetWidgetOptions());
		}

		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			yield return new WidgetScriptDescriptor(GetWidgetScript(targetControl.ClientID));
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			yield break;
		}

		/// <summary>Hands the widget's script to the ScriptManager as it is.</summary>
		private sealed class WidgetScriptDescriptor : ScriptDescriptor
		{
			private readonly string _script;

			public WidgetScriptDescriptor(string script)
			{
				_script = script;
			}

			protected override string GetScript()
			{
				return _script;
			}
		}
	}
}
