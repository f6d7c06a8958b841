/*
 * Models one run of text in a paragraph: a label, a value that is a constant or an expression, a
 * style, action info, a tooltip and a markup type. The value is held as an RdlObject but
 * serialized through the nested RdlObjectSerializer, which writes it as text with a DataType and
 * EvaluationMode and rebuilds the RdlObject after reading. At report time GetValue passes the
 * stored value and the host set by SetHost to RdlReportScriptEngine. As a script host owner it
 * lists its style and then each action of its action info.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using SmartAssembly.Attributes;
using System.Drawing.Design;


namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class TextRun : IOwnedCollectionItem, IActionInfoOwner, IStyleOwner, IScriptHostOwner
	{
		[C1ParentReference]
		private TextRuns _owner;
		[XmlElement("Label")]
		private string _label;
		/// <summary>
		/// Carries no XML attribute of its own and is written and read through the SerializeValue
		/// property below.
		/// </summary>
		private RdlObject _value;
		[XmlElement("Style")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Style _style;
		[XmlElement("ActionInfo")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ActionInfo _actionInfo;
		[XmlElement("ToolTip")]
		private RdlString _toolTip;
		[XmlElement("MarkupType")]
		[TypeConverter(typeof(RdlEnum<MarkupType>.TypeConverter))]
		private RdlEnum<MarkupType> _markupType = c_DefMarkupType;

		private TextRunHostBase _host;

		/// <summary>
		/// ActionInfo and Style are created with this run as owner, so they are never null and
		/// AssignFrom can copy into them.
		/// </summary>
		public TextRun()
		{
			_actionInfo = new ActionInfo(this);
			_style = new Style(this);
		}

		/// <summary>
		/// The getter wraps the current value in a new serializer for writing, and the setter takes
		/// the RdlObject that the serializer rebuilt in AfterDeserialization.
		/// </summary>
		[XmlElement("Value")]
		private RdlObjectSerializer SerializeValue
		{
			get { return new RdlObjectSerializer(_value); }
			set { _value = value.Value; }
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeActionInfo()
		{
			return _actionInfo.ShouldSerialize();
		}

		/// <summary>
		/// MarkupType is written only when it differs from the None default.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeMarkupType()
		{
			return _markupType != c_DefMarkupType;
		}

		/// <summary>
		/// Returns the engine's result flag and places the evaluated value in v; the host is
		/// whatever SetHost last stored and is null before any host is set.
		/// </summary>
		internal bool GetValue(C1.FendaRio.Rdl2008.Scripting.IScriptContext context, out object v)
		{
			return RdlReportScriptEngine.GetObject(this, _value, context, _host, 0, out v);
		}

		/// <summary>
		/// Plain fields are copied by assignment, while this run's own Style and ActionInfo are
		/// filled through their AssignFrom so they keep their owner link; the owner and host are
		/// not copied.
		/// </summary>
		public void AssignFrom(TextRun source)
		{
			_label = source._label;
			_value = source._value;
			_style.AssignFrom(source._style);
			_actionInfo.AssignFrom(source._actionInfo);
			_toolTip = source._toolTip;
			_markupType = source._markupType;
		}

		/// <summary>
		/// Text form of a run value: expressions are written with a leading '=' in Auto mode, and
		/// constants as their RDL string with their data type.
		/// </summary>
		[C1ClassSerialization(true)]
		private class RdlObjectSerializer : IC1SerializableObject
		{
			[XmlAttribute("EvaluationMode")]
			[DefaultValue(EvaluationMode.Auto)]
			private EvaluationMode _evaluationMode;
			[XmlAttribute("DataType")]
			[DefaultValue(DataType.String)]
			private DataType _dataType = DataType.String;
			private string _text;
			private RdlObject _value;

			public RdlObjectSerializer()
			{
			}

			public RdlObjectSerializer(RdlObject value)
			{
				// For example, the expression Fields!A.Value is written as the text
				// =Fields!A.Value with DataType String and Auto mode.
				if (value.IsExpression)
				{
					_dataType = DataType.String;
					_evaluationMode = EvaluationMode.Auto;
					_text = "=" + value.Expression;
				}
				else
				{
					_dataType = C1.FendaRio.Utils.GetObjDataType(value.Value);
					_text = C1.FendaRio.Utils.ObjToRdlString(value.Value);
					// A null string conversion becomes empty text, which then takes the Auto
					// branch below.
					if (_text == null)
					{
						_text = string.Empty;
					}
					// A constant whose text starts with '=' is marked Constant so it is not read
					// back as an expression; the string constant =5 therefore returns as the
					// literal text =5.
					if (_text.Length > 0 && _text[0] == '=')
					{
						_evaluationMode = EvaluationMode.Constant;
					}
					else
					{
						_evaluationMode = EvaluationMode.Auto;
					}
				}
			}

			public RdlObject Value
			{
				get
				{
					return _value;
				}
			}

			#region IC1SerializableObject Members

			/// <summary>
			/// The parent is ignored because the rebuilt value is handed back through
			/// TextRun.SerializeValue.
			/// </summary>
			void IC1SerializableObject.SetParent(object parent)
			{
			}

			/// <summary>
			/// Rebuilds _value from the text read: Expression mode keeps the whole text as the
			/// expression, and Auto mode with a leading '=' strips it, so =A becomes the expression
			/// A. Any other text, including null or empty, is converted to a constant of _dataType.
			/// </summary>
			void IC1SerializableObject.AfterDeserialization(C1.FenleVel.SerializerBase serializer)
			{
				if (_evaluationMode == EvaluationMode.Expression)
				{
					_value = new RdlObject(true, null, _text);
				}
				else if (_evaluationMode == EvaluationMode.Auto
					&& !string.IsNullOrEmpty(_text) && _text[0] == '=')
				{
					_value = new RdlObject(true, null, _text.Substring(1));
				}
				else
				{
					_value = new RdlObject(false, C1.FendaRio.Utils.RdlStringToObj(_text, _dataType), null);
				}
			}

			/// <summary>
			/// Raw text is exchanged with the serializer through this property, and
			/// AfterDeserialization later interprets it.
			/// </summary>
			string IC1SerializableObject.Text
			{
				get
				{
					return _text;
				}
				set
				{
					_text = value;
				}
			}
			#endregion
		}


		public TextRuns Owner
		{
			get { return _owner; }
		}
		/// <summary>
		/// Throws NullReferenceException when the run has no owning collection, and Textbox depends
		/// on this chain.
		/// </summary>
		public Paragraph Paragraph
		{
			get { return _owner.Owner; }
		}

		public Textbox Textbox
		{
			get { return Paragraph.Textbox; }
		}


		public string Label
		{
			get { return _label; }
			set { _label = value; }
		}

		public RdlObject Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public Style Style
		{
			get { return _style; }
		}

		public ActionInfo ActionInfo
		{
			get { return _actionInfo; }
		}

		public RdlString ToolTip
		{
			get { return _toolTip; }
			set { _toolTip = value; }
		}

		public RdlEnum<MarkupType> MarkupType
		{
			get { return _markupType; }
			set { _markupType = value; }
		}

		#region IOwnedCollectionItem Members

		/// <summary>
		/// A non-null value that is not a TextRuns collection makes the cast throw
		/// InvalidCastException.
		/// </summary>
		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = (TextRuns)value; }
		}
		#endregion

		#region IScriptHostOwner Members

		Type IScriptHostOwner.HostType
		{
			get { return typeof(TextRunHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (TextRunHostBase)host;
		}


		/// <summary>
		/// The style comes first, then each action in order; with two actions the array is style,
		/// action 0, action 1.
		/// </summary>
		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			int n = 1;
			n += _actionInfo.Actions.Count;
			IScriptHostOwner[] children = new IScriptHostOwner[n];
			children[0] = _style;
			for (int i = 0; i < _actionInfo.Actions.Count; i++)
			{
				children[i + 1] = _actionInfo.Actions[i];
			}
			return children;

		}

		#endregion

		#region IStyleOwner Members

		/// <summary>
		/// Default colors this run supplies to its Style: black for border and text, and
		/// transparent for the background and gradient end.
		/// </summary>
		RdlColor IStyleOwner.DefBorderColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefBackgroundColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}

		RdlColor IStyleOwner.DefBackgroundGradientEndColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}

		#endregion

		/// <summary>
		/// Initializes _markupType and serves as the value ShouldSerializeMarkupType compares
		/// against.
		/// </summary>
		private static readonly RdlEnum<MarkupType> c_DefMarkupType = new RdlEnum<MarkupType>(C1.FendaRio.Rdl2008.MarkupType.None);
	}
}
