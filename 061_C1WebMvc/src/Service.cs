using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Mvc;
using System.Web.UI;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a base class for all client services.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class Service : Component, ITemplate
    {
        /// <summary>
        /// Name of the client function that registers services; GetClientServiceExpression builds
        /// calls to it.
        /// </summary>
        const string SERVICE = "c1._registerService";
        IDictionary<string, string> _templateBindings; // using template binding collection to template context member.
        
        #region Ctors
        void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> component.
        /// </summary>
        /// <param name="helper">The HtmlHelper that will be used to generate the script bindings.</param>
        protected Service(HtmlHelper helper)
            : base(helper)
        {
            Initialize();
        }
        #endregion Constructors

        #region Implementation of Component

        /// <summary>
        /// Services do not emit eval info.
        /// </summary>
        internal override bool NeedRenderEvalInfo
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets template binding collection of the current service object.
        /// </summary>
        [JsonConverter(typeof(TemplateBindingsConverter))]
        public IDictionary<string, string> TemplateBindings
        {
            // Created lazily and bound to this service, so bindings added through the getter are
            // kept on this instance.
            get { return _templateBindings ?? (_templateBindings = new TemplateBindings(this)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current element is a template or not.
        /// </summary>
        [C1Ignore]
        public bool IsTemplate { get; set; }
        #endregion

        #region Public Method
        /// <inheritdoc/>
        public override void Render(HtmlTextWriter writer)
        {
            //This code is just to suppress the complier warning.
            base.Render(writer);
        }
        #endregion

        #region Implementation Method

        /// <summary>
        /// Overridable method that unify generation of client side component creation.
        /// </summary>
        /// <param name="writer"></param>
        protected override void RegisterStartupScript(HtmlTextWriter writer)
        {
            // Order matters: the client variable must be created and initialized before the
            // registration line refers to it.
            RenderClientService(writer);
            RegisterClientService(writer);
        }

        /// <summary>
        /// Generates code to create the client object.
        /// </summary>
        /// <param name="writer"></param>
        protected virtual void RenderClientService(HtmlTextWriter writer)
        {
            // Id is used as a client variable name, so it has to be a valid script identifier.
            writer.Write(@"var {0} = new {1}();", Id, ClientComponent);
            writer.Write("{0}.initialize({1});", Id, SerializeOptions());
        }

        /// <summary>
        /// Generates code to register the client service.
        /// </summary>
        /// <param name="writer"></param>
        protected virtual void RegisterClientService(HtmlTextWriter writer)
        {
            // The Id serves both as the registration key and as the constructor argument, so the
            // already created instance is what gets registered.
            writer.Write(GetClientServiceExpression(Id, Id) + ";");
        }

        /// <summary>
        /// Builds "c1._registerService('key'[,ctor][,opts])". For example, key "s1" with ctor "s1"
        /// gives c1._registerService('s1',s1). Null or empty ctor and opts are left out. The key is
        /// placed between quotes with no escaping.
        /// </summary>
        internal static string GetClientServiceExpression(string key, string ctor = null, string opts = null)
        {
            string expr = SERVICE + "('" + key + "'";
            if (!string.IsNullOrEmpty(ctor))
            {
                expr += "," + ctor;
            }
            if (!string.IsNullOrEmpty(opts))
            {
                // If ctor is empty, opts takes the second argument position.
                expr += "," + opts;
            }
            expr += ")";
            return expr;
        }

        #endregion
    }

    #region "converter"
    internal sealed class TemplateBindingsConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(TemplateBindings);
        }

        /// <summary>
        /// The existing dictionary is refilled in place, cleared first so keys from an earlier read
        /// do not stay behind.
        /// </summary>
        protected override object ReadJson(JsonReader reader, Type objectType, object existedValue)
        {
            var dict = existedValue as TemplateBindings;
            if (dict == null)
            {
                throw new ArgumentNullException("existedValue");
            }
            dict.Clear();

            var src = reader.Current as Hashtable;
            if (src == null || src.Count == 0)
                return dict;

            // Keys coming from the client use serialized JSON names, but they are stored under the
            // CLR property names; properties whose value is missing or null are skipped.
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
            foreach (var kv in dict)
            {
                // A binding whose key matches no property of the control is left out of the
                // output.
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
                    // Names are compared case-sensitively.
                    if (string.Compare(name, pi.Name, false) == 0)
                        return pi;
                }
            }

            return null;
        }
    }
    #endregion
}
