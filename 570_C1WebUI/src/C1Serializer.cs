/*
 * Saves an object's public properties to an XML layout document through reflection and reads them
 * back, with LayoutAttribute flags deciding which properties and types take part. The file also
 * holds attributes, a client-callback helper, a view-state base class and a panel that nests divs.
 * C1BaseSerializer walks the object graph recursively. SaveLayout writes a root element named
 * after the object's type, and InnerSerialize emits one element per property, nesting for complex
 * values and collections. LoadLayout checks the root name and namespace URI, then InnerDeserialize
 * maps child element names back to properties and sets the values that changed. Collections are
 * cleared and refilled item by item, and the OnClearItems and OnAddItem hooks let subclasses take
 * over that work.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Xml;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Globalization;
using System.Diagnostics;
using System.Web;

using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace C1.Web.UI
{
	/// <summary>
	/// Thrown by GetTemplateContent when no designer host can be reached; InnerSerialize catches it
	/// and leaves that template property out of the saved layout.
	/// </summary>
	internal class CantHandleITemplateProperty : System.Exception
	{
		internal CantHandleITemplateProperty()
		{}
	}

	/// <summary>
	/// Holds one argument string, stored unchanged and returned by Arguments.
	/// </summary>
	public class ClientSideHandlerArgsAttribute : Attribute
	{
		private string _arguments;

		public ClientSideHandlerArgsAttribute(string args)
		{
			this._arguments = args;
		}

		public string Arguments
		{
			get { return this._arguments; }
		}
	}

	/// <summary>
	/// Two sets of members share the same fields. IncludeDefaultValue is the inverse view of
	/// IsSkipIfEmpty, and DefaultValue reads and writes the same field as EmptyValue, so setting
	/// either side changes the other.
	/// </summary>
	public class JsonAttribute : System.Attribute
	{
		private bool _isSerializableToJson;
		private bool _skipIfEmpty;
		private object _emptyValue;

		public JsonAttribute(bool isSerializableToJson, bool skipIfEmpty, object emptyValue)
		{
			_isSerializableToJson = isSerializableToJson;
			_skipIfEmpty = skipIfEmpty;
			_emptyValue = emptyValue;
		}

		/// <summary>
		/// Leaves skipping off and the empty value null; the parameterless constructor chains here
		/// with true.
		/// </summary>
		public JsonAttribute(bool isSerializableToJson)
			: this(isSerializableToJson, false, null)
		{
		}

		/// <summary>
		/// A serialized property whose settings are given by name (the header content control's form).
		/// </summary>
		public JsonAttribute()
			: this(true)
		{
		}

		/// <summary>
		/// Whether the value is written even when it equals the default (the opposite of IsSkipIfEmpty).
		/// </summary>
		public bool IncludeDefaultValue
		{
			// Stores the negation, so setting IncludeDefaultValue to false makes IsSkipIfEmpty
			// true.
			get { return !_skipIfEmpty; }
			set { _skipIfEmpty = !value; }
		}

		/// <summary>
		/// Whether DefaultValue holds the property's default.
		/// </summary>
		public bool HasDefaultValue { get; set; }

		/// <summary>
		/// The property's default (the value EmptyValue names).
		/// </summary>
		public object DefaultValue
		{
			get { return _emptyValue; }
			set { _emptyValue = value; }
		}

		/// <summary>
		/// Whether the value is only written to the client, never read back from it.
		/// </summary>
		public bool IsReadOnly { get; set; }

		public bool IsSerializableToJson
		{
			get
			{
				return _isSerializableToJson;
			}
		}

		public bool IsSkipIfEmpty
		{
			get
			{
				return _skipIfEmpty;
			}
		}

		public object EmptyValue
		{
			get
			{
				return _emptyValue;
			}
		}
	}


	#region LayoutAttribute

	/// <summary>
	/// The serializer reads only the first LayoutAttribute found; a value of LayoutType.None
	/// excludes the class or property from both saving and loading.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property , AllowMultiple = false)]
	public class LayoutAttribute : Attribute
	{
		/// <summary>
		/// Value kept when the internal parameterless constructor is used.
		/// </summary>
		private LayoutType _layoutType = LayoutType.All;

		internal LayoutAttribute()
		{
		}

		public LayoutAttribute(LayoutType layoutTypes)
		{
			this._layoutType = layoutTypes;
		}

		public LayoutType LayoutType
		{
			get
			{
				return this._layoutType;
			}
		}
	}

	/// <summary>
	/// NeedSerializeProp looks this up on the object's class, including inherited attributes, to
	/// decide whether properties without their own LayoutAttribute are saved.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class , AllowMultiple = false)]
	public class SerializeAllAttribute : Attribute
	{
		/// <summary>
		/// Stays true when the internal parameterless constructor is used.
		/// </summary>
		private bool _value = true;

		internal SerializeAllAttribute()
		{
		}

		public SerializeAllAttribute(bool value)
		{
			this._value = value;
		}

		public bool Value
		{
			get
			{
				return this._value;
			}
		}
	}

	#endregion

    /// <summary>
    /// Connects one control to ASP.NET client callbacks. ProcessRequest sets _requestId and both
    /// PrepareResponse overloads read it, so the calls must come in that order on the same
    /// instance; otherwise the echoed id is 0 or belongs to an earlier request.
    /// </summary>
    public class C1AjaxHelper
    {
        Control _control;
        int _requestId;

        public C1AjaxHelper(Control control)
        {
            _control = control;
        }

        public void RegisterToCallbacks()
        {
            // Every script function name and registration key is prefixed with the ClientID, so
            // several controls on one page get separate functions.
            string myName = _control.ClientID;

            //METHODS
            string callEmpty = myName + "DoAjaxRequest";

            //EVENTS
            string eCompleted = myName + "OnCallbackComplete";
            // This error handler is also passed to GetCallbackEventReference below. There the
            // client's getCallbackValueForServer() supplies the argument, and the final true
            // requests an asynchronous callback.
            string eError = myName + "OnCallbackError";

            //CALLBACK
            string getRef = _control.Page.ClientScript.GetCallbackEventReference(_control, FindScriptObject + ".getCallbackValueForServer()", eCompleted, null, eError, true);

            //METHODS

            GetPage().ClientScript.RegisterClientScriptBlock(_control.GetType(), myName + "CallBack", "function " + callEmpty + "() {" + getRef + "}", true);

            //EVENTS
            StringBuilder eCompleteScript = new StringBuilder();
            // The response's first character is the status code ('e' means error), the digits up
            // to the first '|' are the request id, and the rest is the payload. Example: "k7|done"
            // gives rCode 'k', requestId 7 and valueFromServer "done", which goes to
            // onAjaxRequestComplete.
            eCompleteScript.Append("function " + eCompleted + "(rvalue, context) {");
            eCompleteScript.Append("var rCode = rvalue.charAt(0);");
            eCompleteScript.Append("rvalue = rvalue.substr(1);");
            eCompleteScript.Append("var ind1 = rvalue.indexOf('|');");
            eCompleteScript.Append("var requestId = rvalue.substring(0, ind1)*1;");
            eCompleteScript.Append("var valueFromServer = rvalue.substr(ind1+1);");
            eCompleteScript.Append("  if(rCode=='e') {");
            eCompleteScript.Append(FindScriptObject + ".onAjaxRequestError(requestId, valueFromServer);");
            eCompleteScript.Append("  } else {");
            eCompleteScript.Append(FindScriptObject + ".onAjaxRequestComplete(valueFromServer, requestId);");
            eCompleteScript.Append("  }");
            eCompleteScript.Append("}");

            StringBuilder eErrorScript = new StringBuilder();
            // Handles failures of the callback transport itself; no request id is available there,
            // so -1 is reported.
            eErrorScript.Append("function " + eError + "(rvalue, context) {");
            eErrorScript.Append(FindScriptObject + ".onAjaxRequestError(-1, rvalue);");
            eErrorScript.Append("}");

            // The keys depend on the control type and ClientID, so a repeated registration for the
            // same control adds each block only once.
            GetPage().ClientScript.RegisterClientScriptBlock(_control.GetType(), myName + "CallbackComplete", eCompleteScript.ToString(), true);
            GetPage().ClientScript.RegisterClientScriptBlock(_control.GetType(), myName + "CallbackError", eErrorScript.ToString(), true);
        }

        protected string FindScriptObject
        {
            get
            {
                // Client expression that finds the component by ClientID. The control must be a
                // WebControl, or the cast throws.
                return "$find('" + ((WebControl)_control).ClientID + "')";
            }
        }

        /// <summary>
        /// Example: "7|abc" sets _requestId to 7 and returns "abc". Only the first '|' splits, so
        /// "7|a|b" returns "a|b". Without any '|', IndexOf gives -1 and Substring throws; a
        /// non-numeric prefix makes int.Parse throw.
        /// </summary>
        public string ProcessRequest(string eventArgument)
        {
            //Parse request id and value from request and return string without request id.
            int ind1=eventArgument.IndexOf("|");
            _requestId=int.Parse(eventArgument.Substring(0, ind1));
            string retVal=eventArgument.Substring(ind1+1);

            return retVal;
        }

        public string PrepareResponse(string parameter)
        {
            // Success form is 'k' + id + '|' + payload, e.g. "k7|done", matching the parser that
            // RegisterToCallbacks emits.
            string retVal="k"+_requestId+"|"+parameter;

            return retVal;
        }

        public string PrepareResponse(Exception exception)
        {
            // Only the exception message reaches the client, where onAjaxRequestError gets it
            // together with the original request id.
            string retVal="e"+_requestId+"|"+exception.Message;

            return retVal;
        }

        public int RequestId
        {
            get { return _requestId; }
        }

        private Page GetPage()
        {
            // Has the same WebControl cast requirement as FindScriptObject.
            return ((WebControl)_control).Page;
        }
    }

	/// <summary>
	/// The generic parameters are used only in type tests. TControl and TItem select the fixed
	/// property list in CheckPropMatch. TICollectionOwner together with TItem identifies the
	/// observable collection whose typed Clear and Add are used while loading.
	/// </summary>
	public class C1BaseSerializer<TControl, TItem, TICollectionOwner> : C1.Web.UI.Interfaces.IC1Serializable
	{
		/// <summary>
		/// Static is included, so public static properties are also saved and can be matched by
		/// element name when loading.
		/// </summary>
		private BindingFlags _bindFlag = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
		/// <summary>
		/// Set at the start of each save and load; NeedDeserializeProp compares a property's
		/// ReflectedType with it to recognize properties of the root object.
		/// </summary>
		private Type _serObjectType;				// for properties inheritance checks
		/// <summary>
		/// Map from WebControl property names to their layout group, read only on the loading side.
		/// </summary>
		private Hashtable _inheritedProps = CreateInheritedPropsList();      // contains inherited props with layout attr
		/// <summary>
		/// Optional. When it is present, each property set while loading is wrapped in
		/// OnComponentChanging and OnComponentChanged calls.
		/// </summary>
		private IComponentChangeService _componentChangeService;			// for detecting property changes AND notification AT class level
        protected readonly object SerializableObject = null;    // contains the object being serialized

		// these are NOT serialized values, but used to detect wether it's the current C1 version or not
		string _assemblyName = "C1.Web.UI.Controls.3"; 
		/// <summary>
		/// Root elements in either of these two URIs are accepted on load; saving always writes the
		/// first one.
		/// </summary>
		string _namespaceURI = "urn:C1.Web.UI.Controls.3";
		string _namespaceAlternativeURI = "urn:C1.Web.UI.Controls.2";
		/// <summary>
		/// Accepted as an alternative prefix of the root name, and substituted for the URI text
		/// inside item element names of lists.
		/// </summary>
		string _defaultControlNamespace = "C1.Web.UI.Controls";

		public C1BaseSerializer(object serializableObject)
		{
			this.SerializableObject = serializableObject;
		}

		public C1BaseSerializer(IComponentChangeService componentChangeService, object serializableObject)
			:this(serializableObject)
		{
			_componentChangeService = componentChangeService;
		}

		public object Serializable
		{
			get { return this.SerializableObject; }
		}

		#region Public LoadLayout methods
		///<summary>
		///Alias for LoadLayout(filename, LayoutType.All)
		///</summary>
		///<param name="filename">string, path to the file with serialized layout</param> 
		public void LoadLayout(string filename)
		{
			this.LoadLayout(filename, LayoutType.All);
		}

		public void LoadLayout(Stream stream)
		{
			this.LoadLayout(stream, LayoutType.All);
		}
		#endregion

		#region Public SaveLayout methods
		public void SaveLayout(string filename)
		{
			// A null or empty name does nothing. FileMode.Create overwrites an existing file, and
			// the stream is closed even if serialization throws.
			if (filename != null && filename.Length > 0)
			{
				FileStream fs = null;    
				try 
				{
					fs = new FileStream(filename, FileMode.Create);
					this.SaveLayout(fs);
				}
				finally
				{
					if (fs != null)
					{
						fs.Close();
					}
				}
			}
		}

		public void SaveLayout(Stream stream)
		{
			// A null target writes nothing, not even the XML declaration. The stream is flushed
			// but left open for the caller.
			if (this.SerializableObject != null)
			{
				XmlTextWriter w = new XmlTextWriter(stream, null);
				w.Formatting = System.Xml.Formatting.Indented;
				w.WriteStartDocument();
				
				// The root element is the type's full name in _namespaceURI; CheckTypeMatch
				// expects this name on load.
				w.WriteStartElement(this.SerializableObject.GetType().ToString(), _namespaceURI);
				this._serObjectType = this.SerializableObject.GetType();
				InnerSerialize(w, this.SerializableObject);
				w.WriteEndElement();
				w.WriteEndDocument();
				w.Flush();
			}
		}
		#endregion

		#region Public LoadLayout methods
		public void LoadLayout(string filename, LayoutType layoutTypes)
		{
			XmlTextReader r = null;
			try
			{
				// The reader is closed in finally even when the type check or deserialization
				// throws.
				r = new XmlTextReader(filename);
				this.Deserialize(r, this.SerializableObject, layoutTypes);
			}
			finally
			{
				if (r != null)
				{   
					r.Close();
				}
			}
		}

		/// <summary>
		/// Unlike the file overload, this leaves the reader and the caller's stream open.
		/// </summary>
		public void LoadLayout(Stream stream, LayoutType layoutTypes)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			this.Deserialize(reader, this.SerializableObject, layoutTypes);
		}
		#endregion

		#region Events	
		/// <summary>
		/// Subclass hook: returning true means the override has already added the item, so the
		/// default Add is skipped. OnClearItems works the same way for Clear.
		/// </summary>
		protected virtual bool OnAddItem(object collection, object item)
		{
			return false;
		}

		protected virtual bool OnClearItems(object collection)
		{
			return false;
		}
		#endregion

		/// <summary>
		/// Used only when loading. Saving relies on CheckPropMatch, whose list differs: it adds
		/// ScrollSettings and SkinID and lacks BackImageUrl, Wrap and HorizontalAlign.
		/// </summary>
		private static System.Collections.Hashtable CreateInheritedPropsList()
		{
			System.Collections.Hashtable props = new System.Collections.Hashtable();
			props["BorderStyle"] = LayoutType.Appearance;
			props["BackColor"] = LayoutType.Appearance;
			props["BackImageUrl"] = LayoutType.Appearance;
			props["BorderColor"] = LayoutType.Appearance;
			props["BorderWidth"] = LayoutType.Appearance;
			props["Font"] = LayoutType.Appearance;
			props["ForeColor"] = LayoutType.Appearance;
			props["Height"] = LayoutType.Sizes;
			props["Width"] = LayoutType.Sizes;
			props["CssClass"] = LayoutType.Appearance;
			props["Wrap"] = LayoutType.Appearance;
			props["HorizontalAlign"] = LayoutType.Appearance;

			return props;
		}

		#region Deserialization
		/// <summary>
		/// A null XmlResolver keeps the reader from fetching external resources. Whitespace nodes
		/// are dropped because InnerDeserialize treats any Text node as the property value.
		/// MoveToContent places the reader on the root element for CheckTypeMatch.
		/// </summary>
		private void Deserialize(XmlTextReader reader, Object control, LayoutType deserializeTypes)
		{
			reader.XmlResolver = null;
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();
			CheckTypeMatch(reader, control);
			this._serObjectType = control.GetType();
			InnerDeserialize(reader, control, control.GetType(), deserializeTypes);
		}

		/// <summary>
		/// Only objects of type TControl or TItem use this fixed list. Example: Height returns true
		/// for LayoutType.All or Sizes and false for Appearance. Saving always passes All, so the
		/// listed names are always saved for such objects.
		/// </summary>
		private bool CheckPropMatch(object o, PropertyInfo p, LayoutType layout)
		{
			//special check for C1Base-derived classes, add here special properties to serialize/deserialize 
			if (o is TControl || o is TItem)
			{
				switch (p.Name)
				{
					case "ScrollSettings":
					case "BackColor":
					case "BorderColor":
					case "BorderWidth":
					case "BorderStyle":
					case "Font":
					case "ForeColor":
					case "CssClass":
					case "SkinID":
						if (layout == LayoutType.All || layout == LayoutType.Appearance)
							return true;
						break;

					case "Height":
					case "Width":
						if (layout == LayoutType.All || layout == LayoutType.Sizes)
							return true;
						break;
				}
			}

			return false;
		}

		/// <summary>
		/// The URI comparison ignores case; either of the two accepted URIs counts as current.
		/// </summary>
		private bool GetIsActualVersion(XmlTextReader reader)
		{
			if (reader.NamespaceURI != null)
			{  
				if (reader.NamespaceURI.Equals(this._namespaceURI, System.StringComparison.InvariantCultureIgnoreCase) ||
					reader.NamespaceURI.Equals(this._namespaceAlternativeURI, System.StringComparison.InvariantCultureIgnoreCase))
				{
					return true;
				}
			}

			return false;
		}

		private void CheckTypeMatch(XmlTextReader reader, object o)
		{
			// The root name must be the object's Namespace + "." + Name, or the same short name
			// under _defaultControlNamespace. In either case the namespace URI must also match, or
			// the Exception below is thrown with the type's name.
			if (reader.Name == o.GetType().Namespace + "." + o.GetType().Name || reader.Name == this._defaultControlNamespace + "." + o.GetType().Name)
			{  // may load gridView's deserialized by gridExtender, we check control's name as well
				if (this.GetIsActualVersion(reader))
					return;
			}
			// defaults
			throw new Exception(string.Format("Xml file does not contain information for current {0} version.", o.GetType().Name));
		}

		/// <summary>
		/// Returns false when there is no LayoutAttribute, so callers can tell an unmarked member
		/// from one marked None.
		/// </summary>
		private bool GetLayoutType(object[] layoutAttributes, out LayoutType layoutTypes)
		{
			layoutTypes = LayoutType.None;
			if (layoutAttributes != null && layoutAttributes.Length > 0)
			{
				LayoutAttribute la = layoutAttributes[0] as LayoutAttribute;
				if (la != null)
				{
					layoutTypes = la.LayoutType;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Unmarked types are saved. Types marked LayoutType.None are never written, whatever their
		/// properties say.
		/// </summary>
		private bool NeedSerializeType(Type type)
		{
			object[] layoutAttributes = type.GetCustomAttributes(typeof(LayoutAttribute), false);
			LayoutType layoutTypes;
			bool b = this.GetLayoutType(layoutAttributes, out layoutTypes);
			if (!b)
			{
				return true; // need serialize
			}

			return (layoutTypes != LayoutType.None);
		}

		// gets layout flag for inherited props of WebControl (declared in the class itself)
		private bool GetInheritedPropType(string propName, out LayoutType layoutTypes)
		{
			layoutTypes = LayoutType.None;
			// A null entry means the name is not in the table; the stored values are boxed
			// LayoutType values.
			if (this._inheritedProps != null && _inheritedProps[propName] != null)
			{
				layoutTypes = (LayoutType)_inheritedProps[propName];
				return true;
			}

			return false;
		}

		/// <summary>
		/// Tests run in this order. First, the fixed list in CheckPropMatch wins. Next, a
		/// LayoutAttribute on the property decides: None excludes it and any other value includes
		/// it. Without such an attribute, SerializeAll on the object's class decides.
		/// </summary>
		private bool NeedSerializeProp(object o , PropertyInfo p)
		{
			bool checkPropMatch = CheckPropMatch(o, p, LayoutType.All);
			if (checkPropMatch)
				return true;

			object[] layoutAttributes = p.GetCustomAttributes(typeof(LayoutAttribute), false);
			LayoutType layoutTypes;
			bool b = this.GetLayoutType(layoutAttributes, out layoutTypes);

			layoutAttributes = o.GetType().GetCustomAttributes(typeof(SerializeAllAttribute), true);
			// Example: an unmarked property on a WebControl whose class has no SerializeAll is
			// skipped, while the same property on a plain class is saved.
			bool serializeAll = (layoutAttributes.Length > 0 && ((SerializeAllAttribute)layoutAttributes[0]).Value ||
                (layoutAttributes.Length == 0 && !(o is WebControl)));

			bool serialize = !b ? serializeAll :
				layoutTypes == LayoutType.None ? false : true;

			return serialize;
		}

		private PropertyInfo[] GetProps(object o)
		{
			if (o != null)
			{
				Type t = o.GetType();
				System.Reflection.PropertyInfo[] p = t.GetProperties(this._bindFlag);
				return p;
			}

			return new PropertyInfo[]{}; // return empty
		}

		/// <summary>
		/// The primitive and value-type tests use the declared property type, but the collection,
		/// string and Type tests use the value. The last clause matches a value that is itself a
		/// Type object.
		/// </summary>
		private bool IsSimple(PropertyInfo p, object o)
		{
			return p.PropertyType.IsPrimitive == true ||
				p.PropertyType.IsValueType == true ||
				o is ICollection ||
				o is string ||
                o.GetType() == System.Type.GetType("System.RuntimeType");
		}

		/// <summary>
		/// Writes one element per item, named by the XML-encoded full type name so DeserializeArray
		/// can resolve the type again. Items whose type is marked None are left out. Serializable
		/// items that have a string converter become text, and other items recurse into their
		/// properties. Items must not be null, since GetType is called on each one.
		/// </summary>
		private void SerializeCollection(XmlTextWriter writer, object o) // object value
		{
			ICollection c = (ICollection)o;
			TypeConverter converter;
			Type type;

			foreach(object obj in c)
			{
				type = obj.GetType();
				if (NeedSerializeType(type))
				{
					converter = TypeDescriptor.GetConverter(type);
					writer.WriteStartElement(XmlConvert.EncodeName(type.FullName));
					if (type.IsSerializable && converter.CanConvertTo(typeof(string)))
					{
						writer.WriteString(converter.ConvertToString(null, CultureInfo.InvariantCulture, obj));
					}
					else 
					{
						InnerSerialize(writer, obj);
					}
					writer.WriteEndElement();
				}
			}
		}
		#endregion

		#region Serialization
		/// <summary>
		/// CanRead is tested after the layout checks. The branches are tried in order: templates,
		/// then non-simple values with properties (nested element), then collections, then
		/// converter text.
		/// </summary>
		private void InnerSerialize(XmlTextWriter writer, object o)
		{
			PropertyInfo[] props = GetProps(o);

			object value;
			foreach (PropertyInfo p in props)
			{
				if (NeedSerializeProp(o, p) && NeedSerializeType(p.PropertyType) && p.CanRead)
				{
					value = p.GetValue(o, null);
					if (value != null)
					{
						// A property whose value equals its owner ends the whole method here,
						// which stops self-recursion. Properties enumerated after it are not
						// written for this object.
						if (value.Equals(o))
							return;
						if (value is ITemplate)
						{
							string tcontent;
							try
							{
								tcontent = GetTemplateContent((ITemplate)value);
								writer.WriteStartElement(p.Name);
								// The markup is URL-encoded with UTF-32 and written raw, and
								// InnerDeserialize decodes it with the same encoding.
								// GetTemplateContent runs before the element is started, so if it
								// throws nothing is written.
								tcontent = HttpUtility.UrlEncode(tcontent, System.Text.Encoding.UTF32);
								writer.WriteRaw(tcontent);
								writer.WriteEndElement();
							}
							catch (CantHandleITemplateProperty)
							{
							}
						}
						else if (!IsSimple(p, value) && GetProps(value).Length > 0)
						{
							writer.WriteStartElement(p.Name);
							InnerSerialize(writer, value);
							writer.WriteEndElement();
						}
						else if (value is ICollection)
						{
							writer.WriteStartElement(p.Name);
							SerializeCollection(writer, value);
							writer.WriteEndElement();
						}
						else  
						{
							TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
							// Read-only simple values are not saved, since loading could not set
							// them.
							if (converter.CanConvertTo(typeof(string)) && p.CanWrite) 
							{
								writer.WriteStartElement(p.Name);	// ----> <p.Name>
								writer.WriteString(converter.ConvertToString(null, CultureInfo.InvariantCulture, value));
								writer.WriteEndElement();			// <p.Name> ---->
							}
						}
					}
				}
			}
			return;
		}
		#endregion

		#region Deserialization
		/// <summary>
		/// Returns the value for a property of the given type. control is the current value,
		/// updated in place where possible or created on demand. Templates, arrays, control
		/// collections and lists are handled first. Otherwise each child element is matched to a
		/// property by local name and filled recursively.
		/// </summary>
		private object InnerDeserialize(XmlTextReader reader, object control, Type type, LayoutType deserializeTypes)
		{
			if (type == null)
			{
				return null;
			}
			if (type == typeof (ITemplate))
			{
				string template;
				// Reverses the save path. Without an IDesignerHost the template cannot be parsed;
				// null is returned, so the property keeps its value.
				template = reader.ReadString();
				template = HttpUtility.UrlDecode(template, System.Text.Encoding.UTF32);
				IDesignerHost host = (IDesignerHost)this.GetService(typeof (IDesignerHost));
				if (host != null)
				{
					ITemplate t = ControlParser.ParseTemplate(host, template);
					return t;
				}
				
				return null;
			}

			if (type.IsArray)
			{
				ArrayList list = new ArrayList();
				this.DeserializeArray(reader, list, deserializeTypes);
				// Arrays are rebuilt from scratch, and ToArray throws if an item does not fit the
				// element type.
				return list.ToArray(type.GetElementType());
			}

			// A missing control collection cannot be created, so null leaves the property
			// untouched. Tracking starts before filling so that additions are recorded.
			if (type == typeof (ControlCollection))
			{
				if (control == null)
				{
					return null;
				}
				if (control is IStateManager)
				{
					((IStateManager)control).TrackViewState();
				}
				
				this.DeserializeArray(reader, (ControlCollection)control, deserializeTypes);
				return control;
			}

			// Covers any IList. A missing list is created with its parameterless constructor; an
			// existing one is cleared and refilled in place.
			if (type.GetInterface("IList") != null)
			{
				if (control == null)
				{
					control = Activator.CreateInstance(type);
				}
				if (control is IStateManager)
				{
					((IStateManager)control).TrackViewState();
				}
				this.DeserializeArray(reader, (IList)control , deserializeTypes);
				return control;
			}

			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.MoveToElement();
			}
			// An empty element converts an empty string, e.g. <CssClass/> gives "" for a string
			// property. For types whose converter rejects "", the result is null and nothing is
			// set.
			if (reader.IsEmptyElement)
			{
				return this.DeserializeText(reader, type);
			}

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element: 
						// The object is created only when a child element appears, so a type
						// without a public parameterless constructor fails only when the XML gives
						// it nested properties.
						if (control == null)
						{
							control = Activator.CreateInstance(type);
						}
						
						// An unknown element name gives null and falls into the skipping branch
						// below.
						PropertyInfo pi = type.GetProperty(reader.LocalName, this._bindFlag);
						
						if (pi != null && this.NeedDeserializeProp(pi, deserializeTypes)  && this.NeedDeserializeType(pi.PropertyType, deserializeTypes))
						{
							try
							{
								object currentVal = pi.GetValue(control, null);
								object retVal = this.InnerDeserialize(reader, currentVal, pi.PropertyType, deserializeTypes);
							
								// A null result (failed conversion, no designer host) or an equal
								// value leaves the property alone and sends no change
								// notification.
								if (pi.CanWrite && retVal != null && !retVal.Equals(currentVal))
								{
									object oldValue = null;
									if (this._componentChangeService != null)
									{	// notify the designer that the property is about to change
										oldValue = pi.GetValue(control, null);
										this._componentChangeService.OnComponentChanging(control, TypeDescriptor.GetProperties(control)[reader.LocalName]);
									}

									pi.SetValue(control, retVal, null);

									if (this._componentChangeService != null)
									{
										this._componentChangeService.OnComponentChanged(control, TypeDescriptor.GetProperties(control)[reader.LocalName], oldValue, retVal);
									}
								}
							}
							catch(Exception e)
							{
#pragma warning disable 618
								// Any failure, including one from nested properties, becomes an
								// HttpException whose message holds the inner message and stack
								// trace after ":::". Nested failures are wrapped again at every
								// level.
								throw new HttpException(":::" + e.Message + "," + e.StackTrace);
#pragma warning restore 618
							}
						}
						else if (!reader.IsEmptyElement)
						{   // unneeded property, go to next element
							// Depth counter for skipping a whole subtree. For <A><B/><C>x</C></A>
							// starting on A: i=1; the empty B leaves it at 1; C raises it to 2;
							// C's end tag brings it to 1; A's end tag brings it to 0 and stops on
							// A's end tag.
							int i = 1;
							while (i > 0 && reader.Read())
							{
								switch (reader.NodeType)
								{
									case XmlNodeType.Element:
										if (!reader.IsEmptyElement)
											i++;
										break;

									case XmlNodeType.EndElement:
										i--;
										break;
								}
							}
						}
						break;

					case XmlNodeType.Text: 
						// The text is this element's value; DeserializeText also moves past its
						// end tag.
						return this.DeserializeText(reader, type);

					case XmlNodeType.EndElement:
						// This element's end tag finishes the object, and the caller's loop
						// continues with the next sibling.
						return control;

					case XmlNodeType.Attribute: 
						break;
				}
			}
			return control;
		}

		/// <summary>
		/// A property's own LayoutAttribute decides by bit overlap with the requested groups.
		/// Unmarked properties of the root object are looked up in _inheritedProps. Names not
		/// listed there, and all unmarked properties of nested objects, are always loaded.
		/// </summary>
		private bool NeedDeserializeProp(PropertyInfo pi, LayoutType deserializeTypes)
		{
			LayoutType layoutTypes;
			bool ok = GetLayoutType(pi.GetCustomAttributes(typeof(LayoutAttribute), false), out layoutTypes);
			if (!ok)
			{	
				if (pi.ReflectedType == this._serObjectType)
				{
					// check if this is inherited with layout info
					ok = GetInheritedPropType(pi.Name, out layoutTypes);
					if (!ok)
					{	// no layout attr, old simple class
						return true;
					}
					else 
					{	// need check inherited property
						return (deserializeTypes & layoutTypes) != 0 && layoutTypes != LayoutType.None;
					}
				}

				return true;  // need deserialize
			}
			else 
			{
				return (deserializeTypes & layoutTypes) != 0 && layoutTypes != LayoutType.None;
			}
		}

		/// <summary>
		/// Types use the same overlap rule; unmarked types are always loaded.
		/// </summary>
		private bool NeedDeserializeType(Type type, LayoutType deserializeTypes)
		{
			LayoutType layoutTypes;
			bool ok = GetLayoutType(type.GetCustomAttributes(typeof(LayoutAttribute), false), out layoutTypes);
			if (!ok)
			{
				return true; // need deserialize
			}

			return (deserializeTypes & layoutTypes) != 0 && layoutTypes != LayoutType.None;;
		}
		
		/// <summary>
		/// Uses the invariant culture to match the save side. Converter errors are swallowed and
		/// produce null.
		/// </summary>
		private object DeserializeText(XmlTextReader reader, Type type)
		{
			object o = null;
			TypeConverter c = TypeDescriptor.GetConverter(type);
			if (c != null && c.CanConvertTo(typeof (string)))
			{
				string s = reader.IsEmptyElement
					? string.Empty
					: reader.Value;
				try
				{
					o = c.ConvertFromString(null, CultureInfo.InvariantCulture, s);
				}
				catch
				{ }
			}
			if (reader.NodeType == XmlNodeType.Text)
			{   // skip until element
				// Reads through the element's end tag so that InnerDeserialize does not take it as
				// its own end and stop early.
				do { } while (reader.Read() && reader.NodeType != XmlNodeType.EndElement);
			}
			return o;
		}

		/// <summary>
		/// Requested groups of None leave the collection as it is and read nothing. Otherwise the
		/// collection is cleared before the empty-element check, so &lt;Controls/&gt; empties it.
		/// </summary>
		private void DeserializeArray(XmlTextReader reader, ControlCollection container, LayoutType deserializeTypes)
		{
			if (deserializeTypes != LayoutType.None)
			{
				if (!OnClearItems(container))
				{
					container.Clear();
				}
			}
			else
			{
				return;
			}
			if (reader.IsEmptyElement || reader.NodeType != XmlNodeType.Element)
			{
				return;
			}

			reader.MoveToElement();
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element: 
						// Child element names are encoded type names, also looked up in the web
						// control assembly; an unknown type falls back to object and the item is
						// skipped.
						Type type = Type.GetType(XmlConvert.DecodeName(reader.LocalName));
						if (type == null)
						{
							type = typeof(Control).Assembly.GetType(XmlConvert.DecodeName(reader.LocalName));
						}
						if (type == null)
						{
							type = typeof(object);
						}
						Control o = InnerDeserialize(reader, null, type, deserializeTypes) as Control;

						// Items that deserialize to something other than a Control are dropped.
						if (o != null && !OnAddItem(container, o))
						{
							container.Add(o);
						}

						break;
					case XmlNodeType.EndElement:
						return;
				}
			}
		}

		/// <summary>
		/// Always clears first, through the typed collection when it is the observable one, so an
		/// empty element leaves the list empty.
		/// </summary>
		private void DeserializeArray(XmlTextReader reader, IList container, LayoutType deserializeTypes)
		{
			if (!OnClearItems(container))
			{
				if (container is C1.Web.UI.Collections.C1ObservableItemCollection<TICollectionOwner, TItem>)
				{
					((C1.Web.UI.Collections.C1ObservableItemCollection<TICollectionOwner, TItem>)container).Clear();
				}
				else if (container is ICollection)
				{
					container.Clear();
				}
			}
			if (reader.IsEmptyElement || reader.NodeType != XmlNodeType.Element)
			{
				return;
			}

			reader.MoveToElement();
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						// Item type names are resolved first inside the fixed control assembly
						// named by _assemblyName, then among framework types.
						string name = reader.LocalName.Replace(this._namespaceURI, this._defaultControlNamespace);

						Type type = Type.GetType(XmlConvert.DecodeName(name) + "," + XmlConvert.DecodeName(this._assemblyName));
						if (type == null)
						{
							type = Type.GetType(XmlConvert.DecodeName(name));
						}
						if (type == null)
						{
							type = typeof(object);
						}
						object o = (object)InnerDeserialize(reader, null, type, deserializeTypes);

						// Unlike the control-collection overload, this has no null check, so null
						// items are added too; the observable collection gets the item cast to
						// TItem.
						if (!OnAddItem(container, o))
                        {
                            if (container is C1.Web.UI.Collections.C1ObservableItemCollection<TICollectionOwner, TItem>)
                            {
                                ((C1.Web.UI.Collections.C1ObservableItemCollection<TICollectionOwner, TItem>)container).Add((TItem)o);
                            }
                            else
                            {
                                container.Add(o);
                            }
						}

						break;
					
					case XmlNodeType.EndElement:
						return;
				}
			}
		}
		#endregion
		#region GetTemplateContent class

		/// <summary>
		/// Instantiates the template into a temporary naming panel and persists each resulting
		/// control back to markup through the designer host. When the object is not sited in a
		/// designer, it throws CantHandleITemplateProperty, which the caller treats as "skip this
		/// property".
		/// </summary>
		private string GetTemplateContent(ITemplate template)
		{
			DesignerPanel panel = new DesignerPanel();
			panel.ID = "_itemplate";

			template.InstantiateIn(panel);
			IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
			if (host == null)
			{
				throw new CantHandleITemplateProperty();
			}
			StringBuilder builder = new StringBuilder(1024);
			foreach (Control c in panel.Controls)
			{
					builder.Append(ControlPersister.PersistControl(c, host));
			}

			return builder.ToString();
		}

		internal class DesignerPanel : Panel, INamingContainer
		{
			public DesignerPanel()
			{
			}
		}

		/// <summary>
		/// SerializableObject must be a WebControl. Returns null when it has no Site.
		/// </summary>
		private object GetService(Type type)
		{
			if (((WebControl)this.SerializableObject).Site != null)
			{
				return ((WebControl)this.SerializableObject).Site.GetService(type);
			}

			return null;
		}
		#endregion
	}

	///<summary>
	///one purpose of this class is to implement IStateManager (in 2.0) so that ArrayList will track item actions
	///</summary>
	public abstract class C1BaseStateManager : System.Web.UI.IStateManager
	{
		/// <summary>
		/// Created lazily by ViewState, so a manager that never stores anything saves null.
		/// </summary>
		private System.Web.UI.StateBag _stateBag;
		private bool _marked;

		public C1BaseStateManager()
		{
		}

		#region properties
		protected bool IsTrackingViewState
		{
			get
			{
				return this._marked;
			}
		}
		protected StateBag ViewState
		{
			get
			{
				if (this._stateBag == null)
				{
					this._stateBag = new System.Web.UI.StateBag();
					// A bag created after tracking began must start tracking at once, or its
					// entries would not be saved as changed.
					if (this.IsTrackingViewState)
						((System.Web.UI.IStateManager)this._stateBag).TrackViewState();
				}
				return this._stateBag;
			}
		}
		#endregion

		/// <summary>
		/// Does nothing until the bag exists; after that, every stored entry is marked dirty and
		/// will be saved.
		/// </summary>
		protected internal virtual void SetDirty()
		{
			if (this._stateBag != null)
			{
				this._stateBag.SetDirty(true);
			}
		}

		#region LoadViewState/SaveViewState
		protected virtual void LoadViewState(object savedState)
		{
			// Null saved state leaves the bag uncreated.
			if (savedState != null)
			{
				((System.Web.UI.IStateManager)ViewState).LoadViewState(savedState);
			}
		}

		protected virtual object SaveViewState()
		{
			if (this._stateBag != null)
				return ((System.Web.UI.IStateManager)this._stateBag).SaveViewState();
			return null;
		}

		protected virtual void TrackViewState()
		{
			// The flag is set first so that bags created later also start tracking.
			this._marked = true;
			if (this._stateBag != null)
				((System.Web.UI.IStateManager)this._stateBag).TrackViewState();
		}
		#endregion
		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this.IsTrackingViewState;
			}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			this.LoadViewState(savedState);
		}

		object IStateManager.SaveViewState()
		{
			return this.SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			this.TrackViewState();
		}
		#endregion
	}

	#region C1RoundCornerPanel
	/// <summary>
	/// A generic container with rounded corners.
	/// </summary>
	[ToolboxItem(false)]
	public class C1RoundCornerPanel : HtmlGenericControl, INamingContainer
	{
		/// <summary>
		/// Initializes a new instance of the C1RoundCornerPanel class.
		/// </summary>
		public C1RoundCornerPanel() : base()
		{
			// The default element is a div; the string constructor accepts any tag.
			this.TagName = "div";
		}
		/// <summary>
		/// Initializes a new instance of the C1RoundCornerPanel class.
		/// </summary>
		/// <param name="tagName">Specifies the tag name of the control.</param>
		public C1RoundCornerPanel(string tagName) : base(tagName)
		{
		}

		/// <summary>
		/// Created on first access and kept, so the element and its children survive rebuilds of
		/// the wrapper tree.
		/// </summary>
		private HtmlGenericControl _contentElement;
		private string _outerTagName = "div";
		private string _innerTagName = "div";
		private string _contentTagName = "div";
		private string _cssClass = "";
		private string _containerCssClass = "C1Container";
		private string _outerCssClass = "C1Outer";
		private string _innerCssClass = "C1Inner";
		private string _contentCssClass = "C1Content";

		/// <summary>
		/// Specifies the tag name of the first wrapper.
		/// </summary>
		public string OuterTagName
		{
			get
			{
				return _outerTagName;
			}
			set
			{
				_outerTagName = value;
			}
		}

		/// <summary>
		/// Specifies the tag name of the second wrapper.
		/// </summary>
		public string InnerTagName
		{
			get
			{
				return _innerTagName;
			}
			set
			{
				_innerTagName = value;
			}
		}

		/// <summary>
		/// Specifies the tag name of the content wrapper.
		/// </summary>
		public string ContentTagName
		{
			get
			{
				return _contentTagName;
			}
			set
			{
				_contentTagName = value;
			}
		}

		/// <summary>
		/// Gets or sets the css class for wrapper.
		/// </summary>
		public string CssClass
		{
			get
			{
				return _cssClass;
			}
			set
			{
				_cssClass = value;
			}
		}

		/// <summary>
		/// Gets or sets the css class for container.
		/// </summary>
		public string ContainerCssClass
		{
            get
            {
                return this._containerCssClass;
            }
            set
            {
                this._containerCssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the css class for first wrapper.
        /// </summary>
        public string OuterCssClass
        {
            get
            {
                return this._outerCssClass;
            }
            set
            {
                this._outerCssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the css class for second wrapper.
        /// </summary>
        public string InnerCssClass
        {
            get
            {
                return this._innerCssClass;
            }
            set
            {
                this._innerCssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the css class for content wrapper.
        /// </summary>
        public string ContentCssClass
        {
            get
            {
                return this._contentCssClass;
            }
            set
            {
                this._contentCssClass = value;
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // Removes earlier wrappers when the children are rebuilt. The content panel object is
            // reused, so its own children remain.
            this.Controls.Clear();

            // E.g. with an empty CssClass the class is "C1Container " with a trailing space; with
            // "big" it is "C1Container big".
            this.Attributes.Add("class", ContainerCssClass + " " + CssClass);

            HtmlGenericControl outer = new HtmlGenericControl(OuterTagName);
            outer.Attributes.Add("class", OuterCssClass);

            HtmlGenericControl inner = new HtmlGenericControl(InnerTagName);
            inner.Attributes.Add("class", InnerCssClass);

            // The fixed ID keeps the content's client id stable under this naming container. The
            // tag name is reapplied on every build, but the class was set only when the element
            // was created, so later ContentCssClass changes do not reach it.
            var content = this.ContentPanel;            
            content.ID = "c-ce";
            content.TagName = ContentTagName;

            this.Controls.Add(outer);
            outer.Controls.Add(inner);
            // The resulting nesting is container, then outer, then inner, then content.
            inner.Controls.Add(content);
        }

        /// <summary>
        /// Adds a child control to the content panel of this container.
        /// </summary>
        public virtual void AddChildControls(Control control)
        {
            // Building the wrapper tree first makes sure the content panel is attached inside it
            // before the child is added.
            if (!ChildControlsCreated)
                EnsureChildControls();
            this.ContentPanel.Controls.Add(control);
        }

        /// <summary>
        /// The DIV-Tag that holds all your markup.
        /// </summary>
        public HtmlGenericControl ContentPanel
        {
            get
            {
                // This getter is also reached from CreateChildControls. EnsureChildControls does
                // not start creation again while creation is already running, so the element is
                // built just below.
                if (!ChildControlsCreated)
                    EnsureChildControls();
                if (_contentElement == null)
                {
                    _contentElement = new HtmlGenericControl(ContentTagName);
                    _contentElement.Attributes.Add("class", ContentCssClass);
                }
                return _contentElement;
            }
        }
    }
	#endregion
}
