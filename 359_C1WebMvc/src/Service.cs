/*
 * Base type for non-visual client components. Its startup script creates the client object with no
 * constructor arguments, initializes it with the serialized options, and then registers it by Id
 * through c1._registerService. A static helper builds the same registration call with an explicit
 * constructor and options. The converter maps template bindings both ways between .NET property
 * names, which are the dictionary keys, and the serialized JSON names of the owning control's
 * properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the base class of all C1 MVC components.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class Service : Component, ITemplate
    {
        private const string SERVICE = "c1._registerService";
        private IDictionary<string, string> _templateBindings;

        /// <summary>
        /// Creates a new instance of Service.
        /// </summary>
        protected Service(IHtmlHelper helper)
            : base(helper)
        {
            Initialize();
        }

        internal override bool NeedRenderEvalInfo => false;

        /// <summary>
        /// Gets the collection of template bindings name-and-value pairs used in the markup of a control.
        /// </summary>
        [JsonConverter(typeof(TemplateBindingsConverter))]
        public IDictionary<string, string> TemplateBindings
        {
            get
            {
                // Created on first access and bound to this service, so the getter never returns
                // null and keeps returning the same instance.
                return _templateBindings ?? (_templateBindings = new TemplateBindings(this));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this control is part of template.
        /// </summary>
        [C1Ignore]
        public bool IsTemplate { get; set; }

        /// <summary>
        /// Provides server-side rendering of the control.
        /// </summary>
        /// <param name="writer">TextWriter that receives the rendered output.</param>
        /// <param name="encoder"></param>
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            base.Render(writer, encoder);
        }

        /// <summary>
        /// Returns the startup script for the component.
        /// </summary>
        protected override void RegisterStartupScript(TextWriter writer)
        {
            // The client variable is declared and initialized first because the registration call
            // refers to it by name.
            RenderClientService(writer);
            RegisterClientService(writer);
        }

        /// <summary>
        /// Renders the client service script.
        /// </summary>
        protected virtual void RenderClientService(TextWriter writer)
        {
            writer.Write(@"var {0} = new {1}();", Id, ClientComponent);
            writer.Write(@"{0}.initialize({1});", Id, SerializeOptions());
        }

        /// <summary>
        /// Registers the client service.
        /// </summary>
        protected virtual void RegisterClientService(TextWriter writer)
        {
            // Key and constructor are both the Id: for Id "svc1" this writes
            // c1._registerService('svc1',svc1); with the key quoted and the second argument a bare
            // variable reference.
            writer.Write(GetClientServiceExpression(Id, Id) + ";");
        }

        /// <summary>
        /// The key is wrapped in single quotes without escaping. ctor and opts are appended as raw
        /// script only when non-empty, so ("a", null, "{x:1}") yields
        /// c1._registerService('a',{x:1}).
        /// </summary>
        internal static string GetClientServiceExpression(string key, string ctor = null, string opts = null)
        {
            var options = string.Format("'{0}'", key);
            if (!string.IsNullOrEmpty(ctor))
                options += "," + ctor;
            if (!string.IsNullOrEmpty(opts))
                options += "," + opts;

            return SERVICE + "(" + options + ")";
        }

        private void Initialize()
        {
        }
    }

    #region "converter"
    internal sealed class TemplateBindingsConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches the exact TemplateBindings type only, not derived types.
            return objectType == typeof(TemplateBindings);
        }

        protected override object ReadJson(JsonReader reader, Type objectType, object existedValue)
        {
            var dict = existedValue as TemplateBindings;
            if (dict == null)
            {
                throw new ArgumentNullException("existedValue");
            }
            // The existing dictionary is refilled in place. Clearing it first drops bindings that
            // are absent from the incoming JSON, and a missing or empty object leaves it empty.
            dict.Clear();

            var src = reader.Current as Hashtable;
            if (src == null || src.Count == 0)
                return dict;

            // A property is kept only if its serialized name appears in the JSON with a non-null
            // value. Kept values are stored as strings under the .NET property name, and other
            // JSON keys are dropped.
            var pis = dict.Control.GetType().GetProperties();
            foreach (var pi in pis)
            {
                var name = JsonUtility.GetSerializedName(pi, null, reader.JsonSetting);
                if (src.ContainsKey(name) && src[name] != null)
                    dict.Add(pi.Name, src[name].ToString());
            }

            return dict;
        }

        protected override void WriteJson(JsonWriter writer, object value)
        {
            var dict = value as TemplateBindings;
            if (dict == null)
            {
                writer.WriteValue(null);
                return;
            }
            writer.StartObjectScope(dict);

            var pis = dict.Control.GetType().GetProperties();
            // Keys that name no property of the control are skipped, and each kept key is written
            // under that property's serialized name.
            foreach (var kv in dict)
            {
                var pi = GetProperty(kv.Key, pis);
                if (pi == null)
                    continue;

                writer.WriteRawName(JsonUtility.GetSerializedName(pi, null, writer.JsonSetting));
                writer.WriteValue(kv.Value);
            }
            writer.EndScope();
        }

        PropertyInfo GetProperty(string name, PropertyInfo[] pis)
        {
            if (pis != null)
            {
                var count = pis.Length;
                for (var i = 0; i < count; i++)
                {
                    var pi = pis[i];
                    // Case-sensitive match; the first property with that name wins.
                    if (string.Compare(name, pi.Name, false) == 0)
                        return pi;
                }
            }

            return null;
        }
    }
    #endregion
}
